/*
 * Maps typed get and set calls onto the static UserPreferences API by checking the type argument T
 * and calling the matching UserPreferences overload. Each call turns the StationSpecific option
 * into a boolean that is passed down, and the setters also pass the Merged option. Getters fall
 * back to the caller's default when the stored lookup yields nothing, and convert the result to T
 * at the end. Types outside each method's supported list throw ApplicationException. The class
 * keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
namespace ZenlaDex.Framework
{
  /// <summary>
  /// Implementation of IUserPreferences that reads and stores preferences using the UserPreferences class
  /// </summary>
  public class UserPreferencesStore : IUserPreferences
  {

#region Methods

    /// <summary>
    /// Get the user preferences specified by preferencesGroup and preferencesKey
    /// </summary>
    public T Get<T>(string preferencesGroup, string preferencesKey, T defaultValue = default(T), UserPreferenceOptions options = UserPreferenceOptions.None)
    {
      var stationSpecific = options.HasFlag(UserPreferenceOptions.StationSpecific);

      object res;
      // Supported types are string, Int32, bool, XElement and XmlElement, checked in that order;
      // any other T reaches the throw below.
      if (typeof(T) == typeof(string))
      {
        // Convert.ChangeType returns null for a null value with TypeCode.String, so a missing
        // default stays null rather than becoming an empty string.
        var strDefault = (string)Convert.ChangeType(defaultValue, TypeCode.String);
        res = UserPreferences.GetString(preferencesGroup, preferencesKey, stationSpecific, strDefault);
      }
      else if (typeof(T) == typeof(Int32))
      {
        res = UserPreferences.GetInt(preferencesGroup, preferencesKey, stationSpecific, Convert.ToInt32(defaultValue));
      }
      else if (typeof(T) == typeof(bool))
      {
        res = UserPreferences.GetBoolean(preferencesGroup, preferencesKey, stationSpecific, Convert.ToBoolean(defaultValue));
      }
      else if (typeof(T) == typeof(XElement))
      {
        res = UserPreferences.Get(preferencesGroup, preferencesKey, stationSpecific);
        // The station-aware lookup yields an XmlElement, which is converted to an XElement here.
        var xmlRes = res as XmlElement;
        // Anything that is not an XmlElement, including null, passes through unchanged so the null
        // check on the next line can apply the default.
        res = xmlRes != null ? XElement.Parse(xmlRes.OuterXml) : res;
        // The default is used only when the lookup returned null, not when it returned an empty
        // element.
        res = res ?? Convert.ChangeType(defaultValue, typeof(XElement));
      }
      else if (typeof(T) == typeof(XmlElement))
      {
        res = UserPreferences.Get(preferencesGroup, preferencesKey, stationSpecific);
        res = res ?? Convert.ChangeType(defaultValue, typeof(XmlElement));
      }
      else
      {
        throw new ApplicationException("This method does not support fetching preferences of type " + typeof(T));
      }

      // Convert.ChangeType hands back a value that already has type T unchanged, so the XML
      // results are returned as they are.
      return (T)Convert.ChangeType(res, typeof(T));
    }

    /// <summary>
    /// Get the list user preferences specified by preferencesGroup and preferencesKey
    /// </summary>
    public List<T> GetList<T>(string preferencesGroup, string preferencesKey, List<T> defaultValue = null, UserPreferenceOptions options = UserPreferenceOptions.None)
    {
      var stationSpecific = options.HasFlag(UserPreferenceOptions.StationSpecific);

      object res;
      // SortColumns is the only element type this method accepts.
      if (typeof(T) == typeof(Client.Core.Data.SortColumns))
      {
        res = UserPreferences.Get<ZenlaDex.Client.Core.Data.SortColumns>(preferencesGroup, preferencesKey, stationSpecific);
        // As in Get, the default list is used only when the lookup returned null.
        res = res ?? Convert.ChangeType(defaultValue, typeof(List<ZenlaDex.Client.Core.Data.SortColumns>));
      }
      else
      {
        throw new ApplicationException("This method does not support fetching preferences of type " + typeof(List<T>));
      }

      return (List<T>)Convert.ChangeType(res, typeof(List<T>));
    }

    /// <summary>
    /// Set the user preferences specified by preferencesGroup, preferencesKey and the preferences for the given type
    /// </summary>
    public void Set<T>(string preferencesGroup, string preferencesKey, T preferencesValue, UserPreferenceOptions options = UserPreferenceOptions.None)
    {
      var stationSpecific = options.HasFlag(UserPreferenceOptions.StationSpecific);
      // Merged is read only by the setters; Get and GetList ignore it.
      var merged = options.HasFlag(UserPreferenceOptions.Merged);

      if (typeof(T) == typeof(string))
      {
        var strValue = (string)Convert.ChangeType(preferencesValue, TypeCode.String);
        UserPreferences.Set(preferencesGroup, preferencesKey, strValue, stationSpecific, merged);
      }
      else if (typeof(T) == typeof(int))
      {
        // Ints and bools are stored as strings in XmlConvert form, so 42 becomes "42" and true
        // becomes "true".
        var strValue = XmlConvert.ToString(Convert.ToInt32(preferencesValue));
        UserPreferences.Set(preferencesGroup, preferencesKey, strValue, stationSpecific, merged);
      }
      else if (typeof(T) == typeof(bool))
      {
        var strValue = XmlConvert.ToString(Convert.ToBoolean(preferencesValue));
        UserPreferences.Set(preferencesGroup, preferencesKey, strValue, stationSpecific, merged);
      }
      else if (typeof(T) == typeof(XElement))
      {
        // XElement and ArrayList values are passed down in their own type instead of being turned
        // into strings.
        var xmlValue = (XElement)Convert.ChangeType(preferencesValue, typeof(XElement));
        UserPreferences.Set(preferencesGroup, preferencesKey, xmlValue, stationSpecific, merged);
      }
      else if (typeof(T) == typeof(System.Collections.ArrayList))
      {
        var list = (System.Collections.ArrayList)Convert.ChangeType(preferencesValue, typeof(System.Collections.ArrayList));
        UserPreferences.Set(preferencesGroup, preferencesKey, list, stationSpecific, merged);
      }
      else
      {
        throw new ApplicationException("This method does not support setting preferences of type " + typeof(T));
      }
    }

    /// <summary>
    /// Set the user preferences specified by preferencesGroup, preferencesKey and the preferences for the given type
    /// </summary>
    public void SetList<T>(string preferencesGroup, string preferencesKey, List<T> preferencesValue, UserPreferenceOptions options = UserPreferenceOptions.None)
    {
      var stationSpecific = options.HasFlag(UserPreferenceOptions.StationSpecific);
      var merged = options.HasFlag(UserPreferenceOptions.Merged);
      // Unlike GetList, this passes any list through without checking its element type.
      UserPreferences.Set(preferencesGroup, preferencesKey, preferencesValue, stationSpecific, merged);
    }
#endregion
  }
}
