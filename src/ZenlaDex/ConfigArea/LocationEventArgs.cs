using System;
using ZenlaDex.ConfigArea.ServiceAgents;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for LocationEventArgs.
	/// </summary>
	public class LocationEventArgs : EventArgs 
	{
		private ISearchLocation	location		= null;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public LocationEventArgs() 
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="location"></param>
		public LocationEventArgs(ISearchLocation location) 
		{
			Location = location;
		}

		/// <summary>
		/// Null is allowed here, and the parameterless constructor leaves the location null.
		/// </summary>
		public ISearchLocation Location 
		{
			get { return location; }
			set { location = value; }
		}
	}
}
