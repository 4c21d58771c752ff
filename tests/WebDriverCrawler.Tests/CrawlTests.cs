/*
 * Runs the whole crawl against a small site served from the Site folder on a loopback
 * HttpListener, recording each requested path. The first test crawls to depth 2 and checks that
 * every action type reached its expected page. It also checks that each visited node appears in
 * the log and that the avoided page was never fetched. The second test starts from an empty
 * address and expects the failure to be logged and the crawl to finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WebDriverCrawler.CrawlTree;
using Xunit;

namespace WebDriverCrawler.Tests
{
	/// <summary>
	/// Crawls the small site in Site/, served on loopback, through the program's Crawler and window.
	/// </summary>
	public class CrawlTests
	{
		/// <summary>
		/// Flattens the tree depth-first, the given node first, visited or not.
		/// </summary>
		private static List<CrawlTreeNode> AllNodes(CrawlTreeNode _Node)
		{
			List<CrawlTreeNode> Nodes = new List<CrawlTreeNode>() { _Node };
			foreach (List<CrawlTreeNode> Children in _Node.ChildNodes.Values)
			{
				foreach (CrawlTreeNode Child in Children) Nodes.AddRange(AllNodes(Child));
			}
			return Nodes;
		}

		[Fact]
		public void CrawlReachesEveryActionTypeAndLogsIt()
		{
			// Port 0 lets the system pick a free port. Stopping the listener releases that port
			// for the HttpListener.
			TcpListener PortFinder = new TcpListener(IPAddress.Loopback, 0);
			PortFinder.Start();
			String Site = String.Format("http://127.0.0.1:{0}/", ((IPEndPoint)PortFinder.LocalEndpoint).Port);
			PortFinder.Stop();

			List<String> Requested = new List<String>();
			HttpListener Server = new HttpListener();
			Server.Prefixes.Add(Site);
			Server.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext Context;
					// Server.Stop in the finally block makes GetContext throw, which ends this
					// thread.
					try { Context = Server.GetContext(); } catch (Exception) { return; }
					// The root path gives "", which is answered with 404 rather than a file.
					String Page = Context.Request.Url.AbsolutePath.TrimStart('/');
					// Locked because the test thread reads the list after the crawl.
					lock (Requested) Requested.Add(Page);
					String PagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Site", Page);
					if (Page.Length > 0 && File.Exists(PagePath))
					{
						byte[] Content = File.ReadAllBytes(PagePath);
						Context.Response.ContentType = "text/html";
						Context.Response.OutputStream.Write(Content, 0, Content.Length);
					}
					else
					{
						Context.Response.StatusCode = 404;
					}
					Context.Response.Close();
				}
			}) { IsBackground = true }.Start();

			try
			{
				// Gives CurrentUi a window, since Crawl logs through it.
				new Main();
				Crawler.Crawler SiteCrawler = new Crawler.Crawler(new CrawlInput(Site + "index.html", new List<String>() { Site + "avoid.html" }, 2));
				SiteCrawler.Crawl();

				List<CrawlTreeNode> Nodes = AllNodes(SiteCrawler.CrawlTree.RootNode);
				// DomEvent and OptionSelection nodes are expected to leave the browser on
				// index.html.
				Dictionary<CrawlActionType, String> Reached = new Dictionary<CrawlActionType, String>()
				{
					{ CrawlActionType.RootNode, "index.html" },
					{ CrawlActionType.ScrapedUrl, "second.html" },
					{ CrawlActionType.JsLinkClick, "third.html" },
					{ CrawlActionType.FormSubmission, "second.html?q=WebDriverCrawler" },
					{ CrawlActionType.DomEvent, "index.html" },
					{ CrawlActionType.OptionSelection, "index.html" },
					{ CrawlActionType.PassivelyScrapedUrl, "passive.html" }
				};
				foreach (KeyValuePair<CrawlActionType, String> Expected in Reached)
				{
					Assert.True(Nodes.Any(Node => Node.WasVisited && Node.ActionType == Expected.Key && Node.NodeUrl == Site + Expected.Value), Expected.Key + " did not reach " + Expected.Value);
				}

				String Log = Main.CurrentUi.Controls["Log"].Text;
				foreach (CrawlTreeNode Node in Nodes.Where(Node => Node.WasVisited))
				{
					// The log line carries an indent by depth before this text, so the assertion
					// checks containment.
					Assert.Contains(String.Format("{0} {1} {2}", Node.NodeId, Node.ActionType, Node.NodeUrl), Log);
				}
				Assert.Contains("Crawl finished.", Log);
				Assert.All(Nodes, Node => Assert.True(Node.NodeDepth <= 2));
				// Checked on the server side, so even a request the tree does not record counts.
				Assert.DoesNotContain("avoid.html", Requested);
			}
			finally
			{
				Server.Stop();
			}
		}

		[Fact]
		public void FailedNodeIsLoggedAndCrawlFinishes()
		{
			new Main();
			// An empty start address makes the root node fail, and the crawl must still end
			// normally.
			new Crawler.Crawler(new CrawlInput("", new List<String>(), 10)).Crawl();

			String Log = Main.CurrentUi.Controls["Log"].Text;
			Assert.Contains("Error crawling node, restarting the browser", Log);
			Assert.Contains("Crawl finished.", Log);
		}
	}
}
