using System;

namespace WebDriverCrawler.CrawlableItems
{
	/// <summary>
	/// The address of a link found on a page.
	/// </summary>
	public class ScrapedUrl
	{
		private String intUrl = "";

		public ScrapedUrl(String _Url)
		{
			intUrl = _Url;
		}

		public String Url
		{
			get { return intUrl; }
		}

		public Boolean IsSimilarTo(ScrapedUrl _Url)
		{
			return intUrl.Equals(_Url.Url);
		}
	}
}
