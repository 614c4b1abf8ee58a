/*
 * Holds a patient's identifier, name and a snapshot string, and defines equality by the identifier
 * alone. Equals delegates to PatientComparer, the == and != operators route through Equals with
 * null handling, and ToString shows the identifier or a fixed text when there is none.
 */
using System;

using ZenlaDex.Pacs.Framework.PatientEquality;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    public class Patient : IPatient
    {
        private string snapshot;

        public PatientIdentifier PatientId { get; set; }

        public string PatientName { get; set; }

        /// <summary>
        /// The same string as StudyListItem.AttributePatientID.
        /// </summary>
        public const string PatientIdAttribute = "patient.patient_id";

        public const string PatientNameAttribute = "patient.patient_name";

        public string Snapshot
        {
            get { return snapshot; }
            set { snapshot = value; }
        }

        /// <summary>
        /// Any non-Patient or null argument gives false. Two patients with different names but
        /// identifiers that PatientComparer ranks as 0 count as equal.
        /// </summary>
        public override bool Equals(object o)
        {
            Patient p = o as Patient;
            if (p != null)
            {
                PatientComparer comparer = new PatientComparer();
                return comparer.Compare(this.PatientId, p.PatientId) == 0;
            }
            return false;

        }

        /// <summary>
        /// Two nulls are equal, and a null on one side only is unequal. Otherwise the answer comes
        /// from p1.Equals.
        /// </summary>
        public static bool operator ==(Patient p1, Patient p2)
        {
            if (!ReferenceEquals(p1, null))
            {
                return p1.Equals(p2);
            }
            return ReferenceEquals(p2, null);
        }

        /// <summary>
        /// Mirrors operator == exactly, so the two always give opposite answers for the same pair.
        /// </summary>
        public static bool operator !=(Patient p1, Patient p2)
        {
            if (!ReferenceEquals(p1, null))
            {
                return !p1.Equals(p2);
            }
            return !ReferenceEquals(p2, null);
        }
        public override int GetHashCode()
        {
            // Equality rests on PatientComparer, so every patient shares one hash code to stay consistent with it.
            return 0;
        }

        /// <summary>
        /// Falls back to a fixed message rather than throwing when no identifier is set.
        /// </summary>
        public override string ToString()
        {
            if (PatientId != null)
            {
                return PatientId.ToString();
            }
            return "PatientId is null";
        }
    }
}
