/*
 * Pairs a select with one of its options, and Browser makes one per option, all sharing one
 * SelectElement. IsSimilarTo asks for a similar select and an equal option value, so the option's
 * text plays no part.
 */
using System;
using WebDriverCrawler.HtmlElement;

namespace WebDriverCrawler.CrawlableItems
{
	/// <summary>
	/// One option of a select, to be chosen.
	/// </summary>
	public class SelectOption
	{
		private SelectElement intSelect = null;
		private OptionElement intOption = null;

		public SelectOption(SelectElement _Select, OptionElement _Option)
		{
			intSelect = _Select;
			intOption = _Option;
		}

		public SelectElement Select
		{
			get { return intSelect; }
		}

		public OptionElement Option
		{
			get { return intOption; }
		}

		public Boolean IsSimilarTo(SelectOption _SelectOption)
		{
			return intSelect.IsElementSimilarTo(_SelectOption.Select) && intOption.Value.Equals(_SelectOption.Option.Value);
		}
	}
}
