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
                    IUserListView users = null;
                    DisplayTests.PumpUntil(() => (users = ContactList(controller)) != null);
                    Assert.Equal(new[] { "radiologist" }, users.OnlineUsers.Select(u => u.UserId).ToArray());
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// The users of the main window's contact list once it lists some (null till then; a main window of an earlier
        /// test may have left a contact list of its own).
        /// </summary>
        internal static IUserListView ContactList(ZenlaDex.Pacs.Application.ApplicationController controller)
        {
            ContactListDialog dialog = Application.OpenForms.OfType<ContactListDialog>().FirstOrDefault(d => d.Owner == controller.MainWindow);
            var users = dialog == null ? null : (IUserListView)typeof(ContactListDialog).GetField("userList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
            return users != null && users.OnlineUsers != null && users.OnlineUsers.Count > 0 ? users : null;
        }
    }
}
