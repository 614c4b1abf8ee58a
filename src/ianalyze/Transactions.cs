/*
 * Groups string constants by transaction: each transaction class carries a Name, and nested
 * classes below it hold event types, actions and field keys. The nesting forms a dotted access
 * path, such as Transactions.OpenStudy.EventTypes.Step.Actions.ImageDisplayed.Fields.ImageSize, so
 * a constant's position tells which transaction, event type and action it belongs to. Nothing here
 * runs, and every member is a const string, so C# copies each value into the code that reads it
 * when that code is compiled. Several values repeat across groups, such as "event", "(null)",
 * "modality" and "study_uid", and each repeat is its own constant.
 */
namespace ianalyze
{
    /// <summary>
    /// Holds no state and is never needed as an instance; it only scopes the nested constant
    /// classes.
    /// </summary>
    public class Transactions
    {
        /// <summary>
        /// Only End-event fields are defined for Worklist; there are no Begin or Step constants for
        /// it.
        /// </summary>
        public class Worklist
        {
            public const string Name = "Worklist";
            /// <summary>
            /// Within Worklist, and within every transaction below that declares its own
            /// EventTypes, the simple name EventTypes means that nested class and hides the
            /// top-level ianalyze.EventTypes, so the outer one needs a qualified name there.
            /// </summary>
            public class EventTypes
            {
                public class End
                {
                    public class Fields
                    {
                        /// <summary>
                        /// These keys are camelCase, unlike the mostly snake_case keys under
                        /// OpenStudy, so a new key must copy the exact spelling rather than follow
                        /// either pattern.
                        /// </summary>
                        public const string Count = "count";
                        public const string AeTitle = "aeTitle";
                        public const string QueryId = "queryId";
                        public const string WorkListType = "workListType";
                    }
                }
            }
        }

        /// <summary>
        /// Defines a single End field, gridItems, and no Begin or Step constants.
        /// </summary>
        public class Query
        {
            public const string Name = "Query";
            public class EventTypes
            {
                public class End
                {
                    public class Fields
                    {
                        public const string GridItems = "gridItems";
                    }
                }
            }
        }
        /// <summary>
        /// Here Step sits under EventTypes, and its Actions level holds a nested action class
        /// rather than plain action-name strings.
        /// </summary>
        public class Generic
        {
            public const string Name = "Generic";
            public class EventTypes
            {
                public class Step
                {
                    public class Actions
                    {

                        public class GenericAction
                        {
                            public class Fields
                            {
                                /// <summary>
                                /// Has the same value as the SubEvent field of OpenStudy's
                                /// ImageDisplayed action, but the two are separate constants, so
                                /// editing one leaves the other unchanged.
                                /// </summary>
                                public const string SubEvent = "event";
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Carries only a Name, with no event-type, action or field constants.
        /// </summary>
        public class AppStart
        {
            public const string Name = "AppStart";
        }
        public class Initialize
        {
            public const string Name = "Initialize";
            public class EventTypes
            {
                public class End
                {
                    public class Fields
                    {
                        
                        /// <summary>
                        /// The only End field defined for Initialize.
                        /// </summary>
                        public const string NumberOfWorklist = "numberOfWorklist";
                    }
                }

            }
        }
        /// <summary>
        /// Unlike Generic, OpenStudy and TextArea, Step is nested directly under Login with no
        /// EventTypes level, so the path is Transactions.Login.Step.Actions.LoginUsingCredentials.
        /// </summary>
        public class Login
        {
            public const string Name = "Login";
            public class Step
            {
                public class Actions
                {
                    public const string LoginUsingCredentials = "LoginUsingCredentials";
                }
            }
            
           
        }
        /// <summary>
        /// Like Login, Step sits directly under the transaction, with no EventTypes level.
        /// </summary>
        public class Cycle
        {
            public const string Name = "Cycle";
            public class Step
            {
                public class Actions
                {
                    /// <summary>
                    /// The constant names do not match their values, two of which are dotted
                    /// strings; code that compares these compares the values, so renaming a
                    /// constant changes nothing at run time while editing a value does.
                    /// </summary>
                    public const string Studies = "displayController.CycleItems";
                    public const string Reports = "OpenTextItems";
                    public const string TeachingFiles = "teachingFileController.SelectTeachingNode";
                }
            }
        }

