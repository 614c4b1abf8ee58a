using System;
using System.Collections;

using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Contains all RIS-servers parameters that (might be) used by the text-area (appliation).
    /// Parameters are fetched at program start-up.
    /// </summary>
    public class RisServerParameters : RisParameterBase
    {
        /// <summary>
        /// Logger named by a fixed string, not by the type, so log configuration must refer to
        /// "RisServerParameters".
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("RisServerParameters");

        // data members
        private WebServices                services;
        /// <summary>
        /// Raw server values keyed by their full "TOPIC.ITEM" name, for example
        /// "WORDPROCESSING.FULLVALIDATION". Rebuilt on every fetch.
        /// </summary>
        private Hashtable                  parameters;
        private int                        blobBufferSizeMax;
        private bool                       partialValidationEnabled         = false;
        private bool                       fullValidationEnabled            = false;
        private bool                       signOnBehalfOfResident           = false;
        private string                     limitPriorStudiesOQL;
        private bool                       useExtendedAddendum = false;

        /// <summary>
        /// Static, so every instance shares them and the last successful fetch wins. They stay null
        /// until a fetch reaches the split loop without throwing.
        /// </summary>
        private static string[] _topics = null;
        private static string[] _items  = null;
        /// <summary>
        /// VALUES[i] belongs to TOPICS[i] and ITEMS[i]. The three arrays are only meaningful
        /// together.
        /// </summary>
        public  static string[] VALUES  = null;

        /// <summary>
        /// Initializes the RisServerParameters.
        /// </summary>
        /// <param name="services"></param>
        public RisServerParameters(WebServices services)
        {
            this.services = services;
        }

        /// <summary>
        /// Gets the RIS parameters from the RIS-server.
        /// </summary>
        public void Initialize()
        {
            // Initialize never throws. On failure the properties keep their defaults: the flags
            // stay false and BlobBufferSizeMax stays 0, not the fallback of 1, because the parse
            // step never runs.
            try
            {
                log.Debug("Initialize(): fetching RIS server parameters");
                GetRISServerParam();
            }
            catch ( Exception e )
            {
                Framework.ExceptionLogger.LogException(e,"Initialize(): could not fetch RIS server parameters",true,true);
            }
        }

        // Blob buffer size maximum, needed for calculating the block size, specifying the number of bytes 
        // that maximally may be send back and forth at once when using the blob protocol.
        public int  BlobBufferSizeMax {get {return blobBufferSizeMax;} set {blobBufferSizeMax = value;}}

        // enable partial (progress) validation of report
        public bool PartialValidationEnabled { get { return partialValidationEnabled; } set { partialValidationEnabled = value; } }

        // enable full (signed) validation of report
        public bool FullValidationEnabled { get { return fullValidationEnabled; } set { fullValidationEnabled = value; } }

        // enable sign off on behalf of residents
        public bool SignOnBehalfOfResident { get { return signOnBehalfOfResident; } set { signOnBehalfOfResident = value; } }

        // limit nr of prior studies to be pre-fetched/load in the Study Browser
        public string LimitPriorStudiesOQL { get { return limitPriorStudiesOQL; } }

        // read extended addendum in Addendum screen
        public bool UseExtendedAddendum {get { return useExtendedAddendum; } }

        /// <summary>
        /// Get the topics.
        /// </summary>
        public static string[] TOPICS
        {
            get { return _topics; }
        }

        /// <summary>
        /// Get the items.
        /// </summary>
        public static string[] ITEMS
        {
            get { return _items; }
        }

        /// <summary>
        /// Fetches the RIS server parameters and parses the known ones.
        /// </summary>
        private void GetRISServerParam()
        {
            log.Info("GetRISServerParam(): getting ris server param");

            // Replaced before the fetch, so a failed fetch leaves an empty table rather than the
            // previous values.
            parameters = new Hashtable();

            try
            {
                string[][] parameterValues;
                try
                {
                    parameterValues = services.RisInfoService.GetRisServerParameterValues(System.Environment.MachineName);
                }
                catch (Exception ex)
                {
                    // A failed first fetch is logged and retried once. A second failure goes to
                    // the outer catch and skips all parsing.
                    log.Error("Error fetching server parameters", ex);
                    parameterValues = services.RisInfoService.GetRisServerParameterValues(System.Environment.MachineName);
                }

                foreach (string[] param in parameterValues)
                {
                    // Hashtable.Add throws ArgumentException on a duplicate name. That abandons
                    // the whole method, so no parameter is parsed.
                    parameters.Add(param[0], param[1]);
                }

                ArrayList topicList = new ArrayList();
                ArrayList itemList = new ArrayList();
                ArrayList values = new ArrayList();

                // Create two array lists containing the topics/items.
                foreach (System.Collections.DictionaryEntry entry in parameters)
                {
                    // A key without a dot makes tokens[1] throw and aborts everything after it.
                    // With more than one dot, only the first two segments are kept: "A.B.C" gives
                    // topic "A" and item "B".
                    string[] tokens = ( (string) entry.Key ).Split( ".".ToCharArray() );

                    topicList.Add( tokens[0] );
                    itemList.Add( tokens[1] );
                    values.Add( entry.Value );
                }

                // The order follows Hashtable enumeration, not the order the server sent.
                _topics = (string[]) topicList.ToArray( typeof(string) );
                _items = (string[]) itemList.ToArray( typeof(string) );
                VALUES = (string[]) values.ToArray( typeof(string) );

                // Missing keys come back as null through "as string". Each Parse method maps null
                // to its own default.
                ParseBlobBufferSizeMax(parameters["BLOB.BUFFERSIZEMAX"] as string);
                ParsePartialValidationEnabled(parameters["WORDPROCESSING.PARTIALVALIDATION"] as string);
                ParseFullValidationEnabled(parameters["WORDPROCESSING.FULLVALIDATION"] as string);
                ParseSignOnBehalfOfResident(parameters["TEXTAREA.SIGNOFF_ON_BEHALF_OF_RES"] as string);
                ParseLimitPriorStudiesOQL(parameters["TEXTAREA.LIMITPRIORSTUDIESOQL"] as string);
                ParseExtendedAddendum(parameters["TEXTAREA.ADDENDUM_EXTENDED"] as string);

            }
            catch (Exception ex)
            {
                Framework.ExceptionLogger.LogException(ex, "GetRISServerParam(): could not get RIS server param", true, true);
            }
        }

        /// <summary>
        /// Utility to parse blobbuffersizemax.
        /// </summary>
        private void ParseBlobBufferSizeMax(string stringvalue)
        {
            // BLOB.BUFFERSIZEMAX is optional needs to exist when value not null   
            try
            {
                // Missing or non-numeric text gives 1. For example "abc" gives 1 and "4096" gives
                // 4096. An out-of-range number raises OverflowException, which the outer catch
                // also turns into 1.
                if (stringvalue != null)
                {
                    try
                    {
                        blobBufferSizeMax = Convert.ToInt32(stringvalue);
                    }
                    catch (FormatException e)
                    {
                        log.Info(e.Message);
                        blobBufferSizeMax=1;
                    }
                }
                else
                {
                    blobBufferSizeMax=1;
                }
            }
            catch ( Exception ex )
            {
                blobBufferSizeMax = 1;
                Framework.ExceptionLogger.LogException(ex,"ParseWindingSpeed(): could not get ParseBlobBufferSizeMax ",true,true);
            }
        }

        private void ParseExtendedAddendum(string stringvalue)
        {
            try
            {
                // Null gives false. If ParamValueIsTrueAsBoolean throws, the earlier value is
                // kept.
                useExtendedAddendum = stringvalue != null &&  ParamValueIsTrueAsBoolean(stringvalue);
            }
            catch (Exception e)
            {
                Framework.ExceptionLogger.LogException(e, "ParseExtendedAddendum(): could not get TEXTAREA.ADDENDUM_EXTENDED param", true, true);
            }
        }

        /// <summary>
        /// Utility to parse partial validation enabled
        /// </summary>
        private void ParsePartialValidationEnabled(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    // If the parse throws, the flag keeps its previous value instead of being
                    // reset to false.
                    partialValidationEnabled = this.ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    partialValidationEnabled = false;
                }
            }
            catch ( Exception ex )
            {
                Framework.ExceptionLogger.LogException(ex,"ParsePartialValidationEnabled(): could not get WORDPROCESSING.PARTIALVALIDATION param",true,true);
            }
        }

        /// <summary>
        /// Utility to parse full validation enabled
        /// </summary>
        private void ParseFullValidationEnabled(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    // Same rules as partial validation: null gives false, and an exception leaves
                    // the old value.
                    fullValidationEnabled = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                    fullValidationEnabled = false;
            }
            catch ( Exception ex )
            {
                Framework.ExceptionLogger.LogException(ex,"ParseFullValidationEnabled(): could not get WORDPROCESSING.FULLVALIDATION  param",true,true);
            }
        }


        /// <summary>
        /// Utility to parse sign off on beahf of residents parameter
        /// </summary>
        private void ParseSignOnBehalfOfResident(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    // Same rules: null gives false, and an exception leaves the old value.
                    signOnBehalfOfResident = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                    signOnBehalfOfResident = false;
            }
            catch ( Exception ex )
            {
                Framework.ExceptionLogger.LogException(ex,"ParseSignOnBehalfOfResident(): could not get TEXTAREA.SIGNOFF_ON_BEHALF_OF_RES  param",true,true);
            }
        }

        /// <summary>
        /// Utility to parse the LIMITPRIORSTUDIESOQL RIS param, so we can prefetch our prior studies
        /// </summary>
        private void ParseLimitPriorStudiesOQL(string stringvalue) 
        {
            // LIMITPRIORSTUDIESOQL is optional needs to exist when value not null   
            try
            {
                if (stringvalue != null)
                {
                    try
                    {
                        limitPriorStudiesOQL = stringvalue;
                    }
                    catch (Exception e)
                    {
                        log.Info("ParseLimitPriorStudiesOQL: ", e);
                        limitPriorStudiesOQL = "-"; // none !
                    }
                }
                else
                {
                    // "-" is the marker for "no limit configured". Any value other than null is
                    // stored as given.
                    limitPriorStudiesOQL = "-"; // none !
                }
            }
            catch ( Exception ex )
            {
                Framework.ExceptionLogger.LogException(ex, "ParseLimitPriorStudiesOQL(): could not get TEXTAREA.LIMITPRIORSTUDIESOQL param", true, true);
                limitPriorStudiesOQL = "-"; // none !
            }
        }
    }
}
