/*
 * Defines a preference type: its name, its groups and a settable store, plus caching flags and
 * hours. Its methods get, set and clear preference XML per entity key, and the calls that write or
 * clear also take child DNs.
 */
using System.Collections;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
	public interface IPreferenceType
	{
		#region Properties
		string Name { get; }
		string GroupName { get; }
		ArrayList AssociatedGroups { get; }
		bool AsynchronousFetch { get; }
		IPreferenceStore Store { get; set; }
		bool Cacheable { get; }
		int CacheExpiresInHours { get; }
		#endregion

		#region Methods
		string GetPreferences(string entityKey, string preferenceKey);
		void SetPreferences(string entityKey, string preferencesXml, ArrayList childDNs);
		/// <summary>
		/// Unlike the void overload, this one also takes a preference key and returns a bool.
		/// </summary>
		bool SetPreferences(string entityKey, string preferenceKey, string preferencesXml, ArrayList childDNs);
		void ClearPreferences(string entityKey, ArrayList childDNs);
		void ClearAllPreferences(string entityKey, ArrayList childDNs);
		string GetAllPreferencesForGroup();
		#endregion
	}
}
