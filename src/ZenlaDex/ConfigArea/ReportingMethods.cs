/*
 * Describes four reporting methods: each nested class returns a fixed Name, a localized
 * Description and HelpText, and three fixed capability flags. One shared instance of each lives in
 * a static array, which the named static properties read by position and GetMethod searches by
 * name. The private constructor means callers never create ReportingMethods itself and only use
 * its static members.
 */
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for ReportingMethods.
    /// </summary>
    internal class ReportingMethods
    {
        /// <summary>
        /// Of the four methods, this is the only one whose CanSetDatabase is true.
        /// </summary>
        public class RISMethod : IReportingMethod
        {
            public RISMethod() { ; }

            public string Name
            {
                get { return "RIS"; }
            }

            public string Description
            {
                get { return LR.GetString("LR_IMPAX_REPORTING"); }
            }

            /// <summary>
            /// HelpText is the localized text with "- " in front of it, and every method builds it
            /// the same way.
            /// </summary>
            public string HelpText
            {
                get { return "- " + LR.GetString("LR_QUATENEX_RIS_DESCRIPTION"); }
            }

            public bool CanStripVAChars
            {
                get { return false; }
            }

            public bool CanSetDatabase
            {
                get { return true; }
            }

            public bool CanSetSingleDictate
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Of the four methods, this is the only one whose CanStripVAChars is true.
        /// </summary>
        public class TalkMethod : IReportingMethod
        {
            public TalkMethod() { ; }

            public string Name
            {
                get { return "Talk"; }
            }

            public string Description
            {
                get { return LR.GetString("LR_TALK"); }
            }

            public string HelpText
            {
                get { return "- " + LR.GetString("LR_TALK_DESCRIPTION"); }
            }

            public bool CanStripVAChars
            {
                get { return true; }
            }

            public bool CanSetDatabase
            {
                get { return false; }
            }

            public bool CanSetSingleDictate
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Of the four methods, this is the only one whose CanSetSingleDictate is true.
        /// </summary>
        public class AnalogMethod : IReportingMethod
        {
            public AnalogMethod() { ; }

            public string Name
            {
                get { return "Analog"; }
            }

            public string Description
            {
                get { return LR.GetString("LR_ANALOG"); }
            }

            public string HelpText
            {
                get { return "- " + LR.GetString("LR_ANALOG_DESCRIPTION"); }
            }

            public bool CanStripVAChars
            {
                get { return false; }
            }

            public bool CanSetDatabase
            {
                get { return false; }
            }

            public bool CanSetSingleDictate
            {
                get { return true; }
            }
        }

        /// <summary>
        /// All three capability flags are false here, so this method turns on none of them.
        /// </summary>
        public class SerialMethod : IReportingMethod
        {
            public SerialMethod() { ; }

            public string Name
            {
                get { return "Serial"; }
            }

            public string Description
            {
                get { return LR.GetString("LR_SERIAL_DICTATION_SYSTEM"); }
            }

            public string HelpText
            {
                get { return "- " + LR.GetString("LR_SERIAL_DESCRIPTION"); }
            }

            public bool CanStripVAChars
            {
                get { return false; }
            }

            public bool CanSetDatabase
            {
                get { return false; }
            }

            public bool CanSetSingleDictate
            {
                get { return false; }
            }
        }

        /// <summary>
        /// The order of this array is part of the contract: Analog, Talk, RIS and Serial read
        /// indexes 0 to 3. Reordering or inserting entries changes what those properties return.
        /// The same instance is returned on every call.
        /// </summary>
        private static IReportingMethod[] validMethods = new IReportingMethod[]
		{
			new AnalogMethod(),
			new TalkMethod(),
			new RISMethod(),
			new SerialMethod(),
		};


        private ReportingMethods()
        {

        }


        public static IReportingMethod Analog
        {
            get { return validMethods[0]; }
        }

        public static IReportingMethod Talk
        {
            get { return validMethods[1]; }
        }

        public static IReportingMethod RIS
        {
            get { return validMethods[2]; }
        }

        public static IReportingMethod Serial
        {
            get { return validMethods[3]; }
        }


        /// <summary>
        /// Walks the array in order and returns the first entry whose Name equals methodName.
        /// String == compares ordinally and is case-sensitive, so "Talk" finds TalkMethod but
        /// "talk" returns null. A name that matches no entry, and a null methodName, also return
        /// null, so callers must check the result.
        /// </summary>
        public static IReportingMethod GetMethod(string methodName)
        {
            for (int i = 0; i < validMethods.Length; i++)
            {
                if (validMethods[i] != null && validMethods[i].Name == methodName)
                    return validMethods[i];
            }

            return null;
        }
    }
}
