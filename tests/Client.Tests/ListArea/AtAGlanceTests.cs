using System.Linq;
using System.Windows.Forms;
using ZenlaDex.AtAGlance;
using ZenlaDex.AtAGlance.Contents;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class AtAGlanceTests
    {
        [Fact]
        public void TheDrawerOpensOnNewMessagesWithTodaysRounds()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var options = new AtAGlanceOptions { DaysToPasswordExpiry = -1, RequestedLicenseType = "" };
                    var contents = new AtAGlanceContentsController(options, controller.EventAggregator);
                    var view = new AtAGlanceView();
                    var glance = new AtAGlanceController(controller.EventAggregator, contents, view) { ComponentContainer = controller.MainWindow };
                    Assert.True(glance.Initialize());

                    // The messages of the user's preferences, new to the user: the drawer opens flagged.
                    Assert.Contains("Scanner 2 is down for service today.", contents.ContentsRtf);
                    Assert.True(view.Expanded);
                    Assert.True(view.FlagNewMessages);
                    // The scheduled work lists of the user's groups due today (every day but a holiday).
                    var today = (Control)controller.MainWindow.Controls.Find("Today's RONDS", true)[0];
                    today.PerformLayout();
                    if (System.DateTime.Today.Month != 12 || System.DateTime.Today.Day != 25)
                        Assert.Equal(new[] { "CT reading round" }, today.Controls.OfType<RondListItem>().Select(r => r.Caption.Trim()));
                    glance.ShutDown();

                    // Seen messages on the same day: the drawer stays closed at the next start.
                    var again = new AtAGlanceView();
                    glance = new AtAGlanceController(controller.EventAggregator, new AtAGlanceContentsController(options, controller.EventAggregator), again) { ComponentContainer = controller.MainWindow };
                    glance.Initialize();
                    Assert.False(again.Expanded);
                    glance.ShutDown();
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
