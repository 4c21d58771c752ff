using System;

namespace WebDriverCrawler.CrawlableItems
{
	/// <summary>
	/// An address found written in the page source rather than in a link; as a ScrapedUrl it
	/// compares with links too.
	/// </summary>
	public class PassivelyScrapedUrl : ScrapedUrl
	{
		public PassivelyScrapedUrl(String _Url):base(_Url)
		{
		}
	}
}
