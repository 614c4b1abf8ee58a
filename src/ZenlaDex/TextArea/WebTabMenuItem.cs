/*
 * A menu item that can carry a reference to a web tab page alongside its text and click handler.
 */
using System;
using System.Windows.Forms;

namespace ZenlaDex.TextArea
{
	internal class WebTabMenuItem : MenuItem
	{
		private WebTabPage page;

		public WebTabPage Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
			}
		}

		public WebTabMenuItem(string text, EventHandler e) : base(text, e)
		{
		}
	}
}
