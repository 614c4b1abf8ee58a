using System;
using ZenlaDex.Data;

namespace ZenlaDex.Security.Audit.Data
{
	/// <summary>
	/// Model class to transfer data to and from the DB
	/// </summary>
	[Serializable]
	public class MapEventEntity
	{
	    /// <summary>
        /// Default constructor
        /// </summary>
	    public MapEventEntity()
		{
            // The creation time is stored as an epoch value in an int, taken from local time when
            // the object is built, so a record loaded from the database has it overwritten by the
            // loader.
            DATE_TIME_CREATED = ZenlaDex.Data.DateTimeConverter.ConvertDateTimeToEpoch(DateTime.Now);
            // Flags are kept as "F"/"T" style strings rather than bool; a new event starts as not
            // yet sent and not yet viewed.
            SENT_TO_ARR = "F";
            VIEWED = "F";
            // Class and type start as UNKNOWN so an event that is never classified still holds a
            // defined enum value.
            EVENT_CLASS = MapClassType.UNKNOWN;
            EVENT_TYPE = MapEventType.UNKNOWN;
		}

	    #region PROPERTIES

	    /// <summary>
        /// Property for HOST field
        /// </summary>
        public string HOST { get; set; }

        /// <summary>
        /// Property for DATE_TIME_CREATED field
        /// </summary>
        public int DATE_TIME_CREATED { get; set; }

        /// <summary>
        /// Property for USER_ID field
        /// </summary>
        public string USER_ID { get; set; }

        /// <summary>
        /// Property for EVENT_CLASS field
        /// </summary>
        public MapClassType EVENT_CLASS { get; set; }

        /// <summary>
        /// Property for EVENT_TYPE field
        /// </summary>
        public MapEventType EVENT_TYPE { get; set; }

        /// <summary>
        /// Property for flag EVENT_INDEXSet
        /// </summary>
        public bool EVENT_INDEXSet { get; set; }

        /// <summary>
        /// Property for EVENT_INDEX field
        /// </summary>
        public int EVENT_INDEX
        {
            get { return event_index; }
            set
            {
                // Setting the value, even to zero, marks the field as supplied; the Set flag is
                // what tells an unset field apart from a real zero.
                EVENT_INDEXSet = true;
                event_index = value;
            }
        }

        /// <summary>
        /// Property for flag EVENT_LEVELSet
        /// </summary>
        public bool EVENT_LEVELSet { get; set; }

        /// <summary>
        /// Property for EVENT_LEVEL field
        /// </summary>
        public int EVENT_LEVEL
        {
            get { return event_level; }
            set
            {
                // The Set flag is raised before the value is stored, and nothing here ever clears
                // it, so once assigned the field counts as supplied for the life of the object.
                EVENT_LEVELSet = true;
                event_level = value;
            }
        }

        /// <summary>
        /// Property for OBJECT_CLASS field
        /// </summary>
        public string OBJECT_CLASS { get; set; }

        /// <summary>
        /// Property for OBJECT_TYPE field
        /// </summary>
        public string OBJECT_TYPE { get; set; }

        /// <summary>
        /// Property for flag OBJECT_REFSet
        /// </summary>
        public bool OBJECT_REFSet { get; set; }

        /// <summary>
        /// Property for OBJECT_REF field
        /// </summary>
        public long OBJECT_REF
        {
            get { return object_ref; }
            set
            {
                // OBJECT_REF is a long while the other optional numbers are int; its Set flag
                // works the same way.
                OBJECT_REFSet = true;
                object_ref = value;
            }
        }

        /// <summary>
        /// Property for IDENTIFIER field
        /// </summary>
        public string IDENTIFIER { get; set; }

        /// <summary>
        /// Property for SOURCE field
        /// </summary>
        public string SOURCE { get; set; }

        /// <summary>
        /// Property for DESTINATION field
        /// </summary>
        public string DESTINATION { get; set; }

        /// <summary>
        /// Property for flag NUM_OBJECTSSet
        /// </summary>
        public bool NUM_OBJECTSSet { get; set; }

        /// <summary>
        /// Property for NUM_OBJECTS field
        /// </summary>
        public int NUM_OBJECTS
        {
            get { return num_objects; }
            set
            {
                // A count of zero is still a real value once assigned, because NUM_OBJECTSSet
                // becomes true.
                NUM_OBJECTSSet = true;
                num_objects = value;
            }
        }

        /// <summary>
        /// Property for flag QUANTITYSet
        /// </summary>
        public bool QUANTITYSet { get; set; }

        /// <summary>
        /// Property for QUANTITY field
        /// </summary>
        public int QUANTITY
        {
            get { return quantity; }
            set
            {
                // Code that writes this record should check QUANTITYSet rather than testing
                // QUANTITY for zero.
                QUANTITYSet = true;
                quantity = value;
            }
        }

        /// <summary>
        /// Property for flag ELAPSED_TIMESet
        /// </summary>
        public bool ELAPSED_TIMESet { get; set; }

        /// <summary>
        /// Property for ELAPSED_TIME field
        /// </summary>
        public int ELAPSED_TIME
        {
            get { return elapsed_time; }
            set
            {
                // Until assigned, ELAPSED_TIME reads 0 with ELAPSED_TIMESet false.
                ELAPSED_TIMESet = true;
                elapsed_time = value;
            }
        }

        /// <summary>
        /// Property for EVENT_INFO field
        /// </summary>
        public string EVENT_INFO { get; set; }

        /// <summary>
        /// Property for VIEWED field
        /// </summary>
        public string VIEWED { get; set; }

        /// <summary>
        /// Property for JOB_ID field
        /// </summary>
        public string JOB_ID { get; set; }

        /// <summary>
        /// Property for JOB_ISSUER_ID field
        /// </summary>
        public string JOB_ISSUER_ID { get; set; }

        /// <summary>
        /// Property for PATIENT_ID field
        /// </summary>
        public string PATIENT_ID { get; set; }

        /// <summary>
        /// Property for STUDY_UID field
        /// </summary>
        public string STUDY_UID { get; set; }

        /// <summary>
        /// Property for MACHINE_ID field
        /// </summary>
        public string MACHINE_ID { get; set; }

        /// <summary>
        /// Property for DATA_ID field
        /// </summary>
        public string DATA_ID { get; set; }

        /// <summary>
        /// Property for SENT_TO_ARR field
        /// </summary>
        public string SENT_TO_ARR { get; set; }

	    #endregion

		#region MEMBER VARIABLES

	    /// <summary>
	    /// Event_Index member
	    /// </summary>
        private int event_index;

        /// <summary>
        /// Event_Level member
        /// </summary>
        private int event_level;

        /// <summary>
        /// Object_Ref member
        /// </summary>
        private long object_ref;

        /// <summary>
        /// Num_Objects member
        /// </summary>
        private int num_objects;

        /// <summary>
        /// Quantity member
        /// </summary>
        private int quantity;

        /// <summary>
        /// Elaspsed_Time member
        /// </summary>
        private int elapsed_time;

	    #endregion
	}
}
