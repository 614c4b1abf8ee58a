/*
 * Lists the writable drives that IMAPI2 reports. GetRecorderList gets the disc master from the
 * provider and initializes a recorder for each recorder ID it holds. It keeps the volume paths of
 * recorders that the data-format object supports, without duplicates. A COM error while getting
 * the disc master returns an empty list, and an error on one recorder skips only that recorder.
 */
#region Imports

using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using IMAPI2.Interop;
using log4net;

#endregion

namespace ZenlaDex.MediaExportClient
{
    /// <summary>
    /// Encapsulates the logic to access the recorder.
    /// </summary>
    public static class MediaExportRecorder
    {
        #region Public methods

        /// <summary>
        /// Returns recorders in an array list of strings.
        /// </summary>
        public static ArrayList GetRecorderList(IImapiProvider imapiProvider)
        {
            log.Debug("GetRecorderList: getting list of recorders");
            ArrayList list = new ArrayList();

            IDiscMaster2 discMaster;
            try { discMaster = imapiProvider.GetDiscMaster(); }
            catch (COMException ex)
            {
                log.Debug("GetRecorderList:  could not initialize disc master" + ex);
                return list;
            }
            for (int index = 0; index < discMaster.Count; ++index)
            {
                try
                {
                    // For each index the provider is asked for a recorder and a format object, and
                    // the recorder is initialized with that entry's unique ID.
                    IDiscRecorder2 recorder = imapiProvider.GetDiscRecorder();
                    recorder.InitializeDiscRecorder(discMaster[index]);
                    IDiscFormat2Data format = imapiProvider.GetDiscFormat2Data();
                    // IsRecorderSupported leaves out drives that the IMAPI2 data format object
                    // cannot write with.
                    if (format.IsRecorderSupported(recorder))
                    {
                        // Add recorder names, no duplicates
                        foreach (string path in recorder.VolumePathNames)
                        {
                            if (!list.Contains(path))
                            {
                                list.Add(path);
                            }
                        }
                    }
                }
                catch (COMException ex)
                {
                    // COM failures are logged at debug level and other exceptions at error level;
                    // in both cases the loop moves on to the next index.
                    log.Debug("GetRecorderList: Could not initialize recorder " + index + ".", ex);
                    // Continue to next recorder.
                    continue;
                }
                catch (Exception ex)
                {
                    log.Error("GetRecorderList: Error while populating recorder list.", ex);
                    // Continue to next recorder.
                    continue;
                }
            }

            // The count is of unique volume paths, which can differ from the number of recorders.
            log.Debug("GetRecorderList: found: " + list.Count + " recorders");
            return list;
        }
        #endregion

        #region Private data members

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.MediaExportClient.MediaExportRecorder");

        #endregion
    }
}
