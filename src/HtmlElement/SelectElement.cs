/*
 * Wraps a page's select element and, when constructed, captures each option found beneath it as an
 * OptionElement, exposing them as a list.
 */
using System.Collections.Generic;
using OpenQA.Selenium;



namespace WebDriverCrawler.HtmlElement
{
    public class SelectElement : Element
    {
        private List<OptionElement> intOptionElements = new List<OptionElement>();

        public SelectElement(IWebElement _Element, int _ElementIndex)
            : base(_Element, _ElementIndex)
        {
            // Options are looked up once here, so options added to the page later do not appear in
            // the list.
            foreach(var Option in _Element.FindElements(By.TagName("option")))
            {
                intOptionElements.Add(new OptionElement(Option,-1));
            }
        }

        public List<OptionElement> OptionElements
        {
            // Returns the stored list itself, so changes a caller makes to it alter this element's
            // options.
            get { return intOptionElements; }
        }
    }
}
