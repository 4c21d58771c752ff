using System;
using System.Windows.Forms;

namespace WebDriverCrawler
{
	/// <summary>
	/// Starts the program's window.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new Main());
		}
	}
}
