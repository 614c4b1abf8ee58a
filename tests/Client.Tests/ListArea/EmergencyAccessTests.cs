using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.Expander;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class EmergencyAccessTests
    {
        [Fact]
        public void AStudyTheServerWithholdsIsFoundByEmergencyAccessWithAReasonWhichTheServerKeeps()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var timer = new Timer { Interval = 100 };
                try
                {
                    var finder = (AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new QueryItemData { attributeClass = "patient", attributeName = "patient_id", valueText = "P006" }));
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    Assert.Empty(finder.GetCurrentDataItems());
                    var emergency = (Button)typeof(XPanderWorklist).GetField("emergencyButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(finder.XpanderWorklist);
                    Assert.True(finder.XpanderWorklist.GetEmergencyButtonVisibility());

                    // The emergency button: the reason asked for, then the search again with emergency access.
                    timer.Tick += delegate
                    {
                        var form = Application.OpenForms.OfType<EmergencyAccessForm>().FirstOrDefault();
                        if (form == null)
                            return;
                        timer.Stop();
                        form.Controls.Find("reasonTextBox", true).Single().Text = "Patient in the emergency room";
                        ((Button)form.Controls.Find("okButton", true).Single()).PerformClick();
                    };
                    timer.Start();
                    GrantedLogin.RunQuery(finder, emergency.PerformClick);

                    Assert.Equal("7", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef)));
                    var audit = XDocument.Load(Path.Combine(login.DataFolder, "audit.xml")).Root.Elements("EmergencyAccess").Single();
                    Assert.Equal(new[] { "7", "Patient in the emergency room" }, new[] { (string)audit.Attribute("StudyRef"), (string)audit.Attribute("Reason") });
                }
                finally
                {
                    timer.Dispose();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
