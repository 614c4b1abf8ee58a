/*
 * Checks emergency access to a study that a plain search leaves out. A search by patient id P006
 * finds nothing but shows the emergency button. Clicking the button opens a reason dialog, which a
 * Windows Forms timer fills in and confirms. The test then expects study 7 alone in the list, and
 * a single EmergencyAccess entry in the server's audit.xml carrying the study, the reason and the
 * user.
 */
using System;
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
                // A Windows Forms timer ticks on the UI thread whenever messages are pumped, so
                // its handler can run while the click below is still showing the dialog.
                var timer = new Timer { Interval = 50 };
                try
                {
                    var finder = (AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new QueryItemData { attributeClass = "patient", attributeName = "patient_id", valueText = "P006" }));
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    // Nothing is found by the plain search, so a study found later can only have
                    // come through emergency access.
                    Assert.Empty(finder.GetCurrentDataItems());
                    Assert.True(finder.XpanderWorklist.GetEmergencyButtonVisibility());
                    var emergency = (Button)typeof(XPanderWorklist).GetField("emergencyButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(finder.XpanderWorklist);

                    // The emergency button's reason dialog, answered once it shows (each tick tries again until it is
                    // gone) and closed unanswered after 10 s, so that no modal dialog is ever left open.
                    DateTime until = DateTime.Now.AddSeconds(10);
                    timer.Tick += delegate
                    {
                        // ToList copies the forms first, since closing one changes
                        // Application.OpenForms while it would still be enumerated.
                        foreach (EmergencyAccessForm form in Application.OpenForms.OfType<EmergencyAccessForm>().Where(f => f.Visible).ToList())
                        {
                            if (DateTime.Now > until)
                            {
                                form.Close();
                                continue;
                            }
                            form.Controls.Find("reasonTextBox", true).Single().Text = "Patient in the emergency room";
                            ((Button)form.Controls.Find("okButton", true).Single()).PerformClick();
                        }
                    };
                    timer.Start();
                    // RunQuery pumps messages until the list reports its query complete, and
                    // throws TimeoutException after 20 s.
                    GrantedLogin.RunQuery(finder, emergency.PerformClick);

                    // The refs are joined into one string: "7" means exactly one study with ref 7,
                    // while two studies would read, for example, "7 9".
                    Assert.Equal("7", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef)));
                    // Single fails unless the server recorded exactly one emergency access.
                    var audit = XDocument.Load(Path.Combine(login.DataFolder, "audit.xml")).Root.Elements("EmergencyAccess").Single();
                    Assert.Equal(new[] { "7", "Patient in the emergency room", "radiologist" }, new[] { (string)audit.Attribute("StudyRef"), (string)audit.Attribute("Reason"), (string)audit.Attribute("User") });
                }
                finally
                {
                    // Disposed in finally so that no tick runs after the test, even when an
                    // assertion fails.
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
