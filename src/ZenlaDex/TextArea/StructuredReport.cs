using System;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Holds the html of a structured report.
	/// </summary>
	public class StructuredReport
	{
		/// <summary>
		/// Var string to store the html of the report.
		/// </summary>
		private String html;

		/// <summary>
		/// Property to get/set the html of the report.
		/// </summary>
		public string Html
		{
			get { return html; }
			set { html = value; }
		}

		/// <summary>
		/// Stores the given html as is, including null.
		/// </summary>
		public StructuredReport(string html)
		{
			this.html = html;
		}
	}
}
