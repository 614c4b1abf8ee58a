using System;
using System.Collections;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Provides access to WebService.
    /// </summary>
    public class KeywordsService : IKeywordsService
    {

        /// <summary>The key name of the user preference storage value for the specified user favorite keywards</summary>
        private static string UserKeywordsFavoriteListPreferenceKey = "UserKeywordsFavoriteList";

        /// <summary>The key name of the  user preference storage value for the specified user non-favorite keywards</summary>
        private static string UserKeywordsListPreferenceKey = "UserKeywordsList";

        /// <summary> The page name for which user Preference values pertain</summary>
        private static string UserKeywordsPreferencePageName = "zenlaDex-PreferencesImpaxUserKeywords";

        /// <summary> The attribute class of "study keywords" as infered from the current implementation of the Text Attribute data model</summary>
        public const string KeywordsAttributeClass = "study_keyword";

        /// <summary> The attribute name for study keywords as infered from the current implementation of the Text Attribute data model</summary>
        public const string KeywordsAttributeName = "keywords";

        #region Singleton
        public static IKeywordsService Instance { get; private set; }

        static KeywordsService()
        {
            Instance = new KeywordsService();
        }

        // hide default constructor
        private KeywordsService()
        {
        }
        #endregion

        /// <summary>
        /// Builds the array lists of favourite and available keyword lists.
        /// </summary>
        /// <param name="favoriteKeywords">An array list of favorite keywords.</param>
        /// <param name="availableKeywords">An array list of available keywords.</param>
        public void BuildFavoriteAndAvailableKeywordsLists(out ArrayList favoriteKeywords, out ArrayList availableKeywords)
        {
            // Both lists are always created, so callers get empty lists rather than null when
            // nothing is stored.
            favoriteKeywords = new ArrayList();
            availableKeywords = new ArrayList();

            // get saved list of custom favorite keywords
            ArrayList arrFavoriteKeywords = UserPreferences.GetArray(UserKeywordsPreferencePageName,
                                                                     UserKeywordsFavoriteListPreferenceKey,
                                                                     false);
            // populate favorite keywords in the favorite keywords list
            if (arrFavoriteKeywords != null && arrFavoriteKeywords.Count > 0)
            {
                // Each entry is cast to string, so a stored non-string value throws
                // InvalidCastException here.
                foreach (string keyword in arrFavoriteKeywords)
                {
                    favoriteKeywords.Add(keyword);
                }
            }

            // Put system keywords that are not favorites into available keywords list
            ArrayList arrSystemKeywords = GetSystemKeywords();
            // A system keyword already marked as favourite is left out, so the same value never
            // appears in both lists.
            foreach (object keyword in arrSystemKeywords)
            {
                // some user defined keywords have the same value as system keywords
                if (!(favoriteKeywords.Contains(keyword)))
                {
                    availableKeywords.Add(keyword);
                }
            }

            // put user defined keywords that are not favourites into available keywords list
            ArrayList arrUserKeywords = UserPreferences.GetArray(UserKeywordsPreferencePageName,
                                                                 UserKeywordsListPreferenceKey,
                                                                 false);
            if (arrUserKeywords != null && arrUserKeywords.Count > 0)
            {
                // User keywords equal to a system keyword are skipped, so the available list
                // never holds the same value twice.
                foreach (string keyword in arrUserKeywords)
                {
                    // some user defined keywords have the same value as system keywords
                    if (!(favoriteKeywords.Contains(keyword)) && !(availableKeywords.Contains(keyword)))
                    {
                        availableKeywords.Add(keyword);
                    }
                }
            }

            // sort available keywords array
            availableKeywords.Sort();
        }


        /// <summary>
        /// Gets the list of keywords that are favorite keywords for the current user.
        /// </summary>
        /// <returns>a collection of keywords</returns>
        public ArrayList GetKeywordsList()
        {
            ArrayList keywordsStore = new ArrayList();

            // Reads the same favourites key as the method above, so both return the same saved
            // favourites.
            ArrayList keywords = UserPreferences.GetArray(UserKeywordsPreferencePageName,
                                                                   UserKeywordsFavoriteListPreferenceKey,
                                                                   false);
            if (keywords != null && keywords.Count > 0)
            {
                foreach (string keyword in keywords)
                {
                    keywordsStore.Add(keyword);
                }
            }
            return keywordsStore;
        }


        /// <summary>
        /// Saves the user's favorite keyword list.
        /// </summary>
        /// <param name="favoriteKeywords">The keywords to save.</param>
        public void SaveFavoriteKeywordsList(ArrayList favoriteKeywords)
        {
            // save the favorites list
            UserPreferences.Set(UserKeywordsPreferencePageName,
                                UserKeywordsFavoriteListPreferenceKey,
                                new ArrayList(favoriteKeywords),
                                false);
        }

        /// <summary>
        /// Gets an array list of system keywords from the remote database
        /// </summary>
        /// <returns>An array list of system keywords from the remote database.</returns>
        public ArrayList GetSystemKeywords()
        {
            AdminConfigService adminConfigService = null;
            Uri uri = null;
            try
            {
                adminConfigService = new AdminConfigService(LoginSessionManager.GetDefaultSession());
                uri = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GetUri("AdminConfigService");
                adminConfigService.Url = uri.ToString();
                return new ArrayList(adminConfigService.GetAllAssocKeywords());
            }
            catch (Exception e)
            {
                // The URL read in the try block is logged; it is empty if that lookup was what
                // failed.
                ExceptionLogger.LogException(e,
                    "could not system keywords with url: " + uri,
                    true, true);
                // An empty list on failure, so the keyword screens still open and show only user
                // keywords.
                return new ArrayList();
            }
            finally
            {
                if (adminConfigService != null)
                {
                    adminConfigService.Dispose();
                }
            }
        }

    }
}
