using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using log4net;
using ZenlaDex.Clinical.Data;
using C1.Win.C1FlexGrid;
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.Framework.PreferenceGroups.ListAreaSticky
{
    /// <summary>
    /// This holds the column name and sort direction.
    /// </summary>
    public class WorklistSortColumns 
    {
        #region preferences

        public const string PreferenceKey = "WorklistSortColumns";

        private const bool NotAMergedGroup = false;
        private const bool NotStationSpecific = false;
        #endregion preferences

        #region Get

        private static IEnumerable<SortColumns> Get()
        {
            bool readFailed;
            return Get(out readFailed);
        }

        private static IEnumerable<SortColumns> Get(out bool readFailed)
        {
            readFailed = false;
            try
            {
                // The typed list is tried first. The older string list is read only when the typed
                // result is null.
                List<SortColumns> sortColumns = UserPreferences.Get<SortColumns>(
                    "zenlaDex-PreferencesImpaxListAreaSticky",
                    PreferenceKey,
                    NotAMergedGroup);
                //As of Advanced Worklists/Cluster Refactor, we shouldn't be getting
                //the string collection path anymore, but we'll leave here it in case it's
                //still something remaining in the database and need to clear it from the client side.
                if (sortColumns == null)
                {
                    sortColumns = new List<SortColumns>();

                    ArrayList sortColumnsString = UserPreferences.GetArray(
                        "zenlaDex-PreferencesImpaxListAreaSticky",
                        PreferenceKey,
                        NotAMergedGroup);

                    // A malformed string is skipped, so it neither hides the other entries nor
                    // blocks the next save, which drops it.
                    foreach (string sColumn in sortColumnsString)
                    {
                        try
                        {
                            sortColumns.Add(Load(sColumn));
                        }
                        catch
                        {
                        }
                    }
                }

                return sortColumns;
            }
            catch
            {
                readFailed = true;
                return new List<SortColumns>();
            }
        }

        /// <summary>
        /// Even though default preference table defines a default for the cluster
        /// group preferences, we need this because we can't get a handle to the
        /// preferences in the 
        /// </summary>
        public static void SetDefaultClusterIds()
        {
            List<SortColumns> sortColumnsList = Get().ToList();

            bool needsUpdating = false;
            // Only entries with no cluster get the default id, and the list is saved only when
            // something changed.
            foreach (SortColumns sortColumnItem in sortColumnsList.Where(item => item.ClusterId == null))
            {
                sortColumnItem.ClusterId = "LOCALCLUSTER";
                needsUpdating = true;
            }

            if (needsUpdating)
            {
                Set(sortColumnsList);
            }
        }

        public static void RemoveInvalidColumnsInCurrentCluster(IEnumerable<string> invalidListUids)
        {
            bool readFailed;
            List<SortColumns> sortColumnsList = Get(out readFailed).ToList();
            if (readFailed)
            {
                return;
            }

            foreach (string invalidUid in invalidListUids)
            {
                // Removal is limited to the current cluster; entries with the same uid in other
                // clusters are kept.
                sortColumnsList.RemoveAll(sortColumn => 
                    sortColumn.ListUid.Equals(invalidUid) &&
                    Cluster.IsCurrentCluster(sortColumn.ClusterId));
            }

            // The list is saved every time the read succeeds, even when nothing was removed.
            Set(sortColumnsList);
        }

        public static IEnumerable<string> GetListUidsFromColumnsInCurrentCluster()
        {
            return GetForCurrentCluster().Select(sortColumns => sortColumns.ListUid);
        }

        private static IEnumerable<SortColumns> GetForCurrentCluster()
        {
            return Get().Where(sortColumns => Cluster.IsCurrentCluster(sortColumns.ClusterId));
        }

        /// <summary>
        /// Loads a sort column from a string in the user's profile.
        /// This, I believe, will only be used when migrating between clusters.
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private static SortColumns Load(string column)
        {
            // The expected form is "prefix:header:direction", where the first field has 8
            // characters before the list uid. "+" means ascending and anything else descending.
            // For example, "12345678ABC:Name:+" gives uid "ABC" sorted by Name ascending.
            string[] sa = column.Split(new char[] { ':' });
            string listUid = sa[0].Substring(8);
            string headerName = sa[1];
            SortFlags sDir = (sa[2] == "+") ? SortFlags.Ascending : SortFlags.Descending;
            SortColumns sortColumn = new SortColumns { ClusterId = "LOCALCLUSTER", ListUid = listUid};
            sortColumn.AddUpdateSortColumn(headerName, sDir);
            return sortColumn;
        }

        #endregion Get

        #region Save

        public static void Set(List<SortColumns> listOfSortColumns)
        {
            UserPreferences.Set<SortColumns>(
                "zenlaDex-PreferencesImpaxListAreaSticky",
                PreferenceKey,
                listOfSortColumns,
                NotAMergedGroup,
                NotStationSpecific);
        }

        #endregion Save

        #region Merge

        public static void Merge(List<SortColumns> listOfSortColumns)
        {
            // Entries passed in take precedence and stored entries fill the gaps. The combined
            // list then replaces what was stored.
            bool readFailed;
            MergeOldSortColumnsInto(listOfSortColumns, out readFailed);
            if (readFailed)
            {
                return;
            }

            Set(listOfSortColumns);
        }

        public static void Merge(SortColumns sortColumns)
        {
            Merge(new List<SortColumns>{sortColumns});
        }

        /// <summary>
        /// Adds the stored sort columns that the given list does not yet contain.
        /// </summary>
        private static void MergeOldSortColumnsInto(List<SortColumns> currentSortColumnsList, out bool readFailed)
        {
            bool alreadyContainsCluster;

            foreach (SortColumns oldSortColumns in Get(out readFailed))
            {
                alreadyContainsCluster = false;

                foreach (SortColumns newSortColumns in currentSortColumnsList)
                {
                // A stored entry counts as already present when a new one has the same cluster and
                // list uid. For uid -1979 the worklist types must also match, so entries of
                // different types are both kept.
                if (
                    Cluster.IdsEqual(newSortColumns.ClusterId, oldSortColumns.ClusterId) &&
                    newSortColumns.ListUid == oldSortColumns.ListUid)
                {
                    //Here's a bit of voodoo, since not every child cluster had
                    //access to Year 1 worklists, we have to make sure the worklists
                    //saved have the proper worklist type stored.
                    if (newSortColumns.ListUid != (-1979L).ToString(CultureInfo.InvariantCulture) ||
                        newSortColumns.WorklistType == oldSortColumns.WorklistType)
                    {
                        alreadyContainsCluster = true;
                        break;
                    }
                }
                }

            if (!alreadyContainsCluster)
            {
                currentSortColumnsList.Add(oldSortColumns);
            }
            }
        }

        #endregion Merge

        #region Get for cluster

        public static SortColumns GetForCurrentCluster(string worklistUid, WorkListTypes worklistType)
        {
            return GetForCluster(GetForCurrentCluster(), worklistUid, worklistType);
        }

        private static SortColumns GetForCluster(IEnumerable<SortColumns> sortedColumns, string worklistUid, WorkListTypes worklistType)
        {
            SortColumns sortColumnsForMasterCluster = null;
                
            foreach (SortColumns sortColumnsItem in sortedColumns.Where(sortColumn => sortColumn.ListUid == worklistUid))
            {
                // For any other uid the first match wins. For -1979 the first entry with the same
                // worklist type wins and ends the search.
                if (sortColumnsItem.WorklistType == worklistType ||
                    worklistUid != (-1979L).ToString(CultureInfo.InvariantCulture))
                {
                    sortColumnsForMasterCluster = sortColumnsItem;
                    break;
                }
                //Current Room = Master Worklist should be treated as the Master Worklist
                //if that's what's stored for this cluster into the user's profile.
                if (sortColumnsItem.WorklistType == WorkListTypes.CurrentQueuesWorklist &&
                    worklistType == WorkListTypes.MasterWorklist ||
                    sortColumnsItem.WorklistType == WorkListTypes.MasterWorklist &&
                    worklistType == WorkListTypes.CurrentQueuesWorklist)
                {
                    // Master and current-queues types can stand in for each other, but a later
                    // exact match still replaces this through the break above.
                    sortColumnsForMasterCluster = sortColumnsItem;
                }
            }

            if (sortColumnsForMasterCluster == null)
            {
                // When nothing is stored, a new entry for the current cluster is returned without
                // being saved.
                sortColumnsForMasterCluster = new SortColumns
                                          {ClusterId = Cluster.CurrentId, ListUid = worklistUid };
            }

            sortColumnsForMasterCluster.WorklistType = worklistType;

            return sortColumnsForMasterCluster;
        }

        #endregion Get for cluster
    }
}
