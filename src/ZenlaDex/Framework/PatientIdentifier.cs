using System;
using System.Collections;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class holding RIS patient identifiers
    /// </summary>
    public class PatientIdentifier : IPatientIds, IComparable
    {
        #region Constructor
        /// <summary>
        /// PatientIdentifier constructor
        /// </summary>
        /// <param name="patientId"></param>
        public PatientIdentifier(string patientId)
        {
            GlobalPatientId = "";
            PatientId = patientId;
        }

        /// <summary>
        /// Keeps both ids as given; either may be null.
        /// </summary>
        public PatientIdentifier(string globalPatientId, string patientId)
        {
            GlobalPatientId = globalPatientId;
            PatientId = patientId;
        }
        #endregion
        #region IPatientIds Members
        /// <summary>
        /// Internal patient identifier
        /// </summary>
        public string PatientId { get; set; }

        /// <summary>
        /// Global patient identifier
        /// </summary>
        public string GlobalPatientId { get; set; }

        public bool IsATeachingFilePatient
        {
            get { return !string.IsNullOrEmpty(PatientId) && PatientId.StartsWith("TEACHING"); }
        }

        #endregion

        #region Class methods
        /// <summary>
        /// Equality follows the current static IdComparer, so changing the comparer changes which
        /// ids count as equal and how dictionary keys match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.CompareTo(obj) == 0;
        }

        public int CompareTo(object obj)
        {
            return IdComparer.Compare(this, obj);
        }

        /// <summary>
        /// Returns true when both the local and the global patient identifier are blank.
        /// </summary>
        /// <returns></returns>
        public bool Empty()
        {
            return string.IsNullOrWhiteSpace(PatientId) && string.IsNullOrWhiteSpace(GlobalPatientId);
        }

        /// <summary>
        /// With GlobalPatientIdsComparer all instances share one hash code, so hash lookups fall
        /// back on Equals; the local hash throws when PatientId is null.
        /// </summary>
        public override int GetHashCode()
        {
            if ( IdComparer is GlobalPatientIdsComparer )
            {
                return 1;
            }
            return PatientId.GetHashCode();
        }
        /// <summary>
        /// Static and shared by all instances; replace it before any PatientIdentifier is stored in
        /// a hashed collection.
        /// </summary>
        public static IComparer IdComparer { get; set; }
        #endregion
        #region Static Members  
        /// <summary>
        /// Determines which IdComparer will be used as default version when no country specific comparer is being used.
        /// </summary>
        static PatientIdentifier()
        {
            // The local comparer is the default until another comparer is assigned.
            IdComparer = new LocalPatientIdsComparer();
        }
        #endregion
        public override string ToString()
        {
            return string.Format("<PatientId: [{0}], GlobalPatientId: [{1}]>", PatientId ?? "<null>", GlobalPatientId ?? "<null>");
        }
    }
}
