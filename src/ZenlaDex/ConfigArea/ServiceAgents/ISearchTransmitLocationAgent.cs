/*
 * Declares a mapping-list event delegate, and an agent that exposes lists of search and transmit
 * locations next to a parameterless GetLocations call.
 */
using System.Collections.Generic;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
	public delegate void MappingListEventHandler(object sender, MappingListEventArgs e);

	public interface ISearchTransmitLocationAgent
	{
		#region Properties
		List<ISearchLocation>	SearchLocations			{ get; }
		List<ISearchLocation>	TransmitLocations		{ get; }
		#endregion End - Properties

		void GetLocations();
	}
}
