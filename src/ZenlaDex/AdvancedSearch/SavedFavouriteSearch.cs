using System;
using ZenlaDex.Framework;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.WorkListConstraints;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.AdvancedSearch
{
	/// <summary>
	/// Serializable class for the saved favourite searches.
	/// </summary>
	[Serializable]
	public class SavedFavouriteSearch
	{
		/// <summary>
		/// Gets or sets the name of the saved search.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		private string name;

		/// <summary>
		/// Gets or sets the saved query content data.
		/// </summary>
		/// <value>The query content data.</value>
		public QueryContentData QueryContentData { get; set; }

		/// <summary>
		/// The search type (PACS, RIS, teaching file) the favourite was saved from; searching with
		/// it switches the finder to that type first.
		/// </summary>
		public ZenlaDex.Pacs.Data.SearchTypes SearchType { get; set; }


		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		/// <exception cref="T:System.ArgumentException">
		/// The <paramref name="obj"/> parameter is not a <see cref="SavedFavouriteSearch"/>.
		/// </exception>
		public override bool Equals(Object obj)
		{
			// Comparing with null or another type throws ArgumentException instead of returning
			// false.
			SavedFavouriteSearch value = obj as SavedFavouriteSearch;
			if (value == null)
				throw new ArgumentException("object to compare must be a SavedFavouriteSearch");

			String thisSearchContentDataXml = "";
			String comparerSearchContentDataXml = "";
			// Both sides are compared as serialized XML, so two favourites are equal only when
			// their names and the XML of their query content match; a serialization failure makes
			// them unequal.
			try
			{
				thisSearchContentDataXml = SerializationHelper.ToXml(this.QueryContentData);
				comparerSearchContentDataXml = SerializationHelper.ToXml(value.QueryContentData);
			}
			catch (Exception ex)
			{
				log.Error("Error serializing saved favourite searches", ex);
				return false;
			}

			// A null name throws NullReferenceException here.
			if (name.Equals(value.Name))
			{
				return (thisSearchContentDataXml.Equals(comparerSearchContentDataXml));
			}

			return false;
		}


		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash depends on the name only, so favourites that Equals calls equal hash alike.
			return name == null ? 0 : name.GetHashCode();
		}

		/// <summary>
		/// Serializes an <see cref="System.Collections.ArrayList"/> that contains <see cref="SavedFavouriteSearch"/> objects.
		/// </summary>
		/// <param name="list">The array list.</param>
		/// <returns></returns>
		public static String SerializeFavourites(ArrayList list)
		{
			// A null or empty list gives an empty string, the same result as a failed
			// serialization.
			if (list == null || list.Count == 0)
			{
				return "";
			}

			log.Debug("SerializeFavourites(): serializing favourite searches");

			String xml = "";

			StringWriter stringWriter = null;
			XmlTextWriter xmlTextWriter = null;
			try
			{
				// The list is written as an ArrayList, with List<SavedFavouriteSearch> declared as
				// an extra known type.
				XmlSerializer serializer = new XmlSerializer(typeof(ArrayList), new Type[] { typeof(List<SavedFavouriteSearch>) });

				stringWriter = new StringWriter();
				xmlTextWriter = new XmlTextWriter(stringWriter);

				xmlTextWriter.WriteRaw("");
				serializer.Serialize(xmlTextWriter, list);

				xml = stringWriter.ToString();
			}
			catch (Exception ex)
			{
				// On failure the error is logged and an empty string is returned.
				ExceptionLogger.LogException(ex, "SerializeFavourites(): could not serialize favourite searches", true, true);
			}
			finally
			{
				if (stringWriter != null)
				{
					stringWriter.Close();
				}
				if (xmlTextWriter != null)
				{
					xmlTextWriter.Close();
				}
			}

			return xml;
		}

		/// <summary>
		/// Deserializes "Favourite searches".
		/// </summary>
		/// <returns></returns>
		public static ArrayList DeserializeFavourites()
		{
			// No stored preference yields an empty list, never null.
			XElement caFavourites = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky", "FavouriteSearches");

			if (caFavourites == null)
			{
				return new ArrayList();
			}

			log.Debug("DeserializeFavourites(): deserializing favourite searches");

			ArrayList searches = new ArrayList();
			List<SavedFavouriteSearch> searchFavourites = null;

			// Only the first descendant of the preference element is read; it is expected to hold
			// the whole serialized list.
			var xmlNodesWithSerializedFavouritelookAhead = caFavourites.Descendants().Select(access => access).FirstOrDefault();
			if (xmlNodesWithSerializedFavouritelookAhead != null)
			{
				try
				{
					searchFavourites = (List<SavedFavouriteSearch>)SerializationHelper.FromXml(typeof(List<SavedFavouriteSearch>), xmlNodesWithSerializedFavouritelookAhead.ToString(SaveOptions.DisableFormatting));
					foreach (SavedFavouriteSearch searchFavourite in searchFavourites)
					{
						searches.Add(searchFavourite);
					}
				}
				catch (Exception)
				{
					// When the element does not deserialize as a List<SavedFavouriteSearch>, each
					// "anyType" descendant is read as a favourite whose query data sits under
					// QueryCriteria/QueryContentData; missing elements become empty ones rather
					// than nulls.
					var l = from fav in xmlNodesWithSerializedFavouritelookAhead.Descendants("anyType")
										 let name = fav.Element("Name") ?? new XElement("Name")
										 let qc = fav.Element("QueryCriteria") ?? new XElement("QueryCriteria")
										 let qcd = qc.Element("QueryContentData") ?? new XElement("QueryContentData")
										 select new SavedFavouriteSearch() { Name = name.Value, QueryContentData = (QueryContentData)SerializationHelper.FromXml(typeof(QueryContentData), qcd.ToString(SaveOptions.DisableFormatting)) };

					// Entries without QueryContentData or with null queryData are dropped, so the
					// recovered list can be shorter than the stored one.
					var favValues = (l.Where(value => value.QueryContentData != null && value.QueryContentData.queryData != null)).ToList();

					var cl = new ArrayList(favValues);
					return cl;

				}
			}
			return searches;
		}


		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
