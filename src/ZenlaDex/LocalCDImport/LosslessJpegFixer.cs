using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using log4net;

namespace ZenlaDex.LocalCDImport
{
    public class LosslessJpegFixer
    {
        /// <summary>
        /// Writes the repaired image to the output path. The native fix_type result is cast to
        /// LosslessJpegFixCode.
        /// </summary>
        [DllImport("fix_ljpeg32.dll", CharSet = CharSet.Ansi)]
        static extern int fix_ljpeg_file(
            [MarshalAs(UnmanagedType.LPStr)] string input_dcm_file,
            [MarshalAs(UnmanagedType.LPStr)] string output_dcm_file,
            ref int fix_type);

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.LocalCDImport.LosslessJpegFixer");

        // The following are the implementation class uids of the known implementations that
        // may have the bug.
        private static readonly IEnumerable<string> legacyImpaxImplementationUids = new[]
        {
            "1.2.124.113532.1.1"  ,
            "1.2.124.113532.3510" ,
            "1.2.392.200036.9116.7.4.10" ,
            "1.3.46.670589.16.3.30" ,
            "1.2.840.113619.6.107" ,
            "1.2.124.113532.3520" ,
            "1.2.840.113543.6.6.1.4" ,
            "1.2.840.113543.6.6.3.0" ,
            "1.2.124.113532.3510.50"
        };

        // These are the transfer syntaxes of lossless JPEGs.
        private static readonly IEnumerable<string> losslessJpegTransferSyntaxes = new[]
        {
            "1.2.840.10008.1.2.4.57",
            "1.2.840.10008.1.2.4.70"
        };

        public LosslessJpegFixCode FixLosslessJpegFile(string inputFilePath, string outputFilePath)
        {
            int result = 0;
            // A return of -1 means failure regardless of what fix_type holds.
            if (fix_ljpeg_file(inputFilePath, outputFilePath, ref result) == -1) {
                return LosslessJpegFixCode.Error;
            }
            else {
                return (LosslessJpegFixCode)result;
            }
        }

        public bool HasCompressionBug(string fileName, int ddoObject)
        {
            // Short-circuits, so the transfer syntax is read only for suspect implementations.
            // Both checks throw if the DTK call fails.
            return HasSuspectImplementation(ddoObject) && IsALosslessJpeg(fileName, ddoObject);
        }

        /// <summary>
        /// Was this DICOM formerly produced by an implementation that may have had a bug?
        /// If this method returns true the image may need fixing, otherwise it does not need fixing.
        /// </summary>
        /// <param name="ddoObject">The image that may have been produced by a faulty compression algorithm.</param>
        private static bool HasSuspectImplementation(int ddoObject)
        {
            // DICOM UIDs are at most 64 characters, so 65 leaves room for the terminator.
            var result = new StringBuilder(65);
            const uint lengthOfImplementationClassUidBuffer = 65;
            int errorCode = DTK.copy_meta_implementation_class_uid(ddoObject, result, lengthOfImplementationClassUidBuffer);
            if (errorCode != 0) {
                throw new Exception("Could not retrieve implementation class uid from image DDO.");
            }

            string implementationClassUid = result.ToString();

            // Was it a suspect implementation?
            return legacyImpaxImplementationUids.Contains(implementationClassUid);
        }
        
        /// <summary>
        /// Was this DICOM produced using the lossless JPEG algorithm?
        /// </summary>
        /// <param name="fileName">The name of the file containing the image, for error messages.</param>
        /// <param name="ddoObject">The DDO for the image, which contains the info we need to check.</param>
        private static bool IsALosslessJpeg(string fileName, int ddoObject)
        {
            const uint lengthOfTransferSyntaxBuffer = 65;
            var result = new StringBuilder((int)lengthOfTransferSyntaxBuffer);
            int errorCode = DTK.copy_meta_transfer_syntax_uid(ddoObject, result, lengthOfTransferSyntaxBuffer);
            if (errorCode != 0) {
                throw new Exception(string.Format("Could not get abstract transfer syntax from {0}. DTK Code is: {1}", fileName, errorCode));
            }
            
            string transferSyntax = result.ToString();
            // An empty transfer syntax is treated as an error rather than as "not lossless".
            if (string.IsNullOrEmpty(transferSyntax))
                throw new Exception(string.Format("Transfer syntax in {0} is empty.", fileName));

            bool isALosslessJpeg = losslessJpegTransferSyntaxes.Contains(transferSyntax);
            log.DebugFormat("{0} object in {1} has transfer syntax {2}, so it {3} a lossless JPEG", "IsALosslessJpeg:", fileName, transferSyntax, isALosslessJpeg ? "is" : "is not");
            
            return isALosslessJpeg;
        }
    }
}
