/*
 * Builds report display preferences from an XML string. Create starts from an instance whose field
 * initializers supply the defaults, one of which comes from a RIS query. It loads the XML and
 * finds the first BehaviorPreferences element. It reads the text of four child elements and maps
 * each through a switch on fixed long names. If no long name matches, it tries a bare enum name,
 * and text that still fails is logged while the current value is kept. Create never returns null,
 * and the public properties are plain get/set wrappers over the private fields.
 */
using System.Xml;
using log4net;

namespace ZenlaDex.Reporting
{
    /// <summary>
    /// Report display preferences; an instance comes only from Create, and any setting that is
    /// missing or not understood keeps its default.
    /// </summary>
    public class BehaviorConfiguration
    {
        #region Constants

        /// <summary>
        /// The logger name is a fixed string. Create logs malformed XML at Debug level and
        /// unrecognised option text at Error level through it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Reporting.BehaviorConfiguration");

        #endregion
        #region Public enumerators
        /// <summary>
        /// Values run from 0 to 11 in declaration order, so the explicit numbers continue the
        /// implicit ones without a gap. Enum.Parse in Create accepts either these names or their
        /// numbers.
        /// </summary>
        public enum StudyHasReportOptions
        {
            ShowReport,
            ShowScan,
            ShowQandA,
            ShowOrder,
            ShowStudy,
            ShowSticky,
            ShowStructuredReport,

            // Options no member above means
            MaximizeScanRequest = 7,
            MaximizeQandA = 8,
            MaximizeOrder = 9,
            MaximizeStudy = 10,
            DisplayNothing = 11
        }

        /// <summary>
        /// Values run from 0 to 11 without gaps: ShowComments is 5 and MaximizeScanRequest follows
        /// as 6. Unlike the report enum, this one has a MaximizeReport member and no ShowReport.
        /// </summary>
        public enum StudyHasNoReportOptions
        {
            ShowScan,
            ShowQandA,
            ShowOrder,
            ShowStudy,
            ShowSticky,
            ShowComments,

            // Options no member above means
            MaximizeScanRequest = 6,
            MaximizeQandA = 7,
            MaximizeOrder = 8,
            MaximizeStudy = 9,
            MaximizeReport = 10,
            DisplayNothing = 11
        }

        /// <summary>
        /// Values run from 0 to 5 without gaps, with the three Show members first.
        /// </summary>
        public enum NoScanOrQandAOptions
        {
            ShowSticky,
            ShowOrder,
            ShowStudy,

            // Options no member above means
            MaximizeOrder = 3,
            MaximizeStudy = 4,
            DisplayNothing = 5
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The setters here and on the next three properties store any value without checks,
        /// including a cast number outside the defined members. Code holding an instance can
        /// therefore overwrite what Create read.
        /// </summary>
        public StudyHasReportOptions StudyHasReportOption
        {
            get
            {
                return studyHasReportOption;
            }
            set
            {
                studyHasReportOption = value;
            }
        }
        public StudyHasNoReportOptions StudyHasNoReportOption
        {
            get
            {
                return studyHasNoReportOption;
            }
            set
            {
                studyHasNoReportOption = value;
            }
        }
        public NoScanOrQandAOptions NoScanOrQandAOption
        {
            get
            {
                return noScanOrQandAOption;
            }
            set
            {
                noScanOrQandAOption = value;
            }
        }
        public bool DefaultStudyLockLocked
        {
            get
            {
                return defaultStudyLockLocked;
            }
            set
            {
                defaultStudyLockLocked = value;
            }
        }


        #endregion

        /// <summary>
        /// Stays ShowReport when the XML is missing or gives no usable studyHasAReport text.
        /// </summary>
        private StudyHasReportOptions studyHasReportOption = StudyHasReportOptions.ShowReport;
        /// <summary>
        /// This default comes from a RIS query made when each instance is built, and it applies
        /// unless the XML given to Create sets the studyHasNoReport element.
        /// </summary>
        private StudyHasNoReportOptions studyHasNoReportOption = Ris.Framework.RisUtilities.Instance.QueryForDalmetroRis() ?
            StudyHasNoReportOptions.ShowScan : StudyHasNoReportOptions.ShowComments;
        /// <summary>
        /// Create also assigns ShowSticky explicitly when the noScanOrQA element is missing or
        /// empty, so both paths agree.
        /// </summary>
        private NoScanOrQandAOptions noScanOrQandAOption = NoScanOrQandAOptions.ShowSticky;
        /// <summary>
        /// Create assigns this explicitly whenever BehaviorPreferences is found, and anything other
        /// than "true" gives false.
        /// </summary>
        private bool defaultStudyLockLocked = false;

        #region Public Methods
        /// <summary>
        /// The body is empty; the field initializers above run here, so every construction performs
        /// the RIS query before any XML is applied.
        /// </summary>
        private BehaviorConfiguration()
        {
        }

