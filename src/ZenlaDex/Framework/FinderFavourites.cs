/*
 * Keeps each user's favourite search values for finder attributes in a single lazily loaded list,
 * read from and written back to a user preference as XML. On load, every item is given a cluster
 * id. Items for the current cluster lose any values that no longer appear in the cached enumerated
 * values or in the user keyword list. Reads go through GetAllFavouriteItems, which shows only the
 * current cluster's items. SaveFinderFavourites drops items that have no values and writes the
 * whole list, all clusters included. ClearFinderFavourites makes the next read load again from
 * preferences.
 */
using ZenlaDex.Client.Core.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using log4net;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.Framework
{
    public class FinderFavouriteUtilities
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (FinderFavouriteUtilities));

        /// <summary>
        /// Chooses the check by runtime type: grouped values are checked against the group rows,
        /// and plain values against keywords and enumerated values. Any other implementation
        /// returns false, so it is kept.
        /// </summary>
        private static bool ShouldRemoveItem (IFavouriteItemValue favouriteItem, EnumeratedValuesData dataSet, string attributeClass, 
                                                string attributeName)
        {
            GroupedFavouriteItemValue groupedFavItem = favouriteItem as GroupedFavouriteItemValue;
            if (groupedFavItem != null)
            {
                return ShouldRemoveGroupedItem(groupedFavItem, dataSet, attributeClass, attributeName);
            }

            FavouriteItemValue itemValue = favouriteItem as FavouriteItemValue;
            return itemValue != null && ShouldRemoveSingleItem(itemValue, dataSet, attributeClass, attributeName);
        }

        /// <summary>
        /// Counts the group rows that are not deleted and have the same class, name and group name.
        /// The count is written back to the item, so pruning also refreshes the member counts. The
        /// value is removed only when the count is 0.
        /// </summary>
        private static bool ShouldRemoveGroupedItem(GroupedFavouriteItemValue favouriteItem, EnumeratedValuesData dataSet,
                                                    string attributeClass, string attributeName)
        {
            Int32 memberCount = dataSet.EnumeratedValueGroups.Count(row => row.RowState != System.Data.DataRowState.Deleted
                                                                      && row.AttributeClass.Equals(attributeClass)
                                                                      && row.AttributeName.Equals(attributeName)
                                                                      && row.GroupName.Equals(favouriteItem.Value));
            favouriteItem.NumberOfMembers = memberCount;
            return memberCount == 0;
        }

        /// <summary>
        /// A value is kept if it equals a stored user keyword, which is checked only for attribute
        /// name "keywords" under class "study" or "study_keyword". It is also kept if an enumerated
        /// values row exists for that class, name and value. Both comparisons are exact, so "Chest"
        /// does not match "chest".
        /// </summary>
        private static bool ShouldRemoveSingleItem(FavouriteItemValue favouriteItem, EnumeratedValuesData dataSet,
                                            string attributeClass, string attributeName)
        {
            // If it's keyword, check the user preference list for a match.
            if(attributeClass == "study" || attributeClass == "study_keyword")
            {
                if(attributeName == "keywords")
                {
                    var keywordsList = UserPreferences.GetArray("zenlaDex-PreferencesImpaxUserKeywords","UserKeywordsList", false);
                    // A null keyword list falls through to the enumerated values lookup.
                    if(keywordsList != null)
                    {
                        foreach (string keyword in keywordsList)
                        {
                            if (favouriteItem.Value == keyword)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // Otherwise, check the master list of enumerated values. 
            return null == dataSet.EnumeratedValues.FindByAttributeClassAttributeNameAttributeValue(attributeClass,
                                                                        attributeName, favouriteItem.Value);
        }

        /// <summary>
        /// Produces one value per enumerated values row that is not deleted and matches the
        /// attribute's class and name, in table order. The Contains check depends on
        /// FavouriteItemValue's Equals.
        /// </summary>
        public static ArrayList CreateFavouriteItemValueList (EnumeratedValueAttribute attribute, EnumeratedValuesData dataSet)
        {
            ArrayList itemValues = new ArrayList();
            foreach (
                EnumeratedValuesData.EnumeratedValuesRow row in dataSet.EnumeratedValues)
            {
                if (row.RowState == System.Data.DataRowState.Deleted)
                {
                    continue;
                }
                if (row.AttributeClass.Equals(attribute.AttrClass)
                    && row.AttributeName.Equals(attribute.AttrName))
                {
                    var favItem = new FavouriteItemValue(row.AttributeValue, attribute.DataFormat);
                    // Performing a Contains check to eliminate dupicate values in the userkeywords table 
                    // within the cached enumerated values. 
                    if (!itemValues.Contains(favItem))
                    {
                        itemValues.Add(favItem);
                    }
                }
            }
            return itemValues;
        }

        /// <summary>
        /// Produces one grouped value per distinct group name, in order of first appearance, with a
        /// count of its rows. For example, rows for groups A, B, A give A with 2 members and B with
        /// 1.
        /// </summary>
        public static ArrayList CreateGroupedFavouriteItemValueList(string attributeClass, string attributeName, 
                                                                    EnumeratedValuesData dataSet)
        {
            ArrayList result = new ArrayList();
            foreach(EnumeratedValuesData.EnumeratedValueGroupsRow row in dataSet.EnumeratedValueGroups)
            {
                if (row.RowState == System.Data.DataRowState.Deleted)
                {
                    continue;
                }
                if (row.AttributeClass.Equals(attributeClass) &&
                    row.AttributeName.Equals(attributeName))
                {
                    GroupedFavouriteItemValue groupFavItem = new GroupedFavouriteItemValue(row.GroupName);

                    // The new instance only serves as a lookup key through Equals. On a match, the
                    // instance already in the list is the one that gets incremented.
                    int index = result.IndexOf(groupFavItem);
                    if (index == -1)
                    {
                        groupFavItem.NumberOfMembers = 1;
                        result.Add(groupFavItem);
                    }
                    else
                    {
                        groupFavItem = (GroupedFavouriteItemValue)result[index];
                        groupFavItem.NumberOfMembers += 1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Removes entries from item.AttrValues in place. Walking from the end keeps RemoveAt from
        /// shifting entries that have not been visited yet.
        /// </summary>
        public static void RemoveUnknownItemValues(EnumeratedValuesData masterListOfValues, ZenlaDex.Client.Core.Data.FavouriteItem item )
        {
            for(int i = item.AttrValues.Count - 1; i >= 0; i-- )
            {
        	    IFavouriteItemValue favouriteItem = (IFavouriteItemValue) item.AttrValues[i];
                if (ShouldRemoveItem(favouriteItem, masterListOfValues, item.AttrClass, item.AttrName))
                {
                    log.DebugFormat("{0}removing {1}.{2} item value [{3}] because it's not in the master list.", "RemoveUnknownItemValues: ",
                        item.AttrClass, item.AttrName, favouriteItem.Value);
                    item.AttrValues.RemoveAt(i);
                }
            }
        }
    }


    public class FinderFavourites : IFinderFavourites
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (FinderFavourites));

        /// <summary>
        /// Holds the items of all clusters, not only the current one. The constructor replaces this
        /// initial value with one that has a loader.
        /// </summary>
        private Lazy<IList<ZenlaDex.Client.Core.Data.FavouriteItem>> finderFavourites = new Lazy<IList<FavouriteItem>>();

        public static IFinderFavourites Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// The static constructor creates the single shared instance, which is reached through
        /// Instance.
        /// </summary>
        static FinderFavourites()
        {
            Instance = new FinderFavourites();
        }

        private FinderFavourites()
        {
            ClearFinderFavourites();
        }

        /// <summary>
        /// Replaces the Lazy, so any unsaved additions or edits are dropped. With PublicationOnly,
        /// simultaneous first reads may each run the loader, but only one result is kept. A thrown
        /// exception is not cached, so a later read tries again.
        /// </summary>
        public void ClearFinderFavourites()
        {
            finderFavourites = new Lazy<IList<FavouriteItem>>(LoadFinderFavouritesFromPreferences, System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }
        
        /// <summary>
        /// Returns the live AttrValues of the first matching item, so changes to that list change
        /// the cached favourite. When no item matches, a new empty list is returned that is not
        /// stored anywhere.
        /// </summary>
        public ArrayList GetFinderFavouriteValuesForAttribute(string attrClass, string attrName)
        {
            foreach (ZenlaDex.Client.Core.Data.FavouriteItem item in GetAllFavouriteItems())
            {
                if ( item.AttrClass == attrClass && item.AttrName == attrName )
                {
                    return item.AttrValues;
                }
            }
            return new ArrayList();
        }

        public IEnumerable<ZenlaDex.Client.Core.Data.FavouriteItem> GetAllFavouriteItems()
        {
            // The filter is deferred: it runs against the cached list each time the result is
            // enumerated, and first access triggers loading.
            return finderFavourites.Value.Where(IsFavouriteItemForCurrentCluster);
        }
        
        public void SaveFinderFavourites()
        {
            // Walks backward so that removals do not skip items. Empty items from every cluster
            // are removed, not only those of the current cluster.
            for( int i=finderFavourites.Value.Count-1; i >= 0; --i )
            {
                ZenlaDex.Client.Core.Data.FavouriteItem favItem = finderFavourites.Value[i];
                if (favItem.AttrValues.Count == 0)
                {
                    finderFavourites.Value.RemoveAt( i );
                }
            }
            SaveFinderFavourites(finderFavourites.Value);
        }

        public void Add(FavouriteItem newItem)
        {
            // Stamping the current cluster makes the item visible in GetAllFavouriteItems. It is
            // persisted only by a later SaveFinderFavourites.
            newItem.ClusterId = Cluster.CurrentId;
            finderFavourites.Value.Add( newItem );
        }
        
        private IList<FavouriteItem> LoadFinderFavouritesFromPreferences()
        {
            XElement root = UserPreferences.Get( "zenlaDex-PreferencesImpaxListAreaSticky", "SelectedFinderFavourites");
            // A missing preference gives an empty, writable list.
            return root != null ? DeserializeFinderFavourites(root) : new List<FavouriteItem>();
        }

        /// <summary>
        /// Any exception, whether from parsing or from pruning, discards every item and returns an
        /// empty list. A later SaveFinderFavourites would then store that empty list.
        /// </summary>
        private List<FavouriteItem> DeserializeFinderFavourites(XElement xElement)
        {
            log.Debug("DeserializeFinderFavourites: deserializing finder favourites");
            
            List<FavouriteItem> serializableItems;
            try
            {
                // DescendantsAndSelf finds FavouriteItem elements at any depth, including the root
                // itself. Elements for which FromXml returns null are dropped.
                serializableItems = xElement.DescendantsAndSelf("FavouriteItem")
                                            .Select(SerializationHelper.FromXml<FavouriteItem>)
                                            .Where(item => item != null)
                                            .ToList();

                foreach (var item in serializableItems)
                {
                    if(item.ClusterId == null)
                    {
                        // Items stored without a cluster are treated as belonging to DefaultId.
                        // Cluster.IdsEqual treats DefaultId and null as the same.
                        item.ClusterId = Cluster.DefaultId;     
                    }

                    // Items of other clusters are kept exactly as loaded, with no pruning.
                    if (Cluster.IsCurrentCluster(item.ClusterId))
                    {
                        FinderFavouriteUtilities.RemoveUnknownItemValues(ApplicationConfiguration.Current.CachedEnumeratedValues, item);
                    }
                }
            }
            catch(Exception ex)
            {
                log.Error("DeserializeFinderFavourites: could not deserialize finder favourites. Returning an empty list.", ex);
                serializableItems = new List<FavouriteItem>();
            }
            return serializableItems;
        }

	    private bool IsFavouriteItemForCurrentCluster(FavouriteItem favouriteItem)
		{
			return Cluster.IsCurrentCluster(favouriteItem.ClusterId);
		}

        private void SaveFinderFavourites(IEnumerable<FavouriteItem> favsIn)
        {
			log.Debug("SaveFinderFavourites: saving finder favourites");

            // Builds the full element first. If any item fails to serialize or parse, the method
            // logs and returns before Set, leaving the stored preference unchanged.
            var favouriteItems = new XElement("FavouriteItems");
            try
            {
                foreach (FavouriteItem favItem in favsIn)
                {
                    if(favItem.ClusterId == null)
                    {
                        // This mutates the cached item, so it keeps the current cluster id after
                        // the save.
                        favItem.ClusterId = Cluster.CurrentId;
                    }
                    favouriteItems.Add(XElement.Parse(SerializationHelper.ToXml(favItem)));
                }
            }
            catch(Exception ex)
            {
                log.Error("SaveFinderFavourites: could not save finder favourites", ex);
                return;
            }

			// Runs only when every item was built, so the stored value is replaced with the
			// complete list.
			UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedFinderFavourites", favouriteItems);
        }
    }

	public static class Cluster
	{
		public const string DefaultId = "LOCALCLUSTER";

		public static string CurrentId
		{
			// Read from the configuration on every access, with no caching.
			get { return ApplicationConfiguration.Current.SiteInformation.ClusterId; }
		}

		public static bool IsCurrentCluster(string clusterId)
		{
			return IdsEqual(CurrentId, clusterId);
		}

		/// <summary>
		/// Compares with ordinal string equality, treating null and DefaultId as the same id. For
		/// example, (null, "LOCALCLUSTER") and ("LOCALCLUSTER", null) are true, while ("A", "a") is
		/// false.
		/// </summary>
		public static bool IdsEqual(string id1, string id2)
		{
			if (id1 == id2)
			{
				// this also equals when both values are null.
				return true;
			}

			if ((id1 == null) && (id2 == DefaultId))
			{
				return true;
			}

			if ((id1 == DefaultId) && (id2 == null))
			{
				return true;
			}

			return false;
		}
	}
}
