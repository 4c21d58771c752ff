/*
 * Builds the crawl tree one node at a time. Each node records the single page action that produced
 * it (a scraped link, a JavaScript link click, a form submission, a DOM event, an option selection
 * or a passively scraped link) and keeps its children in lists grouped by action type. Each public
 * constructor takes a parent, copies the parent's tree and depth, then draws a fresh id from the
 * tree. Navigation walks up through parents to reach a page that can be loaded by URL, or down
 * through children to find a node by id or the next step toward a descendant. Similarity checks
 * are handed to the crawled item's own IsSimilarTo.
 */
using System;
using System.Collections.Generic;
using WebDriverCrawler.CrawlableItems;

namespace WebDriverCrawler.CrawlTree
{
	public class CrawlTreeNode
	{
		/// <summary>
		/// Only these six action types have a list, so adding a child whose type is RootNode would
		/// throw KeyNotFoundException.
		/// </summary>
		private Dictionary<CrawlActionType, List<CrawlTreeNode>> intChildNodes = new Dictionary<CrawlActionType, List<CrawlTreeNode>>()
		{
			{ CrawlActionType.ScrapedUrl, new List<CrawlTreeNode>() },
			{ CrawlActionType.JsLinkClick, new List<CrawlTreeNode>() },
			{ CrawlActionType.FormSubmission, new List<CrawlTreeNode>() },
			{ CrawlActionType.DomEvent, new List<CrawlTreeNode>() },
			{ CrawlActionType.OptionSelection, new List<CrawlTreeNode>() },
			{ CrawlActionType.PassivelyScrapedUrl, new List<CrawlTreeNode>() }
		};

		private int intNodeId = 0;
		private CrawlTreeNode intParentNode = null;
		private int intNodeDepth = 0;
		private CrawlTree intTree = null;
		protected CrawlActionType intActionType = CrawlActionType.ScrapedUrl;
		private String intNodeUrl = "";
		/// <summary>
		/// Set by SetNodeUrl or SetNodeAsDuplicate; CheckIfNodeVisited compares only nodes where
		/// this is true.
		/// </summary>
		private Boolean intNodeVisited = false;
		private Boolean intIsDuplicate = false;
		protected Boolean intIsRootNode = false;

		// Data
		private ScrapedUrl intScrapedUrl = null;
		private JsLink intJsLink = null;
		private Form intForm = null;
		private DomEvent intDomEvent = null;
		private SelectOption intSelectOption = null;
		private PassivelyScrapedUrl intPassivelyScrapedUrl = null;

		/// <summary>
		/// Takes the tree directly because a root has no parent to copy it from, so the depth stays
		/// 0.
		/// </summary>
		protected CrawlTreeNode(CrawlTree _Tree)
		{
			intTree = _Tree;
		       intNodeId = intTree.GetNewNodeId();
		}

		/// <summary>
		/// SetParentNode must run before GetNewNodeId because it supplies intTree. Only the item
		/// field matching the action type is set, and the other five stay null.
		/// </summary>
		public CrawlTreeNode(CrawlTreeNode _ParentNode, ScrapedUrl _ScrapedUrl)
		{ 
			SetParentNode(_ParentNode);
			intActionType = CrawlActionType.ScrapedUrl;
			intScrapedUrl = _ScrapedUrl;
			intNodeId = intTree.GetNewNodeId();
		}

		public CrawlTreeNode(CrawlTreeNode _ParentNode, JsLink _JsLink)
		{ 
			SetParentNode(_ParentNode);
			intActionType = CrawlActionType.JsLinkClick;
			intJsLink = _JsLink;
			intNodeId = intTree.GetNewNodeId();
		}

		public CrawlTreeNode(CrawlTreeNode _ParentNode, Form _Form)
		{ 
			SetParentNode(_ParentNode);
			intActionType = CrawlActionType.FormSubmission;
			intForm = _Form;
			intNodeId = intTree.GetNewNodeId();
		}

		public CrawlTreeNode(CrawlTreeNode _ParentNode, DomEvent _DomEvent)
		{ 
			SetParentNode(_ParentNode);
			intActionType = CrawlActionType.DomEvent;
			intDomEvent = _DomEvent;
			intNodeId = intTree.GetNewNodeId();
		}

