using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using log4net;
using ZenlaDex.Clinical.Data;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.Client.Core.Data
{
	/// <summary>
	/// Summary description for SortColumns.
	/// </summary>
	public class SortColumns : ICloneable
	{
		#region Private members
		private const int BottomStaticCount = 0;

		/// <summary>
		/// Saves the state of the group folder nodes when we do a refresh
		/// </summary>
		private Hashtable retainedGroupings = new Hashtable();

		private WorkListTypes workListType = WorkListTypes.Study;

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.SortColumns");
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a default instance of SortColumns.
		/// </summary>
		/// <remarks>
		/// By default, the grouping enabled flag is set to true, the grouping type is
		/// set to PatientID and the locked, hidden stabilizer sort column of the worklist
		/// type is added.
		/// </remarks>
        public SortColumns()
        {
            GroupsShowCounts = true;
            GroupingType = GroupingTypes.PatientID;
            GroupingEnabled = true;
            Columns = new SortColumnsList();
            AddStabilizerColumns();
        }
		/// <summary>
		/// Creates an instance of SortColumns with values set from an XML string.
		/// </summary>
		/// <remarks>
		/// The xml param is usually obtained by calling the ToXml method of the SortColumns
		/// class.
		/// </remarks>
		/// <param name="xml">An XML string denoting the properties the instance object will have.</param>
		/// <param name="workListType">The type of worklist.</param>
		public SortColumns(string xml, WorkListTypes workListType)
            : this()
        {
            this.workListType = workListType;
            if (string.IsNullOrEmpty(xml))
            {
                // Clearing first drops the stabilizer from the chained constructor, so the default
                // date column lands at index 0.
                Columns.Clear();
                SetDefaultSortColumns();
            }
            else
            {
                FromXml(xml);
            }

            AddStabilizerColumns();
        }

        /// <summary>
        /// Creates an instance of SortColumns by copying the values from
        /// another SortColumns instance.
        /// </summary>
        /// <param name="sortColumns">A SortColumns instance.</param>
        /// <param name="workListType">The type of worklist.</param>
        public SortColumns(SortColumns sortColumns, WorkListTypes workListType)
            : this(sortColumns.ToXml(), workListType)
        {
        }
		#endregion

		#region Methods
		/// <summary>
		/// Sets suitable default sort columns.
		/// </summary>
		public void SetDefaultSortColumns()
		{
			// some system upgrades use 25.3 sortcolumn configs
			// we need to delete these values and replace it with the
			// hard coded values
			DeleteLockedSortColumn("study.StudyDate");
			DeleteLockedSortColumn("report.interpretation_transcribed_date");
			DeleteLockedSortColumn("ris.study_date_time");
			DeleteLockedSortColumn("study.date_time_created");

			string columnName;
			// Only imported worklists sort newest first. All other worklist types sort their date
			// column in ascending order.
			SortFlags sortOrder = SortFlags.Ascending;
			if (workListType == WorkListTypes.Imported)
			{
				sortOrder = SortFlags.Descending;
				columnName = "study.StudyDate";
			}
			else if (workListType == WorkListTypes.Report)
			{
				columnName = "report.interpretation_transcribed_date";
			}
			else if (workListType.IsRis())
			{
				columnName = "ris.study_date_time";
			}
			else
			{
				columnName = "study.date_time_created";
			}
			this.InternalAddUpdateSortColumn(columnName, sortOrder, AddRules.NoForce, false, true);
		}

		/// <summary>
		/// Serializes this instance to an XML string.
		/// </summary>
		/// <returns>The XML string, or an empty string if serializing failed.</returns>
		public string ToXml()
		{
			// Returns an empty string on failure. The SortColumns(string, ...) constructor treats
			// that as a request for the default columns.
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			string xml = "";
			try
			{
				XmlSerializer serializer = new XmlSerializer(this.GetType());
				serializer.Serialize(stringWriter, this);
				// Removes the standard xsd and xsi namespace declarations so the stored XML stays
				// short.
				xml = stringWriter.ToString().Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
				xml = xml.Replace("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "");
			}
			catch (Exception ex)
			{
				log.Error("ToXml(): There was a problem serializing object.", ex);
			}
			return xml;
		}

		/// <summary>
		/// Adds a sort column or updates its sort order, keeping the rules, lock and visibility of an existing column.
		/// </summary>
		/// <param name="colName">The name of the column.</param>
		/// <param name="sortOrder">The sort order.</param>
		public void AddUpdateSortColumn(string colName, SortFlags sortOrder)
		{
			AddRules rules = AddRules.NoForce;
			bool locked = false;
			bool visible = true;
			if (this.Columns.GetSortColumn(colName) > -1)
			{
				// SortColumnsList.Add removes the old entry and reinserts at its index for NoForce
				// columns.
				SortColumn existing = this.Columns[this.Columns.GetSortColumn(colName)];
				rules = existing.Rules;
				locked = existing.Locked;
				visible = existing.Visible;
			}
			this.AddUpdateSortColumn(colName, sortOrder, rules, locked, visible);
		}

		/// <summary>
		/// Re-adds the stabilizer after every change so it stays the last column.
		/// </summary>
		private void AddUpdateSortColumn(string colName, SortFlags sortOrder, AddRules rules, bool locked, bool visible)
		{
			this.InternalAddUpdateSortColumn(colName, sortOrder, rules, locked, visible);
			AddStabilizerColumns();
		}

		/// <summary>
		/// Removes an unlocked sort column, as long as another visible column remains.
		/// </summary>
		/// <param name="index">The index of the sort column.</param>
		public void DeleteSortColumn(int index)
		{
			// At least one visible column must remain, and locked columns such as the stabilizer
			// can never be removed here.
			if (index > -1 && index < this.Columns.Count && this.CountVisible > 1 && !this.Columns[index].Locked)
			{
				this.Columns.RemoveAt(index);
			}
		}

		private void DeleteLockedSortColumn(int index)
		{
			if (index > -1 && index < this.Columns.Count)
			{
				this.Columns.RemoveAt(index);
			}
		}

		/// <summary>
		/// Only the first match is removed, because the index keeps advancing after the removal.
		/// SortColumnsList.Add keeps names unique, so at most one match exists.
		/// </summary>
		private void DeleteLockedSortColumn(string name)
		{
			for (int index = 0; index < this.Columns.Count; index++)
			{
				if (this.Columns[index].Name == name)
				{
					DeleteLockedSortColumn(index);
				}
			}
		}

		/// <summary>
		/// Determines whether a sort column with the given name exists.
		/// </summary>
		/// <param name="name">The name of the sort column.</param>
		public bool Exists(string name)
		{
			// Matching is case sensitive here, while GetSortColumn ignores case.
			bool found = false;
			foreach (SortColumn col in this.Columns)
			{
				if (col.Name == name)
				{
					found = true;
					break;
				}
			}
			return found;
		}

		/// <summary>
		/// Moves an unforced sort column one place up, unless the column above it is locked.
		/// </summary>
		/// <param name="index">The index of the sort column.</param>
		public void ShiftSortColumns(int index)
		{
			// Index 0 cannot move up. An index at or past Count throws.
			if (this.Columns.Count > 1 && index > 0)
			{
				SortColumn current = this.Columns[index];
				SortColumn previous = this.Columns[index - 1];
				// Forced columns keep their place, and an unforced column cannot move above a
				// locked one.
				if (current.Rules == AddRules.NoForce && !previous.Locked)
				{
					this.Columns.Remove(current);
					this.Columns.Insert(index - 1, current);
				}
			}
		}

		/// <summary>
		/// Removes all sort columns that are not locked.
		/// </summary>
		public void ClearUnlockedSortColumns()
		{
			// Walks backwards so that removing an item does not skip the next one.
			for (int index = this.Columns.Count - 1; index >= 0; index--)
			{
				SortColumn col = this.Columns[index];
				if (!col.Locked)
				{
					this.Columns.Remove(col);
				}
			}
		}

		/// <summary>
		/// The WorklistType setter runs during object initialisation and adds a stabilizer. The
		/// cloned columns then replace the existing entries by name. RetainedGroupings hands over
		/// the same Hashtable, so the clone and the source share it.
		/// </summary>
		public object Clone()
		{
			SortColumns clone = new SortColumns
				{
					WorklistType = this.workListType,
					GroupingEnabled = this.GroupingEnabled,
					GroupingType = this.GroupingType,
					GroupsDefaultExpanded = this.GroupsDefaultExpanded,
					RetainedGroupings = this.retainedGroupings,
					ActiveSortEnabled = this.ActiveSortEnabled,
					GroupsShowCounts = this.GroupsShowCounts,
					ListUid = this.listUid,
					ListRef = this.ListRef,
					ClusterId = this.ClusterId,
				};
			foreach (SortColumn col in this.Columns)
			{
				SortColumn colClone = (SortColumn)col.Clone();
				clone.AddUpdateSortColumn(colClone.Name, colClone.Order, colClone.Rules, colClone.Locked, colClone.Visible);
			}
			return clone;
		}

		/// <summary>
		/// Compares grouping settings and the columns by position. ActiveSortEnabled, ClusterId and
		/// the list id are not compared. A null argument throws.
		/// </summary>
		public bool DataEquals(SortColumns testObject)
		{
			if (testObject.GroupingEnabled != this.GroupingEnabled)
				return false;
			if (testObject.GroupingType != this.GroupingType)
				return false;
			if (testObject.GroupsDefaultExpanded != this.GroupsDefaultExpanded)
				return false;
			if (testObject.Columns.Count != this.Columns.Count)
				return false;
			if (testObject.GroupsShowCounts != this.GroupsShowCounts)
				return false;

			for (int index = 0; index < testObject.Columns.Count; index++)
			{
				SortColumn testColumn = testObject.Columns[index];
				if (!this.Columns[index].DataEquals(testColumn))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether a sort column with the given mapping exists.
		/// </summary>
		/// <param name="mapping">The mapped name of the column.</param>
		public bool ColumnExists(string mapping)
		{
			for (int index = 0; index < this.Columns.Count; index++)
			{
				if (this.Columns[index].Name == mapping)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the first visible sort column, or an empty one if none is visible.
		/// </summary>
		public SortColumn GetFirstVisibleSortColumn()
		{
			// Because SortColumn is a struct, the default has a null Name. Callers can check Name
			// to tell that no column is visible.
			SortColumn firstVisible = default(SortColumn);
			foreach (SortColumn col in this.Columns)
			{
				if (col.Visible)
				{
					firstVisible = col;
					break;
				}
			}
			return firstVisible;
		}

		private void InternalAddUpdateSortColumn(string colName, SortFlags sortOrder, AddRules rules, bool locked, bool visible)
		{
			// The column's rules decide its position, and an entry with the same name is replaced.
			this.Columns.Add(new SortColumn(colName, sortOrder, rules, locked, visible));
		}

		private void FromXml(string xml)
		{
			try
			{
				// Strips a CDATA wrapper: nine characters at the start for the opening tag, and
				// three at the end for the closing "]]>".
				if (xml.StartsWith("<![CDATA["))
				{
					xml = xml.Substring(9, xml.Length - 12);
				}
				XmlSerializer serializer = new XmlSerializer(this.GetType());
				// The deserialized object is built through the default constructor, so it starts
				// with its own Study stabilizer.
				SortColumns loaded = (SortColumns)serializer.Deserialize(new StringReader(xml));
				this.Columns.Clear();
				foreach (SortColumn col in loaded.Columns)
				{
					// Reinserting through Add makes each column's rules reorder the list and
					// removes duplicate names. The caller then rebuilds the stabilizer.
					this.InternalAddUpdateSortColumn(col.Name, col.Order, col.Rules, col.Locked, col.Visible);
				}
				this.GroupingEnabled = loaded.GroupingEnabled;
				this.GroupingType = loaded.GroupingType;
				this.GroupsDefaultExpanded = loaded.GroupsDefaultExpanded;
				this.RetainedGroupingsObject = loaded.RetainedGroupingsObject;
				this.ActiveSortEnabled = loaded.ActiveSortEnabled;
				this.GroupsShowCounts = loaded.GroupsShowCounts;
			}
			catch (Exception ex)
			{
				// On failure the error is logged and the instance keeps whatever state it had
				// before. Columns may already be cleared if the failure came after that step.
				log.Error("FromXml(string): There was a problem de-serializing object.", ex);
			}
		}

		/// <summary>
		/// Replaces the locked, hidden unique id column that keeps the sort order stable.
		/// </summary>
		private void AddStabilizerColumns()
		{
			// All three kinds of stabilizer are removed, so a change of worklist type never leaves
			// one behind.
			DeleteLockedSortColumn("report.report_uid");
			DeleteLockedSortColumn("ris.study_uid");
			DeleteLockedSortColumn("study.study_uid");

			string sortcolumn;

			if (this.workListType == WorkListTypes.Report)
			{
				sortcolumn = "report.report_uid";
			}
			else if (this.workListType.IsRis())
			{
				sortcolumn = "ris.study_uid";
			}
			else
			{
				sortcolumn = "study.study_uid";
			}

			// The stabilizer is locked, hidden and ForceToBottom. It is the only forced-bottom
			// column added here.
			InternalAddUpdateSortColumn(sortcolumn, SortFlags.Ascending, AddRules.ForceToBottom, true, false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The type of worklist; setting it replaces the stabilizer sort column.
		/// </summary>
		public WorkListTypes WorklistType
		{
			get
			{
				return workListType;
			}
			set
			{
				workListType = value;
				AddStabilizerColumns();
			}
		}

		public SortColumnsList Columns { get; set; }

		/// <summary>
		/// Determines whether the list is refreshed after a sort column header is clicked.
		/// </summary>
        public bool ActiveSortEnabled { get; set; }
		/// <summary>
		/// Determines whether list items can be grouped.
		/// </summary>
		public bool GroupingEnabled { get; set; }

		/// <summary>
		/// Determines by what the studies are grouped.
		/// </summary>
        public GroupingTypes GroupingType { get; set; }

		/// <summary>
		/// Determines if the number of children will be shown after the folder node's name in the list.
		/// </summary>
        public bool GroupsShowCounts { get; set; }

		/// <summary>
		/// Determines if the list should be expanded when first viewed.
		/// </summary>
        public bool GroupsDefaultExpanded { get; set; }

        /// <summary>
        /// Kept private, so XmlSerializer skips it. The public Hashtable RetainedGroupings is also
        /// ignored, so groupings are never written by ToXml.
        /// </summary>
        private RetainedGroupings RetainedGroupingsObject { get; set; }

		/// <summary>
		/// The hashtable of saved node states.
		/// </summary>
		[XmlIgnore]
		public Hashtable RetainedGroupings
		{
			get
			{
				// The held Hashtable is returned, so changes made to it are kept. The stored
				// snapshot is rebuilt only when no table is held.
				if (RetainedGroupingsObject != null && this.retainedGroupings == null)
				{
					return RetainedGroupingsObject.HashTable;
				}
				else
				{
					return this.retainedGroupings;
				}
			}
			set
			{
                retainedGroupings = value; 
                // Takes a snapshot at the moment of setting. Changes made later to the same
                // Hashtable are not reflected in RetainedGroupingsObject.
                RetainedGroupingsObject = new RetainedGroupings(retainedGroupings);
			}
		}

        public string ClusterId { get; set; }

        private string listUid;
        
        public long ListRef { get; set; }
            
        public string ListUid {
            get
            {
                // Falls back to ListRef in invariant culture when no uid is set, so 42 becomes
                // "42".
                return listUid ?? ListRef.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                this.listUid = value;
            }
        }

		#endregion

		#region Structures
		public struct SortColumn : ICloneable
		{
			/// <summary>
			/// The match pattern of the column.
			/// </summary>
			/// <remarks>
			/// The name can be the mapped name e.g. patient.PatientID, or the name of the column e.g. FirstName.
			/// </remarks>
			public string Name;

			/// <summary>
			/// Determines the sort order.
			/// </summary>
			public SortFlags Order;

			/// <summary>
			/// Determines where a given column is placed in the SortColumn collection
			/// </summary>
			public AddRules Rules;

			/// <summary>
			/// Determines whether the user is allowed to remove this column from the SortColumns collection.
			/// </summary>
			public bool Locked;

			/// <summary>
			/// Determines whether the column is displayed on the list
			/// </summary>
			public bool Visible;

			/// <summary>
			/// Creates an instance of an unlocked and visible SortColumn.
			/// </summary>
			/// <param name="name">The name of the column.</param>
			/// <param name="sortOrder">The sort order.</param>
			public SortColumn(string name, SortFlags sortOrder)
			{
				this.Name = name;
				this.Order = sortOrder;
				this.Locked = false;
				this.Visible = true;
				this.Rules = AddRules.NoForce;
			}

			/// <summary>
			/// Creates an instance of SortColumn.
			/// </summary>
			/// <param name="name">The name of the column.</param>
			/// <param name="sortOrder">The sort order.</param>
			/// <param name="locked">do we lock it down.</param>
			/// <param name="visible">do we show the column.</param>
			/// <param name="rules">Where to place the column in the SortColumn collection.</param>
			public SortColumn(string name, SortFlags sortOrder, AddRules rules, bool locked, bool visible)
			{
				this.Name = name;
				this.Order = sortOrder;
				this.Locked = locked;
				this.Rules = rules;
				this.Visible = visible;
			}

			public object Clone()
			{
				return new SortColumn
					{
						Locked = this.Locked,
						Name = this.Name,
						Order = this.Order,
						Rules = this.Rules,
						Visible = this.Visible,
					};
			}

			public bool DataEquals(SortColumn testObject)
			{
				if (testObject.Locked != this.Locked)
					return false;
				if (testObject.Name != this.Name)
					return false;
				if (testObject.Order != this.Order)
					return false;
				if (testObject.Rules != this.Rules)
					return false;
				if (testObject.Visible != this.Visible)
					return false;

				return true;
			}
		}
		#endregion

		#region Enums
		/// <summary>
		/// Where a sort column is placed in the collection.
		/// </summary>
		public enum AddRules
		{
			ForceToTop,
			ForceToBottom,
			NoForce
		}

		/// <summary>
		/// For grouping studies into folder nodes
		/// </summary>
		public enum GroupingTypes
		{
            /// <summary>
            /// Groups studies by patient id.
            /// </summary>
            PatientID,

            /// <summary>
            /// Groups studies by the first sort column.
            /// </summary>
			FirstSortColumn,

            /// <summary>
            /// Groups studies by priority.
            /// </summary>
			PriorityGrouping,

			AdmissionID,

			RequestID,

			FillerOrderNumber,

			PlacerOrderNumber,

            // No grouping: no member above means it
            None = 7
		}

		#endregion
		#region Custom getters and setters
		/// <summary>
		/// Returns the number of visible or displayable columns.
		/// </summary>
		public int CountVisible
		{
			get
			{
				int n = 0;
				foreach (SortColumn col in this.Columns)
				{
					if (col.Visible)
					{
						n++;
					}
				}
				return n;
			}
		}

		
		#endregion
	}

	#region SortColumnsList
	/// <summary>
	/// Summary description for SortColumnsList.
    /// </summary>
    public class SortColumnsList : List<SortColumns.SortColumn>
	{
        #region Methods

        public void Add(SortColumns.SortColumn sortColumn)
        {
            // Default position for a NoForce column: just above the first ForceToBottom column, or
            // at the end when there is none.
            var best = GetBestBottomInsertIndex();

            int snapIndex = this.GetSortColumn(sortColumn.Name);

            // An existing column with the same name, matched without regard to case, is removed
            // and its old index is reused, so an update keeps its place.
            if (snapIndex > -1)
            {
                RemoveAt(snapIndex);
                best = snapIndex;
            }

            switch (sortColumn.Rules)
            {
                case SortColumns.AddRules.ForceToBottom:
                    // Count is read after any removal, so this appends.
                    Insert(Count, sortColumn);
                    break;
                case SortColumns.AddRules.ForceToTop:
                    Insert(0, sortColumn);
                    break;
                case SortColumns.AddRules.NoForce:
                    Insert(best, sortColumn); //insert sortcol in an 'unforced place'
                    break;
            }
        }

        /// <summary>
        /// Determines where in between the SortCols of SortColumnCollection, an unforced sortcol will 
        /// be inserted such that the unforced sortcol will appear above all ForceToBottom sortcols, but
        /// below any ForceToTop/NoRules
        /// </summary>
        private int GetBestBottomInsertIndex() {
            int bestIndex = Count;
            foreach (SortColumns.SortColumn sc in this)
            {
                if (sc.Rules == SortColumns.AddRules.ForceToBottom)
                {
                    bestIndex = this.IndexOf(sc);
                    break;
                }
            }
            return bestIndex;
        }

		/// <summary>
		/// Gets the required sort column.
		/// </summary>
		/// <param name="name">The name of the sort column.</param>
		/// <returns>The index of the required sort column.</returns>
		public int GetSortColumn(string name)
		{
			int sortIndex = -1;
			for (int longIndex = 0; longIndex < this.Count; longIndex++)
			{
				SortColumns.SortColumn sortCol = (SortColumns.SortColumn)this[longIndex];
				// Names are compared in upper case, so names differing only in case count as the
				// same column. A null name argument matches no column.
				if (name != null && sortCol.Name != null && sortCol.Name.ToUpper() == name.ToUpper())
				{
					sortIndex = longIndex;
					break;
				}
			}
			return sortIndex;
		}
        #endregion
    }
	#endregion

    [Serializable]
    public class RetainedGroupings : List<NameValuePair>
    {
        private RetainedGroupings()
        {

        }

        public RetainedGroupings(Hashtable table)
        {
            IDictionaryEnumerator enumerator = table.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Every value must be a boolean, or the cast throws. Keys are stored as strings.
                this.Add(Convert.ToString(enumerator.Key), (Boolean)enumerator.Value);
            }
        }

        private void Add(string key, bool value)
        {
            base.Add(new NameValuePair(key, value));
        }

        public Hashtable HashTable
        {
            get
            {
                Hashtable returnValue = new Hashtable();
                foreach (NameValuePair item in this)
                {
                    // On duplicate keys the first entry wins.
                    if (!returnValue.ContainsKey(item.Key))
                    {
                        returnValue.Add(item.Key, item.Value);
                    }
                }

                return returnValue;
            }
        }

    }

    /// <summary>
    /// Saves the state of the group folder nodes when we do a refresh
    /// </summary>
    public class NameValuePair
    {
        public string Key;
        public bool Value;

        public NameValuePair()
        {

        }

        public NameValuePair(string key, bool value)
        {
            Key = key;
            Value = value;
        }
     
    }
}
