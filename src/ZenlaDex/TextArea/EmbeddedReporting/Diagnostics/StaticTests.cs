using System;
using System.Xml;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ReportingComponentInterfaces;
using System.IO;
using System.Collections;
using System.Diagnostics;

namespace ZenlaDex.TextArea.EmbeddedReporting.Diagnostics
{
    using Interactive;

    public class WordConfigurationTest : AbstractTest
    {
        public WordConfigurationTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_TEST_TEXTAREA_PREFERENCES");
        }

        /// <summary>
        /// Passes only when the reporting preferences hold a WordIntegration element whose text
        /// parses as true. A missing preference node or a missing element counts as off and fails
        /// without throwing.
        /// </summary>
        public override TestResult Test()
        {
            TestResult result = new TestResult();

            try
            {
                XmlNode node = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
                bool wordIntegration = false;
                if (node != null && node["WordIntegration"] != null)
                {
                    // Convert.ToBoolean accepts only "True" or "False" in any letter case. Any
                    // other text, including an empty element, throws FormatException, which the
                    // catch below turns into the exception remark.
                    wordIntegration = Convert.ToBoolean(node["WordIntegration"].InnerText);
                }
                if (wordIntegration)
                {
                    result.remark = LR.GetString("LR_TEST_PASSED_WORD_CONFIGURATION");
                    result.status = TestResultStatus.Passed;
                }
                else
                {
                    result.remark = LR.GetString("LR_WORD_CONFIG_OFF");
                    result.status = TestResultStatus.Failed;
                }
            }
            catch (Exception e)
            {
                result.remark = LR.GetString("LR_TEST_EXCEPTION_WORD_CONFIGURATION");
                result.status = TestResultStatus.Failed;
                result.detailedRemark = e.Message;
            }

            return result;
        }
    }

    public class SpeechConfigurationTest : AbstractTest
    {
        public SpeechConfigurationTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_TEST_TEXTAREA_PREFERENCES");
        }

        /// <summary>
        /// returns true if the Speech Interactive SmartControl has been enabled in the user preferences, needed for dictation.
        /// </summary>
        public override TestResult Test()
        {
            TestResult result = new TestResult();

            try
            {
                XmlNode node = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
                bool speechInteractive = false;
                if (node != null && node["SpeechInterActive"] != null)
                {
                    // Text that is not a boolean throws here and is reported through the exception
                    // remark, with the parse message in detailedRemark.
                    speechInteractive = Convert.ToBoolean(node["SpeechInterActive"].InnerText);
                }
                
                if (speechInteractive)
                {
                    result.remark = LR.GetString("LR_TEST_PASSED_SPEECH_CONFIGURATION");
                    result.status = TestResultStatus.Passed;
                }
                else
                {
                    result.remark = LR.GetString("LR_SPEECH_CONFIG_OFF");
                    result.status = TestResultStatus.Failed;
                }
            }
            catch (Exception e)
            {
                result.remark = LR.GetString("LR_TEST_EXCEPTION_SPEECH_CONFIGURATION");
                result.status = TestResultStatus.Failed;
                result.detailedRemark = e.Message;
            }
            return result;
        }
    }

    /// <summary>
    /// Test if the TextArea Functionality can find the user in the user info of the server.
    /// The authorinformation is NOT retrieved from the server, it is assumed that the same user who pacs is currently using, is active at the report area.
    /// </summary>
    public class UserIsPhysicianText : AbstractTest
    {
        public UserIsPhysicianText(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_TEST_SERVICE_USER_SETUP");
        }

        /// <summary>
        /// returns true if the researcher is physician
        /// </summary>
        public override TestResult Test()
        {
            // test if user is authentified because 
            // TaskData.Instance.GetUserAsAuthor simply asks all users with auth = true...
            TestResult result = new TestResult();

            try
            {
                ZenlaDex.Clinical.Data.PersonInfoType authorInfo;
                bool noAccessToServer;
                string[] serverInput;
                int[] serverOutputIndices;
                // The noAccessToServer, serverInput and serverOutputIndices outputs are ignored.
                // Only the return value and authorInfo decide the result.
                if (TaskData.Instance.GetUserAsAuthor(out authorInfo, out noAccessToServer, out serverInput, out serverOutputIndices))
                {
                    if (authorInfo != null)
                    {
                        result.status = TestResultStatus.Passed;
                        result.remark = LR.GetString("LR_TEST_PASSED_USER_IS_PHYSICIAN");
                    }
                    else
                    {
                        result.status = TestResultStatus.Failed;
                        result.remark = LR.GetString("LR_TEST_FAILED_USER_IS_PHYSICIAN");
                    }
                }
                else
                {
                    result.remark = LR.GetString("LR_TEST_FAILED_USER_IS_PHYSICIAN");
                    result.status = TestResultStatus.Failed;
                }
            }
            catch (Exception)
            {
                result.status = TestResultStatus.Failed;
                result.remark = result.remark = LR.GetString("LR_TEST_EXCEPTION_USER_IS_PHYSICIAN");
            }
            return result;
        }
    }

    /// <summary>
    /// tests if word is installed on the local computer
    /// </summary>
    public class WordInstalledTest : AbstractTest
    {
        public WordInstalledTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_TEST_NAME_WORD_INSTALLED_CONFIGURATION");
        }

        /// <summary>
        /// Checks if MS Word is installed on the local computer
        /// </summary>
        public override TestResult Test()
        {
            TestResult result = new TestResult();

            try
            {
                if (ZenlaDex.TextArea.EmbeddedReporting.Word.ReportingComponentResolver.ImpaxSpecific.IsWordInstalled)
                {
                    result.status = TestResultStatus.Passed;
                    result.remark = LR.GetString("LR_TEST_PASSED_WORD_IS_INSTALLED");
                }
                else
                {
                    result.status = TestResultStatus.Failed;
                    result.remark = LR.GetString("LR_WORD_NOT_INSTALLED");
                }
            }

            catch (Exception e)
            {
                result.status = TestResultStatus.Failed;
                result.remark = LR.GetString("LR_TEST_EXCEPTION_WORD_INSTALLED_CONFIGURATION");
                result.detailedRemark = e.Message;
            }
            return result;
        }          

    }

    /// <summary>
    /// tests the configuration of ATextGen
    /// </summary>
    public class ATextGenInstalledTest : AbstractTest
    {
        public ATextGenInstalledTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_TEST_NAME_ATEXTGEN_CONFIGURATION");
        }

        /// <summary>
        /// tests if the value in app.config for AutotextPackageVersion (EC 103222) is used
        ///  if so, it is checked if this is the correct default version
        /// else ATextGen has to reside in the same folder as the viewer or be on the path
        /// </summary>
        public override TestResult Test()
        {
            TestResult result = new TestResult();

            try
            {
                // The early return keeps the null RisParameters case out of the generic catch, so
                // the remark names the actual cause.
                if (TaskData.Instance.RisParameters == null)
                {
                    result.status = TestResultStatus.Failed;
                    result.remark = LR.GetString("LR_TEST_EXCEPTION_ATEXTGEN_CONFIGURATION");
                    result.detailedRemark = "TaskData.Instance.RisParameters is null";
                    return result;
                }

                if (!TaskData.Instance.RisParameters.UseAutotextPackage)
                {
                    // If enabled ATextGen must be in the path.
                    if (TestUtilities.FileInPath("ATextGen.exe"))
                    {
                        result.status = TestResultStatus.Passed;
                        result.remark = LR.GetString("LR_TEST_PASSED_ATEXTGEN_CONFIGURATION");
                    }
                    else
                    {
                        result.status = TestResultStatus.Failed;
                        result.remark = LR.GetString("LR_TEST_FAILED_ATEXTGEN_CONFIGURATION");
                    }
                }
                else
                {
                    result.status = TestResultStatus.Passed;
                    result.remark = LR.GetString("LR_TEST_PASSED_ATEXTGEN_CONFIGURATION") + " (" + TaskData.Instance.GetATextgenPkgVersion() + ")";
                }
            }

            catch (Exception e)
            {
                result.status = TestResultStatus.Failed;
                result.remark = LR.GetString("LR_TEST_EXCEPTION_ATEXTGEN_CONFIGURATION");
                result.detailedRemark = e.Message;
            }

            return result;
        }
    }

    /// <summary>
    /// tests if smapiimpax is installed on the client HW.
    /// </summary>
    public class SmapiInstalledTest : AbstractTest
    {
        public SmapiInstalledTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_TEST_NAME_SMAPI_CONFIGURATION");
        }

        /// <summary>
        /// Checks if SMAPI is installed on the local computer
        /// </summary>
        public override TestResult Test()
        {
            TestResult result = new TestResult();

            try
            {
                // If enabled SMAPI must be in the path.
                if (TestUtilities.FileInPath("smapi.dll"))
                {
                    result.status = TestResultStatus.Passed;
                    result.remark = LR.GetString("LR_TEST_PASSED_SMAPI_CONFIGURATION");
                }
                else
                {
                    result.status = TestResultStatus.Failed;
                    result.remark = LR.GetString("LR_TEST_FAILED_SMAPI_CONFIGURATION");
                }
            }

            catch (Exception e)
            {
                result.status = TestResultStatus.Failed;
                result.remark = LR.GetString("LR_TEST_EXCEPTION_SMAPI_CONFIGURATION");
                result.detailedRemark = e.Message;
            }

            return result;
        }
    }

    /// <summary>
    /// Tests if pspe or Eileen is installed on the local computer
    /// </summary>
    public class InteractiveInstalledTest : AbstractTest
    {
        static private readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.PostStudyView");

        public InteractiveInstalledTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            testLabelName = LR.GetString("LR_TEST_NAME_INTERACTIVE_INSTALLED");
        }

        public override TestResult Test()
        {
            TestResult result = new TestResult();

            try
            {
                // CheckIAResult is a process-wide singleton. Once Retrieved is true, later runs
                // replay the stored version and never probe again.
                CheckIAResult IAResult = CheckIAResult.Instance;
                // If enabled pspe or eileen must be installed, the speech interactive object should be initializable
                // check only needs to be performed once after start of ClientTray.Exe
                if (!IAResult.Retrieved)
                {
                    string speechVersion;
                    // Each case copies the detected version into the singleton. Only the two
                    // passing cases also store the speech version string.
                    switch (CheckInteractive.VersionSpeechInstalled(out speechVersion))
                    {
                        // A value not covered by any case leaves status and remark at the defaults
                        // of a new TestResult.
                        case InteractiveVersion.IaException:
                            log.Error("InteractiveInstalledTest.Test(): Exception occured while trying to detect Philips Speech Interactive, dictating will be disabled");
                            result.status = TestResultStatus.Failed;
                            result.remark = LR.GetString("LR_NO_INTERACTIVE");
                            IAResult.VersionInteractive = InteractiveVersion.IaException;
                            break;

                        case InteractiveVersion.IaNone:
                            log.Error("InteractiveInstalledTest.Test(): No Philips Speech Interactive detected, dictating will be disabled");
                            result.status = TestResultStatus.Failed;
                            result.remark = LR.GetString("LR_NO_INTERACTIVE");
                            IAResult.VersionInteractive = InteractiveVersion.IaNone;
                            break;

                        case InteractiveVersion.IaNotDetermined:
                            result.status = TestResultStatus.Failed;
                            result.remark = LR.GetString("LR_NO_INTERACTIVE");
                            IAResult.VersionInteractive = InteractiveVersion.IaNotDetermined;
                            break;

                        case InteractiveVersion.IaSpeech61:
                            result.status = TestResultStatus.Passed;
                            result.remark = LR.GetString("LR_TEST_PASSED_INTERACTIVE_INSTALLED");
                            IAResult.VersionInteractive = InteractiveVersion.IaSpeech61;
                            IAResult.VersionSpeech = speechVersion;
                            break;

                        case InteractiveVersion.IaSpeech7:
                            result.status = TestResultStatus.Passed;
                            result.remark = LR.GetString("LR_TEST_PASSED_INTERACTIVE_INSTALLED");
                            IAResult.VersionInteractive = InteractiveVersion.IaSpeech7;
                            IAResult.VersionSpeech = speechVersion;
                            break;

                    }
                }
                else
                {
                    // This mirrors the detection switch without writing to the singleton. Both
                    // switches must be changed together so a first run and a repeat report the
                    // same result.
                    switch (IAResult.VersionInteractive)
                    {
                        case InteractiveVersion.IaException:
                            log.Error("InteractiveInstalledTest.Test(): Exception occured while trying to detect Philips Speech Interactive, dictating will be disabled");
                            result.status = TestResultStatus.Failed;
                            result.remark = LR.GetString("LR_NO_INTERACTIVE");
                            break;

                        case InteractiveVersion.IaNone:
                            log.Error("InteractiveInstalledTest.Test(): No Philips Speech Interactive detected, dictating will be disabled");
                            result.status = TestResultStatus.Failed;
                            result.remark = LR.GetString("LR_NO_INTERACTIVE");
                            break;

                        case InteractiveVersion.IaNotDetermined:
                            result.status = TestResultStatus.Failed;
                            result.remark = LR.GetString("LR_NO_INTERACTIVE");
                            break;

                        case InteractiveVersion.IaSpeech61:
                            result.status = TestResultStatus.Passed;
                            result.remark = LR.GetString("LR_TEST_PASSED_INTERACTIVE_INSTALLED");
                            break;

                        case InteractiveVersion.IaSpeech7:
                            result.status = TestResultStatus.Passed;
                            result.remark = LR.GetString("LR_TEST_PASSED_INTERACTIVE_INSTALLED");
                            break;
                    }
                }
            }

            catch
            {
                log.Error("InteractiveInstalledTest.Test(): Failed to init Philips Speech Interactive, dictating will be disabled");
                result.status = TestResultStatus.Failed;
            }

            return result;
        }
    }

    /// <summary>
    /// Tests the connection to the Oracle Database
    /// </summary>
    public class DataBaseConnectionTest : AbstractTest
    {
        public DataBaseConnectionTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_TEST_NAME_DATABASE_CONNECTION");
        }

        /// <summary>
        /// The test passes only if TNSPING exits with 0 and some line of its standard output starts
        /// with "OK". A missing ReportingDatabase preference fails before any process is started.
        /// </summary>
        public override TestResult Test()
        {
            TestResult result = new TestResult();

            string database = null;
            XmlNode node = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
            if (node != null && node["ReportingDatabase"] != null)
            {
                database = node["ReportingDatabase"].InnerText;
            }

            if (database != null)
            {
                try
                {
                    using (Process process = new Process())
                    {
                    process.StartInfo.FileName = "TNSPING.EXE";
                    // Embedded quotes are stripped and trailing backslashes are trimmed before the
                    // name is wrapped in quotes, so it is passed as one argument. For example,
                    // C:\db\ becomes "C:\db".
                    process.StartInfo.Arguments = "\"" + database.Replace("\"", string.Empty).TrimEnd('\\') + "\"";
                    // UseShellExecute must be false for standard output and standard error to be
                    // redirected.
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.Start();

                    // The loop yields the rest of the time slice on each pass until the process
                    // exits. There is no timeout, so a hanging TNSPING blocks this test.
                    while (!process.HasExited)
                    {
                        System.Threading.Thread.Sleep(TimeSpan.Zero);
                    }
                    if (process.ExitCode == 0)
                    {
                        string result1 = process.StandardOutput.ReadToEnd();
                        string[] lines = result1.Split(new char[] { '\r', '\n' });

                        bool passed = false;
                        // Output is split on both \r and \n, so empty entries appear between
                        // lines. They never start with "OK" and are skipped harmlessly.
                        for (int i = 0; !passed && i < lines.Length; i++)
                        {
                            if (lines[i].StartsWith("OK")) passed = true;
                        }
                        if (passed)
                        {
                            result.status = TestResultStatus.Passed;
                            result.remark = database + " (" + LR.GetString("LR_TEST_PASSED_DATABASE_CONNECTION") + ")";
                        }
                        else
                        {
                            result.status = TestResultStatus.Failed;
                            result.remark = LR.GetString("LR_TEST_FAILED_DATABASE_CONNECTION", database);
                        }
                    }
                    else
                    {
                        result.status = TestResultStatus.Failed;
                        result.remark = LR.GetString("LR_TEST_FAILED_TNSPING_DATABASE_CONNECTION");
                    }
                    }
                }
                catch (Exception e)
                {
                    string s = e.Message;
                    result.status = TestResultStatus.Failed;
                    result.remark = LR.GetString("LR_TEST_EXCEPTION_DATABASE_CONNECTION"); ;
                    result.detailedRemark = "Oracle might not be installed: " + s;
                }
            }
            else
            {
                result.status = TestResultStatus.Failed;
                result.remark = LR.GetString("LR_TEST_EXCEPTION_DATABASE_CONNECTION"); ;
            }

            return result;
        }
    }

    /// <summary>
    /// Tests if the user performs exams in the hospital
    /// </summary>
    public class UserPerformsExamsInHospitalTest : AbstractTest
    {
        public UserPerformsExamsInHospitalTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.testLabelName = LR.GetString("LR_IS_USER_ACTIVE");
        }

        public override TestResult Test()
        {
            TestResult result = new TestResult();

            // Unlike the other tests, nothing here is wrapped in try/catch. An exception from
            // IsUserActiveInHospital propagates to the caller.
            bool userAuthor = TaskData.Instance.IsUserActiveInHospital();
            result.status = userAuthor ? TestResultStatus.Passed : TestResultStatus.Failed;
            result.remark = userAuthor ? LR.GetString("LR_USER_PERFORMS_EXAMS_IN_HOSPITAL") : LR.GetString("LR_USER_DOES_NOT_PERFORM_EXAMS_IN_HOSPITAL"); ;

            return result;
        }
    }

    /// <summary>
    /// Tests if Philips Speech Interactive can be initialized
    /// need a way to repeat this test again to get an update result
    /// </summary>
    public class InteractiveInitializeTest : AbstractTest
    {
        //we need a static TestResult in InteractiveInitializeTest
        //the framework will default-construct InteractiveInitializeTest
        //after the user has opened the work area.
        //Update it with static function SetStaticTestResult!!!
        private static TestResult staticResult;
              
        /// <summary>
        /// The shared result starts as NotRun and is only replaced through SetStaticTestResult.
        /// Constructing more instances never resets a result that was already set.
        /// </summary>
        public InteractiveInitializeTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.repeatable = true;
            this.testLabelName = LR.GetString("LR_INTERACTIVE_INIT");
            if (staticResult == null)
            {
                staticResult = new TestResult();
                staticResult.status = TestResultStatus.NotRun;
            }
        }

        /// <summary>
        /// method to update the static test result.
        /// Called when the user preference is set after a login
        /// (This test is also used as a repeating test, this mechanism only works then..)
        /// </summary>
        /// <param name="result">the new result</param>
        static public void SetStaticTestResult(TestResult result)
        {
            staticResult = result;
        }

        /// <summary>
        /// Returns the shared instance itself, not a copy, so callers that modify it change what
        /// later runs report.
        /// </summary>
        public override TestResult Test()
        {
            return staticResult;
        }
             
    }

    /// <summary>
    /// Tests if the user has speech settings set in his/her user preferences
    /// need a way to repeat this test again to get an update result
    /// </summary>
    public class UserHasSpeechSettingsTest : AbstractTest
    {
        //we need a static TestResult in UserHasSpeechSettingsTest
        //the framework will default-construct UserHasSpeechSettingsTest
        //after the user has opened the work area.
        //Update it with static function SetStaticTestResult!!!
        private static TestResult staticResult;     
    
        /// <summary>
        /// The same static-result pattern as InteractiveInitializeTest. The first constructor call
        /// seeds NotRun.
        /// </summary>
        public UserHasSpeechSettingsTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            this.repeatable = true;
            this.testLabelName = LR.GetString("LR_TEST_NAME_USER_HAS_SPEECH_SETTINGS");
            if (staticResult == null)
            {
                staticResult = new TestResult();
                staticResult.status = TestResultStatus.NotRun;
            }
        }

        /// <summary>
        /// method to update the static test result.
        /// Called when the user preference is set after a login
        /// (This test is also used as a repeating test, this mechanism only works then..)
        /// </summary>
        /// <param name="result">the new result</param>
        static public void SetStaticTestResult(TestResult result)
        {
            staticResult = result;
        }


        public override TestResult Test()
        {
            return staticResult;
        }
    }


    public class TestUtilities
    {
        static private readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.PostStudyView");

        /// <summary>
        /// Checks if a given file can be found in the module directory, the current directory,
        /// the system directory or one of the directories on the path.
        /// </summary>
        /// <param name="FileName">The file to look for.</param>
        /// <returns>True if the file was found, false otherwise.</returns>
        public static bool FileInPath(string FileName)
        {
            // Get all candidates from path.
            ArrayList Paths = new ArrayList();

            Process CurrentProcess = Process.GetCurrentProcess();
            ProcessModule CurrentModule = CurrentProcess.MainModule;

            string ModulePath = Path.GetDirectoryName(CurrentModule.FileName);
            // Remove last path separator if present
            if ((ModulePath.Length > 1) && (ModulePath[ModulePath.Length - 1] == '\\'))
            {
                ModulePath = ModulePath.Remove(ModulePath.Length - 1, 1);
            }

            Paths.Add(ModulePath);

            string CurrentDirectory = Environment.CurrentDirectory;
            // Remove last path separator if present
            if ((CurrentDirectory.Length > 1) && (CurrentDirectory[CurrentDirectory.Length - 1] == '\\'))
            {
                CurrentDirectory = CurrentDirectory.Remove(CurrentDirectory.Length - 1, 1);
            }

            if (Paths.Contains(CurrentDirectory) == false)
            {
                Paths.Add(CurrentDirectory);
            }

            string SystemDirectory = Environment.SystemDirectory;
            // Remove last path separator if present
            if ((SystemDirectory.Length > 1) && (SystemDirectory[SystemDirectory.Length - 1] == '\\'))
            {
                SystemDirectory = SystemDirectory.Remove(SystemDirectory.Length - 1, 1);
            }

            if (Paths.Contains(SystemDirectory) == false)
            {
                Paths.Add(SystemDirectory);
            }

            // GetEnvironmentVariable returns null when Path is unset. Only the empty string is
            // excluded here.
            string EnvironmentPaths = Environment.GetEnvironmentVariable("Path");
            if (EnvironmentPaths != string.Empty)
            {
                // Empty PATH segments, for example from ";;", are kept. They form the candidate
                // "\name", which is resolved against the root of the current drive.
                string[] EnvironmentPath = EnvironmentPaths.Split(';');
                int PathLength = EnvironmentPath.GetLength(0);

                for (int i = 0; i < PathLength; i++)
                {
                    string EnvPath = EnvironmentPath[i];

                    // Remove last path separator if present
                    if ((EnvPath.Length > 1) && (EnvPath[EnvPath.Length - 1] == '\\'))
                    {
                        EnvPath = EnvPath.Remove(EnvPath.Length - 1, 1);
                    }

                    if (Paths.Contains(EnvPath) == false)
                    {
                        Paths.Add(EnvPath);
                    }
                }
            }

            // Check all candidates
            int PathCounter = Paths.Count;

            for (int i = 0; i < PathCounter; i++)
            {
                // Paths are joined with a single backslash. A candidate that already ends in '\'
                // yields a doubled separator, which File.Exists tolerates.
                string File2Check = string.Format(@"{0}\{1}", Paths[i], FileName);

                if (System.IO.File.Exists(File2Check))
                {
                    log.Info(FileName + " found at " + File2Check);
                    return true;
                }
            }

            log.Info(FileName + " not found...");
            return false;
        }        

    } // Av TestUtilities
}
