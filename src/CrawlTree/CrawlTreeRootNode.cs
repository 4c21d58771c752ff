/*
 * Marks the tree's root: it stores the starting URL, takes the RootNode action type and reports
 * IsRootNode as true.
 */
using System;

namespace WebDriverCrawler.CrawlTree
{
	public class CrawlTreeRootNode : CrawlTreeNode
	{
		private String intRootUrl = "";

		public CrawlTreeRootNode(CrawlTree _Tree, String _RootUrl):base(_Tree)
		{
			intRootUrl = _RootUrl;
			intActionType = CrawlActionType.RootNode;
			intIsRootNode = true;
		}

		public String RootUrl
		{
			get { return intRootUrl; }
		}

	}
}
