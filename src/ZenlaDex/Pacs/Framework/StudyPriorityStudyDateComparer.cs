using System;
using System.Collections;

namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Sorts study with both StudyPriority and StudyDate.
	/// </summary>
	public class StudyPriorityStudyDateComparer : IComparer 
	{
		/// <summary>
		/// Only this shared instance exists because the constructor is private; the comparer keeps
		/// no state.
		/// </summary>
		private static StudyPriorityStudyDateComparer defaultInstance = new StudyPriorityStudyDateComparer();

        /// <summary>
        /// Gets the shared instance of the StudyPriorityStudyDateComparer class.
        /// </summary>
		public static StudyPriorityStudyDateComparer Default
		{
			get { return defaultInstance; }
		}
		
		/// <summary>
		/// Specific Constructor for this object
		/// </summary>
		private StudyPriorityStudyDateComparer() {}

		/// <summary>
		/// The compare method that accepts PacsStudy objects and compares their
		/// study priority, then their default study order, for sorting.
		/// </summary>
		/// <param name="firstStudy">The PacsStudy object to be compared
		/// to the second PacsStudy</param>
		/// <param name="secondStudy">The PacsStudy object to be compared
		/// to the first PacsStudy</param>
		/// <returns>The result of comparing the study priorities, or of
		/// the studies' own comparison when the priorities are equal.</returns>
		public int Compare(object firstStudy, object secondStudy) 
		{
			// The casts throw InvalidCastException when given anything that is neither a PacsStudy
			// nor null.
			return Compare((PacsStudy)firstStudy, (PacsStudy)secondStudy);
		}


		public int Compare(PacsStudy firstStudy, PacsStudy secondStudy) 
		{
			// Same reference, including two nulls, compares equal before any null checks run.
			if (ReferenceEquals(firstStudy, secondStudy))
			{
				return 0;
			}

			// A null study sorts before every non-null study.
			if (ReferenceEquals(firstStudy, null))
			{
				return -1;
			}
			if (ReferenceEquals(secondStudy, null))
			{
				return 1;
			}

            // A lower value sorts first, so HIGH studies come first and unknown priorities last.
            // For example, HIGH (0) minus LOW (3) gives -3. The values lie between 0 and 4, so the
            // subtraction cannot overflow.
            int result = GetPriorityIDValue(firstStudy) - GetPriorityIDValue(secondStudy);

            if (result == 0)
            {
                // For equal priorities the studies' own ordering decides.
                result = firstStudy.CompareTo(secondStudy);
            }

            return result; 
		}

        private static int GetPriorityIDValue(PacsStudy study)
        {
            // A missing or non-string priority becomes null and falls through to the last rank, 4.
            // The match is exact and case-sensitive.
            string priorityId = study.ColumnData["study.study_priority_id"] as string;
            if (priorityId == "HIGH")
            {
                return 0;
            }
            else if (priorityId == "MED")
            {
                // No priority maps to 1.
                return 2;
            }
            else if (priorityId == "LOW")
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }
	}
}
