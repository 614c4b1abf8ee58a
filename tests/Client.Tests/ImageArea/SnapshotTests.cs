/*
 * Checks snapshots of the display's layout against the running server: taking them from the
 * display or its study navigation toolbar, finding them stored for the study, renaming and
 * commenting one through its pop-up menu, loading one chosen from the snapshots button's menu, and
 * building one from layout XML. Saves reach the server asynchronously, so OnServer polls the study
 * operations service until a condition on the stored list holds. MenuClick and Click raise a
 * control's protected OnClick through reflection instead of simulating mouse input. Client-side
 * snapshot state is read from SnapshotManager instance 0, which both the display and the snapshot
 * menus use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.ImageDisplay.Menu;
using ZenlaDex.Pacs.Web.Services.Proxy;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class SnapshotTests
    {
        /// <summary>
        /// Fetches the study's snapshots and refetches until the predicate holds or 10 seconds
        /// pass. Either way it returns the last list, so the caller's assertion shows what the
        /// server actually had.
        /// </summary>
        private static StudySnapshotInfo[] OnServer(GlobalStudyId gsid, Func<StudySnapshotInfo[], bool> until)
        {
            // The service uses the default login session and the configured StudyOpsService
            // address.
            var service = new StudyOpsWebService(LoginSessionManager.GetDefaultSession()) { Url = ApplicationConfiguration.Current.GetUri("StudyOpsService").ToString() };
            StudySnapshotInfo[] snapshots = service.LoadSnapshots(gsid);
            // The predicate is checked before the deadline, so a list that already matches returns
            // after one fetch. Between fetches, messages are pumped with a condition that never
            // holds, so each pause runs to its limit of 50.
            for (DateTime end = DateTime.Now.AddSeconds(10); !until(snapshots) && DateTime.Now < end; snapshots = service.LoadSnapshots(gsid))
                DisplayTests.PumpUntil(() => false, 50);
            return snapshots;
        }

        /// <summary>Clicks the item of the snapshot's pop-up menu (0 rename, 2 comments).</summary>
        private static void MenuClick(int item)
        {
            // The pop-up container form holds the menu as its first control; Single fails if
            // ShowPopupMenu opened none or an earlier one is still open.
            var menu = (DisplayMenuItem)Application.OpenForms.OfType<PopupMenuContainer>().Single().Controls[0];
            // OnClick is protected on Control, so reflection is used to raise the item's Click
            // directly for the entry at the given index.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(menu.MenuItems.Cast<DisplayMenuItem>().ElementAt(item), new object[] { EventArgs.Empty });
        }

        /// <summary>The snapshot button clicked while the screen shows no study does nothing.</summary>
        [Fact]
        public void TheSnapshotButtonWithNoStudyOnTheScreenDoesNothing()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var display = DisplayTests.Display(controller);
                    // Initialize alone puts no study on screen, and the null study on screen 0
                    // confirms this before the click.
                    Assert.True(display.Initialize());
                    Assert.Null(display.SelectedStudyOnScreen[0]);

                    DisplayTests.FeatureClick(display, ImageAreaFeature.SnapShot);
                    StudySnapshotList snapshots = SnapshotManager.GetInstance(0).CurrentSnapshots;
                    // A null list, a null collection or an empty collection all count as no
                    // snapshot having been taken.
                    Assert.True(snapshots == null || snapshots.Snapshots == null || snapshots.Snapshots.Count == 0);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void ASnapshotTakenInTheDisplayIsKeptOnTheServerThenRenamedAndCommentedFromItsMenu()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var display = DisplayTests.Display(controller);
                    DisplayTests.Open(display, DisplayTests.CtWorkListStudies(controller)[0]);
                    // The viewer reports the study it shows on screen 0 (its toolbar change).
                    DisplayTests.PumpUntil(() => display.SelectedStudyOnScreen[0] != null);
                    PacsStudy study = display.SelectedStudyOnScreen[0];

                    DisplayTests.FeatureClick(display, ImageAreaFeature.SnapShot);
                    // The save is asynchronous, so OnServer waits for the first stored snapshot;
                    // Assert.Single then requires that there is exactly one.
                    StudySnapshotInfo saved = Assert.Single(OnServer(study.GlobalStudyId, s => s.Length > 0));
                    Assert.Contains("patient_id=\"P001\"", saved.SnapshotXML);
                    SnapshotManager manager = SnapshotManager.GetInstance(0);
                    SnapshotInfo snapshot = (SnapshotInfo)Assert.Single(manager.CurrentSnapshots.Snapshots);

                    // The controller is built on the same manager, so its rename and comment act
                    // on the snapshot the manager holds.
                    var menu = new SnapshotController(manager);
                    // The dialog hook fills in the new name and confirms it; the hook stays active
                    // only around showing the menu and clicking the rename entry.
                    using (DisplayTests.OnDialog<SnapshotRenameDialog>(d => { d.Controls["txtSnapshotName"].Text = "Follow-up"; ((Button)d.Controls["btnOK"]).PerformClick(); }))
                    {
                        menu.ShowPopupMenu(Point.Empty, snapshot);
                        MenuClick(0);
                    }
                    // The polling predicate waits until the server's first snapshot carries the
                    // new name.
                    Assert.Equal("Follow-up", OnServer(study.GlobalStudyId, s => s[0].Name == "Follow-up")[0].Name);

                    using (DisplayTests.OnDialog<SnapshotCommentInputDialog>(d => { d.Controls["SnapshotComment"].Text = "Compare with prior"; ((Button)d.Controls["ApplyBtn"]).PerformClick(); }))
                    {
                        menu.ShowPopupMenu(Point.Empty, snapshot);
                        MenuClick(2);
                    }
                    // The predicate waits until the stored comment is no longer empty.
                    Assert.Equal("Compare with prior", OnServer(study.GlobalStudyId, s => s[0].Comment != "")[0].Comment);
                    menu.ShutDown();
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// Two snapshots taken with the study navigation toolbar's snapshot button enable its snapshots button (made from the
        /// display configuration); the button's menu lists them, and the one chosen is the layout the display loads.
        /// </summary>
        [Fact]
        public void TheSnapshotsButtonsMenuListsTheSnapshotsTakenAndLoadsTheOneChosen()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var display = DisplayTests.Display(controller);
                    DisplayTests.Open(display, DisplayTests.CtWorkListStudies(controller)[1]);
                    DisplayTests.PumpUntil(() => display.SelectedStudyOnScreen[0] != null);
                    // The toolbar's buttons are queried again on each call rather than captured
                    // once, so later lookups see them as they are at that moment.
                    Func<IEnumerable<DisplayToolbarButton>> buttons = () => DisplayController.DisplayViewControl.Controls.OfType<DisplayStudyNavToolbar>().Single().Controls.OfType<DisplayToolbarButton>();
                    // Two clicks of the snapshot button are meant to leave two stored snapshots,
                    // which the next line waits for.
                    for (int i = 0; i < 2; i++)
                        Click(buttons().Single(b => b.FeatureID == (int)ImageAreaFeature.SnapShot));
                    Assert.Equal(2, OnServer(display.SelectedStudyOnScreen[0].GlobalStudyId, s => s.Length == 2).Length);
                    SnapshotMenuButton snapshots = buttons().OfType<SnapshotMenuButton>().Single();
                    Assert.True(snapshots.Feature.Enabled);
                    Click(snapshots);
                    // The snapshot menu is picked from the open menu containers by its type name
                    // and visibility.
                    Form menu = Application.OpenForms.OfType<DisplayMenuContainer>().Single(f => f.GetType().Name == "SnapshotMenu" && f.Visible);
                    var items = ((DisplayMenu)menu.Controls[0]).MenuItems.Cast<DisplayMenuItem>().ToList();
                    Assert.Equal(2, items.Count);
                    // The menu has the keyboard (its keys choose); hidden by the choice, it gives it back to the display window.
                    menu.Focus();
                    Assert.True(menu.ContainsFocus);
                    Click(items[0]);
                    Assert.False(menu.ContainsFocus);
                    Assert.True(DisplayController.DisplayViewControl.FindForm().ContainsFocus);
                    // The display loaded it: the patient's studies are the snapshot's, each opened as the patient's (set aside
                    // in the cycle list) where the work list had opened it to activate its tab.
                    Assert.Same(items[0].Tag, SnapshotManager.GetInstance(0).SnapshotInUse);
                    Assert.All(display.CurrentPatient.StudyList, s => Assert.Equal(WorkListItemOpenActions.OpenStudy, s.WorkListItemOpenAction));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// With another patient opened before, the snapshot holds only this patient's shown study; the display shows it
        /// again on coming back to the patient, and when it is chosen (as the snapshot menu sets it in use).
        /// </summary>
        [Fact]
        public void ASnapshotHoldsOnlyItsPatientsShownStudiesAndShowsThemAgain()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var display = DisplayTests.Display(controller);
                    var studies = DisplayTests.CtWorkListStudies(controller);
                    DisplayTests.Open(display, studies[0]);
                    DisplayTests.Open(display, studies[1]);
                    // The wait ensures the second study is the one on screen before the snapshot
                    // is taken, so the snapshot is of it and not of the first patient's study.
                    DisplayTests.PumpUntil(() => display.SelectedStudyOnScreen[0] == studies[1]);
                    DisplayTests.FeatureClick(display, ImageAreaFeature.SnapShot);
                    OnServer(studies[1].GlobalStudyId, s => s.Length > 0);
                    SnapshotManager manager = SnapshotManager.GetInstance(0);
                    SnapshotInfo snapshot = (SnapshotInfo)Assert.Single(manager.CurrentSnapshots.Snapshots);
                    // Only P004's study is in the snapshot, even though P001's study was opened
                    // earlier in the display.
                    Assert.Equal("P004", Assert.Single(snapshot.Studies).PatientId.PatientId);

                    // Removing the space before self-closing tags puts the snapshot XML in the
                    // form the viewer's GetSnapShot output is compared in.
                    string taken = snapshot.XMLSnapshot.Replace(" />", "/>");
                    DisplayTests.Open(display, studies[0]);
                    // Opening the first study again moves the display to P001 before coming back.
                    Assert.Equal("P001", DisplayController.ImageViewer.GetCurrentPatient());
                    DisplayTests.Open(display, studies[1]);
                    // Returning to the patient restores the same layout that the snapshot
                    // recorded.
                    Assert.Equal(taken, DisplayController.ImageViewer.GetSnapShot(0));
                    // Setting the snapshot in use, as the snapshot menu does, leaves the viewer
                    // showing that same layout.
                    manager.SnapshotInUse = snapshot;
                    Assert.Equal(taken, DisplayController.ImageViewer.GetSnapShot(0));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// Raises the control's protected OnClick through reflection, the same way MenuClick does
        /// for menu items.
        /// </summary>
        private static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>A layout without exactly one patient (here none) makes no snapshot; one with its patient names its studies.</summary>
        [Fact]
        public void ALayoutWithoutItsPatientMakesNoSnapshot()
        {
            using (new GrantedLogin())
            {
                // XML with a study but no PATIENT element gives null rather than a snapshot.
                Assert.Null(SnapshotManager.PrepareSnapshot("<SNAPSHOT><STUDY study_uid=\"1.2.3\" study_ref=\"1\"/></SNAPSHOT>"));
                SnapshotInfo snapshot = SnapshotManager.PrepareSnapshot("<SNAPSHOT><PATIENT patient_id=\"P001\" global_patient_id=\"\">" +
                    "<STUDY study_uid=\"1.2.826.0.1.3680043.2.1.1\" study_ref=\"1\"/></PATIENT></SNAPSHOT>");
                Assert.Equal("P001", snapshot.PatientID.PatientId);
                // The study's reference comes from its study_ref attribute, so "1" becomes
                // StudyRef 1.
                Assert.Equal(1, Assert.Single(snapshot.Studies).GlobalStudyId.StudyRef);
            }
        }
    }
}
