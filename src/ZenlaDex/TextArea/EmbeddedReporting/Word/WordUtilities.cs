/*
 * Helpers around Word automation: removing hidden text from a document through a macro, and
 * keeping a list of Word process IDs so that leftover processes can be killed later. The IDs are
 * kept one per line under a single key in a KeyValueStore in the folder of the public config file.
 * StoreWinWordProcessId and AddWinWordProcessId write that list, and CheckRunningWinWord reads it
 * and hands each ID to PreKillWinWordProcess. The process-ID methods log failures and carry on
 * instead of throwing.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;
using Microsoft.Office.Interop.Word;
using log4net;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
    public class WordUtilities
    {
        /// <summary>
        /// Key under which the process ID list is stored; every process-ID method here uses it.
        /// </summary>
        internal const string WinWordProcessIdKey = "WinWordProcessId";

        private static readonly ILog log =
            LogManager.GetLogger(typeof(WordUtilities));

        /// <summary>
        /// Runs the document's RemoveHiddenText macro. Protection is lifted first only if the
        /// document has some, and restored through ReportingComponentResolver in a finally block,
        /// so it comes back even when the macro throws; that exception still reaches the caller.
        /// </summary>
        public static void ReplaceHiddenText(_Document activeDocument)
        {
            log.DebugFormat("{0} entering method.", "ReplaceHiddenText: ");

            Object missing = Type.Missing;
            bool unprotected = false;
            if (activeDocument.ProtectionType != WdProtectionType.wdNoProtection)
            {                
                WordReportControl.UnprotectWord(true, activeDocument);
                unprotected = true;
            }

            try
            {
                // Application.Run takes the macro name followed by thirty optional arguments, all
                // passed here as Type.Missing.
                activeDocument.Application.Run("RemoveHiddenText", ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            }
            finally
            {
                if (unprotected)
                {
                    ReportingComponentResolver.ImpaxSpecific.ProtectDocument();
                }
            }

            log.DebugFormat("{0} leaving method.", "ReplaceHiddenText: ");
        }

        /// <summary>
        /// Writes just this one ID under the key without reading what is already stored; an ID of
        /// zero writes nothing. Failures are only logged.
        /// </summary>
        internal static void StoreWinWordProcessId(uint processId)
        {
            try
            {
                if (processId != 0)
                {
                    KeyValueStore kvsWordInstances = new KeyValueStore(Path.GetDirectoryName(lanrovel.ImpaxSettings.PublicConfigFile));
                    using (StreamWriter sw = kvsWordInstances.CreateWriter(WinWordProcessIdKey))
                    {
                        sw.WriteLine(processId);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("StoreWinWordProcessId: can't store WinWord process ID. Continuing.", ex);
            }
        }

        internal static void AddWinWordProcessId(uint processId)
        {
            if (processId == 0)
            {
                return;
            }

            List<string> storedProcessIds = new List<string>();
            try
            {
                KeyValueStore kvsWordInstances = new KeyValueStore(Path.GetDirectoryName(lanrovel.ImpaxSettings.PublicConfigFile));
                using (StreamReader sr = kvsWordInstances.CreateReader(WinWordProcessIdKey))
                {
                    // A null reader means nothing is stored yet, so the list starts empty.
                    if (sr != null)
                    {
                        string storedProcessId;
                        while ((storedProcessId = sr.ReadLine()) != null)
                        {
                            storedProcessIds.Add(storedProcessId);
                        }
                    }
                }
            
                storedProcessIds.Add(processId.ToString(CultureInfo.InvariantCulture));

                using (StreamWriter sw = kvsWordInstances.CreateWriter(WinWordProcessIdKey))
                {
                    foreach (string str in storedProcessIds)
                    {
                        sw.WriteLine(str);
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error("AddWinWordProcessId: can't store WinWord process ID. Continuing.", exc);
            }
        }

        /// <summary>
        /// Kills every Word process whose ID is stored. An unparsable line is logged and skipped, and
        /// the rest are still processed. The stored list is not cleared here.
        /// </summary>
        internal static void CheckRunningWinWord()
        {
            try
            {
                KeyValueStore kvsWordInstances = new KeyValueStore(Path.GetDirectoryName(lanrovel.ImpaxSettings.PublicConfigFile));
                using (StreamReader sr = kvsWordInstances.CreateReader(WinWordProcessIdKey))
                {
                    if (sr == null)
                    {
                        return;
                    }

                    string storedProcessId;
                    while ((storedProcessId = sr.ReadLine()) != null)
                    {
                        int processId;
                        try
                        {
                            // int.Parse also throws for an ID above int.MaxValue, which a uint can
                            // hold; such a line is logged and skipped like one that is not a
                            // number. PreKillWinWordProcess catches its own errors, so this
                            // handler only sees parse failures.
                            processId = int.Parse(storedProcessId);
                            PreKillWinWordProcess(processId);
                        }
                        catch (Exception)
                        {
                            log.ErrorFormat("{0} Incorrect value for saved WinWord process ID. Continuing.", "CheckRunningWinWord: ");
                            continue;
                        }
                    }
                }
            }
            catch (Exception)
            {
                log.ErrorFormat("{0}unable to check for running WinWord process. Continuing.", "CheckRunningWinWord: ");
            }
        }
        
        private static void PreKillWinWordProcess(int processId)
        {
            try
            {
                // GetProcessById throws ArgumentException when no process has that ID, which is
                // logged only at debug level. Only a process named WINWORD is killed.
                Process preExistingProcess = Process.GetProcessById(processId);
                // The name check keeps a process that now holds a stored ID but is not Word from
                // being killed.
                if (string.Equals(preExistingProcess.ProcessName, "WINWORD", StringComparison.OrdinalIgnoreCase))
                {
                    preExistingProcess.Kill();
                }
            }
            catch (ArgumentException argExc)
            {
                log.Debug("PreKillWinWordProcess: WinWord Process with process ID: " + processId + " does not exist. Continuing.", argExc);
            }
            catch (Exception exc)
            {
                log.Error("PreKillWinWordProcess: Could not kill the WinWord Process with process ID: " + processId + ". Continuing.", exc);
            }
        }

    }
}