        public class OpenStudy
        {
            public const string Name = "OpenStudy";
            public class EventTypes
            {
                public class Step
                {
                    public class Actions
                    {
                        /// <summary>
                        /// Name holds the action string and Fields the keys recorded with it; the
                        /// keys mix snake_case, camelCase and the all-lowercase aeref, so each must
                        /// be copied exactly.
                        /// </summary>
                        public class ImageDisplayed
                        {
                            public const string Name = "ImageDisplayed";
                            public class Fields
                            {
                                public const string ImageSize = "image_size";
                                public const string StudySize = "study_size";
                                public const string Modality = "modality";
                                public const string SubEvent = "event";
                                public const string Status = "status";
                                public const string Image = "image";
                                public const string Series = "series";
                                public const string StudyRef = "study_ref";
                                public const string StudyUid = "study_uid";
                                public const string StudyDate = "study_date";
                                public const string Compression = "compression";
                                public const string ImageType = "image_type";
                                public const string Protocol = "protocol";
                                /// <summary>
                                /// Written in camelCase, like remoteAeTitle and remoteAeRef below,
                                /// while the keys above it are snake_case or single words.
                                /// </summary>
                                public const string LocationStatus = "locationStatus";
                                public const string Availability = "availability";
                                public const string RemoteAeTitle = "remoteAeTitle";
                                public const string RemoteAeRef = "remoteAeRef";
                                /// <summary>
                                /// All lowercase, unlike remoteAeRef above, so the two keys differ
                                /// by more than their prefix.
                                /// </summary>
                                public const string AeRef = "aeref";
                            }
                        }
                        /// <summary>
                        /// The literal text "(null)" is an ordinary string, not a null reference,
                        /// so comparing against it matches only that exact text.
                        /// </summary>
                        public class KActionTypeNull
                        {
                            public const string Name = "(null)";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Its action classes pair a Name with upper-case Begin and End values; ReportInfo and
        /// PriorsInfo add a Step value between them.
        /// </summary>
        public class TextArea
        {
            public const string Name = "TextArea";
            /// <summary>
            /// Sits beside EventTypes rather than under an End or Step event, unlike the Fields
            /// classes of the other transactions; modality and study_uid repeat values from
            /// OpenStudy's ImageDisplayed fields.
            /// </summary>
            public class InfoFields
            {
                public const string Modality = "modality";
                public const string NumberOfImagesInStudy = "numberOfImagesInStudy";
                public const string StudyUid = "study_uid";
                public const string PatientID = "patientID";
                public const string NumberOfPriors = "numberOfPriors";
                public const string NumberOfKeyObjects = "numberOfKeyObjects";
                public const string NumberOfComments = "numberOfComments";
            }

            public class EventTypes
            {
                /// <summary>
                /// Begin holds only the initialization action and the "(null)" action; all the
                /// other TextArea actions live under Step.
                /// </summary>
                public class Begin
                {
                    public class Actions
                    {
                        public class TextAreaInitialization
                        {
                            public const string Name = "TextAreaInitialization";
                            /// <summary>
                            /// Inside TextAreaInitialization the simple name Begin means this
                            /// nested class and hides the enclosing EventTypes.Begin, so code there
                            /// must qualify the outer one; End below does the same.
                            /// </summary>
                            public class Begin
                            {
                                public const string Name = "TEXT_AREA_INIT";
                            }
                            public class End
                            {
                                public const string Name = "TEXT_AREA_END";
                            }
                        }
                        /// <summary>
                        /// Same "(null)" text as OpenStudy's KActionTypeNull, kept as a separate
                        /// constant.
                        /// </summary>
                        public class KActionTypeNull
                        {
                            public const string Name = "(null)";
                        }
                    }
                }

                public class Step
                {
                    public class Actions
                    {
                        /// <summary>
                        /// Each value here follows the pattern ORDER_INFO plus the part name, but
                        /// the string is spelled out rather than built from Name.
                        /// </summary>
                        public class OrderInfo
                        {
                            public const string Name = "OrderInfo";

                            public class Begin
                            {
                                public const string Name = "ORDER_INFO_BEGIN";
                            }
                            
                            public class End
                            {
                                public const string Name = "ORDER_INFO_END";
                            }
                        }
                        public class PatientInfo
                        {
                            public const string Name = "PatientInfo";
                            public class Begin
                            {
                                public const string Name = "PATIENT_INFO_BEGIN";
                            }

                            public class End
                            {
                                public const string Name = "PATIENT_INFO_END";
                            }
                        }
                        
                        public class ReportInfo
                        {
                            public const string Name = "ReportInfo";
                            public class Begin
                            {
                                public const string Name = "REPORT_INFO_BEGIN";
                            }

                            /// <summary>
                            /// ReportInfo and PriorsInfo are the only actions with a Step value
                            /// between Begin and End.
                            /// </summary>
                            public class Step
                            {
                                public const string Name = "REPORT_INFO_STEP";
                            }

                            public class End
                            {
                                public const string Name = "REPORT_INFO_END";
                            }
                        }

                        /// <summary>
                        /// Its values use the PRIORS_DISPLAY prefix rather than one matching the
                        /// PriorsInfo name, so they can't be derived from Name.
                        /// </summary>
                        public class PriorsInfo
                        {
                            public const string Name = "PriorsInfo";
                            public class Begin
                            {
                                public const string Name = "PRIORS_DISPLAY_BEGIN";
                            }

                            public class Step
                            {
                                public const string Name = "PRIORS_DISPLAY_STEP";
                            }

                            public class End
                            {
                                public const string Name = "PRIORS_DISPLAY_END";
                            }
                        }

                        public class StudyInfo
                        {
                            public const string Name = "StudyInfo";
                            public class Begin
                            {
                                public const string Name = "STUDY_INFO_BEGIN";
                            }

                            public class End
                            {
                                public const string Name = "STUDY_INFO_END";
                            }
                        }

                        /// <summary>
                        /// This and the two actions after it carry only a Name, already in
                        /// upper-case form, with no Begin or End pair.
                        /// </summary>
                        public class StartOnlineDictation
                        {
                            public const string Name = "START_ONLINE_DICTATION";
                        }

                        public class ValidateReport
                        {
                            public const string Name = "VALIDATE_REPORT";
                        }

                        public class SaveReport
                        {
                            public const string Name = "SAVE_REPORT";
                        }
                        
                    }
                }

            }
        }
    }
}
