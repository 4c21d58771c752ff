/*
 * Brings the browser to a node's page and records that page's URL the first time. When the node
 * can't be loaded by URL, it first replays the chain of actions from the nearest URL-loadable
 * ancestor.
 */
using WebDriverCrawler.CrawlTree;

namespace WebDriverCrawler.Crawler
{
	public class CrawlTreeNodeVisitor
	{
		private Crawler CurrentCrawler = null;
		private CrawlTreeNode NodeToVisit = null;

		public CrawlTreeNodeVisitor(CrawlTreeNode _NodeToVisit, Crawler _CurrentCrawler)
		{
			CurrentCrawler = _CurrentCrawler;
			NodeToVisit = _NodeToVisit;
		}

		public void Visit()
		{
			if (!NodeToVisit.IsDirectVisitable)
			{
				CrawlTreeNode ClosestDirectVisitableNode = NodeToVisit.GetDirectVisitableParentNode();
				if (ClosestDirectVisitableNode != null && ClosestDirectVisitableNode.NodeId != NodeToVisit.NodeId && !NodeToVisit.IsRootNode)
				{
					CrawlTreeNode CurrentAncestorNode = ClosestDirectVisitableNode;
					// Visits each step from that ancestor down toward the node, at most MaxDepth +
					// 1 times. For A → B → C it visits A and then B, and C is visited below.
					for (int i = 0; i <= CurrentCrawler.MaxDepth; i++)
					{
						CurrentCrawler.Browser.Visit(CurrentAncestorNode);
						CrawlTreeNode NextAncestorNode = CurrentAncestorNode.GetNextNodeToDesendentNode(NodeToVisit);
						if (NextAncestorNode == null || NextAncestorNode.NodeId == CurrentAncestorNode.NodeId || NextAncestorNode.NodeId == NodeToVisit.NodeId) break;
						CurrentAncestorNode = NextAncestorNode;
					}
				}
			}

			CurrentCrawler.Browser.Visit(NodeToVisit);

			if (!NodeToVisit.WasVisited)
			{
				NodeToVisit.SetNodeUrl(CurrentCrawler.Browser.CurrentUrl);
			}
		}
	}
}