		public CrawlTreeNode(CrawlTreeNode _ParentNode, SelectOption _SelectOption)
		{ 
			SetParentNode(_ParentNode);
			intActionType = CrawlActionType.OptionSelection;
			intSelectOption = _SelectOption;
			intNodeId = intTree.GetNewNodeId();
		}

		public CrawlTreeNode(CrawlTreeNode _ParentNode, PassivelyScrapedUrl _PassivelyScrapedUrl)
		{
			SetParentNode(_ParentNode);
			intActionType = CrawlActionType.PassivelyScrapedUrl;
			intPassivelyScrapedUrl = _PassivelyScrapedUrl;
			intNodeId = intTree.GetNewNodeId();
		}

		private void SetParentNode(CrawlTreeNode _ParentNode)
		{
			intParentNode = _ParentNode;
			intTree = _ParentNode.intTree;
			intNodeDepth = _ParentNode.NodeDepth + 1;
		}

		public ScrapedUrl ScrapedUrl
		{
			get { return intScrapedUrl; }
		}
		public JsLink JsLink
		{
			get { return intJsLink; }
		}
		public Form Form
		{
			get { return intForm; }
		}
		public DomEvent DomEvent
		{
			get { return intDomEvent; }
		}
		public SelectOption SelectOption
		{
			get { return intSelectOption; }
		}
		public PassivelyScrapedUrl PassivelyScrapedUrl
		{
			get { return intPassivelyScrapedUrl; }
		}

		public Boolean IsRootNode
		{
			get { return intIsRootNode; }
		}

		public int NodeId
		{
			get { return intNodeId; }
		}

		public CrawlTreeNode ParentNode
		{
			get { return intParentNode; }
		}

		public CrawlActionType ActionType
		{
			get { return intActionType; }
		}

		/// <summary>
		/// Stores the browser URL and marks the node visited in the same step.
		/// </summary>
		internal void SetNodeUrl(String _Url)
		{
			intNodeVisited = true;
			intNodeUrl = _Url;
		}

		internal void SetNodeAsDuplicate()
		{
			intIsDuplicate = true;
			intNodeVisited = true;
		}

		public String NodeUrl
		{
			get { return intNodeUrl; }
		}

		public Boolean WasVisited
		{
			get { return intNodeVisited; }
		}

		/// <summary>
		/// Walks up through the parents until it reaches the root or a scraped or passively scraped
		/// link. For Root → A (ScrapedUrl) → B (JsLink) → C (Form), both C and B return A, and A
		/// returns the root. A non-root node never returns itself.
		/// </summary>
		public CrawlTreeNode GetDirectVisitableParentNode()
		{
			if (IsRootNode)
				return this;

			if (ParentNode.IsDirectVisitable)
			{
				return ParentNode;
			}

			return ParentNode.GetDirectVisitableParentNode();
		}

