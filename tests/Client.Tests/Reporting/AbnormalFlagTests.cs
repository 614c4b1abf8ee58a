using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.Reporting
{
    [Collection("Login session")]
    public class AbnormalFlagTests
    {
        /// <summary>
        /// The radiologist's validated report on MR KNEE (A1003, flagged Critical) given an inline addendum; End of letter:
        /// the finish reporting dialog lists the RIS's abnormal flags (REPORTING.ABNORMAL_FLAG Optional in the shipped
        /// ris.xml) with the report's own chosen, another chosen with validate, OK: the server keeps the flag with the report.
        /// </summary>
        [Fact]
        public void AnAbnormalFlagChosenInTheFinishReportingDialogIsKeptWithTheReport()
        {
            using (var area = new ReportJobTests.ReportingArea(r => r.Elements("Report").Single(k => (string)k.Attribute("Key") == "2").SetAttributeValue("AbnormalFlag", "Critical"), accession: "A1003"))
            {
                string[] listed = null;
                string preselected = null;
                area.Answer = dialog =>
                {
                    if (dialog.Name != "FinishReportingDialogView")
                        return false;
                    var flags = (ComboBox)dialog.Controls.Find("abnormalFlagCombo", true).Single();
                    listed = flags.Items.Cast<object>().Select(flags.GetItemText).ToArray();
                    preselected = flags.Text;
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
                Assert.Equal("Critical", preselected);
                // The dialog names the flag chosen by its text.
                Assert.Equal("Abnormal", (string)area.Reports.Single().Attribute("AbnormalFlag"));
            }
        }

        /// <summary>
        /// MR KNEE's validated report (A1003, read-only: no flag list) shown first; CT HEAD's report (A1001, no flag: the report
        /// panel's flag list, shown again, shows its first entry, Set abnormal flag) edited, Abnormal chosen in the list and saved;
        /// CT CHEST (A1005, report 3, no flag) opened next and signed: the list shows Set abnormal flag for it again and the
        /// server keeps no flag on it.
        /// </summary>
        [Fact]
        public void AFlagChosenForOneReportIsNotShownNorSignedWithTheReportOpenedNext()
        {
            using (var area = new ReportJobTests.ReportingArea(accession: "A1003"))
            {
                var panel = ZenlaDex.TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView;
                area.OpenText("A1001");
                Client.Tests.ImageArea.DisplayTests.PumpUntil(() => area.State is ViewReportState && ZenlaDex.TextArea.TaskData.Instance.ShownReportInfo?.ReportRef == 1);
                Assert.Equal(ZenlaDex.LanguageResources.LR.GetString("Set abnormal flag"), panel.AbnormalFlagCombo.Text);
                area.NewReport();
                Assert.True(panel.AbnormalFlagComboVisible);
                panel.AbnormalFlagCombo.SelectedIndex = panel.AbnormalFlagCombo.FindStringExact("Abnormal");
                area.State.SaveReport(new SaveReportEvent(this, EventArgs.Empty));
                Assert.Equal("Abnormal", (string)XDocument.Load(Path.Combine(area.Login.DataFolder, "reports.xml")).Root.Elements("Report").Single(r => (string)r.Attribute("Key") == "1").Attribute("AbnormalFlag"));

                area.OpenText("A1005");
                Client.Tests.ImageArea.DisplayTests.PumpUntil(() => area.State is ViewReportState && ZenlaDex.TextArea.TaskData.Instance.ShownReportInfo?.ReportRef == 3);
                Assert.Equal("", panel.SelectedAbnormalFlagValue);
                Assert.Equal(ZenlaDex.LanguageResources.LR.GetString("Set abnormal flag"), panel.AbnormalFlagCombo.Text);
                area.State.SignReport(new SignReportEvent(this, EventArgs.Empty));

                XElement chest = XDocument.Load(Path.Combine(area.Login.DataFolder, "reports.xml")).Root.Elements("Report").Single(r => (string)r.Attribute("Key") == "3");
                Assert.Equal("PV", (string)chest.Attribute("Status"));
                Assert.Equal("", (string)chest.Attribute("AbnormalFlag") ?? "");
            }
        }
    }
}
