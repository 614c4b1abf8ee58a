using System;
using ZenlaDex.Framework;

namespace ZenlaDex.TeachingFile
{
	/// <summary>
	/// A hyperlink that can be opened in a web browser.
	/// </summary>
	public class Hyperlink
	{
		private string url;
		/// <summary>
		/// Starts false and is set only by Activate; nothing here resets it.
		/// </summary>
		private bool visited;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="urlText">The URL of the hyperlink.</param>
		public Hyperlink(string urlText)
		{
			// Stored as given. A null URL makes Activate throw on StartsWith, and ToString would
			// return null.
			this.url = urlText;
		}

		/// <summary>
		/// Returns the visited state of the hyperlink.
		/// </summary>
		public bool Visited 
		{
			get
			{
				return this.visited;
			}
		}

		/// <summary>
		/// This is called when the user selects the hyperlink to open in a web browser.
		/// </summary>
		public void Activate()
		{
			// set the 'visited' flag
			visited = true;

			// open in a browser
			if (url.StartsWith("http:") || url.StartsWith("https:") || url.StartsWith("www.") || url.StartsWith("ftp:"))
			{
				// leave as it is
				Utilities.LaunchBrowser(url);
			}
			else
			{
				// add "http://"
				Utilities.LaunchBrowser("http://" + url);
			}
		}

		/// <summary>
		/// Overrides so that the object returns the url text when queried in its
		/// string form.
		/// </summary>
		/// <returns>The url text associated with the hyperlink.</returns>
        public override string ToString()
		{
			return this.url;
		}
	}
}
