using System;
using System.Collections;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework.PatientEquality
{
    /// <summary>
    /// Hash code provider.
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class PatientHashCodeProvider : IEqualityComparer
    {
        /// <summary>
        /// Hashes are case- and culture-insensitive over the identifier's string form.
        /// </summary>
        private readonly System.StringComparer defaultComparer = System.StringComparer.InvariantCultureIgnoreCase;
        /// <since>3002</since>
        /// <summary>
        /// Gerenates a hash code for an object (i.e., a PatientIdentifier).
        /// </summary>
        /// <param name="obj"> Object to generate a hash code for.</param>
        /// <returns>Returns a hash code for an object (i.e., a PatientIdentifier).</returns>
        public int GetHashCode(object obj)
        {
            if (obj == null)
            {
                throw (new ArgumentException("Null parameter, unable to hash", "object obj"));
            }

            PatientIdentifier patientID = obj as PatientIdentifier;

            if (patientID == null)
            {
                throw (new ArgumentException("Parameter is not a PatientIdentifier, unable to hash", "object obj"));
            }

            // Any input that is not a PatientIdentifier throws instead of hashing, so the comparer
            // only accepts identifiers as keys.
            return GetPatientIDHashCode(patientID);
        }

        private int GetPatientIDHashCode(PatientIdentifier patientID)
        {
        	System.Collections.Generic.List<ZenlaDex.Framework.PatientIdentifier> patientIDList;
        	patientIDList = PatientLinkManager.Instance.GetLinkedPatientsIds(patientID);

          	// A patient with no links hashes its own identifier; an empty list is treated the same
          	// as null.
          	if ((null == patientIDList) || (0 >= patientIDList.Count))
           	{
				return defaultComparer.GetHashCode(patientID); 
           	}	        
        	
        	ZenlaDex.Framework.PatientIdentifier firstPatientID;
        	firstPatientID = patientIDList[0];
        	
            // Linked patients all hash to the first identifier in their link list, so linked
            // identifiers share a bucket provided the link manager returns the list in the same
            // order for each of them.
            return defaultComparer.GetHashCode(firstPatientID);
        }

        #region IEqualityComparer Members

        bool IEqualityComparer.Equals(object x, object y)
        {
            // Equality is delegated to the left object, so a null x throws here.
            return x.Equals(y);
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            return GetHashCode(obj);
        }

        #endregion
    }
}
