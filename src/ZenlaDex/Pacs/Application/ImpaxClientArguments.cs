using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Globalization;

using ZenlaDex;
using log4net;
using log4net.Config;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Parses the command line arguments of the client.
    /// </summary>
    public class ImpaxClientArguments
    {

        /// <summary>
        /// For the log4net system.  This should be the fully-qualified name of
        /// this class and should always be.  Do not reference or step through configuration
        /// settings in the log4net.config file in an attempt to vary this value.  It will
        /// screw things up in weird ways.  If you want to route or filter the logging output
        /// of this class inject a configuration change at runtime using log4net's
        /// ConfigureAndWatchHandler.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(
            "ZenlaDex.Pacs.Application.ImpaxClientArguments");            

        // these parameter names are used both for commandline "-" arguments
        // and for protocol handler URLs - the client and its argument-parsing code
        // treat them the same
        public const string ParamUsername = "user";
        public const string ParamPassword = "password";
        public const string ParamServer = "server";
        public const string ParamLicense = "license";
        public const string ParamRepresentation = "representation";
        public const string ParamLogLevel = "loglevel";
        public const string ParamWidth = "width";
        public const string ParamHeight = "height";
        public const string ParamMonitor = "monitor";
        public const string ParamPatientID = "patientid";
        public const string ParamGlobalPatientID = "gpatientid";
        public const string ParamStudyUID = "studyuid";
        public const string ParamAccession = "accession";
        public const string ParamDomain = "domain";
        public const string ParamSwitchRoles = "switchroles";
        public const string ParamShowList = "showlist";
        public const string ParamShowDisplay = "showdisplay";
        public const string ParamDisplayMonitors = "displaymonitors";
        public const string ParamShutdown = "shutdown";
        public const string ParamOptions = "options";
        public const string ParamRestart = "restart";
        public const string ParamEPR = "zenladex://impax-client-epr";

        private const string ParamProtocolHandlerFull = "zenladex://impax-client-full";

        /// <summary>
        /// Keys are lower-case parameter names. The values are strings, except for the seeded
        /// booleans and the tables and lists built by the URL path.
        /// </summary>
        public Hashtable m_hashArguments = null;

        /// <summary>
        /// Exactly one of the four formats below is used for the whole joined command line.
        /// </summary>
        public ImpaxClientArguments(string[] sCmdLine)
        {
            m_hashArguments = new Hashtable();

            // Default values
            m_hashArguments[ParamRestart] = false;
            m_hashArguments[ParamShutdown] = false;
            m_hashArguments[ParamEPR] = false;

            // make sure restart is always handled even if other arguments are garbled
            string args = String.Join(" ", sCmdLine);
            // This is a substring match on the whole joined text, not a parameter match, so any
            // argument containing "restart" (a server name, for instance) turns this into a
            // restart and skips every other option.
            if (args.IndexOf(ParamRestart, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                m_hashArguments[ParamRestart] = true;
                return;
            }

            // Unescaping happens on each value after the regex runs, so an encoded '&' stays
            // inside its value.
            if (args.StartsWith(ParamEPR, StringComparison.OrdinalIgnoreCase))
            {
                m_hashArguments[ParamEPR] = true;
                ExtractURLArguments(args);
            }
            else if (args.StartsWith(ParamProtocolHandlerFull, StringComparison.OrdinalIgnoreCase))
            {
                m_hashArguments[ParamEPR] = false;
                ExtractURLArguments(args);
            }
            else if (args.StartsWith("-" + ParamOptions + "=", StringComparison.OrdinalIgnoreCase))
            {
                ExtractOptionsArguments(args);
            }
            else 
            {
                ExtractArguments(args);
            }
        }

        private void ExtractArguments(string sLine)
        {
            // Values may hold word characters, '^', '|', '%', '.', '|' and whitespace, so a value
            // runs on until the next character outside that set. The trailing spaces in front of
            // the next "-name" are trimmed off below.
            Regex regex = new Regex(@"-(?<name>\w+)=(?<value>[\w|\^|%|\s|.]+)",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

            MatchCollection matchCollection = regex.Matches(sLine);

            foreach (Match match in matchCollection)
            {
                string sName = match.Groups["name"].Value;
                string sValue = match.Groups["value"].Value;
                sValue = sValue.Trim();

                if (sName.Length >= 1 && sValue.Length >= 1)
                {
                    sName = sName.ToLower(System.Globalization.CultureInfo.InvariantCulture);

                    // On a duplicate the first occurrence wins and later ones are only logged.
                    if (m_hashArguments.Contains(sName))
                    {
                        log.Error("Duplicated arg in param: " + sName);
                    }
                    else
                    {
                        m_hashArguments.Add(sName, sValue);
                    }
                }
            }
        }

        /// <summary>
        /// Values are Base64-encoded UTF-8, so they may contain ',' and ':' themselves; for example
        /// "-options=user:Ym9i" gives user=bob. One bad pair throws away every option, leaving only
        /// the seeded defaults.
        /// </summary>
        private void ExtractOptionsArguments(string sLine)
        {
            // Work on a copy to avoid clouding the original one in case on an error
            Hashtable arguments = new Hashtable(this.m_hashArguments);

            // Remove the -options= part
            string allOptions = sLine.Remove(0, sLine.IndexOf('=') + 1);

            // The individual options are separated by ','
            foreach (string optionPair in allOptions.Split(','))
            {
                // Separate name and (encoded) value
                string[] nameAndValue = optionPair.Split(':');
                // A value that contains ':' after decoding is fine, but the encoded text must not
                // contain one. Base64 never does.
                if (nameAndValue.Length != 2)
                {
                    log.Error("ExtractOptionsArguments: Incorrect syntax. Ignoring all arguments.");
                    return;
                }

                string optionName = nameAndValue[0];
                string encodedValue = nameAndValue[1];

                // Decode the value
                string decodedValue;
                try
                {
                     decodedValue = Encoding.UTF8.GetString(
                                        Convert.FromBase64String(encodedValue));
                }
                catch (Exception ex)
                {
                    string errorMessage = String.Format("{0}Value not Base64 encoded for {1} argument. Ignoring all arguments.",
                                                        "ExtractOptionsArguments: ", optionName );
                    log.Error(errorMessage, ex);
                    return;
                }

                // Add it to the Hashtable
                if (arguments.Contains(optionName))
                {
                    log.Error("Ignoring duplicate arg in param: " + optionName);
                } else {
                    arguments.Add(optionName, decodedValue);
                }
            }

            this.m_hashArguments = arguments;
        }

        private void ExtractURLArguments(string sLine)
        {
            // A name must follow '?' or '&'. Names are lower-cased below, but unlike the dash
            // format nothing is trimmed.
            Regex regex = new Regex(@"[&?](?<name>\w+)[=](?<value>[^&]+)",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

            MatchCollection matchCollection = regex.Matches(sLine);

            string patientIDsel = null; // "patientid" or "gpatientid", needed for matching accession numbers
            foreach (Match match in matchCollection)
            {
                string sName = match.Groups["name"].Value;
                string sValue = Uri.UnescapeDataString(match.Groups["value"].Value);

                if (sName.Length >= 1 && sValue.Length >= 1)
                {
                    sName = sName.ToLower(System.Globalization.CultureInfo.InvariantCulture);

                    if (System.String.Compare(sName, ParamShutdown, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        // Shutdown with "true" or "1" stops parsing at once and ignores any later
                        // pairs.
                        if (string.Equals(sValue, "true", StringComparison.InvariantCultureIgnoreCase) | string.Equals(sValue, "1", StringComparison.InvariantCultureIgnoreCase))
                        {
                            m_hashArguments[ParamShutdown] = true;
                            return;
                        }
                    }

                    if (string.CompareOrdinal(sName, ParamPatientID) == 0 ||
                        string.CompareOrdinal(sName, ParamGlobalPatientID) == 0)
                    {
                        // A new patientid or gpatientid arriving while an earlier one still awaits
                        // its accession drops the earlier id.
                        if (patientIDsel != null)
                        {
                            // If the next pair is not the accession part of already
                            // defined pair(i.e. patientid/accession or gpatientid/accession) then we should ignore it.
                            log.Error("accession does not exist for " + patientIDsel);
                            m_hashArguments.Remove(patientIDsel);
                        }

                        patientIDsel = sName; //For next section this will store name to patientid or gpatientid, need for matching accession numbers to right id.
                    }

                    if (string.CompareOrdinal(sName, ParamAccession) == 0)
                    {
                        // check if matching id exists, otherwise ignore as this argument is only valid if there is a match
                        if (patientIDsel == null)
                        {
                            log.Error("accession does not belong to any id");
                            continue;
                        }
                        // this treats the accession argument as a prefix to distinguish its argument name from the current argument name
                        sName = patientIDsel + sName;

                        patientIDsel = null;  // clear so we can check so we know we have the next value set to accession
                    }

                    if (m_hashArguments.Contains(sName))
                    {
                        log.Error("Duplicated arg in param: " + sName);
                    }
                    else
                    {
                        m_hashArguments.Add(sName, sValue);
                    }
                }
            }

            // Check for remaining matching id that has no accession values
            if (patientIDsel != null)
            {
                // accession does not exist for id
                log.Error("accession does not exist for " + patientIDsel);
                m_hashArguments.Remove(patientIDsel);
            }

            // convert patient id and uids into mapping tables

            // parse out patientid & hl7id/pid hash table entry
            string[] values1;
            // Both patient keys end up as a Hashtable from id to an ArrayList of accessions, and
            // studyuid ends up as an ArrayList. ImpaxClient relies on exactly these types.
            foreach (string s in new string[] { ParamPatientID, ParamGlobalPatientID, ParamStudyUID })
            {
                //turn single pids into an arraylist for uniform handling
                if (m_hashArguments.Contains(s))
                {
                    values1 = m_hashArguments[s].ToString().Split(new char[] { '^', '|' });

                    if (string.CompareOrdinal(s, ParamPatientID) == 0 || string.CompareOrdinal(s, ParamGlobalPatientID) == 0)
                    {
                        // divide the parms into a hash table
                        string[] values2 = m_hashArguments[s + ParamAccession].ToString().Split(new char[] { '^' });
                        Hashtable buildhash = new Hashtable();
                        for (int i = 0; i < values1.Length; ++i)
                        {
                            // Ids are split on '^' and '|', accessions only on '^'. For example
                            // "A^B" with "1|2^3" maps A to [1,2] and B to [3]; ids beyond the last
                            // accession group are dropped. A repeated id gathers the accessions of all its groups.
                            if (i < values2.Length)  // accession may have more sparse values
                            {
                                string[] sSplitArray = values2[i].Split('|');
                                ArrayList al = new ArrayList(sSplitArray);   // <-- now turn this into an array list, otherwise you'll need custom ArrayList code
                                if (buildhash.Contains(values1[i]))
                                    ((ArrayList)buildhash[values1[i]]).AddRange(sSplitArray);
                                else
                                    buildhash.Add(values1[i], al);
                            }
                        }
                        m_hashArguments[s] = buildhash;
                    }
                    if (string.CompareOrdinal(s, ParamStudyUID) == 0)
                    {
                        ArrayList al = new ArrayList(values1);
                        m_hashArguments[s] = al;
                    }
                }
            }
        }
    }
}
