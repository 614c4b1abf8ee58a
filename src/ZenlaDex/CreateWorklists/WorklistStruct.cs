/*
 * A plain data holder for a worklist definition. The constructor makes ScheduledDays, SecurityIDs
 * and StudyOrdinals non-null and empty, while Columns and the string and object members start null
 * or zero.
 */
using System.Collections;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.CreateWorklists
{
    public class WorklistStruct
    {
        #region constructors
        public WorklistStruct()
        {
            ScheduledDays = new ArrayList();
            SecurityIDs = new ArrayList();
            StudyOrdinals = new Hashtable();
        }
        #endregion
        #region properties
        /// <summary>
        /// This property and ListType differ only in case and are separate stores, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public WorkListTypes listType { get; set; }
        //maps to the list_ref attribute
        public long ListRef { get; set; }

        public string Comment { get; set; }
        public string Caption { get; set; }
        public WorkListTypes ListType { get; set; }
        /// <summary>
        /// Convenience field to hold any serialized list properties
        /// </summary>
        public string ListPropertiesXml;
        public bool ActiveSort { get; set; }
        public string Constraint { get; set; }
        public string DefaultSortColumnsXml { get; set; }
        /// <summary>
        /// Columns is not set by the constructor, so it is null until assigned, unlike the
        /// collections below it.
        /// </summary>
        public ArrayList Columns { get; set; }
        public ArrayList ScheduledDays { get; set; }
        public ArrayList SecurityIDs { get; set; }
        public Hashtable StudyOrdinals { get; set; }
        public string ExpireUnit { get; set; }
        public int ExpireValue { get; set; }
        /// <summary>
        /// Typed as object, so callers must cast it back to whatever metadata type they stored in
        /// it.
        /// </summary>
        public object WorklistMetaDataObject { get; set; }
        public long AeRef { get; set; }
        public string ScheduledListUID { get; set; }
        #endregion
    }
}
