using System;
using System.Collections;


namespace ZenlaDex.ConfigArea.ServiceAgents
{
	/// <summary>
	/// Summary description for IPreferenceStore.
	/// </summary>
	public interface IPreferenceStore
	{
		string Name { get;} //human readable name of the Preference store
		Uri LocationUri { get; set;}	//physical location of the System Preferences data store - DB connection string or LDAP connection url

		/// <summary>
		/// A null type means every category. The all-preferences type relies on this.
		/// </summary>
		string RetrievePreferences (string entityKey, IPreferenceType type);
		void UpdatePreferences (string entityKey, IPreferenceType type, string preferencesXml, ArrayList childDNs);
		/// <summary>
		/// This updates only the part under preferenceKey. The other overload replaces the
		/// category's whole XML.
		/// </summary>
		void UpdatePreferences (string entityKey, string preferenceKey, IPreferenceType type, string preferencesXml, ArrayList childDNs);
		void ClearPreferences(string entityKey, IPreferenceType type, ArrayList childDNs);
		/// <summary>
		/// This goes further than ClearPreferences, as it also clears the entity's associated
		/// groups.
		/// </summary>
		void ClearAllPreferences(string entityKey, IPreferenceType type, ArrayList childDNs);
	    /// <summary>
	    /// This returns stored values for the type's group across all entities rather than one
	    /// entity.
	    /// </summary>
	    string RetrieveAllPreferencesForGroup(IPreferenceType type);
	}
}
