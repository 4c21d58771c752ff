/*
 * Drives one Chrome session through Selenium for the crawl, and every member works on the single
 * intDriver that Open creates. Visit takes a node, does its action on the current page by action
 * type, and then waits briefly for any navigation. Items saved earlier are turned back into live
 * elements by FindElement, which matches on tag and position. GetAllCrawlableItemsFromCurrentPage
 * reads links, forms, handler attributes, selects and addresses in the raw source into a
 * Collection, which becomes the crawl's next nodes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using WebDriverCrawler.CrawlableItems;
using WebDriverCrawler.CrawlTree;
using WebDriverCrawler.HtmlElement;

namespace WebDriverCrawler.Crawler
{
	/// <summary>
	/// One Chromium session driven by Selenium: does a node's action on the current page and reads
	/// the crawlable items of the page it shows.
	/// </summary>
	public class Browser
	{
		/// <summary>
		/// Null until Open and again after Close, so Visit, CurrentUrl and reading a page need Open
		/// first.
		/// </summary>
		private IWebDriver intDriver = null;
		/// <summary>
		/// Typed into empty text fields before a submit; the crawl test expects it back as
		/// second.html?q=WebDriverCrawler.
		/// </summary>
		private String intFillerWord = "WebDriverCrawler";
		/// <summary>
		/// The attributes read as DOM events; each name minus its "on" prefix is the event fired,
		/// so onmouseover gives mouseover. The CSS selector in GetAllCrawlableItemsFromCurrentPage
		/// must list the same three.
		/// </summary>
		private String[] intEventAttributes = { "onclick", "ondblclick", "onmouseover" };
		/// <summary>
		/// Includes "" so that an input whose type reads as empty is filled like a text field.
		/// </summary>
		private String[] intTextInputTypes = { "", "text", "search", "email", "password" };

		public void Open()
		{
			// Quits any earlier session first, so calling Open twice leaves only one browser
			// running.
			Close();
			ChromeOptions Options = new ChromeOptions();
			// Chromium refuses to start as root with its sandbox.
			Options.AddArgument("--no-sandbox");
			intDriver = new ChromeDriver(Options);
		}

		public void Close()
		{
			if (intDriver != null)
			{
				intDriver.Quit();
				// Clearing the field lets Close be called again harmlessly and Open start fresh.
				intDriver = null;
			}
		}

		public String CurrentUrl
		{
			get { return intDriver.Url; }
		}

		public void Visit(CrawlTreeNode _Node)
		{
			// Taken before the action so that WaitForNavigationFrom can tell when this page has
			// been replaced.
			IWebElement PageBefore = intDriver.FindElement(By.TagName("html"));
			switch (_Node.ActionType)
			{
				case CrawlActionType.RootNode:
					// Only the root node carries its own start address, hence the cast.
					intDriver.Navigate().GoToUrl(((CrawlTreeRootNode)_Node).RootUrl);
					break;

				case CrawlActionType.ScrapedUrl:
					intDriver.Navigate().GoToUrl(_Node.ScrapedUrl.Url);
					break;

				case CrawlActionType.PassivelyScrapedUrl:
					intDriver.Navigate().GoToUrl(_Node.PassivelyScrapedUrl.Url);
					break;

				case CrawlActionType.JsLinkClick:
					FindElement(_Node.JsLink.Element).Click();
					break;

				case CrawlActionType.FormSubmission:
					IWebElement FormToSubmit = FindElement(_Node.Form.Element);
					// Fills only named, empty, text-like inputs, found by name inside this form; a
					// field with a preset value keeps it. For example, an empty input named q
					// receives WebDriverCrawler.
					foreach (InputElement Input in _Node.Form.Element.InputElements)
					{
						if (intTextInputTypes.Contains(Input.InputType) && Input.Name.Length > 0 && Input.Value.Length == 0)
						{
							FormToSubmit.FindElement(By.Name(Input.Name)).SendKeys(intFillerWord);
						}
					}
					FormToSubmit.Submit();
					break;

				// Fires the event by script with bubbles set, so handlers on ancestors of the
				// element also see it.
				case CrawlActionType.DomEvent:
					((IJavaScriptExecutor)intDriver).ExecuteScript("arguments[0].dispatchEvent(new Event(arguments[1], { bubbles: true }));", FindElement(_Node.DomEvent.Element), _Node.DomEvent.EventName);
					break;

				case CrawlActionType.OptionSelection:
					// Finds the select again, then the first option whose value attribute equals
					// the saved one. First throws InvalidOperationException if no option has that
					// value.
					FindElement(_Node.SelectOption.Select).FindElements(By.TagName("option")).First(Option => Tools.GetAttributeValue(Option, "value").Equals(_Node.SelectOption.Option.Value)).Click();
					break;
			}
			// Runs after every action type, including plain navigations.
			WaitForNavigationFrom(PageBefore);
		}

		/// <summary>
		/// A script link or a form starts its navigation a moment after the action; waits up to half a
		/// second for the page to go, so that what is read next comes from the page it leads to.
		/// </summary>
		private void WaitForNavigationFrom(IWebElement _Page)
		{
			// Polls every 50 ms until 500 ms have passed, which makes about ten checks at most.
			DateTime Deadline = DateTime.Now.AddMilliseconds(500);
			// Reading TagName on an element of a replaced page throws
			// StaleElementReferenceException, which ends the wait early. A page that stays put
			// uses the whole half second.
			try
			{
				while (DateTime.Now < Deadline && _Page.TagName.Length > 0) Thread.Sleep(50);
			}
			catch (StaleElementReferenceException)
			{
			}
		}

		/// <summary>
		/// Finds the live element that a saved element stands for among those of its tag.
		/// </summary>
		private IWebElement FindElement(Element _Element)
		{
			// Each live element is wrapped with its index among elements of the same tag, the same
			// scheme used when items are saved, so position-based matching lines up.
			ReadOnlyCollection<IWebElement> Elements = intDriver.FindElements(By.TagName(_Element.TagName));
			for (int i = 0; i < Elements.Count; i++)
			{
				if (new Element(Elements[i], i).IsElementSimilarTo(_Element)) return Elements[i];
			}

			throw new NoSuchElementException(String.Format("No {0} element like the saved one is on the page.", _Element.TagName));
		}

		public Collection GetAllCrawlableItemsFromCurrentPage()
		{
			Collection Items = new Collection();

			ReadOnlyCollection<IWebElement> Links = intDriver.FindElements(By.TagName("a"));
			for (int i = 0; i < Links.Count; i++)
			{
				String Href = Tools.GetAttributeValue(Links[i], "href");
				// Anchors without an href are skipped entirely.
				if (Href.Length == 0) continue;

				if (Href.StartsWith("javascript:"))
				{
					Items.JsLinks.Add(new JsLink(new Element(Links[i], i), Href));
				}
				else
				{
					Items.ScrapedUrls.Add(new ScrapedUrl(new Uri(new Uri(intDriver.Url), Href).AbsoluteUri));
				}
			}

			ReadOnlyCollection<IWebElement> Forms = intDriver.FindElements(By.TagName("form"));
			for (int i = 0; i < Forms.Count; i++)
			{
				Items.Forms.Add(new Form(new FormElement(Forms[i], i)));
			}

			foreach (IWebElement EventElement in intDriver.FindElements(By.CssSelector("[onclick], [ondblclick], [onmouseover]")))
			{
				// Skipped because such links were already collected as JsLinks above.
				if (EventElement.TagName.Equals("a") && Tools.GetAttributeValue(EventElement, "href").StartsWith("javascript:")) continue;

				// The index among elements of the same tag is found by IndexOf, which keeps the
				// scheme FindElement relies on. One Element is shared by every event of that
				// element.
				Element SavedElement = new Element(EventElement, intDriver.FindElements(By.TagName(EventElement.TagName)).IndexOf(EventElement));
				foreach (String EventAttribute in intEventAttributes)
				{
					if (Tools.GetAttributeValue(EventElement, EventAttribute).Length > 0)
					{
						// Drops "on" from the attribute name, so ondblclick fires dblclick.
						Items.DomEvents.Add(new DomEvent(SavedElement, EventAttribute.Substring(2)));
					}
				}
			}

			ReadOnlyCollection<IWebElement> Selects = intDriver.FindElements(By.TagName("select"));
			for (int i = 0; i < Selects.Count; i++)
			{
				SelectElement Select = new SelectElement(Selects[i], i);
				foreach (OptionElement Option in Select.OptionElements)
				{
					// Produces one item per option, and all options of a select share one
					// SelectElement.
					Items.SelectOptions.Add(new SelectOption(Select, Option));
				}
			}

			// Every http or https address in the raw source is taken up to whitespace, a quote or
			// an angle bracket. Repeats and other hosts are kept here, and CanCrawl later refuses
			// those on another host.
			foreach (Match Address in Regex.Matches(intDriver.PageSource, @"https?://[^\s""'<>]+"))
			{
				Items.PassivelyScrapedUrls.Add(new PassivelyScrapedUrl(Address.Value));
			}

			return Items;
		}
	}
}
