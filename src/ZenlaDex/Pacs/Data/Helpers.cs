/*
 * Holds patient identifiers and orders them for sorted collections. PatientIds stores three
 * identifiers, and its getters turn a stored null into an empty string. Two non-generic IComparer
 * classes order IPatientIds objects: one by local patient id, the other by global id with a
 * fallback to local id. The last two classes are plain data carriers that pair a global study id
 * with a patient id, or with parallel arrays of object ids, XML documents and strings.
 */
using System;
using System.Collections;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data {
	/// <summary>
	/// Extended patient identification information
	/// </summary>
	public class PatientIds :  IPatientIds
	{
        private string patientId;
        private string patientUid;
        private string globalPatientId;
 
		public string PatientId
		{
			get
			{
				// A null field is read back as "". So for a PatientIds instance, the comparers'
				// null-id branches never fire, and an unset id compares as empty text.
				if (patientId == null)
				{
					return "";
				}
				
				return patientId;
			}
			set
			{
				patientId = value;
			}
		}

		/// <summary>
		/// Gets or sets the patient UID.
		/// </summary>
		/// <value>The patient UID.</value>
		public string PatientUid
		{
			get
			{
				if (patientUid == null)
				{
					return "";
				}
				
				return patientUid;
			}
			set
			{
				patientUid = value;
			}
		}

		/// <summary>
		/// Gets or sets the global patient id.
		/// </summary>
		/// <value>The global patient id.</value>
		public string GlobalPatientId
		{
			get
			{
				if (globalPatientId == null)
				{
					return "";
				}
				
				return globalPatientId;
			}
			set
			{
				globalPatientId = value;
			}
		}
	}

	/// <summary>
	/// A utility class to compare PatientNameIds objects on local patient id. Used for sorted lists, etc.
	/// </summary>
	public class LocalPatientIdsComparer : IComparer
	{
		/// <summary>
		/// Null arguments sort before non-null ones, and two nulls compare equal.
		/// </summary>
		public virtual int Compare(Object obj1, Object obj2)
		{
			if (obj1 == null && obj2 == null)
			{
				return 0;
			}
			if (obj1 == null && obj2 != null)
			{
				return -1;
			}
			if (obj1 != null && obj2 == null)
			{
				return 1;
			}

			// If either argument is not an IPatientIds, the result is 1, whichever side it is on.
			if (!(obj1 is IPatientIds) || !(obj2 is IPatientIds))
			{
				return 1;
			}
			
			IPatientIds patient1 = (IPatientIds)obj1;
			IPatientIds patient2 = (IPatientIds)obj2;
			
			// String.CompareTo uses culture-sensitive ordering of the current culture.
			if (patient1.PatientId != null && patient2.PatientId != null)
			{
				return patient1.PatientId.CompareTo(patient2.PatientId);
			}
			
			if (patient1.PatientId == null && patient2.PatientId != null)
			{
				return -1;
			}
			
			// Reached when patient1's id is set and patient2's is null, and also when both ids are
			// null.
			return 1;
		}
	}
	
	/// <summary>
	/// A utility class to compare PatientNameIds objects on global patient id. Used for sorted lists, etc.
	/// </summary>
	public class GlobalPatientIdsComparer : IComparer
	{
		public virtual int Compare(Object obj1, Object obj2)
		{
			if (obj1 == null && obj2 == null)
			{
				return 0;
			}
			if (obj1 == null && obj2 != null)
			{
				return -1;
			}
			if (obj1 != null && obj2 == null)
			{
				return 1;
			}

			if (!(obj1 is IPatientIds) || !(obj2 is IPatientIds))
			{
				return 1;
			}
			
			IPatientIds patient1 = (IPatientIds)obj1;
			IPatientIds patient2 = (IPatientIds)obj2;
			
			// The global id is used only when both sides have a non-empty one. For example, global
			// ids "G1" and "" fall through to comparing local ids.
			if (patient1.GlobalPatientId != null && patient1.GlobalPatientId != "" && patient2.GlobalPatientId != null && patient2.GlobalPatientId != "")
			{
				return patient1.GlobalPatientId.CompareTo(patient2.GlobalPatientId);
			}
			if (patient1.PatientId != null && patient2.PatientId != null)
			{
				return patient1.PatientId.CompareTo(patient2.PatientId);
			}
			if (patient1.PatientId == null && patient2.PatientId != null)
			{
               return -1;
            }			
			return 1;
		}
	}

    public class EmergencyAccessStudyInfo
    {
        public GlobalStudyId GlobalStudyId { get; set; }
        public String PatientId { get; set; }
    }

    /// <summary>
    /// The array properties hand out and store the arrays themselves, so a caller that edits an
    /// array changes this object too.
    /// </summary>
    [Serializable]
    public class GlobalStudyObjects
    {
        private GlobalStudyId studyID;
        private long[] studyObjects;
        private string[] xmlDocuments;
        private string[] SIUIDList;

        public GlobalStudyObjects() { }

        public GlobalStudyId StudyID
        {
            get
            {
                return studyID;
            }
            set
            {
                studyID = value;
            }
        }

        public long[] StudyObjects
        {
            get
            {
                return studyObjects;
            }
            set
            {
                studyObjects = value;
            }
        }

        public string[] XMLDocuments
        {
            get { return xmlDocuments; }
            set { xmlDocuments = value; }
        }

        public string[] SIUIDs
        {
            get { return SIUIDList; }
            set { SIUIDList = value; }
        }
    }
}
