/*
 * Builds the window's controls in code and starts a crawl from the entered settings when Crawl is
 * pressed. The crawl runs on a background thread and logs through the static CurrentUi. ShowLog
 * moves each call onto the window's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace WebDriverCrawler
{
	/// <summary>
	/// The program's window: the crawl's settings, a Crawl button and the log the crawl writes to.
	/// </summary>
	public class Main : Form
	{
		/// <summary>
		/// Set by every constructor, so it refers to the latest window; the tests create a Main
		/// only to give the crawl a log.
		/// </summary>
		private static Main intCurrentUi = null;
		private TextBox intUrlToCrawl = new TextBox();
		private TextBox intUrlsToAvoid = new TextBox();
		private NumericUpDown intMaxDepth = new NumericUpDown();
		private Button intCrawlButton = new Button();
		private TextBox intLog = new TextBox();

		public Main()
		{
			intCurrentUi = this;
			Text = "WebDriverCrawler";
			ClientSize = new Size(640, 480);

			Controls.Add(new Label() { Text = "Start address", Location = new Point(8, 11), AutoSize = true });
			intUrlToCrawl.SetBounds(130, 8, 502, 20);
			intUrlToCrawl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			Controls.Add(new Label() { Text = "Addresses to avoid", Location = new Point(8, 37), AutoSize = true });
			intUrlsToAvoid.SetBounds(130, 34, 502, 60);
			intUrlsToAvoid.Multiline = true;
			intUrlsToAvoid.ScrollBars = ScrollBars.Vertical;
			intUrlsToAvoid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			Controls.Add(new Label() { Text = "Maximum depth", Location = new Point(8, 103), AutoSize = true });
			intMaxDepth.SetBounds(130, 100, 60, 20);
			// The crawl depth shown when the window opens.
			intMaxDepth.Value = 10;

			intCrawlButton.SetBounds(200, 99, 80, 24);
			intCrawlButton.Text = "Crawl";
			intCrawlButton.Click += CrawlButtonClick;

			// The name lets the tests find this box through Controls["Log"].
			intLog.Name = "Log";
			intLog.SetBounds(8, 130, 624, 342);
			intLog.Multiline = true;
			intLog.ReadOnly = true;
			intLog.ScrollBars = ScrollBars.Both;
			intLog.WordWrap = false;
			intLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			Controls.AddRange(new Control[] { intUrlToCrawl, intUrlsToAvoid, intMaxDepth, intCrawlButton, intLog });
		}

		public static Main CurrentUi
		{
			get { return intCurrentUi; }
		}

		public void ShowLog(String _Message)
		{
			// The crawl thread calls ShowLog directly. Invoke reruns it on the window's thread and
			// waits, and the return keeps the message from being appended twice.
			if (InvokeRequired)
			{
				Invoke(new Action<String>(ShowLog), _Message);
				return;
			}

			intLog.AppendText(_Message + Environment.NewLine);
		}

		private void CrawlButtonClick(object _Sender, EventArgs _Args)
		{
			List<String> UrlsToAvoid = new List<String>();
			// Each non-blank line, trimmed, becomes one address prefix to avoid.
			foreach (String Line in intUrlsToAvoid.Lines)
			{
				if (Line.Trim().Length > 0) UrlsToAvoid.Add(Line.Trim());
			}

			// The depth comes from NumericUpDown as a decimal, hence the cast to int.
			Crawler.Crawler CurrentCrawler = new Crawler.Crawler(new CrawlInput(intUrlToCrawl.Text.Trim(), UrlsToAvoid, (int)intMaxDepth.Value));
			// The crawl runs beside the window so that the window stays live.
			Thread CrawlThread = new Thread(CurrentCrawler.Crawl);
			// As a background thread, the crawl does not keep the process alive once the window
			// closes.
			CrawlThread.IsBackground = true;
			CrawlThread.Start();
		}
	}
}
