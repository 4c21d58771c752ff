/*
 * Pairs a saved element with the name of an event to fire on it, without the "on" prefix, such as
 * click. IsSimilarTo needs both an equal event name and a similar element, so click and mouseover
 * on one element stay two items.
 */
using System;
using WebDriverCrawler.HtmlElement;

namespace WebDriverCrawler.CrawlableItems
{
	/// <summary>
	/// An event such as click that an element handles.
	/// </summary>
	public class DomEvent
	{
		private Element intElement = null;
		private String intEventName = "";

		public DomEvent(Element _Element, String _EventName)
		{
			intElement = _Element;
			intEventName = _EventName;
		}

		public Element Element
		{
			get { return intElement; }
		}

		public String EventName
		{
			get { return intEventName; }
		}

		public Boolean IsSimilarTo(DomEvent _DomEvent)
		{
			return intEventName.Equals(_DomEvent.EventName) && intElement.IsElementSimilarTo(_DomEvent.Element);
		}
	}
}
