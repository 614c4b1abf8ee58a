using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class DisplayTests
    {
        internal static DisplayController Display(ApplicationController controller)
        {
            return (DisplayController)typeof(ApplicationController)
                .GetField("displayController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller);
        }

        /// <summary>
        /// Opens the study as the main controller does for a study opened from a work list to show now, outside the
        /// cycle list (the display asks the server where its images are), and waits until the image engine shows its patient.
        /// </summary>
        internal static void Open(DisplayController display, PacsStudy study)
        {
            if (!display.IsInitialized) Assert.True(display.Initialize());
            study.WorkListItemOpenAction = WorkListItemOpenActions.TabActivate;
            display.AddItems(new List<PacsStudy> { study });
            PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == study.PatientId.PatientId);
        }

        /// <summary>A click on a feature button of the display's toolbars (screen 0).</summary>
        internal static void FeatureClick(DisplayController display, ImageAreaFeature feature)
        {
            typeof(DisplayController).GetMethod("displaycontroller_FeatureClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(display, new object[] { null, new FeatureClickEventArgs((int)feature, 0, 0, 0, null, false, false) });
        }

        /// <summary>
        /// Runs the action on the first open form of the type (a modal dialog), from a timer while the dialog's own
        /// message loop runs; dispose the timer after.
        /// </summary>
        internal static System.Windows.Forms.Timer OnDialog<T>(Action<T> action) where T : System.Windows.Forms.Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                T dialog = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dialog == null || !dialog.Visible)
                    return;
                timer.Stop();
                action(dialog);
            };
            timer.Start();
            return timer;
        }

        /// <summary>Pumps the window messages until the condition holds (by default at most 20 seconds); whether it held.</summary>
        internal static bool PumpUntil(Func<bool> condition, int milliseconds = 20000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            bool held;
            while (!(held = condition()) && DateTime.Now < until)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            System.Windows.Forms.Application.DoEvents();
            return held;
        }

        /// <summary>The studies of the CT work list (A1001 of P001, A1005 of P004), or of another list of the server, queried as the list area does.</summary>
        internal static List<PacsStudy> CtWorkListStudies(ApplicationController controller, int listRef = 101)
        {
            return WorkListItems(controller, listRef).Cast<PacsStudy>().OrderBy(s => (string)s.ColumnData["study.accession_number"]).ToList();
        }

        /// <summary>The items of the shipped work list of the ref (its studies, or a sign-off list's reports), the list chosen and queried.</summary>
        internal static List<IWorkListItem> WorkListItems(ApplicationController controller, int listRef)
        {
            var listArea = GrantedLogin.ListArea(controller);
            ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
            new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9." + listRef });
            listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);
            var list = (WorkListContentController)listArea.WorkLists.Single(w => w.WorkListDefinition.ListRef == listRef);
            GrantedLogin.RunQuery(list, () => list.DoQuery(list.WorkListDefinition));
            ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
            return list.GetCurrentDataItems();
        }

        [Fact]
        public void AStudyOpenedFromAWorkListShowsInTheDisplay()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var studies = CtWorkListStudies(controller);
                    var display = Display(controller);
                    Open(display, studies[0]);

                    Assert.Equal("P001", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Equal("P001", DisplayController.ImageViewer.GetCurrentPatient());
                    Assert.Contains(display.CurrentPatient.StudyList, s => s.GlobalStudyId.StudyUid == studies[0].GlobalStudyId.StudyUid);
                    // The viewer shows it on its screen and reports so (its toolbar change): the display's study of screen 0.
                    PumpUntil(() => display.SelectedStudyOnScreen[0] != null);
                    Assert.Equal(studies[0].GlobalStudyId.StudyUid, display.SelectedStudyOnScreen[0].GlobalStudyId.StudyUid);
                    // Its image count as the display shows it from the study cache: A1001 holds no objects.
                    Assert.Equal("0", Convert.ToString(PacsStudyCache.GetInstance().GetPacsStudy(studies[0].GlobalStudyId).ColumnData["study.num_images"]));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// The display's bars as its view lays them out, each with its button: the top toolbar at the top (the mouse over
        /// it and away expands and collapses it in its container), the study navigation and exam toolbars below it, the
        /// cycle bar beside the status bar. The top toolbar's button (the histogram, its tooltip naming it) works.
        /// </summary>
        [Fact]
        public void TheDisplaysToolbarsAndCycleBarAreShownWithTheirButtons()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                bool histogram = false;
                var closer = OnDialog<HistogramView>(view => { histogram = true; view.Close(); });
                try
                {
                    var display = Display(controller);
                    Open(display, CtWorkListStudies(controller)[0]);
                    var controls = DisplayController.DisplayViewControl.Controls.Cast<System.Windows.Forms.Control>();
                    var top = controls.OfType<DisplayTopToolbar>().Single();
                    Func<DisplayBaseToolbar, DisplayToolbarButton> button = toolbar => toolbar.Controls.OfType<DisplayToolbarButton>().First(b => b.Visible && b.Bottom <= toolbar.Height);
                    Assert.Equal(0, top.Top);
                    foreach (DisplayBaseToolbar toolbar in new DisplayBaseToolbar[] { controls.OfType<DisplayStudyNavToolbar>().Single(), controls.OfType<DisplayExamToolbar>().Single() })
                    {
                        Assert.True(toolbar.Top >= top.Bottom);
                        button(toolbar);
                    }
                    // The exam toolbar's button (the snapshot, from the display configuration) shows its tooltip on hover.
                    var exam = controls.OfType<DisplayExamToolbar>().Single();
                    var tips = (CustomToolTip)typeof(DisplayBaseToolbar).GetField("m_toolTip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(exam);
                    Assert.Equal("LR_SNAPSHOT", tips.GetBalloonText(button(exam)));
                    var cycle = ((DisplayView)DisplayController.DisplayViewControl).GetContainer("CYCLE_CONTROL");
                    Assert.True(cycle.Width > cycle.Parent.Width / 2);

                    int height = top.Height;
                    typeof(System.Windows.Forms.Control).GetMethod("OnMouseEnter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(top, new object[] { EventArgs.Empty });
                    typeof(DisplayBaseToolbar).GetMethod("m_collapseTimer_Tick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(top, new object[] { null, EventArgs.Empty });
                    Assert.Equal(height, top.Height);
                    Assert.Equal("LR_HISTOGRAM", button(top).TooltipText);
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(button(top), new object[] { EventArgs.Empty });
                    PumpUntil(() => histogram);
                    Assert.True(histogram);
                }
                finally
                {
                    closer.Dispose();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>In the client state, where the text area follows the display's patient.</summary>
        [Fact]
        public void NextAndPreviousPatientMoveTheDisplayBetweenTheOpenedPatients()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var studies = CtWorkListStudies(controller);
                    var display = Display(controller);
                    Open(display, studies[0]);
                    Open(display, studies[1]);
                    Assert.Equal(new[] { "P001", "P004" }, display.SetAsidePatientStudyList.Select(p => p.ThisPatient.PatientId.PatientId));
                    // The set-aside patient's tab (inactive) names the patient in a colour other than the back it paints.
                    var tab = Client.Tests.TextArea.TextAreaTests.All(DisplayController.DisplayViewControl).OfType<OpenItemPanel>().Single(p => p.Visible && !p.Activated);
                    var name = (System.Windows.Forms.Label)typeof(OpenItemPanel).GetField("identificationOneLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tab);
                    Assert.StartsWith("DOE", name.Text);
                    Assert.NotEqual(GuiColors.ButtonBackColor.ToArgb(), name.ForeColor.ToArgb());

                    var cycle = (CycleController)display.displayCycleController;
                    cycle.PreviousPatient();
                    PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P001");
                    Assert.Equal("P001", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Equal("P001", DisplayController.ImageViewer.GetCurrentPatient());
                    // The text area shows the display's study.
                    PumpUntil(() => ZenlaDex.TextArea.TaskData.Instance.ShownStudyUid == studies[0].GlobalStudyId.StudyUid);
                    Assert.Equal(studies[0].GlobalStudyId.StudyUid, ZenlaDex.TextArea.TaskData.Instance.ShownStudyUid);

                    cycle.NextPatient();
                    PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P004");
                    Assert.Equal("P004", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Equal("P004", DisplayController.ImageViewer.GetCurrentPatient());
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>A script's next patient while only tabs (set-aside patients) are open, the cycle list empty, leaves the display as it is.</summary>
        [Fact]
        public void AScriptsNextPatientWithAnEmptyCycleListLeavesTheDisplayAsItIs()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var display = Display(controller);
                    Open(display, CtWorkListStudies(controller)[0]);
                    ((ZenlaDex.Scripting.IScriptDisplay)display).NavigatePatient(ZenlaDex.Scripting.NavigateDirections.Next);
                    Assert.Equal("P001", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Equal("P001", DisplayController.ImageViewer.GetCurrentPatient());
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void APatientClosedInTheCycleBarIsListedInItsRecentlyUsedMenu()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var studies = CtWorkListStudies(controller);
                    var display = Display(controller);
                    Open(display, studies[0]);
                    Open(display, studies[1]);
                    var cycle = (CycleController)display.displayCycleController;
                    cycle.RemovePatient(display.SetAsidePatientStudyList.Single(p => p.ThisPatient.PatientId.PatientId == "P001"), true);
                    Assert.Equal(new[] { "P004" }, display.SetAsidePatientStudyList.Select(p => p.ThisPatient.PatientId.PatientId));

                    cycle.ShowHistory(DisplayController.ImageViewer);
                    var history = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Pacs.ImageDisplay.Menu.CustomContextMenu>().Single();
                    Assert.Equal("P001", ((PatientStudyList)Assert.Single(history.Controls.Cast<System.Windows.Forms.Control>()).Tag).ThisPatient.PatientId.PatientId);
                    history.ShutDown();
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void APatientPickedFromTheRecentlyUsedMenuShowsInTheDisplayAgain()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var studies = CtWorkListStudies(controller);
                    var display = Display(controller);
                    Open(display, studies[0]);
                    Open(display, studies[1]);
                    var cycle = (CycleController)display.displayCycleController;
                    cycle.RemovePatient(display.SetAsidePatientStudyList.Single(p => p.ThisPatient.PatientId.PatientId == "P001"), true);
                    PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P004");

                    cycle.ShowHistory(DisplayController.ImageViewer);
                    var history = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Pacs.ImageDisplay.Menu.CustomContextMenu>().Single();
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(history.Controls[0], new object[] { EventArgs.Empty });
                    PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P001");
                    Assert.Equal("P001", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Contains(display.SetAsidePatientStudyList, p => p.ThisPatient.PatientId.PatientId == "P001");
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// The viewer gets the display's preference groups: a group the user has preferences for takes them in place of
        /// its default, a modality-bound group keeps its default marked as such, and each gets an entry for the level.
        /// </summary>
        [Fact]
        public void TheViewerGetsTheDisplayPreferencesMergedWithTheUsersForTheLevel()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var display = Display(controller);
                    Assert.True(display.Initialize());
                    display.SetUserPreferences("L1");
                    var given = System.Xml.Linq.XDocument.Parse((string)typeof(StudyImageViewer)
                        .GetField("userPreferences", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DisplayController.ImageViewer));
                    Func<string, System.Xml.Linq.XElement[]> items = name => given.Root.Elements("group").Single(g => (string)g.Attribute("name") == name).Elements("item").ToArray();

                    var general = items("zenlaDex-PreferencesImpaxDisplayGeneral");
                    Assert.Equal("R", (string)general[0].Element("study_order"));
                    Assert.Equal("L1", (string)general.Last().Attribute("levelID"));
                    var toolbars = items("zenlaDex-PreferencesImpaxDisplayToolbars");
                    Assert.Equal("true", (string)toolbars[0].Attribute("isDefault"));
                    Assert.Equal("L1", (string)toolbars.Last().Attribute("levelID"));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void WithNoPlugInInstalledTheImageAreaListsNone()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var display = Display(controller);
                    Assert.True(display.Initialize());
                    var plugins = Quatenex.Healthcare.Impax.Integrations.ViewerPlugin.ImpaxViewerPlugins.GetInstance(
                        new ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration.GIILogger("Quatenex.Healthcare.Impax.Integrations.PluginFramework"));
                    Assert.Empty(plugins.GetPlugins());
                    Assert.Empty(plugins.GetPluginsInfo());
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// A key pressed with the mouse over the display is matched against the keyboard shortcuts of the display's
        /// settings, which the image engine holds from the preferences the display gave it: they are read without error.
        /// </summary>
        [Fact]
        public void AKeyPressedOverTheDisplayIsMatchedAgainstTheDisplaysSettings()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var errors = new log4net.Appender.MemoryAppender { Threshold = log4net.Core.Level.Error };
                try
                {
                    var display = Display(controller);
                    Open(display, CtWorkListStudies(controller)[0]);
                    var view = DisplayController.DisplayViewControl;
                    System.Windows.Forms.Cursor.Position = view.PointToScreen(new System.Drawing.Point(view.Width / 4, view.Height / 2));
                    log4net.Config.BasicConfigurator.Configure(errors);
                    display.MappedKeystrokeProcessed(new IntPtr((int)System.Windows.Forms.Keys.D), 0);
                    Assert.Empty(errors.GetEvents().Where(e => e.LoggerName == typeof(DisplayController).FullName).Select(e => e.RenderedMessage));
                }
                finally
                {
                    log4net.LogManager.GetRepository().ResetConfiguration();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
