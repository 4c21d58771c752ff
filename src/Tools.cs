using System;
using OpenQA.Selenium;

namespace WebDriverCrawler
{
	/// <summary>
	/// Small helpers for reading page elements.
	/// </summary>
	static class Tools
	{
		/// <summary>
		/// The attribute's value as written in the page, or "" when the element has none.
		/// </summary>
		internal static String GetAttributeValue(IWebElement _Element, String _AttributeName)
		{
			String Value = _Element.GetDomAttribute(_AttributeName);
			return Value == null ? "" : Value;
		}
	}
}
