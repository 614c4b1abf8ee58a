/*
 * Builds keyword lists for selection from user preferences and from the system keywords held by
 * the admin configuration service, and saves the favourites back to preferences.
 * BuildFavoriteAndAvailableKeywordsLists merges three sources: stored favourites, the system
 * keywords from GetSystemKeywords, and user-defined keywords. It keeps favourites out of the
 * available list. GetSystemKeywords returns an empty list when the service call fails, so the
 * merge still runs.
 */
using System.Collections;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using System;
using ZenlaDex.Instrumentation;
using System.Linq;

namespace ZenlaDex.Framework
{
    public static class KeywordsUtilities
    {
        public const string KeywordsAttributeClass = "study_keyword";
        public const String KeywordsAttributeName = "keywords";

        /// <summary>
        /// Favourites keep their stored order, and the available list is sorted. For example,
        /// favourites ["CT"], system ["MR","CT"] and user ["MR","US"] give available ["MR","US"]:
        /// CT is skipped as a favourite and the user MR as already listed.
        /// </summary>
        public static void BuildFavoriteAndAvailableKeywordsLists(out ArrayList favoriteKeywords, out ArrayList availableKeywords)
        {
            // load favorite keywords
            favoriteKeywords = new ArrayList();
            availableKeywords = new ArrayList();
            ArrayList pref = UserPreferences.GetArray("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsFavoriteList", false);
            if (pref != null && pref.Count > 0)
            {
                foreach (string favoriteKeyword in pref)
                {
                    favoriteKeywords.Add(favoriteKeyword);
                }
            }

            // system keywords
            foreach (object keywordName in GetSystemKeywords())
            {
                // ArrayList.Contains compares with Equals, so string matching here is
                // case-sensitive.
                if (!favoriteKeywords.Contains(keywordName))
                    availableKeywords.Add(keywordName);
            }

            // user defined keywords stored in user prefs
            {
                ArrayList pref2 = UserPreferences.GetArray("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsList", false);
                if (pref2 != null && pref2.Count > 0)
                {
                    foreach (string keyword in pref2)
                    {
                        // User keywords are checked against favourites and against keywords already
                        // listed, so a keyword in both lists appears once among the available
                        // ones.
                        if (favoriteKeywords.Contains(keyword) || availableKeywords.Contains(keyword))
                            continue;
                        availableKeywords.Add(keyword);
                    }
                }
            }

            // sort list
            availableKeywords.Sort();
        }

        /// <summary>
        /// Returns only the stored favourites, in stored order, or an empty list when the
        /// preference is missing or empty.
        /// </summary>
        public static ArrayList GetKeywordsList()
        {
            // load favorite keywords
            ArrayList keywordsList = new ArrayList();
            ArrayList pref = UserPreferences.GetArray("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsFavoriteList", false);
            if (pref != null && pref.Count > 0)
            {
                foreach (string favoriteKeyword in pref)
                {
                    keywordsList.Add(favoriteKeyword);
                }
            }
            return keywordsList;
        }

        /// <summary>
        /// Overwrites the favourites preference under the same keys that the two readers load from.
        /// </summary>
        public static void SaveFavoriteKeywordsList(ArrayList favoriteKeywords)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsFavoriteList", favoriteKeywords, false);
        }

        /// <summary>
        /// Each call creates its own service client, points it at the configured URI and disposes
        /// it in the finally block.
        /// </summary>
        public static ArrayList GetSystemKeywords()
        {
            AdminConfigService configService = null;
            Uri webServiceUri = null;

            try
            {
                configService = new AdminConfigService(LoginSessionManager.GetDefaultSession());
                webServiceUri = ApplicationConfiguration.Current.GetUri("AdminConfigService");
                configService.Url = webServiceUri.ToString();

                string[] keywords = configService.GetAllAssocKeywords();

                // The finally block still runs after this return, so the client is disposed on
                // success too.
                return new ArrayList(keywords);
            }
            catch (Exception e)
            {
                // If the failure came before the URI was resolved, webServiceUri is null and the
                // message ends after the prefix.
                ExceptionLogger.LogException(e, "could not system keywords with url: " + webServiceUri, true, true);
            }
            finally
            {
                if (configService != null)
                {
                    configService.Dispose();
                }
            }

            // Reached only after a caught exception, giving callers an empty list.
            return new ArrayList();
        }
    }
}
