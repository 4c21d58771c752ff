/*
 * Crawls a tree node and then its descendants, depth first. It opens the node's page and turns
 * every crawlable item found there into a candidate child. Candidates not matched among the
 * ancestors' children and accepted by CanCrawl are kept, then each kept child is crawled the same
 * way. On an error it logs the message, reopens the browser and skips that node's children.
 */
using System;
using System.Collections.Generic;
using WebDriverCrawler.CrawlableItems;
using WebDriverCrawler.CrawlTree;

namespace WebDriverCrawler.Crawler
{
	public class CrawlTreeNodeCrawler
	{
		private Crawler CurrentCrawler = null;
		private CrawlTreeNode NodeToCrawl = null;

		public CrawlTreeNodeCrawler(CrawlTreeNode _NodeToCrawl, Crawler _CurrentCrawler)
		{
			CurrentCrawler = _CurrentCrawler;
			NodeToCrawl = _NodeToCrawl;
		}

		public void Crawl()
		{
			try
			{
				if (!CurrentCrawler.CanCrawl(NodeToCrawl)) return;

				CrawlTreeNodeVisitor Visitor = new CrawlTreeNodeVisitor(NodeToCrawl, CurrentCrawler);
				Visitor.Visit();

				// Read right after Visit, so the items come from the page produced by this node's
				// action.
				Collection CrawlableItemsInCurrentPage = CurrentCrawler.Browser.GetAllCrawlableItemsFromCurrentPage();

				List<CrawlTreeNode> FoundNodes = new List<CrawlTreeNode>();

				foreach (ScrapedUrl Url in CrawlableItemsInCurrentPage.ScrapedUrls)
				{
					// Every candidate draws a node id when it is built, even if it is dropped
					// later, so the ids of kept nodes can have gaps.
					FoundNodes.Add(new CrawlTreeNode(NodeToCrawl, Url));
				}

				foreach (JsLink Link in CrawlableItemsInCurrentPage.JsLinks)
				{
					FoundNodes.Add(new CrawlTreeNode(NodeToCrawl, Link));
				}

				foreach (Form Frm in CrawlableItemsInCurrentPage.Forms)
				{
					FoundNodes.Add(new CrawlTreeNode(NodeToCrawl, Frm));
				}

				foreach (DomEvent Eve in CrawlableItemsInCurrentPage.DomEvents)
				{
					FoundNodes.Add(new CrawlTreeNode(NodeToCrawl, Eve));
				}

				foreach (SelectOption Option in CrawlableItemsInCurrentPage.SelectOptions)
				{
					FoundNodes.Add(new CrawlTreeNode(NodeToCrawl, Option));
				}

				foreach (PassivelyScrapedUrl Url in CrawlableItemsInCurrentPage.PassivelyScrapedUrls)
				{
					FoundNodes.Add(new CrawlTreeNode(NodeToCrawl, Url));
				}

				foreach (CrawlTreeNode Node in FoundNodes)
				{
					if (!NodeToCrawl.DoParentsHaveAChildNodeSimilarTo(Node) && CurrentCrawler.CanCrawl(Node))
					{
						NodeToCrawl.AddChildNode(Node);
					}
				}
				// Crawling starts only after every candidate has been filtered and the kept ones
				// added.
				CrawlChildNodes();
			}
			catch (Exception e)
			{
				Main.CurrentUi.ShowLog(String.Format("Error crawling node, restarting the browser. Error: {0}", e.Message));
				CurrentCrawler.Browser.Open();
			}
		}

		private void CrawlChildNodes()
		{
			foreach (CrawlActionType ChildActionType in NodeToCrawl.ChildNodes.Keys)
			{
				foreach (CrawlTreeNode ChildNode in NodeToCrawl.ChildNodes[ChildActionType])
				{
					// Each child's Crawl has its own try, so a failure in one child does not stop
					// its siblings.
					CrawlTreeNodeCrawler Crawler = new CrawlTreeNodeCrawler(ChildNode, CurrentCrawler);
					Crawler.Crawl();
				}
			}
		}
	}
}
