/*
 * GetPreferences returns void, and preference text is held in the settable PreferenceData string.
 */
using System.Collections;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
	public interface IPreferencesAgent
	{
		void SetPreferences(string key, ArrayList childDNs);
		void GetPreferences(string key);

		string PreferenceData { get; set; }
	}
}
