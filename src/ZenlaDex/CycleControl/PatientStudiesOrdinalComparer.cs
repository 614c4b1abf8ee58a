/*
 * Pairs a patient's study list with its cycle type and orders such pairs by the smallest study
 * ordinal each patient has. Null patients sort before non-null ones, and a patient with no studies
 * sorts before one with studies; lowest ordinals of 1 and 4 put the first patient ahead.
 */
using System.Collections;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.CycleControl
{
	public class CyclePatient
	{
		public PatientStudyList		patientStudyList;
		public CycleType			cycleType;

		public ZenlaDex.Framework.PatientIdentifier PatientID
		{
			get
			{
				return patientStudyList.ThisPatient.PatientId;
			}
		}

		public CyclePatient(PatientStudyList patient, CycleType type)
		{
			patientStudyList = patient;
			cycleType = type;
		}
	}


	public class PatientStudiesOrdinalComparer : IComparer 
	{
		#region IComparer Members

		public int Compare( object firstPatient, object secondPatient )
		{
			// Both arguments must be CyclePatient or null; any other type makes the cast throw
			// InvalidCastException.
			return Compare((CyclePatient)firstPatient, (CyclePatient)secondPatient);
		}

		public int Compare( CyclePatient firstPatient, CyclePatient secondPatient )
		{
			if ((firstPatient == null)&& (secondPatient == null))
			{
				return 0;
			}
			else if (secondPatient == null) 
			{
				return 1;
			}
			else if (firstPatient == null) 
			{
				return -1;
			}

			PacsStudy firstStudy = this.GetLowestOrdinal(firstPatient);
			PacsStudy secondStudy = this.GetLowestOrdinal(secondPatient);
						
			if ((firstStudy == null)&&(secondStudy == null))
			{
				return 0;
			}
			else if (secondStudy == null)
			{
				return 1;
			}
			else if (firstStudy == null) 
			{
				return -1;
			}

			return firstStudy.Ordinal.CompareTo(secondStudy.Ordinal);
		}

        /// <summary>
        /// Linear scan returning the study with the smallest Ordinal, or null for an empty list; on
        /// ties the earliest study in list order is kept, since only a strictly smaller ordinal
        /// replaces it.
        /// </summary>
        private PacsStudy GetLowestOrdinal(CyclePatient patient)
        {
            PacsStudy lowStudy = null;

            foreach (PacsStudy PatientStudy in patient.patientStudyList.StudyList)
            {
                if (lowStudy != null) //make sure we have something to compare to
                {
                    if (lowStudy.Ordinal > PatientStudy.Ordinal)
                    {
                        lowStudy = PatientStudy;
                    }
                }
                else
                {
                    lowStudy = PatientStudy;
                }
            }


            return lowStudy;
        }

        #endregion
    }
}
