using System;
using WebDriverCrawler.HtmlElement;

namespace WebDriverCrawler.CrawlableItems
{
	/// <summary>
	/// A form that can be filled in and submitted.
	/// </summary>
	public class Form
	{
		private FormElement intElement = null;

		public Form(FormElement _Element)
		{
			intElement = _Element;
		}

		public FormElement Element
		{
			get { return intElement; }
		}

		public Boolean IsSimilarTo(Form _Form)
		{
			return intElement.IsElementSimilarTo(_Form.Element) && intElement.FormAction.Equals(_Form.Element.FormAction);
		}
	}
}
