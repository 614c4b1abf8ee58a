/*
 * Wraps one native function that writes a DICOMDIR index and a README.TXT into a destination
 * folder. CreateDicomdirFiles builds both file paths from that folder and passes fixed volume,
 * mode and file-pattern arguments. It returns the native result code, or 1 if the call throws.
 */
#region Imports

using System;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.InteropServices;

using log4net;

#endregion

namespace ZenlaDex.CDDlg
{
    /// <summary>
    /// Provides access to the DICOMDIR and Readme DLL
    /// </summary>
    class CreateDicomdir
    {
        #region Private members

        private static readonly ILog log = log4net.LogManager.GetLogger("ZenlaDex.CDDlg.CreateDicomdir");

        #endregion

        /// <summary>
        /// CharSet.Ansi marshals each string argument as an ANSI string, and the int flags cross
        /// the boundary as plain 32-bit values.
        /// </summary>
        [DllImport("client-dicomdir-creator.dll", CharSet = CharSet.Ansi)]
        private static extern int create_dicomdir_files(string dicomdirFileName, string readmeFileName, string dest, string volumeId, int mode, int includeNonCompliantDicomFiles, string filePattern);

        /// <summary>
        /// Creates both the DICOMDIR and README.TXT files
        /// </summary>
        public int CreateDicomdirFiles(string dest)
        {
            int result = 0;
            try
            {
                string dicomdirFileName = dest + "\\DICOMDIR";
                string readmeFileName = dest + "\\" + "README.TXT";
                string volumeId = "IMPAX_DISC";
                string filePattern = "*";
                int mode = 1;
                int includeNonCompliantDicomFiles = 1;
                result = CreateDicomdir.create_dicomdir_files(dicomdirFileName, readmeFileName, dest, volumeId, mode, includeNonCompliantDicomFiles, filePattern);
            }
            catch (Exception ex)
            {
                log.Error("CreateDicomdirFiles(): Could not create DICOMDIR and README.TXT files. Error is: " + ex.Message);
                // A missing DLL or entry point surfaces here as an exception and is reported as 1.
                // Codes returned by the native call itself pass through unchanged.
                result = 1;
            }

            return result;
        }

    }
}
