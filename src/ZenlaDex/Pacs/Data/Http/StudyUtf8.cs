/*
 * Holds UTF-8 text variants of study fields: four forms each of the patient name and of the
 * referring, requesting and performing physician, plus the study description, reason for study and
 * study comments, for nineteen properties in all. Each property reads and writes one private field
 * and adds no conversion, validation or defaulting, so every value is null until set. The property
 * names keep the snake_case of their fields with only the first letter raised.
 */
namespace ZenlaDex.Pacs.Data.Http
{
    /// <summary>
    /// No member converts or checks encoding; strings are stored and returned exactly as assigned.
    /// </summary>
    public class StudyUtf8
    {
        /// <summary>
        /// First of four patient-name forms sharing one stem and told apart by the suffixes sb, id
        /// and ph; nothing links them, so setting one leaves the other three unchanged.
        /// </summary>
        private string patient_name_utf8;
        public string Patient_name_utf8
        {
            get { return patient_name_utf8; }
            set { patient_name_utf8 = value; }
        }

        private string patient_name_sb_utf8;
        public string Patient_name_sb_utf8
        {
            get { return patient_name_sb_utf8; }
            set { patient_name_sb_utf8 = value; }
        }

        private string patient_name_id_utf8;
        public string Patient_name_id_utf8
        {
            get { return patient_name_id_utf8; }
            set { patient_name_id_utf8 = value; }
        }

        private string patient_name_ph_utf8;
        public string Patient_name_ph_utf8
        {
            get { return patient_name_ph_utf8; }
            set { patient_name_ph_utf8 = value; }
        }

        /// <summary>
        /// The referring physician uses the same four-suffix pattern as the patient name, again
        /// with no link between the forms.
        /// </summary>
        private string referring_physician_utf8;
        public string Referring_physician_utf8
        {
            get { return referring_physician_utf8; }
            set { referring_physician_utf8 = value; }
        }

        private string referring_physician_sb_utf8;
        public string Referring_physician_sb_utf8
        {
            get { return referring_physician_sb_utf8; }
            set { referring_physician_sb_utf8 = value; }
        }

        private string referring_physician_id_utf8;
        public string Referring_physician_id_utf8
        {
            get { return referring_physician_id_utf8; }
            set { referring_physician_id_utf8 = value; }
        }

        private string referring_physician_ph_utf8;
        public string Referring_physician_ph_utf8
        {
            get { return referring_physician_ph_utf8; }
            set { referring_physician_ph_utf8 = value; }
        }

        /// <summary>
        /// The requesting physician follows the same four-field pattern.
        /// </summary>
        private string requesting_physician_utf8;
        public string Requesting_physician_utf8
        {
            get { return requesting_physician_utf8; }
            set { requesting_physician_utf8 = value; }
        }

        private string requesting_physician_sb_utf8;
        public string Requesting_physician_sb_utf8
        {
            get { return requesting_physician_sb_utf8; }
            set { requesting_physician_sb_utf8 = value; }
        }

        private string requesting_physician_id_utf8;
        public string Requesting_physician_id_utf8
        {
            get { return requesting_physician_id_utf8; }
            set { requesting_physician_id_utf8 = value; }
        }

        private string requesting_physician_ph_utf8;
        public string Requesting_physician_ph_utf8
        {
            get { return requesting_physician_ph_utf8; }
            set { requesting_physician_ph_utf8 = value; }
        }

        /// <summary>
        /// The performing physician follows the same four-field pattern.
        /// </summary>
        private string performing_physician_utf8;
        public string Performing_physician_utf8
        {
            get { return performing_physician_utf8; }
            set { performing_physician_utf8 = value; }
        }

        private string performing_physician_sb_utf8;
        public string Performing_physician_sb_utf8
        {
            get { return performing_physician_sb_utf8; }
            set { performing_physician_sb_utf8 = value; }
        }

        private string performing_physician_id_utf8;
        public string Performing_physician_id_utf8
        {
            get { return performing_physician_id_utf8; }
            set { performing_physician_id_utf8 = value; }
        }

        private string performing_physician_ph_utf8;
        public string Performing_physician_ph_utf8
        {
            get { return performing_physician_ph_utf8; }
            set { performing_physician_ph_utf8 = value; }
        }

        /// <summary>
        /// These last three fields have a single form each, with no suffixed variants.
        /// </summary>
        private string study_description_utf8;
        public string Study_description_utf8
        {
            get { return study_description_utf8; }
            set { study_description_utf8 = value; }
        }

        private string reason_for_study_utf8;
        public string Reason_for_study_utf8
        {
            get { return reason_for_study_utf8; }
            set { reason_for_study_utf8 = value; }
        }

        private string study_comments_utf8;
        public string Study_comments_utf8
        {
            get { return study_comments_utf8; }
            set { study_comments_utf8 = value; }
        }
    }
}
