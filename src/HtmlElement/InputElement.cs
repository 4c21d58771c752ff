/*
 * Describes an input element, adding its type and value attributes to the common fields that the
 * base constructor reads.
 */
using System;
using OpenQA.Selenium;

namespace WebDriverCrawler.HtmlElement
{
	public class InputElement:Element
	{
		private String intInputType = "";
		private String intValue = "";

		public InputElement(IWebElement _Element, int _ElementIndex):base(_Element , _ElementIndex)
		{
			intInputType = Tools.GetAttributeValue(_Element, "type");
			intValue = Tools.GetAttributeValue(_Element,"value");
		}

		public String InputType
		{
			get { return intInputType; }
		}

		public String Value
		{
			get { return intValue; }
		}
	}
}
