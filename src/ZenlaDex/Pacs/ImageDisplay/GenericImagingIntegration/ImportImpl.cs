using System;
using System.IO;
using System.Net;

using Quatenex.Healthcare.Impax.Integrations;

using ZenlaDex.Framework;
using ZenlaDex.IO;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Security.Audit.Data;

using log4net;

namespace ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration
{
    public class ImportImpl : IImport
    {
        #region Private Members & Constants

        private   const int optimalWriteLength          = 32 * 1024;
        private   const int READ_SIZE                   = 10 * 1024;
        
        /// <summary>
        /// returned service response is usually 4-6 bytes long
        /// </summary>
        private   const int RESPONSE_READ_SIZE          = 1024;

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.GenericImageIntegration");
        private string m_pluginID;
        private volatile bool isCancelled;

        #endregion

    #region Constructor

        public ImportImpl(string pluginID)
        {
            m_pluginID = pluginID;
        }

        #endregion

    #region IImport Members

        /// <summary>
        /// Export the image object
        /// </summary>
        /// <remarks>
        /// the stream parameter should be the output. Please remember that this method must free resources that were allocated for the stream.
        /// </remarks>
        public void StoreObject(Stream stream)
        {
            pushCapture(stream);
        }

        #endregion

        public void Cancel()
        {
            isCancelled = true;
        }

    #region Private Methods

        private void pushCapture(Stream input)
        {
            Stream requestStream = null;
            WebResponse response = null;

            try
            {
                // Get the web service URL (using global App Config value)
                string serviceUri = ApplicationConfiguration.GetServiceUri("DicomScuService").ToString();

                // Create the web request for posting
                WebRequest webRequest = WebRequest.Create(serviceUri);

                // Use POST method to place data
                webRequest.Method = "POST";

                // Add custom headers such as our authentication ticket, request ID, etc...
                addHeaders(webRequest, 1);

                // Use the memory stream to stage the data
                var memoryStream = new MemoryStream();
                // The count includes the 8-byte length prefix (BitConverter on a long) plus the
                // raw capture bytes; it is used only for logging.
                int bytesInCapture = 0;   // bytes in the actual Capture

                // The gzip stream must be disposed before memoryStream is read, so the compressed
                // trailer is flushed and the length is final.
                using (Stream compressStream = new GZipOutputStream(memoryStream))
                {
                    // NOTE: do not move this call above the instantiation of compressStream
                    byte[] lengthData = BitConverter.GetBytes(input.Length);  // include length of Capture for future-proofing...
                    compressStream.Write(lengthData, 0, lengthData.Length);
                    bytesInCapture += lengthData.Length;
                    bytesInCapture += StreamHelper.CopyStream(input, compressStream, READ_SIZE);
                }

                // After compression the position is at the end, so the buffer is rewound before
                // its length is sent and its contents are copied.
                memoryStream.Seek(0, SeekOrigin.Begin);

                // We want to know how well the memory stream outperformed versus streaming directly over the network, and how much data was sent overall.
                log.Debug(String.Format("{0}read {1} bytes from files and compressed this to {2}", "pushCapture(): ", bytesInCapture, memoryStream.Length));

                // Set Content-Length header
                webRequest.ContentLength = memoryStream.Length;  // compressed length

                // Open request stream to push data
                requestStream = webRequest.GetRequestStream();
                StreamHelper.CopyStream(memoryStream, requestStream, optimalWriteLength);

                // Get the Web (not WCF) response
                response = webRequest.GetResponse();

                // return null if cancelled
                if (isCancelled)
                {
                    throw new IOException("StoreObject cancelled by user");
                }

                // We don't really want or need to do any processing of the response... log it just for fun.
                byte[] responseBytes = new byte[RESPONSE_READ_SIZE];
                // A single Read of up to 1 KB; a longer or fragmented reply is truncated in the
                // log.
                int responseLength = response.GetResponseStream().Read(responseBytes, 0, responseBytes.Length);
                string responseString = System.Text.Encoding.ASCII.GetString(responseBytes, 0,
                                                                                        responseLength);

                // Log output
                log.Debug("pushCapture(): Message returned: " + responseString);

            }
            catch (Exception e)
            {
                // A cancellation is logged at Info level rather than as an error, but both paths
                // rethrow as IOException so callers see a single exception type.
                if (isCancelled)
                {
                    log.Info("pushCapture(): Operation cancelled by user");
                }
                else
                {
                    ExceptionLogger.LogException(e, "pushCapture(): Could not store image ", true);
                }
                throw new IOException("Rethrow exception", e);
            }
            finally
            {
                // Close response stream and response object
                if (requestStream != null)
                {
                    requestStream.Close();
                    requestStream = null;
                }

                if (response != null)
                {
                    response.Close();
                    response = null;
                }

                // The caller's input stream is always closed here, on success and on failure, as
                // StoreObject's remarks require.
                if (input != null)
                {
                    input.Close();
                    input = null;
                }
            }

        }

        private void addHeaders(WebRequest webRequest, Int32 numberOfFiles)
        {
            // Add token
            LoginSession session = LoginSessionManager.GetDefaultSession();
            webRequest.Headers.Add("ZenlaDex", session.GetAuthenticationTicket());


            // Add GUID
            string guid = string.Format("{0:yyyyMMddHHmmssfff}-{1}", DateTime.Now, webRequest.GetHashCode());
            webRequest.Headers.Add("Quatenex-Http-Request-Id", guid);

            // Add SCU Operation
            webRequest.Headers.Add("ZenlaDex-RequestedScuOperation", "CStore");

            // Static text parameter
            webRequest.Headers.Add("ZenlaDex-RequestingFunction", "GenericImageImport");

            // EventType
            webRequest.Headers.Add("ZenlaDex-EventType", Enum.GetName(typeof(MapEventType), MapEventType.I2GenericImageImport));

            // Indicate compression format for deserializer
            webRequest.Headers.Add("Content-Encoding", "gzip");

            // The number of files in the request for posting
            webRequest.Headers.Add("ZenlaDex-NumberOfFiles", numberOfFiles.ToString());
        }

    #endregion

    }
}
