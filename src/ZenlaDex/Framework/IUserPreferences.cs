using System;
using System.Collections.Generic;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Bit flags, so Merged and StationSpecific can be combined, for example Merged |
    /// StationSpecific gives 0x3.
    /// </summary>
    [Flags]
    public enum UserPreferenceOptions
    {
        /// <summary>
        /// Zero means no extra data sources are considered, and it is the default for every Get and
        /// Set overload.
        /// </summary>
        None = 0x0, //Contains no flags.
        Merged = 0x1, //Indicates if the merged configuration file data should be considered.
        StationSpecific = 0x2, //Indicates if the per station configuration file data should be considered.
    }

    ///<summary>
    /// Interface for accessing and modifying/writing user specific preferences for an application.
    /// Preferences should be grouped logically under a preferencesGroup and stored under a certain name/key.
    /// The class implementing the interface can manage this data in any way it sees fit (e.g. persistence
    /// in an XML file, data base, registry, ...).
    ///</summary>
    public interface IUserPreferences
    {
        ///<summary>
        /// Gets the current value for a user preference
        ///</summary>
        /// <typeparam name="T">Generic type specifying the expected type of the preference value. It has to be a serializable type.</typeparam>
        ///<param name="preferencesGroup">The group under which the preference is categorized</param>
        ///<param name="preferencesKey">The key under which the preference value is stored</param>
        ///<param name="defaultValue">The default value to be returned in case no preference can be found</param>
        ///<param name="options">Optional preference search options, which enable/disable considering specific data</param>
        ///<returns>The value of the user preference as type T, or defaultValue if the value is not found.</returns>
        T Get<T>(string preferencesGroup, string preferencesKey, T defaultValue = default(T), UserPreferenceOptions options = UserPreferenceOptions.None);

        ///<summary>
        /// Gets the value of a user preference lists
        ///</summary>
        /// <typeparam name="T">Generic type specifying the expected type of the preference value. It has to be a serializable type.</typeparam>
        ///<param name="preferencesGroup">The group under which the preference is categorized</param>
        ///<param name="preferencesKey">The key under which the preference value is stored</param>
        ///<param name="defaultValue">The default value to be returned in case no preference can be found</param>
        ///<param name="options">Optional preference search options, which enable/disable considering specific data</param>
        ///<returns>The value of the user preference as List type T, or defaultValue if the value is not found.</returns>
        List<T> GetList<T>(string preferencesGroup, string preferencesKey, List<T> defaultValue = null, UserPreferenceOptions options = UserPreferenceOptions.None);

        ///<summary>
        /// Sets the value for a user preference
        ///</summary>
        /// <typeparam name="T">Generic type specifying the expected type of the preference value. It has to be a serializable type.</typeparam>
        ///<param name="preferencesGroup">The group under which the preference is categorized</param>
        ///<param name="preferencesKey">The key under which the preference value is stored</param>
        ///<param name="preferencesValue">The new value of the user preference</param>
        ///<param name="options">Optional preference write options, which allow the user to influence what and how data is written.</param>
        void Set<T>(string preferencesGroup, string preferencesKey, T preferencesValue, UserPreferenceOptions options = UserPreferenceOptions.None);

        ///<summary>
        /// Sets the list value for a user preference
        ///</summary>
        /// <typeparam name="T">Generic type specifying the expected type of the preference value. It has to be a serializable type.</typeparam>
        ///<param name="preferencesGroup">The group under which the preference is categorized</param>
        ///<param name="preferencesKey">The key under which the preference value is stored</param>
        ///<param name="preferencesValue">The new value of the user preference</param>
        ///<param name="options">Optional preference write options, which allow the user to influence what and how data is written.</param>
        void SetList<T>(string preferencesGroup, string preferencesKey, List<T> preferencesValue, UserPreferenceOptions options = UserPreferenceOptions.None);
    }
}
