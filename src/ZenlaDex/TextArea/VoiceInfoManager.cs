using System;
using System.Collections;
using System.IO;
using System.Net;
using ZenlaDex.Framework;
using ZenlaDex.IO;
using log4net;

using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// <b>Manages the local voice comment clips
	/// and handles communication with the PACS server 
	/// so that the voice recordings can be associated
	/// with DICOM images</b>
	/// </summary>
    public class VoiceInfoManager : IDisposable
	{
        /// <summary>
        /// Keeps a local cache of voice clips named by SOP instance UID and moves them to and from
        /// the voice comment web service.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger ("VoiceInfoManager");

        private string voiceClipDirectoryPath = null;
        private bool postponeClipDeletion = false;
        private ArrayList delayedDeletes = new ArrayList ();

	    public VoiceInfoManager ()
		{
            // The cache is emptied on creation and disposal, so clips never outlive one manager;
            // postponed deletes are queued instead of deleted.
            ClearVoiceClipCache ();
		}

	    public void Dispose ()
	    {
	        ClearVoiceClipCache ();
	    }

	    public bool PostponeClipDeletion
	    {
	        get
	        {
	            return postponeClipDeletion;
	        }
	        set
	        {
	            postponeClipDeletion = value;

	            // Turning postponement off deletes every queued path at once; turning it on only
	            // queues later deletes.
	            if (! postponeClipDeletion)
	            {
	                foreach (String path in delayedDeletes)
	                {
	                    clearLocalVoiceClip (path);
	                }
	                delayedDeletes.Clear ();
	            }
	        }
	    }

        /// <summary>
        /// Clears all voice clips from the cache directory.
        /// </summary>
	    public void ClearVoiceClipCache ()
        {
            log.Debug ("ClearVoiceClipCache(): clearing voice clip cache");

            string voiceClipDirectoryPath = getVoiceClipDirectoryPath ();
            if (Directory.Exists (voiceClipDirectoryPath))
            {
                string[] files = Directory.GetFiles (voiceClipDirectoryPath);
                foreach (string fileName in files)
                {
                    clearLocalVoiceClip (fileName);
                }
            }
        }

        /// <summary>
        /// Returns the given SOP instance UID unchanged.
        /// </summary>
        /// <param name="sopInstanceUid">Object's instance id.</param>
        /// <returns>Just the sopInstanceUid itself</returns>
        public string UpdateVoiceClip (string sopInstanceUid)
        {
            return sopInstanceUid;
        }

        /// <summary>
        /// Adds a voice clip.
        /// </summary>
        /// <param name="studyRef">The study ref.</param>
        /// <param name="path">The path to the voice clip.</param>
        /// <returns>The sopInstance ID of the new voice clip</returns>
        /// <exception cref="WebServiceNotRespondingException">Thrown if a web exception occurs.</exception>
        public string AddVoiceClip (long studyRef, string path)
        {
            log.Info ("AddVoiceClip: adding voice info for comment");

            Uri voiceCommentUri = getVoiceCommentUri ();

            try
            {
                if (File.Exists (path))
                {
                    HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create (voiceCommentUri);
                    webRequest.Method = "POST";
                    // The session ticket goes in a custom header; the request type header tells
                    // the one endpoint whether to store or return a clip.
                    webRequest.Headers.Add ("ZenlaDex", LoginSessionManager.GetDefaultSession ().GetAuthenticationTicket ());
                    webRequest.Headers.Add ("ZenlaDex-VoiceCommentRequestType", "SendVoiceComment");
                    webRequest.Headers.Add ("ZenlaDex-StudyRef", studyRef.ToString ());

                    Stream in_stream = new FileStream (path, FileMode.Open);
                    webRequest.ContentLength = in_stream.Length;

                    Stream out_stream = webRequest.GetRequestStream ();
				
                    // The file is copied to the request in chunks of 32,000 bytes.
                    Pacs.ImageDisplay.StreamHelper.CopyStream (in_stream, out_stream, 32 * 1000);

                    out_stream.Close ();
                    in_stream.Close ();

                    WebResponse webResponse = webRequest.GetResponse ();

                    // The response body is taken to be the new UID. It is read to its end, as the
                    // reply may come chunked, without a length.
                    string sopInstanceUid;
                    using (StreamReader response_reader = new StreamReader (webResponse.GetResponseStream (), System.Text.Encoding.ASCII))
                    {
                        sopInstanceUid = response_reader.ReadToEnd ();
                    }
                    log.Info ("AddVoiceClip: finished adding voice info for comment");

                    // The local clip is renamed to the returned UID so RequestVoiceClip later
                    // finds it in the cache without a download.
                    renameLocalVoiceClip (sopInstanceUid, path);
                    return sopInstanceUid;
                }
                else
                {
                    throw new FileNotFoundException ("Voice clip temporary file not found.", path);
                }
            }
            catch (Exception webEx)
            {
                ExceptionLogger.LogException (webEx, "AddVoiceClip: SendVoiceComment failed", true);
                throw new WebServiceNotRespondingException (voiceCommentUri.ToString (), webEx);
            }
        }

        /// <summary>
        /// Renames a local voice clip to the SOP instance UID from it's original temporary filename.
        /// </summary>
        /// <param name="sopInstanceUid">The SOP instance UID.</param>
        /// <param name="originalFileName">Original filename.</param>
        private void renameLocalVoiceClip (string sopInstanceUid, string originalFileName)
        {
            if (sopInstanceUid == null || originalFileName == null)
            {
                return;
            }

            FileInfo currentFile = new FileInfo (originalFileName);

            if (currentFile.Exists)
            {
                string newPath = getVoiceClipFilePath (sopInstanceUid);
                // MoveTo throws if a file with the UID name already exists.
                currentFile.MoveTo (newPath);
            }
        }

        /// <summary>
        /// Gets the web service end point for getting/setting voice comments.
        /// </summary>
        /// <returns><see cref="Uri"/> Web service endpoint.</returns>
        /// <exception cref="System.Exception">No service endpoint is configured for the service.</exception>
        private static Uri getVoiceCommentUri ()
        {
            Uri voiceCommentUri = ApplicationConfiguration.GetServiceUri ("VoiceCommentService");
            if (voiceCommentUri == null)
            {
                throw new Exception ("no Service URI configured for VoiceCommentService");
            }
            return voiceCommentUri;
        }

        /// <summary>
        /// Requests the voice clip for the given sopInstanceUid.  If a cached copy exists, that 
        /// cached copy is used.  If a cached copy doesn't exist, a new copy is fetched from the PACS.
        /// </summary>
        /// <param name="sopInstanceUid">study/object/instance id.</param>
        /// <returns>Path to the voice clip.</returns>
        public string RequestVoiceClip (string sopInstanceUid)
		{
		    log.Info ("RequestVoiceClip(): requesting voice comment info");
            string path = getVoiceClipFilePath (sopInstanceUid);

            // A cached file is reused as it is; a download happens only when no file exists for
            // the UID.
            if (IsNewInfoRequired (sopInstanceUid))
			{
                try
                {
                    if (voiceClipExists (path))
                    {
                        // Deletion may be postponed here, and then the old file stays until the
                        // write below overwrites it with FileMode.Create.
                        clearLocalVoiceClip (path);
                    }
                }
			    catch (Exception ioEx)
			    {
			        ExceptionLogger.LogException (ioEx, "RequestVoiceClip(): GetVoiceClip failed", true);
                    throw new IOException ("Failed to create wave file on local disk", ioEx);
			    }

			    // The response is closed by writeVoiceClip, including on failure.
			    WebResponse webResponse = fetchVoiceClip (sopInstanceUid);
                writeVoiceClip (sopInstanceUid, webResponse);
			}
		    log.Info ("RequestVoiceClip(): finished requesting voice comment");
		    return path;
		}

        /// <summary>
        /// Returns a free tmpVoiceN.wav path in the cache; the file is not created, so two calls
        /// before any write can return the same path.
        /// </summary>
        public string RequestTemporaryVoiceClipPath ()
        {
            setupVoiceClipDirectory ();
            return getTemporaryVoiceClipFilePath ();
        }

        /// <summary>
        /// Fetches the voice clip.
        /// </summary>
        /// <param name="sopInstanceUid">Object's SOP instance ID.</param>
        /// <returns>The web response that contains the voice clip</returns>
        /// <exception cref="WebServiceNotRespondingException">Thrown if the the web services call fails.</exception>
        private WebResponse fetchVoiceClip (string sopInstanceUid)
        {
            Uri voiceCommentUri = getVoiceCommentUri ();

            try
            {
                HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create (voiceCommentUri);
                webRequest.Method = "POST";
                webRequest.Headers.Add ("ZenlaDex", LoginSessionManager.GetDefaultSession ().GetAuthenticationTicket ());
                webRequest.Headers.Add ("ZenlaDex-VoiceCommentRequestType", "GetVoiceComment");
                webRequest.Headers.Add ("requestObjectUID", sopInstanceUid);
                webRequest.ContentLength = 0;

                return webRequest.GetResponse ();
            }
            catch (Exception webEx)
            {
                ExceptionLogger.LogException (webEx, "fetchVoiceClip(): GetVoiceClip failed", true);
                throw new WebServiceNotRespondingException (voiceCommentUri.ToString (), webEx);
            }
		}

        /// <summary>
        /// Writes the voice clip 
        /// </summary>
        /// <param name="sopInstanceUid">Study's SOP instance ID.</param>
        /// <param name="response">The web response that contains the file to write out.</param>
        /// <exception cref="System.IO.IOException">Thrown when the local file can't be created</exception>
        private void writeVoiceClip (string sopInstanceUid, WebResponse response)
        {
            try
            {
                string path = getVoiceClipFilePath (sopInstanceUid);

                // get voice clip
                Stream in_stream = response.GetResponseStream ();

                setupVoiceClipDirectory ();

                Stream out_stream = new FileStream (path, FileMode.Create);

                Pacs.ImageDisplay.StreamHelper.CopyStream (in_stream, out_stream, 32 * 1000);

                out_stream.Close ();
                in_stream.Close ();
            }
            catch (Exception webEx)
            {
                ExceptionLogger.LogException (webEx, "writeVoiceInfo(): GetVoiceClip failed", true);
                throw new IOException ("Failed to create wave file on local disk", webEx);
            }
            finally
            {
                response.Close ();
            }
        }

        /// <summary>
        /// Determines if new info is required.
        /// </summary>
        /// <param name="sopInstanceUid">Object's SOP instance ID.</param>
        /// <returns>A bool that signals if new info is required.</returns>
        public bool IsNewInfoRequired (string sopInstanceUid)
		{
		    string path = getVoiceClipFilePath (sopInstanceUid);

			bool result = false;
            if (!voiceClipExists (path))
            {
				result = true;
			}
			return result;
		}
        #region Utilities

        private void setupVoiceClipDirectory ()
        {
            string voiceClipDirectoryPath = getVoiceClipDirectoryPath ();
            if (Directory.Exists (voiceClipDirectoryPath) == false)
            {
                Directory.CreateDirectory (voiceClipDirectoryPath);        
            }
        }

        /// <summary>
        /// Gets the voice clip directory path.
        /// </summary>
        /// <returns>The path to the voice clip directory.</returns>
        private string getVoiceClipDirectoryPath ()
        {
            if (voiceClipDirectoryPath == null)
            {
                string tempDirectoryPath = System.IO.Path.GetTempPath ();
                // Appended to the user's temp path, so each Windows user has a separate cache.
                string voiceCommentsDirectory = @"Quatenex\Impax\VoiceComments\"; // Separate voice comments for each user
                voiceClipDirectoryPath = tempDirectoryPath + voiceCommentsDirectory;
            }

            return voiceClipDirectoryPath;
        }

        private string getVoiceClipFilePath (string sopInstanceUid)
        {
            string fileName = sopInstanceUid + ".wav";
            string directoryPath = getVoiceClipDirectoryPath ();

            // The UID becomes part of a file name; any value that resolves outside the cache
            // directory, such as one holding separators or "..", is rejected.
            string fullDirectoryPath = Path.GetFullPath (directoryPath).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullFilePath = Path.GetFullPath (directoryPath + fileName);
            if (!String.Equals (Path.GetDirectoryName (fullFilePath), fullDirectoryPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException ("Invalid voice clip identifier.", "sopInstanceUid");
            }

            return directoryPath + fileName;
        }

        private string getTemporaryVoiceClipFilePath ()
        {
            string result;
            string prefix = "tmpVoice{0}";
            int i = 0;
            // Counts up from 1 until a name is free. Example: with tmpVoice1.wav and tmpVoice2.wav
            // present, tmpVoice3.wav is returned.
            do
            {
                i++;
                string fileName = String.Format (prefix, i);
                result = getVoiceClipFilePath (fileName);
            } while (voiceClipExists (result));
            return result;
        }

        protected virtual bool voiceClipExists (string path)
        {
            return File.Exists (path);
        }

        protected virtual void clearLocalVoiceClip (string path)
        {
            // While postponement is on, paths are queued and removed when PostponeClipDeletion is
            // set to false; a path may be queued twice.
            if (! postponeClipDeletion)
            {
                try
                {
                    File.Delete (path);
                }
                catch (Exception ex)
                {
                    // Delete failures are only logged, so the cache clear goes on with the other
                    // files.
                    log.Error ("clearLocalVoiceClip(): Failed to clear voice clip, " + path, ex);
                }
            }
            else
            {
                log.Debug ("clearLocalVoiceClip(): Clip deletion requested for '" + path + "' was ignored, deletion currently not allowed. Postponing delete.");
                delayedDeletes.Add (path);
            }
        }

        #endregion
    }
}