		public Boolean IsChildNode(CrawlTreeNode _Node)
		{
			foreach (CrawlActionType ChildActionType in intChildNodes.Keys)
			{
				foreach (CrawlTreeNode Node in intChildNodes[ChildActionType])
				{
					if (Node.NodeId == _Node.NodeId) return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the next step from this node toward _Node. That is this node when _Node is
		/// itself or a direct child, otherwise the child whose subtree holds _Node, or null. With A
		/// → B → C, A returns B for target C, and B returns itself, which ends the replay loop in
		/// CrawlTreeNodeVisitor.
		/// </summary>
		public CrawlTreeNode GetNextNodeToDesendentNode(CrawlTreeNode _Node)
		{
			if (_Node.NodeId == NodeId) return this;

			if (IsChildNode(_Node)) return this;

			foreach (CrawlActionType ChildActionType in intChildNodes.Keys)
			{
				foreach (CrawlTreeNode Node in intChildNodes[ChildActionType])
				{
					if (Node.IsChildNode(_Node))
					{
						return Node;
					}

					if (Node.FindNodeAmongDesendants(_Node.intNodeId) != null) return Node;
				}
			}

			return null;
		}

		/// <summary>
		/// Searches depth first by id, starting with this node, and returns null when the id is not
		/// in the subtree.
		/// </summary>
		public CrawlTreeNode FindNodeAmongDesendants(int _NodeId)
		{
			if (intNodeId == _NodeId) return this;

			foreach (CrawlActionType ChildActionType in intChildNodes.Keys)
			{
				foreach (CrawlTreeNode Node in intChildNodes[ChildActionType])
				{
					CrawlTreeNode FoundNode = Node.FindNodeAmongDesendants(_NodeId);
					if (FoundNode != null) return FoundNode;
				}
			}

			return null;
		}

		/// <summary>
		/// Compares _NodeToCheck with the children of the parent, then the grandparent, and so on
		/// up to the root, whose null parent ends the walk with false. The children of this node
		/// itself are not checked.
		/// </summary>
		public Boolean DoParentsHaveAChildNodeSimilarTo(CrawlTreeNode _NodeToCheck)
		{
			if(ParentNode != null)
			{
				foreach (CrawlActionType ChildActionType in ParentNode.ChildNodes.Keys)
				{
					foreach (CrawlTreeNode Node in ParentNode.ChildNodes[ChildActionType])
					{
						if (Node.IsSimilar(_NodeToCheck))
						{
							return true;
						}
					}
				}

				return ParentNode.DoParentsHaveAChildNodeSimilarTo(_NodeToCheck);
			}

			return false;

		}

		/// <summary>
		/// True for nodes that can be reached by loading a URL (both scraped link kinds and the
		/// root). Other actions need their page rebuilt first.
		/// </summary>
		public Boolean IsDirectVisitable
		{
			get
			{
				if (ActionType == CrawlActionType.ScrapedUrl || ActionType == CrawlActionType.PassivelyScrapedUrl || ActionType == CrawlActionType.RootNode)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Searches the whole subtree for a visited node similar to _Node. Unvisited nodes are not
		/// compared, but their children are still searched.
		/// </summary>
		public Boolean CheckIfNodeVisited(CrawlTreeNode _Node)
		{
			if (WasVisited)
			{
				if (IsSimilar(_Node))
				{
					return true;
				}
			}

			foreach (CrawlActionType ChildActionType in intChildNodes.Keys)
			{
				foreach (CrawlTreeNode Node in intChildNodes[ChildActionType])
				{
					if (Node.CheckIfNodeVisited(_Node)) return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A matching id always counts as similar. Otherwise the types must agree, except that a
		/// scraped link and a passively scraped link are compared across types. Same-type nodes
		/// defer to their item's IsSimilarTo, and two RootNode nodes with different ids fall
		/// through the switch as not similar.
		/// </summary>
		private Boolean IsSimilar(CrawlTreeNode _Node)
		{
			if (NodeId == _Node.NodeId) return true;

			if (_Node.ActionType != ActionType)
			{
				if ((_Node.ActionType == CrawlActionType.ScrapedUrl || _Node.ActionType == CrawlActionType.PassivelyScrapedUrl) && (ActionType == CrawlActionType.ScrapedUrl || ActionType == CrawlActionType.PassivelyScrapedUrl))
				{
					if(_Node.ActionType == CrawlActionType.ScrapedUrl)
					{
						if (_Node.ScrapedUrl.IsSimilarTo(PassivelyScrapedUrl)) return true;
					}
					else
					{
						if (_Node.PassivelyScrapedUrl.IsSimilarTo(ScrapedUrl)) return true;
					}
				}

				return false;
			}

			switch (_Node.ActionType)
			{
				case CrawlActionType.ScrapedUrl:
					if (intScrapedUrl.IsSimilarTo(_Node.intScrapedUrl)) return true;
					break;

				case CrawlActionType.JsLinkClick:
					if (intJsLink.IsSimilarTo(_Node.intJsLink)) return true;
					break;

				case CrawlActionType.FormSubmission:
					if (intForm.IsSimilarTo(_Node.intForm)) return true;
					break;

				case CrawlActionType.DomEvent:
					if (intDomEvent.IsSimilarTo(_Node.intDomEvent)) return true;
					break;

				case CrawlActionType.OptionSelection:
					if (intSelectOption.IsSimilarTo(_Node.intSelectOption)) return true;
					break;

				case CrawlActionType.PassivelyScrapedUrl:
					if (PassivelyScrapedUrl.IsSimilarTo(_Node.PassivelyScrapedUrl)) return true;
					break;
			}

			return false;
		}

		public void AddChildNode(CrawlTreeNode _ChildNode)
		{
			intChildNodes[_ChildNode.ActionType].Add(_ChildNode);
		}

		public int NodeDepth
		{
			get { return intNodeDepth; }
		}

		public Dictionary<CrawlActionType, List<CrawlTreeNode>> ChildNodes
		{
			get { return intChildNodes; }
		}
	}
}
