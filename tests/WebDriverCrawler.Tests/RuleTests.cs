/*
 * Builds crawl trees by hand, without a browser, to pin down the rules the crawl depends on. These
 * rules cover visited matching, the search of ancestors' children, choosing where a replay starts
 * and how it steps down, element matching, and what CanCrawl refuses.
 */
using System;
using System.Collections.Generic;
using WebDriverCrawler.CrawlableItems;
using WebDriverCrawler.CrawlTree;
using WebDriverCrawler.HtmlElement;
using Xunit;

namespace WebDriverCrawler.Tests
{
	/// <summary>
	/// The rules the crawl rests on: the tree's similarity and way finding, element matching and
	/// what the crawler accepts.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// Returns the child so that calls can be chained.
		/// </summary>
		private static CrawlTreeNode AddChild(CrawlTreeNode _Parent, CrawlTreeNode _Child)
		{
			_Parent.AddChildNode(_Child);
			return _Child;
		}

		/// <summary>
		/// Adds a ScrapedUrl child of the parent and returns it.
		/// </summary>
		private static CrawlTreeNode Link(CrawlTreeNode _Parent, String _Url)
		{
			return AddChild(_Parent, new CrawlTreeNode(_Parent, new ScrapedUrl(_Url)));
		}

		[Fact]
		public void VisitedCheckMatchesLinksOfBothKindsButNoOtherType()
		{
			CrawlTree.CrawlTree Tree = new CrawlTree.CrawlTree("http://site.test/");
			// In this test a node counts as visited once SetNodeUrl has been called. The link to
			// "unvisited" never gets one and is never matched.
			Link(Tree.RootNode, "http://site.test/a").SetNodeUrl("http://site.test/a");
			AddChild(Tree.RootNode, new CrawlTreeNode(Tree.RootNode, new PassivelyScrapedUrl("http://site.test/b"))).SetNodeUrl("http://site.test/b");
			Element Clicker = new Element("span", "", "", "clicker", 0);
			AddChild(Tree.RootNode, new CrawlTreeNode(Tree.RootNode, new DomEvent(Clicker, "click"))).SetNodeUrl("http://site.test/");
			Link(Tree.RootNode, "http://site.test/unvisited");

			// A passive address matches a visited link to the same address, and the reverse also
			// holds, since both compare as ScrapedUrl.
			Assert.True(Tree.CheckIfNodeWasVisited(new CrawlTreeNode(Tree.RootNode, new PassivelyScrapedUrl("http://site.test/a"))));
			Assert.True(Tree.CheckIfNodeWasVisited(new CrawlTreeNode(Tree.RootNode, new ScrapedUrl("http://site.test/b"))));
			// The same element with the same event name counts as visited.
			Assert.True(Tree.CheckIfNodeWasVisited(new CrawlTreeNode(Tree.RootNode, new DomEvent(Clicker, "click"))));
			Assert.False(Tree.CheckIfNodeWasVisited(new CrawlTreeNode(Tree.RootNode, new ScrapedUrl("http://site.test/c"))));
			Assert.False(Tree.CheckIfNodeWasVisited(new CrawlTreeNode(Tree.RootNode, new ScrapedUrl("http://site.test/unvisited"))));
			// The same element with another event name or another item type does not count as
			// visited.
			Assert.False(Tree.CheckIfNodeWasVisited(new CrawlTreeNode(Tree.RootNode, new DomEvent(Clicker, "mouseover"))));
			Assert.False(Tree.CheckIfNodeWasVisited(new CrawlTreeNode(Tree.RootNode, new JsLink(Clicker, "javascript:go()"))));
		}

		[Fact]
		public void SimilarChildIsLookedForAtEveryAncestorLevel()
		{
			CrawlTree.CrawlTree Tree = new CrawlTree.CrawlTree("http://site.test/");
			// Builds the chain root, a, b, c (Deepest), with d as Deepest's own child.
			CrawlTreeNode Deepest = Link(Link(Link(Tree.RootNode, "http://site.test/a"), "http://site.test/b"), "http://site.test/c");
			Link(Deepest, "http://site.test/d");

			// a, b and c are children of Deepest's ancestors (root, a and b), so each is found.
			foreach (String Url in new String[] { "http://site.test/a", "http://site.test/b", "http://site.test/c" })
			{
				Assert.True(Deepest.DoParentsHaveAChildNodeSimilarTo(new CrawlTreeNode(Deepest, new ScrapedUrl(Url))));
			}
			// d hangs only under Deepest itself, which the check does not search, so it is not
			// found.
			Assert.False(Deepest.DoParentsHaveAChildNodeSimilarTo(new CrawlTreeNode(Deepest, new ScrapedUrl("http://site.test/d"))));
		}

