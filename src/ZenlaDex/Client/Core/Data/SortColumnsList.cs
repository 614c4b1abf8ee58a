using System;
using System.Collections.Generic;

namespace ZenlaDex.Client.Core.Data
{
    /// <summary>SortColumnsList Object.</summary>
    public class SortColumnsList<T> : List<SortColumns.SortColumn>
    {
        /// <summary>
        /// Adds the specified sort column to the list, either at the bottom or at
        /// the top of the list, depending on the sort column's AddRule.
        /// </summary>
        /// <param name="sortColumn">Sort column name added at the end of list or top with rules.</param>
        public void Add(SortColumns.SortColumn sortColumn)
        {
            //add at the bottom of the list..
            int bestIndex = GetBestBottomInsertIndex();

            //check for old column
            int oldIndex = GetSortColumn(sortColumn.Name);

            //delete old item
            if (oldIndex > -1)
            {
                this.RemoveAt(oldIndex);
                // Reusing the removed entry's slot means a re-added NoForce column keeps its
                // earlier position instead of moving next to the bottom-pinned block.
                bestIndex = oldIndex;
            }

            //new at the bottom or top of the new list..

            switch (sortColumn.Rules)
            {
                case SortColumns.AddRules.ForceToBottom:
                    // Inserting at Count appends, so each later bottom-pinned column lands below
                    // the earlier ones.
                    this.Insert(this.Count, sortColumn);
                    break;

                case SortColumns.AddRules.ForceToTop:
                    // Every existing entry shifts down by one.
                    this.Insert(0, sortColumn);
                    break;

                case SortColumns.AddRules.NoForce: //add at index
                    //the generic one. NoForce
                    this.Insert(bestIndex, sortColumn);
                    break;

                // Any other rule leaves the column out, because an earlier entry with the same
                // name was already removed above.
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the best index that contains the ForceToBottom or
        /// the last index if ForceToBottom was not found.
        /// The ForceToBottom indicates the first sort column row with ForceToBottom value.
        /// </summary>
        private int GetBestBottomInsertIndex()
        {
            // On an empty list, or one with no bottom-pinned column, this returns Count, so the
            // new column is appended.
            int bestIndex = this.Count;
            foreach (SortColumns.SortColumn tempColumn in this)
            {
                if (tempColumn.Rules == SortColumns.AddRules.ForceToBottom)
                {
                    bestIndex = this.IndexOf(tempColumn);
                    break;
                }
            }
            return bestIndex;
        }

        /// <summary>Gets the immeadiate zero based SortColumns index for the specific field.</summary>
        /// <param name="name">Name column.</param>
        /// <returns>-1 if not found.</returns>
        public int GetSortColumn(string name)
        {
            int index = -1;
            for (int i = 0; i < this.Count; i++)
            {
                SortColumns.SortColumn tempColumn = this[i];
                // Both names are upper-cased, so "Date" and "DATE" match. Entries with a null name
                // never match.
                if (name != null && tempColumn.Name != null && tempColumn.Name.ToUpper() == name.ToUpper())
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
    }
}
