/*
 * Carries one report job to the background reporting service: study and report identifiers,
 * validation mode, reviewer, progress, the new RIS status and optional send-on-demand settings.
 * SendOnDemandSettings is a data contract, and it carries printer settings only as a private byte
 * array. SerializePrinterSettings fills that array with BinaryFormatter and
 * DeserializePrinterSettings rebuilds a PrinterSettings from it, so the array must be filled
 * before the item is sent for the receiver to get printer settings back.
 */
using System;
using System.Runtime.Serialization;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using log4net;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    /// <summary>
    /// Marked [Serializable] rather than as a data contract, so its fields, including the
    /// auto-property backing fields, are what gets serialized.
    /// </summary>
    [Serializable]
    public class BackgroundReportingServiceItem
    {
        public string StudyUid { get; set; }
        public int StudyKey { get; set; }
        public int ReportKey { get; set; }
        public StudyInfo StudyInfo { get; set; }
        public ReportInfo ReportInfo { get; set; }
        public ValidationMode ValidationMode { get; set; }
        public int ReviewerKey { get; set; }
        public BackgroundReportingProgress Progress { get; set; }
        public string NewRISStatus { get; set; }
        public bool IsNewReport { get; set; }
        public SendOnDemandSettings SendOnDemandSettings { get; set; }
    }

    [DataContract]
    public class SendOnDemandSettings
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SendOnDemandSettings));

        [DataMember]
        public string Carrier { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string DocDistributionServiceUrl { get; set; }
        [DataMember]
        public bool PrintToDefault { get; set; }
        [DataMember]
        public bool PrintCancelled { get; set; }
        /// <summary>
        /// Private yet a [DataMember], so it travels over the wire but can only be set and read
        /// through the two methods below.
        /// </summary>
        [DataMember]
        byte[] PrinterSettingsBytes { get; set; }

        /// <summary>
        /// On failure the error is only logged and PrinterSettingsBytes keeps its previous value,
        /// which is null if it was never set.
        /// </summary>
        public void SerializePrinterSettings(System.Drawing.Printing.PrinterSettings printerSettings)
        {
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();

            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter s = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                s.Serialize(memStream, printerSettings);
                PrinterSettingsBytes = memStream.ToArray();

            }
            catch (Exception exception)
            {
                log.Error("SerializePrinterSettings", exception);
            }
            finally
            {
                memStream.Close();
                memStream.Dispose();
            }

        }

        /// <summary>
        /// Returns null instead of throwing when the bytes are null, are not a valid stream or do
        /// not hold a PrinterSettings; the error is logged.
        /// </summary>
        public System.Drawing.Printing.PrinterSettings DeserializePrinterSettings()
        {
            // An empty stream is created first so the finally block still has a stream to close if
            // building the stream from the bytes throws.
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();

            try
            {
                memStream = new System.IO.MemoryStream(PrinterSettingsBytes);

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                System.Drawing.Printing.PrinterSettings printerSettings = (System.Drawing.Printing.PrinterSettings)binFormat.Deserialize(memStream);
                // The finally block closes the stream before this value reaches the caller.
                return printerSettings;
            }
            catch (Exception exception)
            {
                log.Error("DeserializePrinterSettings", exception);
            }
            finally
            {
                memStream.Close();
                memStream.Dispose();
            }

            return null;
        }
    }
}
