using System;
using System.Collections;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Defines access to worklist managed by the PACS client application. 
    /// </summary>
    [Serializable]
    public class WorkListContents
    {
        Hashtable m_hashPatientID;
        Hashtable m_hashGlobalPatientID;
        ArrayList m_arrayStudyUID;

        /// <summary>
        /// Property holding a list of studies (patient IDs with accessions) of interest as an argument
        /// </summary>
        public Hashtable PatientID
        {
            get
            {
                return m_hashPatientID;
            }
            set
            {
                m_hashPatientID = value;
            }
        }

        public Hashtable GlobalPatientID
        {
            get
            {
                return m_hashGlobalPatientID;
            }
            set
            {
                m_hashGlobalPatientID = value;
            }
        }

        public ArrayList StudyUID
        {
            get
            {
                return m_arrayStudyUID;
            }
            set
            {
                m_arrayStudyUID = value;
            }
        }

        public WorkListContents()
        {
            m_hashPatientID = new Hashtable();
            m_hashGlobalPatientID = new Hashtable();
            m_arrayStudyUID = new ArrayList();
        }

        /// <summary>
        /// Adds a  patient ID and accession number pair to the study list to be displayed on the client
        /// </summary>
        /// <param name="patientID">Patient ID to add to the list of studies to be displayed on the client</param>
        /// <param name="accessionNumber">Accession number to add associated with the patient ID to be
        ///		used to display the worklist</param>
        public void AddPatientIDAndAccessionNumber(string patientID, string accessionNumber)
        {
            AddAccession(patientID, accessionNumber, m_hashPatientID);
        }

        /// <summary>
        /// Adds a  patient ID and array of accession number pair to the study list to be displayed on the client
        /// </summary>
        /// <param name="patientID">Patient ID to add to the list of studies to be displayed on the client</param>
        /// <param name="accessionNumbers">Array of accession numbers to add associated with the patient ID to be
        ///		used to display the worklist</param>
        public void AddPatientIDAndAccessionNumber(string patientID, string[] accessionNumbers)
        {
            AddAccessions(patientID, accessionNumbers, m_hashPatientID);
        }


        /// <summary>
        /// Adds a  patient ID and accession number pair to the study list to be displayed on the client
        /// </summary>
        /// <param name="globalPatientID">Global Patient ID to add to the list of studies to be displayed on the client</param>
        /// <param name="accessionNumber">Accession number to add associated with the patient ID to be
        ///		used to display the worklist</param>
        public void AddGlobalPatientIDAndAccessionNumber(string globalPatientID, string accessionNumber)
        {
            AddAccession(globalPatientID, accessionNumber, m_hashGlobalPatientID);
        }


        /// <summary>
        /// Adds a  Global patient ID and array of accession number pair to the study list to be displayed on the client
        /// </summary>
        /// <param name="globalPatientID">Global Patient ID to add to the list of studies to be displayed on the client</param>
        /// <param name="accessionNumbers">Array of accession numbers to add associated with the patient ID to be
        ///		used to display the worklist</param>
        public void AddGlobalPatientIDAndAccessionNumber(string globalPatientID, string[] accessionNumbers)
        {
            AddAccessions(globalPatientID, accessionNumbers, m_hashGlobalPatientID);
        }

        /// <summary>
        /// Adds a study UID to be used for the study list
        /// </summary>
        /// <param name="studyUID">Study UID to add to the worklist</param>
        public void AddStudyUID(string studyUID)
        {
            m_arrayStudyUID.Add(studyUID);
        }

        /// <summary>
        /// Private method to add value to an entry in the hash
        /// </summary>
        /// <param name="sKey">Key to find in the hash</param>
        /// <param name="sValue">Value to add to the key</param>
        /// <param name="hash">Hashtable to add value to</param>
        private void AddAccession(string sKey, string sValue, Hashtable hash)
        {
            if (hash.Contains(sKey))
            {
                ArrayList accessionList = (ArrayList)hash[sKey];
                accessionList.Add(sValue);
            }
            else
            {
                ArrayList accessionList = new ArrayList();
                accessionList.Add(sValue);
                hash.Add(sKey, accessionList);
            }
        }

        private void AddAccessions(string sKey, string[] sValues, Hashtable hash)
        {
            if (hash.Contains(sKey))
            {
                ArrayList accessionList = (ArrayList)hash[sKey];
                accessionList.AddRange(sValues);
            }
            else
            {
                ArrayList accessionList = new ArrayList(sValues);

                hash.Add(sKey, accessionList);
            }
        }
    }
}
