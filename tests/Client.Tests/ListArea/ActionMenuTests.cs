/*
 * Drives the work list's expander and grid by invoking their private event delegates, not by
 * simulating clicks. ActionMenu calls the action button's handler with an empty ContextMenu, and
 * the handler fills it with the actions for the current selection. The second test raises the
 * grid's button-click event the way a row's view button would. Both tests first select study A1005
 * through StudyOperationsTests.SelectA1005. They then pump messages with DisplayTests.PumpUntil,
 * because the claim on the server and the opening in the display both arrive later, not during the
 * call.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Client.Tests.ImageArea;
using ZenlaDex.DataGrid;
using ZenlaDex.Expander;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// The work list's expander in the list area: its action button's menu for the selection, and the grid's view button.
    /// </summary>
    [Collection("Login session")]
    public class ActionMenuTests
    {
        /// <summary>The menu the expander's action button fills for the work list's selection.</summary>
        internal static ContextMenu ActionMenu(WorkListContentController list)
        {
            var menu = new ContextMenu();
            // The delegate stored in the private actionButtonClick field is invoked with the
            // expander as sender and the menu to fill. If nothing had subscribed, the field would
            // be null and DynamicInvoke would throw a NullReferenceException.
            var click = (System.Delegate)typeof(XPanderWorklist).GetField("actionButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list.XpanderWorklist);
            click.DynamicInvoke(list.XpanderWorklist, menu);
            return menu;
        }

        [Fact]
        public void TheActionButtonsMenuClaimsTheSelectedStudyOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    // SelectA1005 selects the study and returns the CT list through the out
                    // parameter and its view as the result.
                    StudyOperationsTests.SelectA1005(controller, out ctList);
                    // The expander's caption counts the work list's studies.
                    var caption = (Control)typeof(XPanderWorklist).GetField("captionPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctList.XpanderWorklist);
                    // The label is found by its type name, so the test needs no reference to that
                    // type; Single requires exactly one such label in the caption.
                    var label = caption.Controls.Cast<Control>().Single(c => c.GetType().Name == "MultiLabel");
                    // StudyCount is read from the label's State property by reflection; it must be
                    // 2, the number of studies in the CT list.
                    Assert.Equal(2, ((WorklistState)label.GetType().GetProperty("State").GetValue(label)).StudyCount);
                    var menu = ActionMenu(ctList);

                    // Menu texts are compared through LR.GetString, so the check holds in whatever
                    // language resources are loaded. For this selection LR_FIXUP is offered and
                    // LR_MERGE is not.
                    Assert.Contains(LR.GetString("LR_FIXUP"), menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                    Assert.DoesNotContain(LR.GetString("LR_MERGE"), menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                    // Single fails unless exactly one LR_CLAIM item exists. The claim reaches the
                    // server later, so messages are pumped until the reading physician changes,
                    // and the following Equal reports the value if the wait timed out.
                    menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_CLAIM")).PerformClick();
                    DisplayTests.PumpUntil(() => StudyOperationsTests.ReadingPhysician(login) == "Anna Berg");
                    Assert.Equal("Anna Berg", StudyOperationsTests.ReadingPhysician(login));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void AStudysViewButtonInTheWorkListShowsItInTheDisplay()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    var view = StudyOperationsTests.SelectA1005(controller, out ctList);

                    // What the grid raises for a click on the row's view button (its action column).
                    var click = (System.Delegate)typeof(WrappedDataGrid).GetField("workListButtonClicked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid);
                    // The arguments stand for a click on the "View" button of the first selected
                    // item while it is not being viewed.
                    click.DynamicInvoke(view.grid, new WrappedDataGridButtonClickedEventArgs("View", ctList.SelectedWorkListItems[0], WrappedDataGridButtonClickedEventArgs.ViewAction.NotViewing));
                    // ImageViewer stays null until the display has opened, so it is checked before
                    // its current patient is read.
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer != null && DisplayController.ImageViewer.GetCurrentPatient() == "P004");

                    // The second check goes through the display controller's own patient model
                    // rather than the viewer.
                    Assert.Equal("P004", DisplayTests.Display(controller).CurrentPatient.ThisPatient.PatientId.PatientId);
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
