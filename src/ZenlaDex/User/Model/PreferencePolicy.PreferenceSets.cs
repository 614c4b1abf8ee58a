/*
 * Lazily builds and caches three process-wide sets of preference names read from the preference
 * policy's XML configuration: those of type merged, those of type sticky, and all of them. Each
 * getter uses double-checked locking on the type object and parses the configuration only on its
 * first call. Afterwards it returns the same cached set whatever model is passed, so later policy
 * changes are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenlaDex.User.Model
{
    #region PreferencePolicy

    public partial class PreferencePolicy
    {
        /// <summary>
        /// Null until first requested and never reset afterwards; callers receive these shared
        /// instances, not copies.
        /// </summary>
        static HashSet<string> mergedPreferences = null;
        static HashSet<string> allStickyPreferences = null;
        static HashSet<string> allPreferences = null;
        
        public static HashSet<string> GetMergedPreferences(UserModel model)
        {
            if (mergedPreferences == null)
            {
                // The second null check inside the lock stops two threads that both saw null from
                // building the set twice, and the set is filled in a local before being published.
                lock (typeof(PreferencePolicy))
                {
                    if (mergedPreferences == null)
                    {
                        HashSet<string> merged = new HashSet<string>();
                        var policy = model.PreferencePolicy.Select(p => p).First().Configuration;
                        XElement configurationElement = XElement.Parse(policy);
                        // Every pref element at any depth is scanned, and one without a type
                        // attribute makes .Value throw NullReferenceException.
                        var mergedPrefs =
                            from xx in configurationElement.Descendants("pref")
                            where xx.Attribute("type").Value.Equals("merged")
                            select xx.Attribute("name");

                        // The string loop variable applies XAttribute's explicit conversion,
                        // taking the attribute's value; a missing name becomes null, which the
                        // HashSet accepts, and repeated names collapse to one entry.
                        foreach (string merg in mergedPrefs)
                        {
                            merged.Add(merg);
                        }

                        mergedPreferences = merged;
                    }
                }
            }

            return mergedPreferences;
        }

        public static HashSet<string> GetStickyPreferences(UserModel model)
        {
            if (allStickyPreferences == null)
            {
                lock (typeof(PreferencePolicy))
                {
                    if (allStickyPreferences == null)
                    {
                        HashSet<string> sticky = new HashSet<string>();
                        // Unlike the other getters this uses FirstOrDefault, so with no policy the
                        // next line throws NullReferenceException rather than
                        // InvalidOperationException.
                        var policy = model.PreferencePolicy.Select(p => p).FirstOrDefault();
                        string strPolicy = policy.Configuration;
                        XElement configurationElement = XElement.Parse(strPolicy);
                        var stickyPrefs =
                            from xx in configurationElement.Descendants("pref")
                            where xx.Attribute("type").Value.Equals("sticky")
                            select xx.Attribute("name");

                        foreach (string st in stickyPrefs)
                        {
                            sticky.Add(st);
                        }

                        allStickyPreferences = sticky;
                    }
                }
            }

            return allStickyPreferences;
        }

        public static HashSet<string> GetAllPreferences(UserModel model)
        {
            if (allPreferences == null)
            {
                lock (typeof(PreferencePolicy))
                {
                    if (allPreferences == null)
                    {
                        HashSet<string> allPrefs = new HashSet<string>();
                        var policy = model.PreferencePolicy.Select(p => p).First().Configuration;
                        XElement configurationElement = XElement.Parse(policy);
                        // There is no type filter, so names of merged, sticky and any other type
                        // land here, and elements without a type attribute do not throw.
                        var mergedPrefs =
                            from xx in configurationElement.Descendants("pref")
                            select xx.Attribute("name");

                        foreach (string merg in mergedPrefs)
                        {
                            allPrefs.Add(merg);
                        }

                        allPreferences = allPrefs;
                    }
                }
            }

            return allPreferences;
        }

    }

    #endregion

}
