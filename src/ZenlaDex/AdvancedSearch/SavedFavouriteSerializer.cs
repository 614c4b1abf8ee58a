/*
 * Converts favourite searches to and from XML for storage in user preferences. SerializeFavourites
 * writes an ArrayList with XmlSerializer, which writes the list's items as anyType elements.
 * DeserializeFavourites reads the stored FavouriteSearches value and first tries to read it as a
 * typed List<SavedFavouriteSearch>. If that fails, it falls back to picking Name and QueryCriteria
 * out of anyType elements by hand. The two methods share no state.
 */
namespace ZenlaDex.AdvancedSearch
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    using ZenlaDex.Client.Core.Data;
    using ZenlaDex.Framework;
    using ZenlaDex.Xml.Serialization;
    using log4net;

    using ZenlaDex.WorkListConstraints;

    public static class SavedFavouriteSerializer
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AdvancedSearch.SavedFavouriteSerializer");

        /// <summary>
        /// Returns empty text for a null or empty list, and also when serialization fails, because
        /// the error is only logged.
        /// </summary>
        public static string SerializeFavourites(ArrayList list)
        {
            if (list == null || list.Count == 0)
            {
                return "";
            }

            log.Debug("SerializeFavourites(): serializing favourite searches");

            string output = "";
            StringWriter sw = null;
            XmlTextWriter writer = null;

            try
            {
                // List<SavedFavouriteSearch> is registered as an extra type so the serializer
                // accepts items of that type inside the ArrayList.
                XmlSerializer serializer = new XmlSerializer(typeof(ArrayList), new[] { typeof(List<SavedFavouriteSearch>) });

                sw = new StringWriter();
                writer = new XmlTextWriter(sw);
                writer.WriteRaw("");

                serializer.Serialize(writer, list);

                output = sw.ToString();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "SerializeFavourites(): could not serialize favourite searches", true,
                                             true);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                if (writer != null)
                {
                    writer.Close();
                }
            }

            return output;
        }

        /// <summary>
        /// Returns an empty list when no FavouriteSearches preference exists or it holds no child
        /// element. Otherwise only the first descendant element is parsed.
        /// </summary>
        public static List<SavedFavouriteSearch> DeserializeFavourites()
        {
            var raw = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky", "FavouriteSearches");
            if (raw == null)
            {
                return new List<SavedFavouriteSearch>();
            }

            log.Debug("DeserializeFavourites(): deserializing favourite searches");

            var data = new List<SavedFavouriteSearch>();

            var xElement = raw.Descendants().Select(access => access).FirstOrDefault();
            if (xElement != null)
            {
                // try to deserialize the data as a whole; if this fails, deserialize manually
                try
                {
                    // Succeeds when the stored XML matches the typed list layout; any exception
                    // switches to the manual parse below.
                    var temp = (List<SavedFavouriteSearch>)SerializationHelper.FromXml(typeof(List<SavedFavouriteSearch>), xElement.ToString(SaveOptions.DisableFormatting));
                    foreach (var item in temp)
                    {
                        data.Add(item);
                    }
                }
                catch (Exception)
                {
                    // for each anyType element retrieve child element properties "Name" and "QueryCriteria"
                    var result = from fav in xElement.Descendants("anyType")
                                 let nameElement = fav.Element("Name") ?? new XElement("Name")
                                 let criteriaElement = fav.Element("QueryCriteria") ?? new XElement("QueryCriteria")
                                 let contentElement = criteriaElement.Element("QueryContentData") ?? new XElement("QueryContentData")
                                 // create a SavedFavoriteSearch from the parsed content data
                                 select new SavedFavouriteSearch
                                 {
                                     // Missing Name, QueryCriteria or QueryContentData elements
                                     // are replaced with empty ones, so each anyType element still
                                     // yields a favourite. Entries whose parsed content or its
                                     // queryData is null are dropped by the filter below.
                                     Name = nameElement.Value,
                                     QueryContentData = (QueryContentData)SerializationHelper.FromXml(typeof(QueryContentData), contentElement.ToString(SaveOptions.DisableFormatting))
                                 };

                    // filter empty results
                    var filtered = (from value in result where value.QueryContentData != null && value.QueryContentData.queryData != null select value).ToList();

                    // success
                    var list = new List<SavedFavouriteSearch>(filtered);
                    // The fallback returns here, so only one of the two paths fills the result.
                    return list;
                }
            }
            return data;
        }
    }
}
