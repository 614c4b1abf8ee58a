/*
 * Checks whether the QdSpeech flag in the stored reporting preferences is on and reports the
 * outcome as a TestResult for the base diagnostic test. A true value passes. A false value, a
 * missing preferences node or a missing flag fails. Any exception while reading or parsing the
 * flag also fails and keeps its message.
 */
using System;
using System.Text;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.EmbeddedReporting.Diagnostics
{
    public class TestResult
    {
        public TestResultStatus status;
        public string remark;
        /// <summary>
        /// Set only when the check throws, and then it holds the exception message.
        /// </summary>
        public string detailedRemark;
    }

    public class OldIntegrationTest : AbstractTest
    {
        public OldIntegrationTest(TestResultDelegate testResultCallBack)
            : base(testResultCallBack)
        {
            testLabelName = LR.GetString("LR_TEST_NAME_OLD_INTEGRATION");
        }

        public override TestResult Test()
        {
            TestResult res = new TestResult();

            try
            {
                System.Xml.XmlNode node = Framework.UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
                bool value = false;
                // A missing node or element leaves value false, so the test fails instead of
                // throwing; text that Convert.ToBoolean cannot parse, such as "yes", throws and
                // lands in the catch.
                if (node != null && node["QdSpeech"] != null)
                {
                    value = Convert.ToBoolean(node["QdSpeech"].InnerText);
                }

                if (value)
                {
                    res.remark = LR.GetString("LR_TEST_PASSED_OLD_INTEGRATION");
                    res.status = TestResultStatus.Passed;
                }
                else
                {
                    res.remark = LR.GetString("LR_TEST_FAILED_OLD_INTEGRATION");
                    res.status = TestResultStatus.Failed;
                }
            }
            catch (Exception ex)
            {
                res.remark = LR.GetString("LR_TEST_EXCEPTION_OLD_INTEGRATION");
                res.status = TestResultStatus.Failed;
                res.detailedRemark = ex.Message;
            }

            return res;
        }
    }
}
