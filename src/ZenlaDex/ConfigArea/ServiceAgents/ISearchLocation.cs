/*
 * Describes a search location with AE and service references, a title, an alias, a cluster ID and
 * link flags, where only IsConstrained is writable.
 */
using System;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
	public interface ISearchLocation
	{
		#region Properties
		long	AeRef			{ get; }
		String	AeTitle			{ get; }
		String	Alias			{ get; }
		String	ClusterID		{ get; }
		long	ServiceRef		{ get; }
		bool	IsInCluster		{ get; }
		bool	IsLinked		{ get; }
		bool	IsConstrained { get; set; }
		string LocationKey { get; }

		#endregion End - Properties
	}
}
