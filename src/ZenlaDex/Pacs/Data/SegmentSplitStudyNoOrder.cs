/*
 * Carries patient and study details plus an array of object references in one serializable object.
 * The parameterised constructor rejects a null or empty patient name and stores every other
 * argument unchanged. The empty constructor and the property setters accept any values, including
 * a blank name. Callers or a serializer fill it by either route and read the values back through
 * the properties.
 */
using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Segment Split No Order
    /// Object for storing:
    /// Patient data
    /// Study Data
    /// Object Ref list to be Moved
    /// 
    /// </summary>
    [Serializable]
    public class SegmentSplitStudyNoOrder 
    {
        /// <summary>
        /// The property returns and replaces this array by reference, so later changes a caller
        /// makes to the array's elements are seen by this object too.
        /// </summary>
        private long[] objectRefs;
        private string patientId;
        private string accessionNumber;
        private string patientName;
        private string dateOfBirth;
        private string studyDescription;
        private string gender;
        private string referringPhysician;
        private string speciality;
        private string bodyPart;
       

        public long[] ObjectRefs
        {
            get
            {
                return objectRefs;
            }
            set
            {
                objectRefs = value;
            }
        }

        public string PatientId
        {
            get
            {
                return patientId;
            }
            set
            {
                patientId = value;
            }
        }

        public string AccessionNumber
        {
            get
            {
                return accessionNumber;
            }
            set
            {
                accessionNumber = value;
            }
        }

        /// <summary>
        /// The setter skips the constructor's name check, so a null or empty name can still be
        /// assigned after construction.
        /// </summary>
        public string PatientName
        {
            get
            {
                return patientName;
            }
            set
            {
                patientName = value;
            }
        }

        public string DateOfBirth
        {
            get
            {
                return dateOfBirth;
            }
            set
            {
                dateOfBirth = value;
            }
        }

        public string StudyDescription
        {
            get
            {
                return studyDescription;
            }
            set
            {
                studyDescription = value;
            }
        }


        public string Gender
        {
            get
            {
                return gender;
            }
            set
            {
                gender = value;
            }
        }

        public string ReferringPhysician
        {
            get
            {
                return referringPhysician;
            }
            set
            {
                referringPhysician = value;
            }
        }
        public string Speciality
        {
            get
            {
                return speciality;
            }
            set
            {
                speciality = value;
            }
        }

        public string BodyPart
        {
            get
            {
                return bodyPart;
            }
            set
            {
                bodyPart = value;
            }
        }

        /// <summary>
        /// Empty default constructor (needed for serializing)
        /// </summary>
        public SegmentSplitStudyNoOrder()
        {
        }


        /// <summary>
        /// Only the patient name is validated here; the other strings and the object reference
        /// array may be null or empty.
        /// </summary>
        public SegmentSplitStudyNoOrder(string patientId, string accessionNumber, string patientName, string dateOfBirth, string studyDescription,
                                        string gender, string referringPhysician, string speciality, string bodyPart, long[] objectRefs)
        {

            // A name made only of spaces, such as " ", has length 1 and passes this check; a null
            // or zero-length name stops construction with an ApplicationException before any field
            // is set.
            if (patientName == null || patientName.Length == 0)
            {
                throw new System.ApplicationException("SegmentSplitStudyNoOrder: PatientName can't be blank");
            }

            
            // Values are stored exactly as passed, with no trimming or format checks, so the date
            // of birth keeps whatever text form the caller used.
            this.patientId = patientId;
            this.accessionNumber = accessionNumber;
            this.patientName = patientName;
            this.dateOfBirth = dateOfBirth;
            this.studyDescription = studyDescription;
            this.gender = gender;
            this.referringPhysician = referringPhysician;
            this.speciality = speciality;
            this.bodyPart = bodyPart;
            this.objectRefs = objectRefs;

       

        }
    }
    
}
