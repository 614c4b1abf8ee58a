/*
 * Event data that carries a location string and a name string. Both start empty with the
 * parameterless constructor, and both can be reassigned through their setters.
 */
using System;

namespace ZenlaDex.AtAGlance.Config
{
	public class LinkEventArgs : EventArgs
	{
		private string location = "";
		private string name = "";

		public LinkEventArgs()
		{
		}

		public LinkEventArgs(string location, string name)
		{
			this.location = location;
			this.name = name;
		}

		public string Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
	}
}
