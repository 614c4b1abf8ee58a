using System;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Data remembered for a report handled in the background, tying a study UID to its order and
    /// report keys.
    /// </summary>
    internal class CachedBackgroundReportingServiceItem
    {
        /// <summary>
        /// Gets or sets the study UID.
        /// </summary>
        /// <value>
        /// The study UID.
        /// </value>
        public string StudyUID { get; set; }
        /// <summary>
        /// Gets or sets the order id.
        /// </summary>
        /// <value>
        /// The order id.
        /// </value>
        public int OrderKey { get; set; }
        /// <summary>
        /// Gets or sets the report key.
        /// </summary>
        /// <value>
        /// The report key.
        /// </value>
        public int OriginalReportKey { get; set; }
        /// <summary>
        /// Gets or sets the name of the patient.
        /// </summary>
        /// <value>
        /// The name of the patient.
        /// </value>
        public string PatientName { get; set; }
        /// <summary>
        /// Gets or sets the request date.
        /// </summary>
        /// <value>
        /// The request date.
        /// </value>
        public DateTime RequestDate { get; set; }
    }
}
