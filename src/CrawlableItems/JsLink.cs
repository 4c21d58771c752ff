using System;
using WebDriverCrawler.HtmlElement;

namespace WebDriverCrawler.CrawlableItems
{
	/// <summary>
	/// A link whose href is a javascript: script, and that script.
	/// </summary>
	public class JsLink
	{
		private Element intElement = null;
		private String intScript = "";

		public JsLink(Element _Element, String _Script)
		{
			intElement = _Element;
			intScript = _Script;
		}

		public Element Element
		{
			get { return intElement; }
		}

		public String Script
		{
			get { return intScript; }
		}

		public Boolean IsSimilarTo(JsLink _JsLink)
		{
			return intElement.IsElementSimilarTo(_JsLink.Element) && intScript.Equals(_JsLink.Script);
		}
	}
}
