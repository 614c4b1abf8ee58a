using System;
using System.Collections;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework.PatientEquality
{
	public class PatientComparer: IComparer
	{


        /// <since>3002</since>
        /// <summary>
        /// Compares two objects which should be PatientIdentifier objects.
        /// </summary>
        /// <param name="leftParameter">The left hand side object in the comparison.</param>
        /// <param name="rightParameter">The right hand side object in the comparison.</param>
        /// <returns>Returning a 0 indicates the PatientIdentifier objects are the same. 
        /// Returning a number &lt; 0 indicates the left hand side PatientIdentifier is "smaller",
        /// and returning a number &gt; 0 indicates the right hand side
        /// PatientIdentifier is "smaller".</returns>
        public int Compare(object leftParameter, object rightParameter)
        {
            // Both arguments must be non-null PatientIdentifier instances; anything else throws
            // ArgumentException.
            if (leftParameter == null)
            {
                throw (new ArgumentException("Null parameter, unable to compare", "object leftParameter"));
            }

            if (rightParameter == null)
            {
                throw (new ArgumentException("Null parameter, unable to compare", "object rightParameter"));
            }

            PatientIdentifier leftPatientID = leftParameter as PatientIdentifier;

            if (leftPatientID == null)
            {
                throw (new ArgumentException("Parameter not a PatientIdentifier, unable to compare", "object leftParameter"));
            }

            PatientIdentifier rightPatientID = rightParameter as PatientIdentifier;

            if (rightPatientID == null)
            {
                throw (new ArgumentException("Parameter not a PatientIdentifier, unable to compare", "object rightParameter"));
            }

            return ComparePatientIDs(leftPatientID, rightPatientID);
        }

        private int ComparePatientIDs(ZenlaDex.Framework.PatientIdentifier leftPatientID,
            ZenlaDex.Framework.PatientIdentifier rightPatientID)
        {
        	int returnResult;
        	
        	// The link manager is consulted only when the identifiers themselves differ.
        	returnResult = leftPatientID.CompareTo(rightPatientID);
        	
        	if (returnResult != 0)
        	{
        		IPatientLinkManager linkManager;
        		linkManager = ZenlaDex.Pacs.Framework.PatientLinkManager.Instance;
        		
        		// Linked patients compare as 0, so sorting or searching treats them as the same
        		// patient even though their identifiers differ.
        		if (linkManager.ArePatientIdsLinked(leftPatientID, rightPatientID))
        		{
        			returnResult = 0; 
        		}
        	}
        	
            // A nonzero result keeps the direct identifier ordering for unlinked patients.
            return returnResult;
        }
    }
}
