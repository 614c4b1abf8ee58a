using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Builds and saves a user's favourite document titles for searching and for creating
    /// documents. Favourites are stored as strings of colon-joined fields. Each string is matched
    /// against the configured title list by comparing it with UniqueIdStr.
    /// </summary>
    public static class DocumentTitleUtilities
    {
        public const string DocumentTitleAttributeClass = "mtk_document_title";
        public const string DocumentTitleAttributeName = "language_resource";

        /// <summary>
        /// This is the class constant and the name constant joined with a dot.
        /// </summary>
        public const string DocumentTitleFullAttribute = "mtk_document_title.language_resource";

        /// <summary>
        /// The separator never appears in the configured titles. It is built on demand and matched
        /// by its scheme and code value, so this meaning only sets the text shown in the list.
        /// </summary>
        public const string ImpaxSeparatorCodeMeaning = "_________________________";
        public const string ImpaxSeparatorCodingScheme = "IMPAX_SEPARATOR";
        public const string ImpaxSeparatorCodeValue = "0";

        // modifier string designating the end of the valid modifiers for a given
        // document title
        public const string UndefinedModifier = "UNDEFINED";
        
        /// <summary>
        /// Gets the localized document title string.
        /// </summary>
        /// <param name="docTitle"></param>
        /// <returns></returns>
        public static string GetDocumentTitleDisplayString(DocumentTitle docTitle)
        {
            // An empty LRConstant means no localized resource, so the raw CodeMeaning is shown. A
            // null LRConstant is not equal to "", so it would be passed to LR.GetString.
            if (docTitle.CodingId.LRConstant != "")
            {
                return LR.GetString(docTitle.CodingId.LRConstant);
            }
            return docTitle.CodingId.CodeMeaning;
        }

        /// <summary>
        /// Combines all elements of a document title into a single string suitable for the
        /// clinical category attribute.
        /// </summary>
        /// <param name="title"></param>
        /// <returns>A string suitable for clinical categogory attribute</returns>
        public static string BuildDocumentTitleAttributeValue(DocumentTitle title)
        {
            // Only the scheme and code value are used, joined by a backslash, so modifiers never
            // reach the attribute value. For example, scheme "A" with value "1" gives "A\1".
            return title.CodingId.CodingScheme + "\\" + title.CodingId.CodeValue;
        }

        /// <summary>
        /// Gets an enumerable list of document titles
        /// </summary>
        /// <returns></returns>
        public static List<EnumeratedAttribute> GetEnumeratedDocumentTitleList()
        {
            // This reads the query favourites, not the creation ones. A null or empty preference
            // array yields an empty list.
            ArrayList favoriteTitleArray = DocumentTitleUtilities.GetFavoriteQueryDocumentTitles();
            List<DocumentTitle> impaxDocTitleList =
                ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.DocumentTitles;
            List<EnumeratedAttribute> enumeratedList = new List<EnumeratedAttribute>();

            if (favoriteTitleArray != null && favoriteTitleArray.Count > 0)
            {
                foreach (string docTitleString in favoriteTitleArray)
                {
                    // Only the first two fields are compared. For example, "A:1:B:2" matches the
                    // title whose UniqueIdStr is "A:1", so any modifier part of a stored string is
                    // ignored.
                    string[] docTitleFields = docTitleString.Split(new char[] { ':' });

                    // must be at least 2 fields in the std document title code
                    if (docTitleFields.Length >= 2)
                    {
                        // iterate over the complete list and pull out the ones we want
                        foreach (DocumentTitle doc in impaxDocTitleList)
                        {
                            // The inner loop does not break, so every configured title with an
                            // equal UniqueIdStr is offered. The duplicate check in
                            // AddDocumentTitleEntry keeps the result free of repeats.
                            if (doc.UniqueIdStr == docTitleFields[0] + ":"+ docTitleFields[1])
                            {
                                AddDocumentTitleEntry(enumeratedList, doc);
                            }
                        }
                    }
                }
            }

            return enumeratedList;
        }

        private static void AddDocumentTitleEntry(IList enumeratedDocTitleList, DocumentTitle docTitle)
        {
            EnumeratedAttribute newEnum =
                    new EnumeratedAttribute(
                        GetDocumentTitleDisplayString(docTitle),
                        BuildDocumentTitleAttributeValue(docTitle));
            
            //Make sure this item is not already in the list before adding it
            if (!enumeratedDocTitleList.Contains(newEnum))
            {
                // Contains relies on EnumeratedAttribute equality. If that is reference equality,
                // the duplicate check never matches.
                enumeratedDocTitleList.Add(newEnum);
            }
        }

        /// <summary>
        /// Gets the lists of favorite and available provider titles to be used to populate the Dual List Box.
        /// </summary>
        /// <param name="favoriteTitles">Out parameter returning list of favorite titles</param>
        /// <param name="availableTitles">Out parameter returning list of available titles</param>
        public static void BuildFavoriteAndAvailableCreationTitleLists(out ArrayList favoriteTitles, out ArrayList availableTitles)
        {
            // flag to check if the favorite titles contains any separators
            bool sepatorPresentInFavoriteTitles = false;

            // Save all the favorites the user has
            ArrayList userFavoriteCreationTitles = DocumentTitleUtilities.GetFavoriteCreationDocumentTitles();

            // Get the list of all the titles
            List<DocumentTitle> impaxDocTitleList =
                ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.DocumentTitles;

            // Favourites keep the order they have in the preferences. Strings with no configured
            // match are dropped without notice.
            favoriteTitles = new ArrayList();

            // Match the user favorite titles in the title list. A title from the preferences
            // that is not found in the document titles list is skipped. The title might have
            // been renamed and thus it's original instance is not present in the document titles
            foreach (string docTitleStr in userFavoriteCreationTitles)
            {
                // The stored form of the separator is scheme ":" value, here "IMPAX_SEPARATOR:0".
                // Only the first occurrence is kept, because Contains depends on GuiFormattedTitle
                // equality.
                if (docTitleStr == ImpaxSeparatorCodingScheme + ":" + ImpaxSeparatorCodeValue)
                {
                    GuiFormattedTitle impaxSeparator = GetSeparatorDocumentTitle();
                    if (!favoriteTitles.Contains(impaxSeparator))
                    {
                        favoriteTitles.Add(impaxSeparator);
                        sepatorPresentInFavoriteTitles = true;
                    }
                    continue;
                }

                // flag to break outer loop if necessary
                bool breakLoop = false;
                // Each title is expanded once per entry in its Modifiers. The UNDEFINED entry
                // stands for the bare title and any other entry for title plus that modifier. A
                // title with an empty Modifiers list can never match here.
                foreach (DocumentTitle doc in impaxDocTitleList)
                {
                    List<CodingId> titleModifiers = doc.Modifiers;
                    foreach (CodingId anID in titleModifiers)
                    {
                        DocumentTitle theTitle = new DocumentTitle(doc.CodingId);

                        // skip over the undefined modifier and only add in valid modifiers
                        if (anID.CodeMeaning != UndefinedModifier)
                        {
                            CodingId codingId = anID;
                            theTitle.AddSelectedModifier(codingId);
                        }

                        if (theTitle.UniqueIdStr == docTitleStr)
                        {
                            // if matching document title is found add it to favorites and break out of loop
                            GuiFormattedTitle title = new GuiFormattedTitle(theTitle);
                            if (!favoriteTitles.Contains(title))
                            {
                                favoriteTitles.Add(title);
                            }
                            // to break the outer loops
                            breakLoop = true;
                            // The break stops at the first configured title/modifier pair that
                            // matches the stored string, so each stored string adds at most one
                            // favourite.
                            break;
                        }
                    }

                    if (breakLoop)
                    {
                        break;
                    }
                }
            }

            availableTitles = new ArrayList();
            // Matching favorite titles with the the title list... all the left outer titles are made 
            // available for the user to select from
            foreach (DocumentTitle title in impaxDocTitleList)
            {
                List<CodingId> titleModifiers = title.Modifiers;
                // Every title/modifier pair not in the favourites becomes available. The key is
                // built by hand and must match the DocumentTitle.UniqueIdStr format used when
                // saving, such as "S:V" or "S:V:MS:MV".
                foreach (CodingId anID in titleModifiers)
                {
                    bool skipUndefined = false;
                    StringBuilder titleBuilder = new StringBuilder();
                    if (anID.CodeMeaning == UndefinedModifier)
                    {
                        //No more modifiers.  
                        titleBuilder.Append(title.CodingId.CodingScheme + ":" +
                                            title.CodingId.CodeValue);
                    }
                    else
                    {
                        titleBuilder.Append(title.CodingId.CodingScheme + ":" +
                                            title.CodingId.CodeValue + ":" +
                                            anID.CodingScheme + ":" +
                                            anID.CodeValue);
                        skipUndefined = true;
                    }
                    // The key is compared with the raw preference strings, so a favourite saved in
                    // any other form would also show up as available.
                    if (!userFavoriteCreationTitles.Contains(titleBuilder.ToString()))
                    {
                        DocumentTitle theTitle = new DocumentTitle(title.CodingId);
                        if (skipUndefined)
                        {
                            theTitle.AddSelectedModifier(anID);
                        }
                        // add the title to availableTitles if it is not already there
                        GuiFormattedTitle guiTitle = new GuiFormattedTitle(theTitle);
                        if (!availableTitles.Contains(guiTitle))
                        {
                            availableTitles.Add(guiTitle);
                        }
                    }
                }     
            }

            // Add impax separator to the last of availableTitles if it is not present in 
            // favorite titles
            if (!sepatorPresentInFavoriteTitles)
            {
                GuiFormattedTitle impaxSeparator = GetSeparatorDocumentTitle();
                if (!availableTitles.Contains(impaxSeparator))
                {
                    availableTitles.Add(impaxSeparator);
                }
            }
        }

        /// <summary>
        /// Gets the lists of favorite and available provider titles to be used to populate the Dual List Box.
        /// </summary>
        /// <param name="favoriteTitles">Out parameter returning list of favorite titles</param>
        /// <param name="availableTitles">Out parameter returning list of available titles</param>
        public static void BuildFavoriteAndAvailableQueryTitleLists(out ArrayList favoriteTitles, out ArrayList availableTitles)
        {
            // Save all the favorites the user has
            ArrayList userFavoriteQueryTitles = DocumentTitleUtilities.GetFavoriteQueryDocumentTitles();

            // Get the list of all the titles
            List<DocumentTitle> impaxDocTitleList =
                ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.DocumentTitles;

            favoriteTitles = new ArrayList();

            // Match the user favorite titles in the title list. A title from the preferences
            // that is not found in the document titles list is skipped. The title might have
            // been renamed and thus it's original instance is not present in the document titles
            foreach (string docTitleStr in userFavoriteQueryTitles)
            {
                // Query titles are compared by their own UniqueIdStr with no modifier expansion.
                // For each stored string only the first matching title is taken.
                foreach (DocumentTitle title in impaxDocTitleList)
                {
                    if (title.UniqueIdStr == docTitleStr)
                    {
                        // if matching document title is found add it to favorites and break out of loop
                        GuiFormattedTitle guiTitle = new GuiFormattedTitle(title);
                        if (favoriteTitles.Contains(guiTitle))
                        {
                            break;
                        }
                        favoriteTitles.Add(guiTitle); 
                        break;
                    }
                }
            }

            availableTitles = new ArrayList();
            // Matching favorite titles with the the title list... all the left outer titles are made 
            // available for the user to select from
            foreach (DocumentTitle title in impaxDocTitleList)
            {
                StringBuilder titleBuilder = new StringBuilder();
                // The key is scheme and value only, which assumes a query title's UniqueIdStr has
                // no modifier part.
                titleBuilder.Append(title.CodingId.CodingScheme + ":" +
                                 title.CodingId.CodeValue);
                if (!userFavoriteQueryTitles.Contains(titleBuilder.ToString()))
                {
                    // A fresh title with no selected modifiers is made, so the available list
                    // always shows titles without modifiers.
                    DocumentTitle theTitle = new DocumentTitle(title.CodingId);
                    // add the title to availableTitles if it is not already there
                    GuiFormattedTitle guiTitle = new GuiFormattedTitle(theTitle);
                    if (!availableTitles.Contains(guiTitle))
                    {
                        availableTitles.Add(guiTitle);
                    }
                }
            }
        }

        public static void SaveFavoriteQueryDocumentTitles(ArrayList favoriteTitles)
        {
            ArrayList titleStrings = new ArrayList();
            // Every element must be a DocumentTitle, or the foreach cast throws
            // InvalidCastException. The GuiFormattedTitle items from the Build methods qualify.
            foreach (DocumentTitle title in favoriteTitles)
            {
                titleStrings.Add(title.UniqueIdStr);
            }

            // Save to user preferences
            UserPreferences.Set("zenlaDex-PreferencesImpaxDocumentTitles", "UserQueryDocumentTitleList", titleStrings, false);
        }

        public static void SaveFavoriteCreationDocumentTitles(ArrayList favoriteTitles)
        {
            ArrayList titleStrings = new ArrayList();
            foreach (DocumentTitle title in favoriteTitles)
            {
                titleStrings.Add(title.UniqueIdStr);
            }
           
            // Save to user preferences
            UserPreferences.Set("zenlaDex-PreferencesImpaxDocumentTitles", "UserCreationDocumentTitleList", titleStrings, false);
        }

        public static ArrayList GetFavoriteQueryDocumentTitles()
        {
            return UserPreferences.GetArray("zenlaDex-PreferencesImpaxDocumentTitles", "UserQueryDocumentTitleList", false);
        }

        public static ArrayList GetFavoriteCreationDocumentTitles()
        {
            return UserPreferences.GetArray("zenlaDex-PreferencesImpaxDocumentTitles", "UserCreationDocumentTitleList", false);
        }

        public static string GetTitleAndModifier(DocumentTitle dt, string separator)
        {
            if (dt == null)
            {
                // A null title yields null rather than an empty string.
                return null;
            }
            StringBuilder titleComboStr = new StringBuilder();
            // The display text is the localized title, or CodeMeaning when LRConstant is empty.
            // Only the first selected modifier is appended. For example, "Chest" with modifier
            // "Left" and no separator gives "Chest - Left".
            titleComboStr.Append(dt.CodingId.LRConstant != "" ? LR.GetString(dt.CodingId.LRConstant) : dt.CodingId.CodeMeaning);

            if (dt.SelectedModifiers.Count > 0)
            {
                if (string.IsNullOrEmpty(separator))
                {
                    separator = "-";
                }

                titleComboStr.Append(" ");
                titleComboStr.Append(separator);
                titleComboStr.Append(" ");
                titleComboStr.Append(dt.SelectedModifiers[0].LRConstant != "" ? LR.GetString(dt.SelectedModifiers[0].LRConstant) : dt.SelectedModifiers[0].CodeMeaning);
            }

            return titleComboStr.ToString();
        }

        /// <summary>
        /// A convenience function to create an easily recognizable IMPAX separator and returns it 
        /// in GuiFormattedTitle format
        /// </summary>
        /// <returns></returns>
        private static GuiFormattedTitle GetSeparatorDocumentTitle()
        {
            // An empty LRConstant makes the display text the raw CodeMeaning, which is the
            // underscore line.
            CodingId userId = new CodingId();
            userId.CodingScheme = ImpaxSeparatorCodingScheme;
            userId.CodeValue = ImpaxSeparatorCodeValue;
            userId.CodeMeaning = ImpaxSeparatorCodeMeaning;
            userId.LRConstant = "";
            GuiFormattedTitle impaxSeparator = new GuiFormattedTitle(userId);
            return impaxSeparator;
        } 
    }
}
