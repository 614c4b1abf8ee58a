/*
 * Tests the at-a-glance drawer in the list area. It must open flagged when there are new messages
 * and list the user's rounds due today, and stay closed when the list area is rebuilt the same
 * day. It must still draw its round captions after being closed and reopened, and a round item
 * must accept a caption again after it was cleared to null. AllOf flattens a control tree so
 * nested controls can be searched by type.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.AtAGlance;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class AtAGlanceTests
    {
        [Fact]
        public void TheListAreaOpensTheDrawerOnNewMessagesWithTodaysRounds()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // The messages of the user's preferences, new to the user: the drawer opens flagged.
                    var drawer = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.OfType<AtAGlanceView>().Single();
                    Assert.True(drawer.Expanded);
                    Assert.True(drawer.FlagNewMessages);
                    // The first RichTextBox in the drawer's whole tree holds the message text.
                    Assert.Contains("Scanner 2 is down for service today.", AllOf(drawer).OfType<RichTextBox>().First().Text);
                    // The scheduled work lists of the user's groups due today (every day but a holiday).
                    var today = drawer.Controls.Find("Today's RONDS", true)[0];
                    // Layout is forced before the round items are read.
                    today.PerformLayout();
                    // The round check is skipped on 25 December, the holiday on which the round is
                    // not due.
                    if (DateTime.Today.Month != 12 || DateTime.Today.Day != 25)
                        Assert.Equal(new[] { "CT reading round" }, today.Controls.OfType<RondListItem>().Select(r => r.Caption.Trim()));

                    // Seen messages on the same day: the drawer stays closed when the list area opens again.
                    var listArea = GrantedLogin.ListArea(controller);
                    // ShutDown followed by Initialize rebuilds the list area with a new drawer, so
                    // the drawer is looked up again below instead of reusing the old reference.
                    listArea.ShutDown();
                    listArea.Initialize();
                    Assert.False(((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.OfType<AtAGlanceView>().Single().Expanded);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void TheDrawerClosedAndReopenedPaintsItsRounds()
        {
            using (var login = new GrantedLogin())
            {
                // This test starts with OpenInClientState instead of OpenMainWindow.
                var controller = login.OpenInClientState();
                try
                {
                    var drawer = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.OfType<AtAGlanceView>().Single();
                    var drawerButton = (Button)drawer.Controls.Find("drawerButton", false).Single();
                    drawerButton.PerformClick();
                    // The second click reopens the drawer that the first click closed, and
                    // DoEvents lets the queued layout and paint messages run before the drawing is
                    // captured.
                    drawerButton.PerformClick();
                    Application.DoEvents();
                    // A round's caption is drawn through the DC of its Graphics (gdi32 and user32's DrawTextW): its text shows.
                    var caption = AllOf(drawer).OfType<RondListItem>().First(r => r.Visible && r.Width > 0).Controls[0];
                    using (var picture = new System.Drawing.Bitmap(caption.Width, caption.Height))
                    {
                        caption.DrawToBitmap(picture, new System.Drawing.Rectangle(0, 0, caption.Width, caption.Height));
                        // Every pixel is scanned: index i maps to column i % width and row i /
                        // width, so on a 100 by 20 caption, i = 250 is pixel (50, 2). Any pixel
                        // with brightness below 0.3 counts as drawn text.
                        Assert.Contains(Enumerable.Range(0, picture.Width * picture.Height).Select(i => picture.GetPixel(i % picture.Width, i / picture.Width)),
                            c => c.GetBrightness() < 0.3);
                    }
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARoundWhoseCaptionWasClearedTakesItsNextName()
        {
            using (var item = new RondListItem())
            {
                // The caption is cleared to null first, so the second assignment checks that a
                // name is taken after a null one.
                item.Caption = null;
                item.Caption = "CT reading round";
                Assert.Equal("CT reading round", item.Caption);
            }
        }

        private static Control[] AllOf(Control control)
        {
            // Each child is followed by all of its own descendants, so the result lists the whole
            // tree depth first but leaves out the control passed in.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllOf(c))).ToArray();
        }
    }
}
