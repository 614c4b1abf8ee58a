using System.Linq;
using Client.Tests.ListArea;
using ZenlaDex.Pacs.Application;
using ZenlaDex.TextArea;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// What the text area shows of a study from the shipped data of the stand-in server.
    /// </summary>
    [Collection("Login session")]
    public class TextAreaStudyTests
    {
        /// <summary>
        /// The Administrator's enterprise search (its role's locations: the system and the second archive): for DOE,JOHN,
        /// whose MR BRAIN (B2002) the second archive holds, the study list's automatic enterprise search (the role's
        /// preference) lists it with the system's studies.
        /// </summary>
        [Fact]
        public void TheStudyListsEnterpriseSearchFindsThePatientsStudiesAtTheRolesEnterpriseLocations()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    login.LogIn("admin", "admin");
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller, 0, 3);

                    var list = ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView.StudyListView;
                    Assert.Equal(new[] { "A1001", "A1002", "B2002" }, list.GetAllItems().Select(i => i.StudyInfo.Order.AccessionNumber).OrderBy(a => a));
                    Assert.False(list.Controls.Find("picSearchCompletedErrors", true).Single().Visible);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// CT CHEST (A1005) has a procedure protocol in the RIS: the LR_STUDY panel shows its protocol tab, with its
        /// definition and its status in the RIS's words.
        /// </summary>
        [Fact]
        public void AStudyWithAProcedureProtocolShowsItsProtocolTabWithTheRisTextOfItsStatus()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller, 1, 1);
                    var tabs = TextAreaTests.All(TextAreaTests.All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyView>().Single())
                        .OfType<Crownwood.Magic.Controls.TabControl>().Single();
                    Assert.True(DisplayTests.PumpUntil(() => tabs.TabPages.Cast<Crownwood.Magic.Controls.TabPage>().Any(p => p.Controls.OfType<ProtocolTabControl>().Any())));
                    var protocol = tabs.TabPages.Cast<Crownwood.Magic.Controls.TabPage>().SelectMany(p => p.Controls.OfType<ProtocolTabControl>()).Single();
                    Assert.Contains(protocol.Controls.Cast<System.Windows.Forms.Control>(), c => c.Text == "CTCHC CT chest with contrast");
                    Assert.Contains(protocol.Controls.Cast<System.Windows.Forms.Control>(), c => c.Text == "Performed as protocolled");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
