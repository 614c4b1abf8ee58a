using System;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Extension methods for IdType
    /// </summary>
    public static class IdTypeExtensions
    {
        /// <summary>
        /// Extension method to identify if this ID is a Teaching File ID
        /// </summary>
        /// <param name="id">The IdType</param>
        /// <returns>True if this is a Teaching File ID, false otherwise</returns>
        public static bool IsATeachingFile(this IdType id)
        {
            // Ordinal, case-sensitive prefix match; a null id or null text is never a teaching
            // file.
            return (id != null) && (id.IdText != null) && id.IdText.StartsWith("TEACHINGFILE", StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// Extension methods for Patient
    /// </summary>
    public static class PatientExtensions
    {
        /// <summary>
        /// Extension method to identify if this patient is a Teaching File patient
        /// </summary>
        /// <param name="patient">The patient</param>
        /// <returns>True if this is a Teaching File patient, false otherwise</returns>
        public static bool IsATeachingFile(this Patient patient)
        {
            return (patient != null) && IdTypeExtensions.IsATeachingFile(patient.Id);   // Note: Patient is a PersonInfoType
        }
    }

    /// <summary>
    /// Extension methods for OrderInfo
    /// </summary>
    public static class OrderInfoExtensions
    {
        /// <summary>
        /// Extension method to identify if this order is a Teaching File order
        /// </summary>
        /// <param name="order">The order</param>
        /// <returns>True if this is a Teaching File order, false otherwise</returns>
        public static bool IsATeachingFile(this OrderInfo order)
        {
            // The order is checked through its patient, so a null order, patient or id counts as
            // not a teaching file.
            return (order != null) && PatientExtensions.IsATeachingFile(order.Patient);
        }
    }
}
