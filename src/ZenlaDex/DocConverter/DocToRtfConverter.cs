/*
 * Converts a Word .doc, given as bytes or base64 text, to RTF by writing it to a uniquely named
 * temporary file and passing that path to a COM converter. The temporary file is deleted whether
 * or not conversion succeeds, and conversion errors are logged and rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using log4net;
using QUADRATMSDOCCONVERTERLib;

namespace ZenlaDex.DocConverter
{
    public class DocToRtfConverter
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string ConvertDocToRtf(string base64doc, string tempFileLocation)
        {
            // A malformed string throws FormatException here, before any file is created.
            return ConvertDocToRtf(Convert.FromBase64String(base64doc), tempFileLocation);
        }

        public string ConvertDocToRtf(Byte[] doc, string tempFileLocation)
        {
            string rtfContent = "";
            // A new GUID per call keeps concurrent conversions from sharing a file name.
            string filePath = Path.Combine(tempFileLocation, Guid.NewGuid().ToString() + ".doc");

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                using (BinaryWriter writer = new BinaryWriter(fileStream))
                    writer.Write(doc);

                MSDocConverter documentConverter = null;
                try
                {
                    documentConverter = new MSDocConverterClass();
                    rtfContent = documentConverter.ConvertFile2Rtf(filePath);
                }
                finally
                {
                    // Release repeats until the count reaches zero, so the COM object is freed now
                    // rather than at garbage collection.
                    if (documentConverter != null)
                        while (Marshal.ReleaseComObject(documentConverter) > 0) { }
                }
            }
            catch (Exception e)
            {
                log.Error("ConvertDocToRtf: " + e.Message);
                throw;
            }
            finally
            {
                try
                {
                    // A deletion failure is only logged, so it neither hides a conversion
                    // exception nor discards a result.
                    if (File.Exists(filePath)) File.Delete(filePath);
                }
                catch (Exception e)
                {
                    log.Error("ConvertDocToRtf: Error removing temp file", e);
                }
            }

            return rtfContent;

        }

    }
}
