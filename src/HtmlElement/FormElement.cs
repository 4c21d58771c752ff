/*
 * Describes a form: its action attribute and every input element inside it, each read through
 * Selenium when the form is built.
 */
using System;
using System.Collections.Generic;
using OpenQA.Selenium;

namespace WebDriverCrawler.HtmlElement
{
	public class FormElement : Element
	{
		private String intFormAction = "";
		private List<InputElement> intInputElements = new List<InputElement>();
	

		public FormElement(IWebElement _Element, int _ElementIndex):base(_Element, _ElementIndex)
		{
			intFormAction = Tools.GetAttributeValue(_Element,"action");

			foreach (IWebElement InputElement in _Element.FindElements(By.TagName("input")))
			{
				// Every input gets index -1, so position never tells the inputs apart.
				intInputElements.Add(new InputElement(InputElement, -1));
			}
		}

		public String FormAction
		{
			get { return intFormAction; }
		}

		public List<InputElement> InputElements
		{
			get { return intInputElements; }
		}
	}
}