		[Fact]
		public void ReplayStartsAtTheNearestAddressAndFindsTheWayDown()
		{
			CrawlTree.CrawlTree Tree = new CrawlTree.CrawlTree("http://site.test/");
			// Builds the chain root, Page (a link), Script (a JsLink under Page), Event (a
			// DomEvent under Script).
			CrawlTreeNode Page = Link(Tree.RootNode, "http://site.test/a");
			CrawlTreeNode Script = AddChild(Page, new CrawlTreeNode(Page, new JsLink(new Element("a", "", "", "go", 0), "javascript:go()")));
			CrawlTreeNode Event = AddChild(Script, new CrawlTreeNode(Script, new DomEvent(new Element("span", "", "", "clicker", 0), "click")));

			// Event and Script give Page, their nearest ancestor reached by address. Page gives
			// root rather than itself, and only root gives itself.
			Assert.Same(Page, Event.GetDirectVisitableParentNode());
			Assert.Same(Page, Script.GetDirectVisitableParentNode());
			Assert.Same(Tree.RootNode, Page.GetDirectVisitableParentNode());
			Assert.Same(Tree.RootNode, Tree.RootNode.GetDirectVisitableParentNode());

			// Stepping down toward Event goes from root to Page and from Page to Script. From
			// Script the asserted result is Script.
			Assert.Same(Page, Tree.RootNode.GetNextNodeToDesendentNode(Event));
			Assert.Same(Script, Page.GetNextNodeToDesendentNode(Event));
			Assert.Same(Script, Script.GetNextNodeToDesendentNode(Event));
			// Page is not below Script, so the result is null.
			Assert.Null(Script.GetNextNodeToDesendentNode(Page));
			// A node three levels down is found by its id from the tree.
			Assert.Same(Event, Tree.FindNode(Event.NodeId));
		}

		[Fact]
		public void ElementsMatchByTheComparedElementsStrongestIdentifier()
		{
			// The groups are named for which value decides: ById's fourth value, ByName's second,
			// ByClass's third, and ByPosition's index alone.
			Element ById = new Element("a", "next", "menu", "go", 3);
			// Differing tags never match, even with every other value equal.
			Assert.False(new Element("span", "next", "menu", "go", 3).IsElementSimilarTo(ById));
			// Against ById only the fourth value counts: name, class and index all differ here and
			// the elements still match.
			Assert.True(new Element("a", "other", "other", "go", 9).IsElementSimilarTo(ById));
			Assert.False(new Element("a", "next", "menu", "stop", 3).IsElementSimilarTo(ById));

			Element ByName = new Element("a", "next", "menu", "", 3);
			// ByName has an empty fourth value, so the second value decides and index 7 against 3
			// does not matter.
			Assert.True(new Element("a", "next", "", "go", 7).IsElementSimilarTo(ByName));
			Assert.False(new Element("a", "prev", "menu", "", 3).IsElementSimilarTo(ByName));

			Element ByClass = new Element("a", "", "menu", "", 3);
			// ByClass needs both the same class and the same index; index 4 fails even with an
			// equal class.
			Assert.True(new Element("a", "", "menu", "go", 3).IsElementSimilarTo(ByClass));
			Assert.False(new Element("a", "", "menu", "", 4).IsElementSimilarTo(ByClass));
			Assert.False(new Element("a", "", "other", "", 3).IsElementSimilarTo(ByClass));

			Element ByPosition = new Element("a", "", "", "", 3);
			// With nothing but an index, any element of the tag at index 3 matches, whatever its
			// other values.
			Assert.True(new Element("a", "next", "menu", "go", 3).IsElementSimilarTo(ByPosition));
			Assert.False(new Element("a", "", "", "", 4).IsElementSimilarTo(ByPosition));
		}

		[Fact]
		public void CrawlerRefusesDeepForeignAvoidedAndVisitedNodes()
		{
			// Allows a depth of 1, and refuses addresses starting with the private prefix.
			Crawler.Crawler SiteCrawler = new Crawler.Crawler(new CrawlInput("http://site.test/index.html", new List<String>() { "http://site.test/private" }, 1));
			CrawlTreeNode Root = SiteCrawler.CrawlTree.RootNode;
			CrawlTreeNode Page = Link(Root, "http://site.test/page.html");

			Assert.True(SiteCrawler.CanCrawl(Page));
			// A JsLink has no address, so the host and avoid checks do not apply to it.
			Assert.True(SiteCrawler.CanCrawl(new CrawlTreeNode(Root, new JsLink(new Element("a", "", "", "go", 0), "javascript:go()"))));
			// A child of Page lies deeper than the allowed depth of 1 and is refused.
			Assert.False(SiteCrawler.CanCrawl(new CrawlTreeNode(Page, new ScrapedUrl("http://site.test/deeper.html"))));
			// A passive address on another host is refused like a link.
			Assert.False(SiteCrawler.CanCrawl(new CrawlTreeNode(Root, new PassivelyScrapedUrl("http://elsewhere.test/page.html"))));
			// Refused because the address starts with an avoided prefix.
			Assert.False(SiteCrawler.CanCrawl(new CrawlTreeNode(Root, new ScrapedUrl("http://site.test/private/page.html"))));

			// Once Page has a node URL, a new link to the same address is refused as already
			// visited.
			Page.SetNodeUrl("http://site.test/page.html");
			Assert.False(SiteCrawler.CanCrawl(new CrawlTreeNode(Root, new ScrapedUrl("http://site.test/page.html"))));
		}
	}
}
