namespace WebDriverCrawler.CrawlTree
{
	/// <summary>
	/// The action that leads to a node: opening the start address or a found address, clicking a
	/// script link, submitting a form, firing a DOM event or selecting an option.
	/// </summary>
	public enum CrawlActionType
	{
		RootNode,
		ScrapedUrl,
		JsLinkClick,
		FormSubmission,
		DomEvent,
		OptionSelection,
		PassivelyScrapedUrl
	}
}
