/*
 * Base for work list entries. Per-item values live in a Hashtable of attributes keyed by mapping
 * strings such as the patient id. A static ConcurrentDictionary, shared by all instances, acts as
 * a set of global study ids that marks which items are current. Subclasses supply GlobalStudyId
 * and IsDisplayable. While GlobalStudyId is null, an item is never current and setting
 * IsCurrentItem does nothing.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// 	Defines a work list item.
	/// </summary>
  [Serializable]
	public abstract class WorkListItem : IWorkListItem
  {
    /// <summary>
    /// Used only as a set: the keys are the current studies and the stored value is always 0.
    /// Because it is static, marking one item current also marks every other item with the same
    /// key, until CleanUpCurrentItems empties it.
    /// </summary>
    private static readonly ConcurrentDictionary<ZenlaDex.Clinical.Data.GlobalStudyId, int> currentItems = new ConcurrentDictionary<ZenlaDex.Clinical.Data.GlobalStudyId, int>();

    #region common components

    #region utility members

    public static void CleanUpCurrentItems()
    {
      currentItems.Clear();
    }

    #endregion

    /// <summary>
    /// Holds the attributes for the item.
		/// </summary>
		protected IDictionary attributes = new Hashtable();

    public PatientIdentifier PatientId
		{
			get
			{
				// Yields null when the key is absent or holds a value that is not a
				// PatientIdentifier.
				return attributes["patient.patient_id"] as PatientIdentifier;
			}
			set
			{
				attributes["patient.patient_id"] = value;
			}
		}

    public abstract bool IsDisplayable { get; }

		public bool IsCurrentItem
		{
			get { return this.GlobalStudyId != null && currentItems.ContainsKey(this.GlobalStudyId); } 
			set
			{
        if (this.GlobalStudyId == null) { return; }

        if (value)
        {
          currentItems[this.GlobalStudyId] = 0;
        }
        else
        {
          int dummy;
          currentItems.TryRemove(this.GlobalStudyId, out dummy);
        }
			}
		}

    public virtual bool IsATeachingFile { get { return false; } }

    public WorkflowSources WorkflowSource { get; set; }    
    public ZenlaDex.Clinical.Data.WorkListTypes WorkListItemType { get; set; }
    public WorkListItemOpenActions WorkListItemOpenAction { get; set; }
    public int Ordinal { get; set; }
    public IDictionary Attributes { get { return this.attributes; } }

    #endregion common components

    #region abstract-virtual members

    /// <summary>
    /// Returns null unless overridden, so a base item is never current.
    /// </summary>
    public virtual ZenlaDex.Clinical.Data.GlobalStudyId GlobalStudyId { get { return null; } set { } }
    
    #endregion abstract-virtual members
	}
}
