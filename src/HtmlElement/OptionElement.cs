/*
 * Describes a select option, adding its value attribute to the common element fields.
 */
using System;
using OpenQA.Selenium;

namespace WebDriverCrawler.HtmlElement
{
	public class OptionElement : Element
	{
		private String intValue = "";

		public OptionElement(IWebElement _Element, int _ElementIndex):base(_Element , _ElementIndex)
		{
			intValue = Tools.GetAttributeValue(_Element, "value");
		}
		public String Value
		{
			get { return intValue; }
		}
	}
}
