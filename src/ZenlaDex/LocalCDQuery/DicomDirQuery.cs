/*
 * Reads a DICOMDIR file through the native dtk32 library and turns each study record in it into a
 * CDQueryResults entry. Initialize must succeed first: it starts the library, allocates a DICOMDIR
 * handle and reads the file, trying up to three times. RetrieveStudies then walks the top-level
 * records and hands each one to IterateDicomDirEntries. That method recurses through child
 * records, carrying the nearest patient record down the tree and sharing an image counter and the
 * per-study modality list across the whole walk. Dispose, or ShutDown, frees the handle and then
 * shuts the library down.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using log4net;
using System.Threading;
using System.Globalization;

namespace ZenlaDex.LocalCDQuery
{
    /// <summary>
    /// Owns one native DICOMDIR handle and the library's started state; Dispose releases both, and
    /// the class holds no other native resource between calls.
    /// </summary>
    public class DicomDirQuery : IDisposable
    {

        /// <summary>
        /// Every import below passes native handles as plain ints and returns an int status that
        /// callers compare with DTK_SUCCESS.
        /// </summary>
        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_startup();

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void dtk_shutdown();

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_alloc_dicomdir(ref int ddir);

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_read_dicomdir(int ddir, string path);

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_free_dicomdir(int ddir);

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_alloc_directory_record(ref int dirrec);

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_free_directory_record(int dirrec);

        /// <summary>
        /// Text outputs are written into a caller-supplied StringBuilder of max_length characters;
        /// callers here allocate 255 and strip embedded "\0" characters where they compare the
        /// text.
        /// </summary>
        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_get_directory_record_type(int dirrec, StringBuilder record_type, int max_length);

        /// <summary>
        /// The two over functions are called repeatedly with the same record handle, and each loop
        /// here stops on the first status other than DTK_SUCCESS.
        /// </summary>
        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_over_dicomdir(int ddir, int dirrec);

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_over_directory_record(int dirrec, int child);

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_get_long(int ddo, int tag, ref int numeric_value);

        [DllImport("dtk32.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int dtk_get_string(int ddo, int tag, StringBuilder string_value, int max_length);

        private const int DTK_SUCCESS = 0;
        private const int DTK_ELEMENT_NOT_FOUND = 113;
        private const int DTK_ELEMENT_NOT_PRESENT = 135;
        private const int DTK_MODALITY_TAG = 0x00080060; // Modality tag (0008,0060)
        
        internal Uri DataDictionaryUri
        {
            set { dataDictionaryUri = value; }
        }

        private Uri dataDictionaryUri;
        /// <summary>
        /// Replaced with an empty builder at each STUDY record and filled by that study's SERIES
        /// descendants, so it holds that study's modality codes joined with no separator.
        /// </summary>
        private StringBuilder modalityList = new StringBuilder();
        /// <summary>
        /// One entry is appended per STUDY record visited; RetrieveStudies returns this same list
        /// instance rather than a copy.
        /// </summary>
        private readonly ArrayList queryResults = new ArrayList();
        /// <summary>
        /// Modality codes that are never added to a study's modality string; filled by Initialize.
        /// </summary>
        private readonly ArrayList modalityConcatenationExclusionList = new ArrayList();

        private bool DtkStarted = false;
        static readonly ILog log = LogManager.GetLogger("ZenlaDex.LocalCDQuery.DicomDirQuery");
        /// <summary>
        /// Zero means no DICOMDIR handle is held; RetrieveStudies and Dispose both test for it.
        /// </summary>
        private int dicomDirObject = 0;

        public bool Initialize(string DicomDirFileName)
        {
            if (!File.Exists(DicomDirFileName))
            {
                log.Info("Initialize(): " + DicomDirFileName + " does not exist.");
                return false;
            }
            
           // Once startup succeeds, DtkStarted is set so that every later failure path in this
           // method can call ShutDown and have the library shut down again.
           int dicomrc = dtk_startup();
           if (dicomrc != DTK_SUCCESS)
           {
               log.Error("Initialize(): Unable to startup DTK.");
               return false;
           }
           DtkStarted = true;

           dicomrc = dtk_alloc_dicomdir(ref dicomDirObject);
           if (dicomrc != DTK_SUCCESS)
           {
               log.Error("Initialize(): Unable to allocate DicomDir object. Return code: " + dicomrc);
               // Zeroing the handle keeps Dispose from passing a handle that was never allocated
               // to dtk_free_dicomdir.
               dicomDirObject = 0;
               ShutDown();
               return false;
           }

           // Up to three reads with a one-second pause after each failure; on success the loop
           // breaks and dicomrc stays DTK_SUCCESS for the check below.
           for (int i = 1; i <= 3; i++)
           {
               dicomrc = dtk_read_dicomdir(dicomDirObject, DicomDirFileName);
               if (dicomrc == DTK_SUCCESS)
               {
                   break;
               }
               log.Debug("Initialize(): Read attempt: " + i + " of 3 failed. DTK return code: " + dicomrc);

               Thread.Sleep(1000);
           }

           if (dicomrc != DTK_SUCCESS)
           {
               log.Error("Initialize(): Unable to open DICOMDIR. Last DTK return code is " + dicomrc);
               ShutDown();
               return false;
           }

           // AddRange appends, so each successful Initialize call adds these six codes to the list
           // again.
           modalityConcatenationExclusionList.AddRange(new object[] { "SR", "PR", "CC", "TX", "AU", "KO" });
           return true;
        }

        public void ShutDown()
        {
            Dispose();
        }

        public ArrayList RetrieveStudies()
        {
            // Returns null, not an empty list, when Initialize has not succeeded or the object has
            // been disposed.
            if (!DtkStarted || (dicomDirObject == 0))
            {
                log.Error("RetrieveStudies(): Cannot retrieve studies, object not initialized.");
                return null;
            }

            int DicomDirRecord = 0;

            int dicomrc = dtk_alloc_directory_record(ref DicomDirRecord);
            if (dicomrc != 0)
            {
                log.Error("RetrieveStudies(): Couldn't create a DicomDir record. DTK return code is " + dicomrc);
                return null;
            }

            Boolean okToContinue = true;
            
            int imageCount = 0;
            StringBuilder modality = new StringBuilder();
            
            // okToContinue becomes false only when a child record cannot be allocated deeper in
            // the walk, and that also stops this top-level loop.
            while (okToContinue && ((dtk_over_dicomdir(dicomDirObject, DicomDirRecord)) == DTK_SUCCESS))
            {
                IterateDicomDirEntries(DicomDirRecord, 0, ref imageCount, ref modality, ref okToContinue);
            }

            dtk_free_directory_record(DicomDirRecord);
            return queryResults;
        }

        /// <summary>
        /// Recursive visit of one record and its subtree. patientRecord is passed by value, so a
        /// PATIENT record is seen only by its own descendants, while imageCount and okToContinue
        /// are shared by reference across the whole walk. A STUDY record produces its result only
        /// after all of its children have been visited, so the counts are complete by then.
        /// </summary>
        public void IterateDicomDirEntries(int dicomDirRecord, int patientRecord, ref int imageCount, ref System.Text.StringBuilder modality, ref Boolean okToContinue)
        {
            StringBuilder recType = new StringBuilder(255);
            int dicomrc = dtk_get_directory_record_type(dicomDirRecord, recType, 255);
            if (dicomrc != DTK_SUCCESS)
            {
                log.Error("IterateDicomDirEntries()Couldn't get directory record type. DTK return code: " + dicomrc);
            }
            // The record type is compared as text, so any terminating nulls copied into the
            // builder are removed first.
            recType.Replace("\0", "");

            StringBuilder modalityString;
            Boolean clearModality = false;
            switch (recType.ToString().ToUpper(CultureInfo.InvariantCulture))
            {
                case "PATIENT":
                    {
                        // set patientRecord to dicomDirRecord so that 
                        // we can fetch the patient info from it later
                        patientRecord = dicomDirRecord;
                        break;
                    }
                // clearModality marks this call as the study's own visit; the result for the study
                // is built at the end of this same call.
                case "STUDY":
                    {
                        // Remember to reset the imageCount to zero
                        // for each new study we run across
                        imageCount = 0;
                        clearModality = true;
                        modalityList = new StringBuilder();
                        break;
                    }
                case "SERIES":
                    {
                        modalityString = new StringBuilder(255);
                        dicomrc = dtk_get_string(dicomDirRecord, DTK_MODALITY_TAG, modalityString, 255);
                        if (dicomrc == 0)
                        {
                            modalityString.Replace("\0", "");
                            // IndexOf is a substring test on the joined string. For example,
                            // series MR, CT, MR and SR give "MRCT": the second MR is already
                            // present and SR is on the exclusion list. A code that appears inside
                            // the existing text, even across the boundary of two codes, is also
                            // skipped.
                            if (modalityList.ToString().IndexOf(modalityString.ToString()) == -1 && !modalityConcatenationExclusionList.Contains(modalityString.ToString()))
                            {
                                modalityList.Append(modalityString.ToString());
                            }
                        }
                        else
                        {
                            log.Error("IterateDicomDirEntries()Could not get modality for the series. DTK return code: " + dicomrc);
                        }
                        break;
                    }
                case "IMAGE":
                    {
                        // increment the image count
                        imageCount++;
                        break;
                    }
                default:
                    {
                        log.Debug("IterateDicomDirEntries() Not sure what to do with a record type of: " + recType);
                        break;
                    }
            }


            // A single child handle is reused for every child of this record and is freed once the
            // loop ends.
            int childRecord = 0;
            dicomrc = dtk_alloc_directory_record(ref childRecord);
            if (dicomrc != DTK_SUCCESS)
            {
                log.Error("IterateDicomDirEntries()Unable to create DicomDir record. Aborting recursion. DTK return code: " + dicomrc);
                okToContinue = false;
                return;
            }

            // okToContinue is checked before each recursion, so a failed allocation at any depth
            // stops the remaining siblings at every level above it.
            while (((dtk_over_directory_record(dicomDirRecord, childRecord)) == DTK_SUCCESS))
            {
                if (!okToContinue)
                {
                    break;
                }

                IterateDicomDirEntries(childRecord, patientRecord, ref imageCount, ref modality, ref okToContinue);
            }
            
            dtk_free_directory_record(childRecord);

            // At this point childRecord has been freed, but dicomDirRecord is still the study
            // record owned by the caller, so its values can still be read.
            if (clearModality) 
            {
                CDQueryResults queryResult = new CDQueryResults();
                // Patient values come from the nearest PATIENT ancestor; if there is none,
                // patientRecord is still 0 and is passed to the library as is.
                queryResult.patientId = getDtkStringValue(patientRecord, 1048608);
                queryResult.patientName = getDtkStringValue(patientRecord, 1048592);
                queryResult.studyUid = getDtkStringValue(dicomDirRecord, 2097165);
                queryResult.studyId = getDtkStringValue(dicomDirRecord, 2097168);
                queryResult.accessionNumber = getDtkStringValue(dicomDirRecord, 524368);
                queryResult.studyDate = getDtkStringValue(dicomDirRecord, 524320);
                queryResult.studyTime = getDtkStringValue(dicomDirRecord, 524336);
                queryResult.studyDescription = getDtkStringValue(dicomDirRecord, 528432);
                queryResult.imageCount = imageCount;
                queryResult.modality = modalityList.ToString();
                queryResults.Add(queryResult);
            }
        }

        /// <summary>
        /// Returns the value read for the tag, or 0 when the library did not set it; a missing
        /// element is not logged, any other failure is.
        /// </summary>
        private int getDtkIntValue(int dicomDirRecord, int dicomTag)
        {
            int intValue = 0;

            int dicomrc = dtk_get_long(dicomDirRecord, dicomTag, ref intValue);
            switch (dicomrc)
            {
                case DTK_SUCCESS:
                    {
                        break;
                    }
                case DTK_ELEMENT_NOT_PRESENT:
                    {
                        break;
                   }
               default:
                    {
                        log.Error("getDtkIntValue(): Unable to retrieve value from DICOMDIR with DICOM tag: " +
                                  dicomTag + ". DTK return code: " + dicomrc);
                        break;
                    }
            }

            return intValue;
        }


        /// <summary>
        /// Same handling as getDtkIntValue, for text: a status of not present returns quietly, and
        /// other failures are logged. Unlike the record type and modality, the returned text is not
        /// stripped of "\0" characters.
        /// </summary>
        private string getDtkStringValue(int dicomDirRecord, int dicomTag)
        {
            StringBuilder strValue = new StringBuilder(255);

            int dicomrc = dtk_get_string(dicomDirRecord, dicomTag, strValue, 255);
            
            switch (dicomrc)
            {
                case DTK_SUCCESS:
                    {
                        break;
                    }
                case DTK_ELEMENT_NOT_PRESENT:
                    {
                        break;
                     }
                default:
                    {
                        log.Error("getDtkStringValue(): Unable to retrieve value from DICOMDIR with DICOM tag: " +
                                  dicomTag + ". DTK return code: " + dicomrc);
                        break;
                    }
            }
            return strValue.ToString();
        }

        /// <summary>
        /// Can be called more than once: each step resets its own flag or handle, so a second call
        /// does nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The DICOMDIR handle is freed before the library shutdown below, and the handle
                // is set to zero even when the free reports an error.
                if (dicomDirObject != 0)
                {
                    int dicomrc = dtk_free_dicomdir(dicomDirObject);
                    if (dicomrc != DTK_SUCCESS)
                    {
                        log.Error("Dispose(): Unable to deallocate DicomDir object. DTK return code is " + dicomrc);
                    }
                    dicomDirObject = 0;
                }
             }
            catch (Exception ex)
            {
                // Trap this exception and log it so that freeing the object cannot bring this code down.
                Framework.ExceptionLogger.LogException(ex, "Dispose(): Unable to deallocate DicomDir object, recieved exception.", true);
            }

            // A separate try block, so an exception while freeing the handle cannot stop the
            // library from being shut down.
            try
            {
                if (DtkStarted)
                {
                    dtk_shutdown();
                    DtkStarted = false;
                }
            }
            catch (Exception ex)
            {
                // Trap this exception and log it, just to make sure we get this library closed
                Framework.ExceptionLogger.LogException(ex, "Dispose(): Unable to shut down DTK, recieved exception.", true);
            }
        }
    }
}
