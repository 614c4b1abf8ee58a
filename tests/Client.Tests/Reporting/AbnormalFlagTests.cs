using System;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.Reporting
{
    [Collection("Login session")]
    public class AbnormalFlagTests
    {
        /// <summary>
        /// The radiologist's validated report on MR KNEE (A1003) given an inline addendum; End of letter: the finish
        /// reporting dialog lists the RIS's abnormal flags (REPORTING.ABNORMAL_FLAG Optional in the shipped ris.xml),
        /// one chosen with validate, OK: the server keeps the flag with the report.
        /// </summary>
        [Fact]
        public void AnAbnormalFlagChosenInTheFinishReportingDialogIsKeptWithTheReport()
        {
            using (var area = new ReportJobTests.ReportingArea(accession: "A1003"))
            {
                string[] listed = null;
                area.Answer = dialog =>
                {
                    if (dialog.Name != "FinishReportingDialogView")
                        return false;
                    var flags = (ComboBox)dialog.Controls.Find("abnormalFlagCombo", true).Single();
                    listed = flags.Items.Cast<object>().Select(flags.GetItemText).ToArray();
                    flags.SelectedIndex = Array.IndexOf(listed, "Abnormal");
                    dialog.Controls.Find("radioButtonValidateReport", true).Cast<RadioButton>().Single(r => r.Visible).PerformClick();
                    dialog.BeginInvoke(new Action(() => ((Button)dialog.Controls.Find("buttonOk", true).Single()).PerformClick()));
                    return true;
                };
                area.NewReport();
                Assert.IsAssignableFrom<AbstractNewInlineAddendumState>(area.State);
                area.Type("Small effusion. ");
                area.State.EndOfLetter(new EndOfLetterEvent(this, EventArgs.Empty));

                Assert.Equal(new[] { "Normal", "Abnormal", "Critical" }, listed.Skip(1));
                // The dialog names the flag chosen by its text.
                Assert.Equal("Abnormal", (string)area.Reports.Single().Attribute("AbnormalFlag"));
            }
        }
    }
}
