/*
 * Holds what one page yields for the crawl in six lists, one per item kind. Each list is created
 * empty with the object, so none is ever null. Browser.GetAllCrawlableItemsFromCurrentPage fills
 * them through the getters. The getters hand out the lists themselves, so callers add to and read
 * the same instances.
 */
using System.Collections.Generic;

namespace WebDriverCrawler.CrawlableItems
{
	/// <summary>
	/// Everything crawlable found on one page, by kind.
	/// </summary>
	public class Collection
	{
		private List<ScrapedUrl> intScrapedUrls = new List<ScrapedUrl>();
		private List<JsLink> intJsLinks = new List<JsLink>();
		private List<Form> intForms = new List<Form>();
		private List<DomEvent> intDomEvents = new List<DomEvent>();
		private List<SelectOption> intSelectOptions = new List<SelectOption>();
		private List<PassivelyScrapedUrl> intPassivelyScrapedUrls = new List<PassivelyScrapedUrl>();

		public List<ScrapedUrl> ScrapedUrls
		{
			get { return intScrapedUrls; }
		}

		public List<JsLink> JsLinks
		{
			get { return intJsLinks; }
		}

		public List<Form> Forms
		{
			get { return intForms; }
		}

		public List<DomEvent> DomEvents
		{
			get { return intDomEvents; }
		}

		public List<SelectOption> SelectOptions
		{
			get { return intSelectOptions; }
		}

		public List<PassivelyScrapedUrl> PassivelyScrapedUrls
		{
			get { return intPassivelyScrapedUrls; }
		}
	}
}
