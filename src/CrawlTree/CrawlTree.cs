/*
 * Owns the root of a crawl tree and hands out node ids. Lookups and visited checks are passed to
 * the root node, which searches its whole subtree recursively.
 */
using System;
using System.Threading;

namespace WebDriverCrawler.CrawlTree
{
	public class CrawlTree
	{
		private CrawlTreeNode intRootNode = null;
		private Int32 NodeCounter = 0;

		public CrawlTree(String _RootUrl)
		{
			intRootNode = new CrawlTreeRootNode(this, _RootUrl);
		}

		public CrawlTreeNode RootNode
		{
			get { return intRootNode; }
		}

		public CrawlTreeNode FindClosestDirectVisitableNodeFrom(CrawlTreeNode _Node)
		{
			return _Node.GetDirectVisitableParentNode();
		}

		public CrawlTreeNode FindNode(int _NodeId)
		{
			return intRootNode.FindNodeAmongDesendants(_NodeId);
		}

		public Boolean CheckIfNodeWasVisited(CrawlTreeNode _Node)
		{
			return intRootNode.CheckIfNodeVisited(_Node);
		}

		/// <summary>
		/// Interlocked.Increment is atomic, so concurrent callers get distinct ids. The counter
		/// starts at 0, so the root, built first in the constructor, gets id 1.
		/// </summary>
		public int GetNewNodeId()
		{
			return Interlocked.Increment(ref NodeCounter);
		}
	}
}
