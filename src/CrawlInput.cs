/*
 * Holds the settings for one crawl: the starting URL, the URLs to skip and the depth limit, all
 * set by the constructor.
 */
using System;
using System.Collections.Generic;

namespace WebDriverCrawler
{
	class CrawlInput
	{
		internal String UrlToCrawl = "";
		internal List<String> UrlsToAvoid = new List<string>();
		internal int MaxDepth = 10;

		internal CrawlInput(String _UrlToCrawl, List<String> _UrlsToAvoid, int _MaxDepth)
		{
			UrlToCrawl = _UrlToCrawl;
			UrlsToAvoid = _UrlsToAvoid;
			MaxDepth = _MaxDepth;
		}
	}
}
