using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.ImageDisplay.ContextMenu;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class DisplayMenuTests
    {
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// The study shown on screen 0 gets its study toolbar (the default layout: a snapshot button) and, on a right
        /// click in the viewer, the display's context menu (the default context toolbar: a histogram button) with the
        /// image's actions, each row in its place; a click on either reaches the display controller.
        /// </summary>
        [Fact]
        public void TheStudyToolbarAndTheContextMenuOfTheDisplayReachItsController()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                bool histogram = false;
                var closer = DisplayTests.OnDialog<HistogramView>(view => { histogram = true; view.Close(); });
                try
                {
                    var display = DisplayTests.Display(controller);
                    DisplayTests.Open(display, DisplayTests.CtWorkListStudies(controller)[0]);
                    var view = (Control)typeof(DisplayController).GetField("displayView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(display);
                    DisplayToolbarButton snapshot = null;
                    DisplayTests.PumpUntil(() => (snapshot = All(view).OfType<DisplayStudyNavToolbar>().SelectMany(t => t.Controls.OfType<DisplayToolbarButton>()).FirstOrDefault()) != null);
                    Assert.Equal((int)ImageAreaFeature.SnapShot, snapshot.FeatureID);
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(snapshot, new object[] { EventArgs.Empty });
                    DisplayTests.PumpUntil(() => SnapshotManager.GetInstance(0).CurrentSnapshots?.Snapshots?.Count > 0);
                    Assert.Single(SnapshotManager.GetInstance(0).CurrentSnapshots.Snapshots);

                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(DisplayController.ImageViewer, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
                    var menu = Application.OpenForms.OfType<DisplayMenuForm>().Single(f => f.Visible);
                    // What the user may do with the image (its station is not banned): export, key image, transmit.
                    Assert.Equal(new[] { true, true, true }, new[] { menu.ExportStripAvailable, menu.KeyImageStripAvailable, menu.TransmitStripAvailable });
                    // Their rows are drawn and take the mouse: each strip gives its item a place.
                    Assert.All(new[] { "exportStrip", "keyImageStrip", "transmitStrip" }, name => Assert.Equal(ToolStripItemPlacement.Main, ((ToolStrip)menu.Controls[name]).Items[0].Placement));
                    var histogramButton = All(menu).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>())
                        .Single(i => i.GetType().Name == "FeatureButton" && (int)i.GetType().GetProperty("FeatureID").GetValue(i) == (int)ImageAreaFeature.Histogram);
                    typeof(ToolStripItem).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(histogramButton, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                    DisplayTests.PumpUntil(() => histogram);
                    Assert.True(histogram);

                    // The mouse on its key image row focuses the menu; the mouse gone, the menu hides and the keyboard is the
                    // display window's again.
                    typeof(Control).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu.Controls["keyImageStrip"], new object[] { EventArgs.Empty });
                    Assert.True(menu.ContainsFocus);
                    Cursor.Position = new System.Drawing.Point(menu.Right + 50, menu.Bottom + 50);
                    DisplayTests.PumpUntil(() => !menu.Visible);
                    Assert.False(menu.ContainsFocus);
                    Assert.True(DisplayController.DisplayViewControl.FindForm().ContainsFocus);
                }
                finally
                {
                    closer.Dispose();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// The menu shown for a study the user may export, then again for an image of no study (one from a CD): it
        /// offers no export, which was the first study's right.
        /// </summary>
        [Fact]
        public void TheMenuForAnImageOfNoStudyKeepsNoRightOfTheStudyBefore()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    DisplayTests.Open(DisplayTests.Display(controller), DisplayTests.CtWorkListStudies(controller)[0]);
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(DisplayController.ImageViewer, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
                    var menu = Application.OpenForms.OfType<DisplayMenuForm>().Single(f => f.Visible);
                    Assert.True(menu.ExportStripAvailable);

                    menu.Gsid = null;
                    menu.ShowMenu();
                    Assert.False(menu.ExportStripAvailable);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// The dictation menu given a context with no study to dictate tells its listener (the dictation button), so the
        /// button drops the selection of the context before.
        /// </summary>
        [Fact]
        public void TheDictationMenuGivenNoStudyToDictateTellsItsListener()
        {
            using (new GrantedLogin())
            using (var menu = new DisplayToolbarButtonDictationMenu(true))
            {
                int told = 0;
                menu.stateChangedEvent += sender => told++;
                menu.SetContext(new System.Collections.Generic.List<PacsStudy>());
                Assert.Equal(1, told);
            }
        }
    }
}