        /// <summary>
        /// Behaves the same as Create(null): the result holds only field defaults and no XML is
        /// parsed.
        /// </summary>
        public static BehaviorConfiguration Create()
        {
            return Create(null);
        }

        public static BehaviorConfiguration Create(string xml)
        {
            // Set to default behaviour configuration.
            BehaviorConfiguration behaviorConfig = new BehaviorConfiguration();
            // Null or empty XML returns the defaults, including the RIS-based no-report option.
            if (string.IsNullOrEmpty(xml))
            {
                return behaviorConfig;
            }

            // Reached only with non-empty text, because the check above has already returned for
            // null or empty input.
            if (xml != null && xml.Length > 0)
            {
                // Load XML doc.
                XmlDocument doc = new XmlDocument();
                // No resolver is set, so external entities and DTDs are not fetched while loading.
                doc.XmlResolver = null;
                // LoadXml parses the whole string, so any parse error means none of the settings
                // are applied.
                try
                {
                    // Malformed XML is logged at Debug level only and the defaults are returned.
                    doc.LoadXml(xml);
                }
                catch (System.Exception e)
                {
                    // The whole input string is written to the log with the exception.
                    log.Debug("Create(): Error creating a Reporting configuration object from: " + xml, e);
                    return behaviorConfig;
                }

                // Document loaded?
                if (doc != null)
                {
                    // Get XML node for behaviour preferences.
                    XmlNode parentNode = doc.SelectSingleNode("//BehaviorPreferences");
                    // With no BehaviorPreferences element anywhere, all defaults are kept.
                    if (parentNode != null)
                    {
                        // Get behaviour preferences.
                        string studyHasAReport = "";
                        // Missing child elements stay empty strings, and the empty-string cases
                        // below map them to fixed values or keep the default.
                        string studyHasNoReport = "";
                        string noScanOrQA = "";
                        string defaultStudyLockLocked = "";

                        // Queried with a bare name, SelectSingleNode looks only at direct children
                        // of BehaviorPreferences and takes the first match. A repeated element is
                        // ignored, and names must match case exactly.
                        XmlNode node = parentNode.SelectSingleNode("studyHasAReport");
                        if (node != null)
                        {
                            // InnerText joins all descendant text, so any nested markup is
                            // flattened into the single string compared below.
                            studyHasAReport = node.InnerText;
                        }

                        node = parentNode.SelectSingleNode("studyHasNoReport");
                        if (node != null)
                        {
                            studyHasNoReport = node.InnerText;
                        }

                        node = parentNode.SelectSingleNode("noScanOrQA");
                        if (node != null)
                        {
                            noScanOrQA = node.InnerText;
                        }

                        node = parentNode.SelectSingleNode("defaultStudyLockLocked");
                        if (node != null)
                        {
                            defaultStudyLockLocked = node.InnerText;
                        }

                        // Set item in the behaviour configuration.
                        switch (studyHasAReport)
                        {
                            // The long prefixed names are matched first.
                            // StudyHasReportShowStructuredReport has no case here, so it falls to
                            // default and fails Enum.Parse.
                            case "StudyHasReportShowOrder":
                                behaviorConfig.StudyHasReportOption = StudyHasReportOptions.ShowOrder;
                                break;
                            case "StudyHasReportShowQandA":
                                behaviorConfig.StudyHasReportOption = StudyHasReportOptions.ShowQandA;
                                break;
                            case "StudyHasReportShowReport":
                            // A present but empty or missing element gives ShowReport.
                            case "":
                                behaviorConfig.StudyHasReportOption = StudyHasReportOptions.ShowReport;
                                break;
                            case "StudyHasReportShowScan":
                                behaviorConfig.StudyHasReportOption = StudyHasReportOptions.ShowScan;
                                break;
                            case "StudyHasReportShowSticky":
                                behaviorConfig.StudyHasReportOption = StudyHasReportOptions.ShowSticky;
                                break;
                            case "StudyHasReportShowStudy":
                                behaviorConfig.StudyHasReportOption = StudyHasReportOptions.ShowStudy;
                                break;
                            default:
                                // tmp_opt starts as the current value, ShowReport, and is only
                                // replaced after a successful parse. For example,
                                // "StudyHasReportShowStructuredReport" is logged and the result
                                // stays ShowReport.
                                StudyHasReportOptions tmp_opt = behaviorConfig.StudyHasReportOption;
                                try
                                {
                                    // Any other text may also be a bare enum name, such as
                                    // "ShowScan"; matching is case-sensitive and unknown text is
                                    // logged and ignored.
                                    tmp_opt = (StudyHasReportOptions)System.Enum.Parse(typeof(StudyHasReportOptions), studyHasAReport);
                                    // For example, "MaximizeStudy" parses to 10 and "ShowScan"
                                    // parses to 1.
                                    behaviorConfig.StudyHasReportOption = tmp_opt;

                                }
                                catch (System.ArgumentException)
                                {
                                    // Only ArgumentException is caught, which is what Enum.Parse
                                    // throws for a name that is not defined. The log keeps the
                                    // text that failed.
                                    log.Error("Create(): could not figure out config item: " + studyHasAReport);
                                }

                                break;
                        }

                        // Unlike the other two switches, the empty case here sets nothing, so the
                        // RIS-dependent initial value survives.
                        switch (studyHasNoReport)
                        {
                            case "StudyHasNoReportShowOrder":
                                behaviorConfig.StudyHasNoReportOption = StudyHasNoReportOptions.ShowOrder;
                                break;
                            case "StudyHasNoReportShowQandA":
                                behaviorConfig.StudyHasNoReportOption = StudyHasNoReportOptions.ShowQandA;
                                break;
                            case "StudyHasNoReportShowScan":
                                behaviorConfig.StudyHasNoReportOption = StudyHasNoReportOptions.ShowScan;
                                break;
                            case "StudyHasNoReportShowSticky":
                                behaviorConfig.StudyHasNoReportOption = StudyHasNoReportOptions.ShowSticky;
                                break;
                            case "":
                                // A missing element keeps the RIS-based default set at
                                // construction.
                                break;
                            case "StudyHasNoReportShowStudy":
                                behaviorConfig.StudyHasNoReportOption = StudyHasNoReportOptions.ShowStudy;
                                break;
                            case "StudyHasNoReportShowStudyCommentsIfAvailable":
                                behaviorConfig.StudyHasNoReportOption = StudyHasNoReportOptions.ShowComments;
                                break;
                            default:

                                // tmp_opt starts as the value from the RIS query, so unrecognised
                                // text leaves that value in place.
                                StudyHasNoReportOptions tmp_opt = behaviorConfig.StudyHasNoReportOption;
                                try
                                {
                                    // Bare enum names are also accepted, for example
                                    // "ShowComments"; a numeric string is accepted by Enum.Parse
                                    // even if it is outside the defined values.
                                    tmp_opt = (StudyHasNoReportOptions)System.Enum.Parse(typeof(StudyHasNoReportOptions), studyHasNoReport);
                                    behaviorConfig.StudyHasNoReportOption = tmp_opt;

                                }
                                catch (System.ArgumentException)
                                {
                                    log.Error("Create(): could not figure out config item: " + studyHasNoReport);
                                }

                                break;
                        }


                        // A MaximizeOrder, MaximizeStudy or DisplayNothing value can only arrive
                        // through the Enum.Parse fallback, because no long name maps to them.
                        switch (noScanOrQA)
                        {
                            case "NoScanOrQAShowOrder":
                                behaviorConfig.NoScanOrQandAOption = NoScanOrQandAOptions.ShowOrder;
                                break;
                            case "NoScanOrQAShowSticky":
                            // A missing element gives ShowSticky, the same as the field default.
                            case "":
                                behaviorConfig.NoScanOrQandAOption = NoScanOrQandAOptions.ShowSticky;
                                break;
                            case "NoScanOrQAShowStudy":
                                behaviorConfig.NoScanOrQandAOption = NoScanOrQandAOptions.ShowStudy;
                                break;
                            default:
                                // tmp_option holds ShowSticky here, because the switch has not
                                // assigned anything before this case.
                                NoScanOrQandAOptions tmp_option = behaviorConfig.NoScanOrQandAOption;
                                try
                                {
                                    // For example, "MaximizeOrder" parses to 3, "ShowStudy" parses
                                    // to 2 and the text "4" gives MaximizeStudy.
                                    tmp_option = (NoScanOrQandAOptions)System.Enum.Parse(typeof(NoScanOrQandAOptions), noScanOrQA);
                                    behaviorConfig.NoScanOrQandAOption = tmp_option;

                                }
                                catch (System.ArgumentException)
                                {
                                    // After this is logged, the option stays ShowSticky.
                                    log.Error("Create(): could not figure out config item: " + noScanOrQA);
                                }

                                break;
                        }

                        // Matching ignores case, so "TRUE" and "True" both lock; anything else,
                        // including missing, gives false.
                        switch (defaultStudyLockLocked.ToLower())
                        {
                            // The text is lowered before matching, so "True" and "TRUE" both reach
                            // this case.
                            case "true":
                                behaviorConfig.DefaultStudyLockLocked = true;
                                break;
                            case "false":
                                behaviorConfig.DefaultStudyLockLocked = false;
                                break;
                            default:
                                // For example, "yes", "1" or an empty string all land here and
                                // give false, the same as the explicit "false" case.
                                behaviorConfig.DefaultStudyLockLocked = false;
                                break;
                        }

                    }
                }
            }

            // Reached both when BehaviorPreferences is absent, with all defaults kept, and after
            // all four settings have been applied.
            return behaviorConfig;
        }
        #endregion
    }
}
