namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Has ID information
    /// </summary>
    public interface IPatientIds
    {
        /// <summary>
        /// Gets or sets the patient id.
        /// </summary>
        /// <value>
        /// The patient id.
        /// </value>
        string PatientId { get; set; }

        /// <summary>
        /// Gets or sets the global patient id.
        /// </summary>
        /// <value>
        /// The global patient id.
        /// </value>
        string GlobalPatientId { get; set; }
    }
}
