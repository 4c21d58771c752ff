using System;
using WebDriverCrawler.CrawlableItems;
using WebDriverCrawler.CrawlTree;

namespace WebDriverCrawler.Crawler
{
	/// <summary>
	/// Crawls one site from a CrawlInput: opens the browser, crawls the tree from its root, and
	/// shows the visited nodes in the window's log.
	/// </summary>
	public class Crawler
	{
		private CrawlInput intInput = null;
		private Browser intBrowser = new Browser();
		private CrawlTree.CrawlTree intCrawlTree = null;

		internal Crawler(CrawlInput _Input)
		{
			intInput = _Input;
			intCrawlTree = new CrawlTree.CrawlTree(_Input.UrlToCrawl);
		}

		public Browser Browser
		{
			get { return intBrowser; }
		}

		public int MaxDepth
		{
			get { return intInput.MaxDepth; }
		}

		public CrawlTree.CrawlTree CrawlTree
		{
			get { return intCrawlTree; }
		}

		/// <summary>
		/// Refuses nodes deeper than MaxDepth, nodes like one already visited, and addresses on
		/// another host or under one of the addresses to avoid.
		/// </summary>
		public Boolean CanCrawl(CrawlTreeNode _Node)
		{
			if (_Node.NodeDepth > MaxDepth) return false;

			if (intCrawlTree.CheckIfNodeWasVisited(_Node)) return false;

			ScrapedUrl Address = _Node.ScrapedUrl ?? _Node.PassivelyScrapedUrl;
			if (Address != null)
			{
				if (!new Uri(Address.Url).Host.Equals(new Uri(intInput.UrlToCrawl).Host)) return false;

				foreach (String UrlToAvoid in intInput.UrlsToAvoid)
				{
					if (Address.Url.StartsWith(UrlToAvoid)) return false;
				}
			}

			return true;
		}

		public void Crawl()
		{
			Browser.Open();
			new CrawlTreeNodeCrawler(intCrawlTree.RootNode, this).Crawl();
			Browser.Close();

			ShowVisitedNodes(intCrawlTree.RootNode);
			Main.CurrentUi.ShowLog("Crawl finished.");
		}

		private void ShowVisitedNodes(CrawlTreeNode _Node)
		{
			if (_Node.WasVisited)
			{
				Main.CurrentUi.ShowLog(String.Format("{0}{1} {2} {3}", new String(' ', 2 * _Node.NodeDepth), _Node.NodeId, _Node.ActionType, _Node.NodeUrl));
			}

			foreach (CrawlActionType ChildActionType in _Node.ChildNodes.Keys)
			{
				foreach (CrawlTreeNode ChildNode in _Node.ChildNodes[ChildActionType])
				{
					ShowVisitedNodes(ChildNode);
				}
			}
		}
	}
}
