using System.Linq;
using System.Windows.Forms;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using ZenlaDex.Framework;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using Xunit;

namespace Client.Tests.Messaging
{
    /// <summary>
    /// The running client's messaging health check and contact list (behind the licence check, with the instant
    /// messaging right the stand-in's data gives).
    /// </summary>
    [Collection("Login session")]
    public class HeartbeatTests
    {
        [Fact]
        public void TheHeartbeatComesBackAndTheContactListShowsTheConnectedUsers()
        {
            using (var login = new GrantedLogin())
            {
                login.StartMessaging();
                ApplicationConfiguration.Current.ConnectedToMessaging = false;
                var controller = login.OpenMainWindow();
                try
                {
                    DisplayTests.PumpUntil(() => ApplicationConfiguration.Current.ConnectedToMessaging);
                    Assert.True(ApplicationConfiguration.Current.ConnectedToMessaging);

                    // The contact button of the display's study navigation toolbar, a study shown.
                    var display = DisplayTests.Display(controller);
                    DisplayTests.Open(display, DisplayTests.CtWorkListStudies(controller)[0]);
                    var toolbar = DisplayController.DisplayViewControl.Controls.OfType<DisplayStudyNavToolbar>().Single();
                    var contact = toolbar.Controls.OfType<DisplayToolbarButton>().Single(b => b.FeatureID == (int)ImageAreaFeature.SendEmail);
                    Assert.True(contact.Visible);
                    typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(contact, new object[] { System.EventArgs.Empty });
                    ContactListDialog dialog = null;
                    DisplayTests.PumpUntil(() => (dialog = Application.OpenForms.OfType<ContactListDialog>().FirstOrDefault()) != null && Users(dialog).OnlineUsers.Count > 0);
                    Assert.Equal(new[] { "radiologist" }, Users(dialog).OnlineUsers.Select(u => u.UserId).ToArray());
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        private static IUserListView Users(ContactListDialog dialog)
        {
            return (IUserListView)typeof(ContactListDialog).GetField("userList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
        }
    }
}
