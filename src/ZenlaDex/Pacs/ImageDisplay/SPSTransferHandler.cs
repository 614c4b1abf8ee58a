using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data.Http;
using ZenlaDex.IO;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// 	This class is used for transferring sps objects.
    ///     It has been defined in this dll because it currently needs access to the image display settings.
    /// </summary>
    /// <IsComplete>Yes</IsComplete>
    /// <UnitTestCoverageList>
    ///	    <UnitTestCoverage covered="yes">Tests whether  transferSPSObjects can work with a good url:SPSTransferHandler_TestTransferSPSObjects_GoodUrl</UnitTestCoverage>
    ///	    <UnitTestCoverage covered="yes">Tests whether not working url handled ok: SPSTransferHandler_TestTransferSPSObjects_BadUrl</UnitTestCoverage>
    ///	    <UnitTestCoverage covered="yes">Tests whether transferSPSObjects fails when bad directory specified: SPSTransferHandler_TestTransferSPSObjects_BadDirectory</UnitTestCoverage>
    /// </UnitTestCoverageList>
    public class SPSTransferHandler : ISPSTransfer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ZenlaDex.Pacs.ImageDisplay.SPSTransferHandler));
        private const int optimalWriteLength = 32768;   // 32K - the recommended write-to-socket buffer length

        private Uri dicomScuServiceUrl;

        /// <summary>
        /// SPSTransferHandler constructor
        /// </summary>
        public SPSTransferHandler(Uri _dicomScuServiceUrl)
        {
            dicomScuServiceUrl = _dicomScuServiceUrl;
        }

        /// <summary>
        /// Sends up to numberOfFiles *.dcm files from directoryName as one gzipped POST and returns
        /// true only when the server's reply is accepted; false on a missing directory, a rejected
        /// reply or any exception.
        /// </summary>
        private bool transferSPSObjects(string directoryName, int numberOfFiles)
        {


            bool returnValue = false;


            // check the directory details
            if (!Directory.Exists(directoryName))
            {
                log.Error(String.Format("{0}Invalid directory specified '{1}'", "TransferSPSObjects : ", directoryName));
                return returnValue;
            }

            // check the number of files
            string[] arrayOfFiles = Directory.GetFiles(directoryName,"*.dcm");
            // A count mismatch is logged but not fatal; the upload continues with whatever is
            // present.
            if (arrayOfFiles.Length != numberOfFiles)
            {
                log.Error(String.Format("{0}There were {1} files in the directory when {2} were expected, so the lower number will be used", "TransferSPSObjects : ", arrayOfFiles.Length, numberOfFiles));
            }

            // Uses the smaller of the two counts, e.g. 5 files found with 3 expected sends 3,
            // while 2 found with 3 expected sends 2; which files are picked depends on the order
            // GetFiles returns.
            int fileCount = arrayOfFiles.Length < numberOfFiles ? arrayOfFiles.Length : numberOfFiles;

            Stream requestStream = null;
            WebResponse webResponse = null;
            try
            {
                log.Info("TransferSPSObjects : Performance: Posting SPS object");

                WebRequest webRequest = WebRequest.Create(dicomScuServiceUrl);
                webRequest.Method = "POST";

                addHeaders(webRequest, fileCount);

                // concatenate the files into a memory stream which is gzipped so that only a single connection
                // has to be established for the hidden element image and also so that the security on the
                // server can be handled for a single object instead of for several objects
                MemoryStream memStream = new MemoryStream();
                // Counts uncompressed bytes (length prefixes plus file contents) for the debug log
                // only; an int holds this total, so uploads over about 2 GB would overflow it.
                int bytesReadTotal = 0;
                using  (Stream gzStream = new GZipOutputStream(memStream))
                {
                    byte[] byteLength = null;

                    for (int i = 0; i < fileCount; i++)
                    {
                        // FileShare.Read lets other readers keep the file open while it is copied.
                        using (FileStream fileIn = new FileStream(arrayOfFiles[i], FileMode.Open, FileAccess.Read, FileShare.Read))
                        {

                            // write the length of the file first because this is the only way to know when the file
                            // is ended when there are multiple files zipped into one stream
                            // write a 64 bit int of the length of the file
                            byteLength = BitConverter.GetBytes(fileIn.Length);
                            // BitConverter writes the 8-byte long in the machine's byte order,
                            // little-endian on Windows, so a 1000-byte file is prefixed with E8 03
                            // 00 00 00 00 00 00; the server has to read it the same way to split
                            // the stream.
                            gzStream.Write(byteLength, 0, byteLength.Length);
                            bytesReadTotal += byteLength.Length;

                            // now write the file
                            bytesReadTotal += StreamHelper.CopyStream(fileIn, gzStream, (int)fileIn.Length);


                        }
                    }
                }

                // The gzip stream must be disposed first so its trailer is flushed into memStream;
                // only then is the length final and the position rewound for the copy.
                memStream.Seek(0, SeekOrigin.Begin);

                // With two 1000-byte files this would report 2016 bytes read: 2 x 8 prefix bytes
                // plus 2 x 1000 content bytes.
                log.Debug(String.Format("{0}read {1} bytes from files and compressed this to {2}", "TransferSPSObjects : ", bytesReadTotal, memStream.Length));


                // set the length of the content length of the request
                webRequest.ContentLength = memStream.Length;

                // copy from the memory stream to the webRequest
                requestStream = webRequest.GetRequestStream();
                // ContentLength was set from the full buffered length, so the request stream must
                // receive exactly that many bytes before GetResponse.
                StreamHelper.CopyStream(memStream, requestStream, optimalWriteLength);

                webResponse = webRequest.GetResponse();

                // The whole reply is read to its end, so a longer or fragmented reply reaches
                // handleResponse complete.
                string responseMessage = new StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.ASCII).ReadToEnd();

                // The temporary directory is removed inside handleResponse, and only on a success
                // code.
                returnValue = handleResponse(responseMessage, directoryName);
            }
            catch (Exception ex)
            {
                // Any failure, including the ApplicationException thrown for an unknown response
                // code, ends here and yields false.
                ExceptionLogger.LogException(ex, "TransferSPSObjects : Could not transfer sps objects ", true);
                returnValue = false;
            }
            finally
            {
                // Closing both the request stream and the response releases the connection even
                // when an exception happened midway.
                if (requestStream != null)
                {
                    requestStream.Close();
                }
                if (webResponse != null)
                {
                    webResponse.Close();
                }

                log.Info("TransferSPSObjects : Performance: Posting complete");
            }

            return returnValue;
        }



        private bool handleResponse(string responseMessage, string directoryName)
        {
            StringReader stringReader = new StringReader(responseMessage);
            XmlTextReader xmlReader = new XmlTextReader(stringReader);
            // DTD processing is prohibited and no resolver is set, so the reply cannot pull in
            // external entities.
            xmlReader.DtdProcessing = DtdProcessing.Prohibit;
            xmlReader.XmlResolver = null;
            XmlSerializer xmlResponse = new XmlSerializer(typeof(DicomScuResponse));
            DicomScuResponse dicomScuResponse = (DicomScuResponse)xmlResponse.Deserialize(xmlReader);

            // Code 0 deletes the source directory and succeeds, 273 is logged and returns false,
            // and every other code throws for the caller's catch to log.
            switch (dicomScuResponse.Code)
            {
                case 0:
                    try
                    {
                        // A failed delete only warns, so a transfer the server accepted still
                        // counts as successful.
                        Directory.Delete(directoryName, true);
                    }
                    catch (IOException io)
                    {
                        log.Warn("handleResponse : Could not delete the temporary directory", io);
                    }

                    break;
                case 273:
                    log.Error("handleResponse : " + dicomScuResponse.Description);
                    return false;
                default:
                    string message = "Failed to transfer image, " + dicomScuResponse.Description;
                    throw new ApplicationException(message);
            }

            return true;
        }



        private void addHeaders(WebRequest webRequest, int numberOfFiles)
        {
            LoginSession ls = LoginSessionManager.GetDefaultSession();
            // Attaches the default session's authentication ticket; the upload depends on an
            // active login session.
            webRequest.Headers.Add("ZenlaDex", ls.GetAuthenticationTicket());

            // the default value for requestId is "yyyyMMddHHmmssfff - webRequest.GetHashCode() "
            string requestId = String.Format("{0:yyyyMMddHHmmssfff}-{1}", DateTime.Now, webRequest.GetHashCode());
            // The id combines local time to the millisecond with the request's hash code, e.g.
            // 20240101120000123-45678912, so requests made in the same millisecond still usually
            // differ.
            webRequest.Headers.Add("Quatenex-Http-Request-Id", requestId);

            // additional http-headers for debug/identification purposes
            webRequest.Headers.Add("ZenlaDex-RequestedScuOperation", "CStore");
            webRequest.Headers.Add("ZenlaDex-RequestingFunction", "PresentationStateCreation");

            // new audit-headers
            webRequest.Headers.Add("ZenlaDex-EventType",
                                   Enum.GetName(typeof(ZenlaDex.Security.Audit.Data.MapEventType),
                                                ZenlaDex.Security.Audit.Data.MapEventType.SendSupportObjectData));

            // add encoding header
            webRequest.Headers.Add("Content-Encoding", "gzip");
            // add the number of files
            webRequest.Headers.Add("ZenlaDex-NumberOfFiles", numberOfFiles.ToString());

        }

        /// <summary>
        /// Entry point for transferring SPS objects - first checks that the url is valid
        /// </summary>
        
        public bool SpsTransfer(string directoryName, int numberOfFiles)
        {
            // Without a URL, WebRequest.Create would throw, so this is rejected up front with
            // false.
            if (this.dicomScuServiceUrl == null)
            {
                log.Error("SpsTransfer SPS Transfer object not initialized with a url");
                return false;
            }
            return transferSPSObjects(directoryName, numberOfFiles);
        }


    }
}
