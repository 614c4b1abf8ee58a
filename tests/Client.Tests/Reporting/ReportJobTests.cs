using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.Reporting
{
    /// <summary>
    /// Embedded reporting on the study US ABDOMEN (RIS exam 104) of the stand-in server: the report state machine
    /// driven through its controllers as the text area joins them, the Word stand-in holding the document, the RIS
    /// sign-off service of the server keeping the report.
    /// </summary>
    [Collection("Login session")]
    public class ReportJobTests
    {
        internal sealed class ReportingArea : IDisposable
        {
            public readonly GrantedLogin Login = new GrantedLogin();
            public readonly List<string> Dialogs = new List<string>();
            private readonly Timer closer = new Timer { Interval = 100 };
            private ZenlaDex.Pacs.Application.ApplicationController controller;
            /// <summary>Word's program id, registered by this area where the station had none.</summary>
            private bool wordRegistered;
            /// <summary>The reviewer's physician key chosen in the report options (null: the first reviewer).</summary>
            public string Reviewer;
            /// <summary>The dictation priority chosen in the report options (null: the one it proposes).</summary>
            public string Priority;
            /// <summary>The kind of report chosen in the report options (typed, digital dictation...).</summary>
            public string Radio = "_typedRadio";
            /// <summary>The author the report options showed.</summary>
            public string Author;
            /// <summary>Answers a dialog as the user does (true: answered; else the dialog is noted and closed).</summary>
            public Func<Form, bool> Answer;
            /// <summary>The end-session dialog's button the user presses (Yes: the patient change accepted).</summary>
            public string EndSession = "buttonYes";

            /// <summary>The RIS exam of the study opened.</summary>
            private string exam;

            /// <summary>
            /// The main window in the client state, for the radiologist of the server, with US ABDOMEN (A1004; or CT HEAD,
            /// A1001, with the radiologist's report saved before) opened from the New studies list in its text area, on a
            /// station with Word.
            /// </summary>
            /// <param name="list">The shipped work list the study is opened from (102: New studies; 103: the radiologist's Reports
            /// to sign off, its report opened).</param>
            public ReportingArea(Action<XElement> reports = null, Action<XElement> ris = null, string user = null, string accession = "A1004", int list = 102)
            {
                try
                {
                    // Another user of the server (its password the same as its login id) logged in instead.
                    if (user != null)
                        Login.LogIn(user, user);
                    Open(reports, ris, accession, list);
                }
                catch
                {
                    // Later tests start from a clean report state machine and text area.
                    Dispose();
                    throw;
                }
            }

            private void Open(Action<XElement> reports, Action<XElement> risData, string accession, int list)
            {
                // Modal dialogs: the report options are filled in as the user does (typed report, the General
                // template, the first reviewer), any other dialog is noted and closed.
                closer.Tick += (sender, e) =>
                {
                    closer.Stop();
                    // (Not the speech layer's invisible form, held open while the audio wizard runs.)
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => (controller == null || f != controller.MainWindow) && f.TransparencyKey != f.BackColor).ToList())
                    {
                        Func<string, Control> named = n => dialog.Controls.Find(n, true).Single();
                        if (dialog is ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog.ReportOptionsDialogView)
                        {
                            Author = named("_reportAuthor").Text;
                            ((RadioButton)named(Radio)).PerformClick();
                            ((ComboBox)named("_reportTemplateCombo")).SelectedIndex = 1;
                            if (Reviewer == null)
                                ((ComboBox)named("_reportReviewerCombo")).SelectedIndex = 1;
                            else
                                ((ComboBox)named("_reportReviewerCombo")).SelectedValue = Reviewer;
                            if (Priority != null)
                                ((ComboBox)named("dictationPriority")).SelectedValue = Priority;
                            ((Button)named("_newButton")).PerformClick();
                        }
                        else if (dialog.GetType().Name == "ConfirmRunAudioWizardDialog")
                        {
                            // The station's sound levels never set: the audio wizard run first, as it asks.
                            ((Button)named("buttonYes")).PerformClick();
                        }
                        else if (dialog.Name == "SmAudioWizard")
                        {
                            // The audio wizard's window: the silence level it found for the microphone kept.
                            ((Button)named("finishButton")).PerformClick();
                        }
                        else if (dialog.Name == "EndSessionDialog")
                        {
                            Dialogs.Add("EndSessionDialog");
                            ((Button)named(EndSession)).PerformClick();
                        }
                        else if (dialog.Controls.Find("messageRichTextBox", true).Any(c => c.Text == "LR_CONFIRM_ADDENDUM"))
                        {
                            Dialogs.Add("LR_CONFIRM_ADDENDUM");
                            new[] { "cmdButton1", "cmdButton2", "cmdButton3" }.SelectMany(n => dialog.Controls.Find(n, true)).Cast<Button>()
                                .Single(b => Equals(b.Tag, GenericDialog.GenericDialogResult.Yes)).PerformClick();
                        }
                        else if (Answer == null || !Answer(dialog))
                        {
                            Dialogs.Add(string.Join("|", dialog.Controls.Find("messageRichTextBox", true).Select(c => c.Text)));
                            dialog.Close();
                        }
                    }
                    closer.Start();
                };
                closer.Start();
                if (risData != null)
                {
                    XDocument ris = XDocument.Load(Path.Combine(Login.DataFolder, "ris.xml"));
                    risData(ris.Root);
                    ris.Save(Path.Combine(Login.DataFolder, "ris.xml"));
                }
                exam = (string)XDocument.Load(Path.Combine(Login.DataFolder, "studies.xml")).Root.Elements("Study").Single(s => (string)s.Attribute("study.accession_number") == accession).Attribute("RisStudyKey");
                XDocument kept = XDocument.Load(Path.Combine(Login.DataFolder, "reports.xml"));
                reports?.Invoke(kept.Root);
                bool reported = kept.Root.Elements("Report").Concat(kept.Root.Elements("Dictation")).Any(r => (string)r.Attribute("ExamKeys") == exam);
                kept.Save(Path.Combine(Login.DataFolder, "reports.xml"));
                // Word installed on the station (its program id registered).
                using (Microsoft.Win32.RegistryKey word = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Word.Application"))
                    wordRegistered = word == null;
                if (wordRegistered)
                    Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("Word.Application").Close();

                controller = Login.OpenInClientState();
                // US ABDOMEN opened as text from the New studies list; shown once the reporting area took it with the report
                // the server gave (asked for once more where the display deleted it).
                int loaded = 0;
                TaskData.ShownDataChangeEventHandler counted = item => loaded += item == TextAreaItem.ReportInfo ? 1 : 0;
                TaskData.Instance.ShownDataModified += counted;
                OpenText(accession, list);
                DisplayTests.PumpUntil(() => Shown && loaded > 0 && (TaskData.Instance.ShownReportInfo != null || !reported || loaded > 1));
                TaskData.Instance.ShownDataModified -= counted;
            }

            /// <summary>The study (or report) of the accession number given opened as text from the list (New studies; a study not there: from the finder, by its accession number).</summary>
            public void OpenText(string accession, int listRef = 102)
            {
                IWorkListItem study = DisplayTests.WorkListItems(controller, listRef).SingleOrDefault(s => (string)s.Attributes["study.accession_number"] == accession);
                var list = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == listRef);
                if (study == null)
                {
                    var finder = (ZenlaDex.AdvancedSearch.AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new ZenlaDex.WorkListConstraints.QueryItemData { attributeClass = "study", attributeName = "accession_number", valueText = accession, attributeDataType = "STRING" }));
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    study = finder.GetCurrentDataItems().Cast<PacsStudy>().Single();
                    list = finder;
                }
                var view = (WorkListContentView)typeof(WorkListContentController).GetField("workListContentView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(list);
                foreach (C1.Win.C1FlexGrid.Row row in view.grid.Rows)
                    row.Selected = row.UserData == study;
                view.grid.HandleMenuItemSelection(WorkListMenuItemSelections.OpenText, null);
            }

            /// <summary>The study's report asked for again from the server (none: reported false) and shown by the text area.</summary>
            public void ShowRefreshedReport(bool reported = true)
            {
                DisplayTests.PumpUntil(() => Shown && (TaskData.Instance.ShownReportInfo != null) == reported);
            }

            /// <summary>The study shown in the reporting area (past its initialisation and the study's own state).</summary>
            private bool Shown
            {
                get { return TaskData.Instance.ShownStudyInfo != null && State.GetType() != typeof(StudyState) && !(State is InitializedState); }
            }

            public AbstractApplicationState State
            {
                get { return EmbeddedReportingContext.Instance.CurrentState; }
            }

            /// <summary>The tab of the report (or addendum) chosen, its new report (edit, addendum) button clicked; the report options dialog answered.</summary>
            public void NewReport()
            {
                var button = (Button)typeof(ZenlaDex.TextArea.EmbeddedReporting.EmbeddedReportingView).GetField("newOrEditButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(ZenlaDex.TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView);
                ChooseTabOf(button);
                button.Focus();
                button.PerformClick();
            }

            /// <summary>The text area's tab that holds the control chosen, as a user clicks it.</summary>
            internal static void ChooseTabOf(Control control)
            {
                for (Control tab = control; tab != null; tab = tab.Parent)
                    if (tab is Crownwood.Magic.Controls.TabPage)
                        ZenlaDex.TextArea.Views.ViewRegistry.Instance.PostStudyView.PostStudyTabs.SelectedTab = (Crownwood.Magic.Controls.TabPage)tab;
            }

            public string Text
            {
                get { return ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.ActiveDocument.Content.Text; }
            }

            public void Type(string text)
            {
                ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.ActiveDocument.Application.Selection.TypeText(text);
            }

            /// <summary>A SpeechMike button, as the speech layer hands the device's event to its observers.</summary>
            public void Press(SMAUDIOLib.SmXAudioControlDeviceEvent button)
            {
                ZenlaDex.TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike.UpdateObserverAudioControlDevice(button.ToString());
            }

            /// <summary>The SpeechMike's record button, a third of a second of dictation, then its stop button.</summary>
            public void Record()
            {
                Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudRecordPressed);
                System.Threading.Thread.Sleep(300);
                Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudStopPressed);
            }

            /// <summary>
            /// A third of a second of dictation recorded with the record and stop buttons of the recorder, shown in the
            /// report panel in the report editor's place; the panel's status label shows the recording, then the stop.
            /// </summary>
            public void RecordInTheRecorder()
            {
                Func<string, Button> shown = name => (Button)ZenlaDex.TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.Controls.Find(name, true).Single(b => b.Visible);
                Assert.False(ZenlaDex.TextArea.Views.ViewRegistry.Instance.WordEditReportControl.Visible);
                Func<string> status = () => ZenlaDex.TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.Controls.Find("speechStatusLabel", true).Single().Text;
                shown("recordButton").PerformClick();
                Assert.Equal("LR_RECORD", status());
                System.Threading.Thread.Sleep(300);
                shown("stopButton").PerformClick();
                Assert.Equal("LR_STOP", status());
            }

            public XElement[] Reports
            {
                get { return XDocument.Load(Path.Combine(Login.DataFolder, "reports.xml")).Root.Elements("Report").Where(r => (string)r.Attribute("ExamKeys") == exam).ToArray(); }
            }

            public void Dispose()
            {
                // A dictation state started the licence heartbeat: its refusal's dialog (which stops it) is closed here,
                // not in a later test.
                var heartbeat = typeof(ZenlaDex.TextArea.EmbeddedReporting.Licensing.LicenseManager).GetField("heartBeatTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                DisplayTests.PumpUntil(() => heartbeat.GetValue(ZenlaDex.TextArea.EmbeddedReporting.Licensing.LicenseManager.Instance) == null, 10000);
                closer.Dispose();
                ZenlaDex.TextArea.Services.Shared.Context.ApplicationContext.Current.UseSpeechMagic = false;
                GrantedLogin.Close(controller);
                EmbeddedReportingContext.Instance.CurrentState = new UnInitializedState(EmbeddedReportingContext.Instance);
                ControllerRegistry.Instance.Clear();
                UserPreferences.CleanUp();
                if (wordRegistered)
                    Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("Word.Application", false);
                Login.Dispose();
            }
        }

        /// <summary>A speech user's profile (its RADIOLOGY context, in English) in the SpeechMagic stand-in's profile folder, while it lives.</summary>
        internal sealed class SpeechProfile : IDisposable
        {
            private readonly string profile;

            public SpeechProfile(string speechUser)
            {
                profile = Path.Combine(Path.GetTempPath(), "SpeechMagicStandIn", "Profiles", speechUser);
                Directory.CreateDirectory(Path.Combine(profile, "RADIOLOGY"));
                File.WriteAllText(Path.Combine(profile, "RADIOLOGY", "language"), "ENGLISH");
            }

            public void Dispose()
            {
                Directory.Delete(profile, true);
            }
        }

        [Fact]
        public void ANewTypedReportIsSavedToTheServerWithItsText()
        {
            using (var area = new ReportingArea())
            {
                Assert.IsType<NoReportState>(area.State);
                area.NewReport();
                Assert.IsType<NewTypedReportState>(area.State);
                area.Type("No free fluid. ");
                area.State.SaveReport(new SaveReportEvent(this, EventArgs.Empty));

                Assert.IsType<ViewReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal("104", (string)report.Attribute("ExamKeys"));
                Assert.Equal("11", (string)report.Attribute("Author"));
                Assert.Equal("NL", (string)report.Attribute("Status"));
                Assert.Contains("No free fluid.", (string)report.Element("Body"));
            }
        }

        [Fact]
        public void ANewReportSignedIsKeptSignedByTheServer()
        {
            using (var area = new ReportingArea())
            {
                area.NewReport();
                area.Type("Normal liver. ");
                area.State.SignReport(new SignReportEvent(this, EventArgs.Empty));

                // One sign button and no full validation right: signed as partly validated (PV).
                Assert.IsType<ViewReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal("PV", (string)report.Attribute("Status"));
                Assert.Contains("Normal liver.", (string)report.Element("Body"));
                Assert.Equal("", (string)report.Attribute("LockedBy"));
            }
        }

        [Fact]
        public void AnExistingReportOfTheStudyIsShownFromTheServerAndNotForAnotherStudyOpenedNext()
        {
            using (var area = new ReportingArea(accession: "A1001"))
            {
                Assert.IsType<ViewReportState>(area.State);
                Assert.Contains("No intracranial abnormality.", area.Text);
                var editor = (Control)ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl;
                Assert.True(editor.Visible);

                // DX HAND (A1008, another patient, no RIS exam: locked, nothing to show) opened next: the panel is left empty, without the report before.
                area.OpenText("A1008");
                DisplayTests.PumpUntil(() => area.State is LockedState);
                Assert.False(editor.Visible);
            }
        }

        [Fact]
        public void ANewReportFullyValidatedByItsAuthorAsReviewerIsKeptValidated()
        {
            using (var area = new ReportingArea { Reviewer = "11" })
            {
                area.NewReport();
                area.Type("Normal spleen. ");
                area.State.ValidateFully(new FullValidationEvent(this, EventArgs.Empty));

                Assert.IsType<ViewValidatedReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal("VL", (string)report.Attribute("Status"));
                Assert.Equal("11", (string)report.Attribute("Reviewer"));
            }
        }

        [Fact]
        public void ANewReportOnExamsAnotherStationLockedIsRefused()
        {
            using (var area = new ReportingArea(reports => reports.Add(new XElement("ExamLock", new XAttribute("ExamKey", 104), new XAttribute("Workstation", "OTHER-STATION")))))
            {
                area.NewReport();

                Assert.IsType<NoReportState>(area.State);
                Assert.Empty(area.Reports);
                Assert.Contains("LR_EXAM_IN_USE_FOR_REPORTING", area.Dialogs);
            }
        }

        /// <summary>A report this radiologist wrote and fully validated on the exam.</summary>
        private static void ValidatedReport(XElement reports)
        {
            reports.Add(new XElement("Report", new XAttribute("Key", 7), new XAttribute("ExamKeys", "104"),
                new XAttribute("Author", 11), new XAttribute("Reviewer", 11), new XAttribute("Template", 1), new XAttribute("TemplateType", 1), new XAttribute("Status", "VL"),
                new XAttribute("LockedBy", ""), new XAttribute("LastChange", "2026-12-10T09:00:00.000"), new XElement("Body", new XAttribute("Format", "RTF"), @"{\rtf1\ansi Liver normal.}")));
        }

        [Fact]
        public void AnAddendumSignedToAValidatedReportIsKeptByTheServerWithTheReport()
        {
            using (var area = new ReportingArea(ValidatedReport))
            {
                Assert.IsType<ViewValidatedReportState>(area.State);
                // The edit button of a validated report is the addendum button; the confirmation answered yes.
                area.NewReport();
                Assert.Contains("LR_CONFIRM_ADDENDUM", area.Dialogs);
                Assert.IsAssignableFrom<AbstractNewInlineAddendumState>(area.State);
                Assert.Equal(Environment.MachineName, (string)area.Reports.Single().Attribute("LockedBy"));
                area.Type("Small cyst. ");
                area.State.SignReport(new SignReportEvent(this, EventArgs.Empty));

                Assert.IsType<ViewValidatedReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal("", (string)report.Attribute("LockedBy"));
                Assert.Contains("Liver normal.", (string)report.Element("Body"));
                Assert.Contains("Small cyst.", (string)report.Element("Body"));
                // The addendum's status line names its status as the RIS does.
                Assert.Contains("Addendum validated", (string)report.Element("Body"));
                Assert.Equal("AV", (string)report.Attribute("Status"));

                // Shown again from the server (AV): a validated report, whose edit button asks for a further addendum.
                var model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                DisplayTests.PumpUntil(() => model.ReportStatus != ZenlaDex.Clinical.Data.Report.ReportStatusCode.AV);
                Assert.Equal(ZenlaDex.Clinical.Data.Report.ReportStatusCode.Finalized, model.ReportStatus);
                Assert.IsType<ViewValidatedReportState>(area.State);
                // The study approved at the server, as before the addendum (not unknown).
                Func<string> studyStatus = () => (string)XDocument.Load(Path.Combine(area.Login.DataFolder, "studies.xml")).Root.Elements("Study")
                    .Single(s => (string)s.Attribute("study.accession_number") == "A1004").Attribute("study.status");
                DisplayTests.PumpUntil(() => studyStatus() != "N");
                Assert.Equal("R", studyStatus());
                area.NewReport();
                Assert.Equal(2, area.Dialogs.Count(d => d == "LR_CONFIRM_ADDENDUM"));
            }
        }

        [Fact]
        public void AStandardTextOfTheDepartmentPickedInTheTreeIsSavedWithTheReport()
        {
            using (var area = new ReportingArea())
            {
                area.NewReport();
                // The standard text tree shown beside the report (the Radiologist role's preference), as high as the
                // report; its department's texts "Normal findings", then "Fracture" double-clicked: one after the other.
                var standardTexts = ControllerRegistry.Instance.StandardTextController.StandardTextControl;
                Assert.True(standardTexts.Visible);
                Assert.InRange(standardTexts.Height, 100, int.MaxValue);
                var tree = (TreeView)typeof(ZenlaDex.TextArea.EmbeddedReporting.StandardText.StandardTextControl).GetField("tree", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(standardTexts);
                foreach (string text in new[] { "Normal findings", "Fracture" })
                {
                    tree.SelectedNode = Nodes(tree.Nodes).Single(n => n.Text == text);
                    typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tree, new object[] { EventArgs.Empty });
                }
                Assert.Contains("No abnormality detected.Fracture without displacement.", area.Text);
                area.State.SaveReport(new SaveReportEvent(this, EventArgs.Empty));

                Assert.Contains("No abnormality detected.Fracture without displacement.", (string)area.Reports.Single().Element("Body"));
            }
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        [Fact]
        public void AnAutoTextOfTheTemplateIsFilledFromTheServersPatientDataInANewReport()
        {
            using (var area = new ReportingArea())
            {
                // The site's template General has an AUTOTEXT field for the patient's name.
                area.NewReport();

                Assert.Contains("Patient: SMITHERS^PAUL", area.Text);
            }
        }

        [Fact]
        public void AReportBeingTypedIsSavedToTheServerWhenTheEndSessionDialogIsAnsweredYes()
        {
            using (var area = new ReportingArea())
            {
                area.NewReport();
                area.Type("Gallstones. ");
                // Another patient opened from the work list while the report is being typed.
                var endSession = new ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog.EndSessionDialogController();
                try
                {
                    Assert.True(endSession.DoShow());
                    endSession.PersistOngoingDictation();
                }
                finally
                {
                    // The pane settings the accepted switch sets, put back.
                    XPanderSettings.Instance.MustResizePanes = true;
                    XPanderSettings.Instance.IsSaveDoneByEndSession = false;
                }

                Assert.Contains("EndSessionDialog", area.Dialogs);
                Assert.IsType<InitializedState>(area.State);
                Assert.Contains("Gallstones.", (string)area.Reports.Single().Element("Body"));
            }
        }

        [Fact]
        public void ADigitalDictationBeingRecordedIsPutOnStandbyWhenTheEndSessionDialogIsAnsweredNo()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea { Radio = "_digitalRadio", EndSession = "buttonNo" })
            {
                area.NewReport();
                var recorder = ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl;
                area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudRecordPressed);
                Assert.Equal(SMAUDIOLib.SmXAudioState.smxRecord, recorder.SmAudio.CurrentState);
                // Another patient opened from the work list while dictating; the user stays with this one.
                Assert.False(new ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog.EndSessionDialogController().DoShow());

                Assert.Contains("EndSessionDialog", area.Dialogs);
                Assert.IsType<NewDigitalDictationState>(area.State);
                Assert.Equal(SMAUDIOLib.SmXAudioState.smxRecordPause, recorder.SmAudio.CurrentState);
                recorder.CancelDictation();
            }
        }

        [Fact]
        public void AReportPrintedToTheDefaultPrinterIsMarkedPrintedByTheServer()
        {
            using (var area = new ReportingArea(accession: "A1001"))
            {
                Assert.IsType<ViewReportState>(area.State);
                // Printing without asking for a printer (the print dialog needs Windows: Mono has no printer DEVMODE).
                area.State.PrintReportDirect(new PrintReportDirectEvent(this, EventArgs.Empty));

                Assert.Equal("PL", (string)area.Reports.Single().Attribute("Status"));
            }
        }

        [Fact]
        public void AReportEditedIsLockedForThisStationAndUnlockedByTheServerWhenCancelled()
        {
            using (var area = new ReportingArea(accession: "A1001"))
            {
                area.NewReport();
                Assert.IsType<EditReportOnTypedOnlyStationState>(area.State);
                XElement locked = area.Reports.Single();
                Assert.Equal(new[] { "LB", Environment.MachineName }, new[] { (string)locked.Attribute("Status"), (string)locked.Attribute("LockedBy") });

                area.State.CancelReport(new CancelReportEvent(this, EventArgs.Empty));
                area.ShowRefreshedReport();

                Assert.IsType<ViewReportState>(area.State);
                XElement unlocked = area.Reports.Single();
                Assert.Equal(new[] { "NL", "" }, new[] { (string)unlocked.Attribute("Status"), (string)unlocked.Attribute("LockedBy") });
                Assert.Contains("No intracranial abnormality.", area.Text);
            }
        }

        [Fact]
        public void AReportSavedBeforeEditedAndSignedIsKeptSignedWithTheTextTyped()
        {
            using (var area = new ReportingArea(accession: "A1001"))
            {
                // The edit button of the report the server gave; more text typed, then signed.
                area.NewReport();
                Assert.IsType<EditReportOnTypedOnlyStationState>(area.State);
                area.Type("Small cyst. ");
                area.State.SignReport(new SignReportEvent(this, EventArgs.Empty));

                Assert.IsType<ViewReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal(new[] { "PV", "" }, new[] { "Status", "LockedBy" }.Select(a => (string)report.Attribute(a)));
                Assert.Contains("No intracranial abnormality.", (string)report.Element("Body"));
                Assert.Contains("Small cyst.", (string)report.Element("Body"));
            }
        }

        [Fact]
        public void AReportLeftLockedByThisStationIsUnlockedWhenTheStudyIsShownAgain()
        {
            // The report this user held for editing at this station when the client went down.
            using (var area = new ReportingArea(reports =>
            {
                XElement held = reports.Element("Report");
                held.SetAttributeValue("Status", "LB");
                held.SetAttributeValue("StatusBeforeLock", "NL");
                held.SetAttributeValue("LockedBy", Environment.MachineName);
                held.SetAttributeValue("ChangedBy", LoginSessionManager.GetDefaultSession().UserId);
            }, accession: "A1001"))
            {
                area.ShowRefreshedReport();

                Assert.IsType<ViewReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal(new[] { "NL", "" }, new[] { (string)report.Attribute("Status"), (string)report.Attribute("LockedBy") });
            }
        }

        [Fact]
        public void TheSpeechMikeButtonsStopRewindAndPlayBackTheDictation()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea { Radio = "_digitalRadio" })
            {
                // A new digital dictation, recorded with the SpeechMike.
                area.NewReport();
                var recorder = ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl;
                area.Record();
                Assert.Equal(SMAUDIOLib.SmXAudioState.stop, recorder.SmAudio.CurrentState);
                Assert.InRange(recorder.WaveLength, 250, 10000);

                area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudFastRewindPressed);
                area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudFastRewindReleased);
                Assert.Equal(0, recorder.SmAudio.SoundPosition);
                area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudPlayPressed);
                Assert.Equal(recorder.WaveLength, recorder.SmAudio.SoundPosition);
                recorder.CancelDictation();
            }
        }

        /// <summary>The finish-reporting dialog answered: submit, then OK (once the dialog has set itself up).</summary>
        private static bool Submitting(Form dialog)
        {
            if (dialog.Name != "FinishReportingDialogView")
                return false;
            var submit = (RadioButton)dialog.Controls.Find("radioButtonSubmitReport", true).Single();
            if (submit.Enabled)
            {
                submit.PerformClick();
                dialog.BeginInvoke(new Action(() => ((Button)dialog.Controls.Find("buttonOk", true).Single()).PerformClick()));
            }
            return true;
        }

        [Fact]
        public void ADigitalDictationEndedWithTheSpeechMikeIsSubmittedToTheServer()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea { Radio = "_digitalRadio" })
            {
                area.Answer = Submitting;
                area.NewReport();
                Assert.IsType<NewDigitalDictationState>(area.State);
                area.RecordInTheRecorder();
                area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudEOLPressed);

                Assert.IsType<ViewDigitalDictationState>(area.State);
                XElement dictation = XDocument.Load(Path.Combine(area.Login.DataFolder, "reports.xml")).Root.Elements("Dictation").Single();
                Assert.Equal(new[] { "104", "11", "PND_GROUP" }, new[] { "ExamKeys", "Author", "Status" }.Select(a => (string)dictation.Attribute(a)));
                // The recording (a wave file longer than its header).
                Assert.True(Convert.FromBase64String((string)dictation.Element("Body")).Length > 44);
            }
        }

        [Fact]
        public void ANewOfflineDictationEndedWithTheSpeechMikeIsSubmittedForRecognitionWithItsContext()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            {
                string speechMagic = Environment.GetEnvironmentVariable("SMSystemRoot");
                using (var area = new ReportingArea { Radio = "_offlineRadio", Answer = Submitting })
                {
                    area.NewReport();
                    Assert.IsType<NewOfflineDictationState>(area.State);
                    area.RecordInTheRecorder();
                    area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudEOLPressed);

                    Assert.IsType<ViewOfflineDictationState>(area.State);
                    XElement dictation = Dictation(area);
                    Assert.Equal(new[] { "104", "PND_RCG", "Offline", "RADIOLOGY" }, new[] { "ExamKeys", "Status", "Mode", "Context" }.Select(a => (string)dictation.Attribute(a)));
                    // Queued for recognition at SpeechMagic by the station (the RIS not in server mode), marked imported at the server.
                    Assert.Contains("Context=RADIOLOGY", File.ReadAllText(Path.Combine(speechMagic, "JOBS", "Dictation" + (string)dictation.Attribute("Key") + ".JOB")));
                    Assert.NotNull(dictation.Attribute("ImportedForRecognition"));
                }
            }
        }

        [Fact]
        public void ANewOfflineDictationSpeechMagicCannotQueueIsDeletedAgainAtTheServer()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            {
                string speechMagic = Environment.GetEnvironmentVariable("SMSystemRoot");
                // SpeechMagic's job queue unusable (a file where its folder should be).
                File.WriteAllText(Path.Combine(speechMagic, "JOBS"), "");
                using (var area = new ReportingArea { Radio = "_offlineRadio", Answer = Submitting })
                {
                    area.NewReport();
                    area.Record();
                    area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudEOLPressed);

                    // The hand-off refused, its retry question cancelled: the dictation just saved is deleted, none waits for
                    // a recognition that never comes; the study has no report again.
                    Assert.Contains("LR_SUBMIT_DICTATION_FAILED", area.Dialogs);
                    Assert.Null(Dictation(area));
                    area.ShowRefreshedReport(false);
                    Assert.IsType<NoReportState>(area.State);
                }
            }
        }

        [Fact]
        public void ADigitalDictationTheServerRefusesIsNotShownAsSaved()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea { Radio = "_digitalRadio", Answer = Submitting })
            {
                area.NewReport();
                area.Record();
                // Meanwhile another station took the exam, so the server refuses the dictation ended here.
                var admin = new ZenlaDex.User.Security.Web.Services.Proxy.LoginService { Url = area.Login.Prefix + "AppServer/LoginService.asmx", Credentials = new System.Net.NetworkCredential("admin", "admin") };
                var signoff = new ZenlaDex.Ris.Web.Services.Proxy.SignoffService(new Client.Tests.Messaging.ServerMessagesTests.Ticket(admin.Login().Ticket)) { Url = WebServices.Current.ReportSignOffService.Url };
                signoff.UnlockExamsForDictation(new[] { 104 });
                signoff.LockExamsForDictation(new[] { 104 }, "OTHER-STATION");
                area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudEOLPressed);

                // Nothing kept, and the text area does not show a saved dictation.
                Assert.Null(Dictation(area));
                Assert.IsNotType<ViewDigitalDictationState>(area.State);
            }
        }

        [Fact]
        public void AnInteractiveDictationTheServerRefusesOnSuspendIsToldAndNotKeptAsSaved()
        {
            // The Administrator's interactive reporting, on a SpeechMagic station where its speech user CDIAZ has its profile.
            using (new SpeechProfile("CDIAZ"))
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(user: "admin"))
            {
                area.NewReport();
                Assert.IsType<NewOnlineDictationState>(area.State);
                area.Type("Liver normal. ");
                // Meanwhile the report started here was freed and another station took the exam, so the server refuses the
                // dictation suspended here.
                var admin = new ZenlaDex.User.Security.Web.Services.Proxy.LoginService { Url = area.Login.Prefix + "AppServer/LoginService.asmx", Credentials = new System.Net.NetworkCredential("admin", "admin") };
                var signoff = new ZenlaDex.Ris.Web.Services.Proxy.SignoffService(new Client.Tests.Messaging.ServerMessagesTests.Ticket(admin.Login().Ticket)) { Url = WebServices.Current.ReportSignOffService.Url };
                signoff.UnlockReports(new[] { EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey.ToString() });
                signoff.LockExamsForDictation(new[] { 104 }, "OTHER-STATION");
                area.State.Suspend(new SuspendEvent(this, EventArgs.Empty));

                // Nothing kept; the user is told, and the model holds no dictation the server lacks.
                Assert.Null(Dictation(area));
                Assert.Contains("LR_SAVE_FAILED_TRY_AGAIN", area.Dialogs);
                Assert.Null(EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation);
            }
        }

        /// <summary>The RIS keeps addenda as reports of their own (extended addenda), as it does for dictated ones.</summary>
        private static void ExtendedAddenda(XElement ris)
        {
            ris.Add(new XElement("ServerParameter", new XAttribute("Name", "TEXTAREA.ADDENDUM_EXTENDED"), new XAttribute("Value", "Y")));
        }

        [Fact]
        public void ADigitalAddendumDictationEndedWithTheSpeechMikeIsKeptByTheServerWithTheValidatedReport()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(ValidatedReport, ExtendedAddenda) { Radio = "_digitalRadio", Answer = Submitting })
            {
                // The addendum button of the validated report, a digital dictation chosen in the report options.
                area.NewReport();
                Assert.Equal("NewDigitalAddendumDictationState", area.State.GetType().Name);
                Assert.Equal(Environment.MachineName, (string)area.Reports.Single().Attribute("LockedBy"));
                area.Record();
                area.Press(SMAUDIOLib.SmXAudioControlDeviceEvent.smxaudEOLPressed);

                // Kept by the server as an addendum of the report, which it freed; the study is shown with the addendum.
                XElement dictation = Dictation(area);
                Assert.Equal(new[] { "104", "11", "A", "7" }, new[] { "ExamKeys", "Author", "Type", "Report" }.Select(a => (string)dictation.Attribute(a)));
                Assert.True(Convert.FromBase64String((string)dictation.Element("Body")).Length > 44);
                // The report freed, its reviewer kept (the finish-reporting dialog offers none for a dictated addendum).
                Assert.Equal(new[] { "VL", "11", "" }, new[] { "Status", "Reviewer", "LockedBy" }.Select(a => (string)area.Reports.Single().Attribute(a)));
                area.ShowRefreshedReport();
                Assert.Equal("ViewDigitalAddendumDictationState", area.State.GetType().Name);
            }
        }

        [Fact]
        public void ANewReportAnotherUserStartedMeanwhileIsShownLockedWithItsStatus()
        {
            using (var area = new ReportingArea())
            {
                // Another user starts a new report on the exam at another station after the study was shown here.
                var admin = new ZenlaDex.User.Security.Web.Services.Proxy.LoginService { Url = area.Login.Prefix + "AppServer/LoginService.asmx", Credentials = new System.Net.NetworkCredential("admin", "admin") };
                var signoff = new ZenlaDex.Ris.Web.Services.Proxy.SignoffService(new Client.Tests.Messaging.ServerMessagesTests.Ticket(admin.Login().Ticket)) { Url = WebServices.Current.ReportSignOffService.Url };
                var author = new[] { new PersonInfoType { OtherIds = new[] { new IdType { IdText = "12", IdDomain = "KEY" } } } };
                signoff.MakeNewReport(new[] { 104 }, new ZenlaDex.Clinical.Data.Report.ReportDetailsContainer { ReportAuthor = author, ReportResponsible = author }, "OTHER-STATION", "test");

                // The new report button: the report options find the report and refuse; the report is asked for again.
                area.NewReport();
                Assert.Contains("LR_REPORT_DETECTED", area.Dialogs);
                area.ShowRefreshedReport();

                // Shown read-only with the RIS status line of a started report; nothing changed at the server.
                Assert.IsType<LockedState>(area.State);
                var model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                Assert.Equal(ZenlaDex.Clinical.Data.Report.ReportStatusCode.NewReportLocked, model.ReportStatus);
                Assert.Equal("LR_REPORTING_STATUS_REPORT_STARTED", ControllerRegistry.Instance.ReportingStatusController.GetReportingStatusText(model.ReportingStatusInfo));
                area.NewReport();
                Assert.IsType<LockedState>(area.State);
                Assert.Equal(new[] { "LS", "OTHER-STATION" }, new[] { "Status", "LockedBy" }.Select(a => (string)area.Reports.Single().Attribute(a)));
            }
        }

        /// <summary>The study statuses the text area publishes.</summary>
        private sealed class StudyStatuses : List<StatusUpdateEvent>, IHandleLocal<StatusUpdateEvent>
        {
            public void HandleEvent(StatusUpdateEvent status)
            {
                Add(status);
            }
        }

        /// <summary>A digital dictation this radiologist saved on the exam: half a second of recording (a wave file).</summary>
        private static void SavedDictation(XElement reports)
        {
            reports.Add(new XElement("Dictation", new XAttribute("Key", 3), new XAttribute("ExamKeys", "104"),
                new XAttribute("Author", 11), new XAttribute("Reviewer", 11), new XAttribute("Template", 1), new XAttribute("Status", "DICT_SVD"), new XAttribute("Mode", "Digital"),
                new XAttribute("Workstation", ""), new XAttribute("LastChange", "2026-12-10T09:00:00.000"), new XElement("Body", new XAttribute("Format", "WAV"), Convert.ToBase64String(new byte[44 + 16000]))));
        }

        private static XElement Dictation(ReportingArea area)
        {
            return XDocument.Load(Path.Combine(area.Login.DataFolder, "reports.xml")).Root.Element("Dictation");
        }

        [Fact]
        public void ADigitalDictationSavedEarlierIsEditedWithMoreRecordingAndSubmitted()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(SavedDictation))
            {
                var statuses = new StudyStatuses();
                ControllerRegistry.Instance.PostStudyController.EventAggregator.Subscribe(statuses, typeof(StatusUpdateEvent));
                area.ShowRefreshedReport();
                Assert.IsType<ViewDigitalDictationState>(area.State);
                // The edit button: the dictation held for this station, its recording opened; half a second more recorded.
                area.NewReport();
                Assert.IsType<EditDigitalDictationState>(area.State);
                Assert.Equal(Environment.MachineName, (string)Dictation(area).Attribute("LockedBy"));
                area.Record();
                area.State.SubmitForCorrection(new SubmitForCorrectionEvent(this, EventArgs.Empty));

                // Saved by the server: the study is dictated.
                Assert.IsType<ViewDigitalDictationState>(area.State);
                Assert.Equal(PacsStudyStatus.Dictated, statuses.Last().Status);
                XElement dictation = Dictation(area);
                Assert.Equal(new[] { "PND_GROUP", "11", null }, new[] { "Status", "Reviewer", "LockedBy" }.Select(a => (string)dictation.Attribute(a)));
                // The recording saved again, with what was added.
                Assert.True(Convert.FromBase64String((string)dictation.Element("Body")).Length > 44 + 16000 + 32 * 250);
            }
        }

        [Fact]
        public void AnOfflineDictationSavedEarlierIsEditedAndQueuedForRecognitionInItsContext()
        {
            // An offline dictation saved in the context CARDIOLOGY (the user's own being RADIOLOGY).
            Action<XElement> saved = reports =>
            {
                SavedDictation(reports);
                reports.Element("Dictation").SetAttributeValue("Mode", "Offline");
                reports.Element("Dictation").SetAttributeValue("Context", "CARDIOLOGY");
            };
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(saved))
            {
                area.ShowRefreshedReport();
                Assert.IsType<ViewOfflineDictationState>(area.State);
                // The edit button: the audio wizard first (the station's sound levels never set), then the dictation held
                // for this station.
                area.NewReport();
                Assert.IsType<EditOfflineDictationState>(area.State);
                Assert.Equal(Environment.MachineName, (string)Dictation(area).Attribute("LockedBy"));
                area.Record();
                area.State.SubmitForCorrection(new SubmitForCorrectionEvent(this, EventArgs.Empty));

                // Saved again with what was added, sent for recognition, and queued at SpeechMagic in the dictation's own context.
                Assert.IsType<ViewOfflineDictationState>(area.State);
                XElement dictation = Dictation(area);
                Assert.Equal(new[] { "PND_RCG", "Offline", "CARDIOLOGY", null }, new[] { "Status", "Mode", "Context", "LockedBy" }.Select(a => (string)dictation.Attribute(a)));
                Assert.True(Convert.FromBase64String((string)dictation.Element("Body")).Length > 44 + 16000 + 32 * 250);
                Assert.Contains("Context=CARDIOLOGY", File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("SMSystemRoot"), "JOBS", "Dictation3.JOB")));
            }
        }

        [Fact]
        public void ADigitalAddendumDictationSavedEarlierIsEditedWithMoreRecordingAndSubmitted()
        {
            // The dictation saved earlier is an addendum of the validated report.
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(reports =>
            {
                ValidatedReport(reports);
                SavedDictation(reports);
                reports.Element("Dictation").Add(new XAttribute("Type", "A"), new XAttribute("Report", 7));
            }, ExtendedAddenda))
            {
                area.ShowRefreshedReport();
                Assert.Equal("ViewDigitalAddendumDictationState", area.State.GetType().Name);
                // The edit button: the dictation held for this station; half a second more recorded, then submitted.
                area.NewReport();
                Assert.Equal("EditDigitalAddendumDictationState", area.State.GetType().Name);
                Assert.Equal(Environment.MachineName, (string)Dictation(area).Attribute("LockedBy"));
                area.Record();
                area.State.SubmitForCorrection(new SubmitForCorrectionEvent(this, EventArgs.Empty));

                Assert.Equal("ViewDigitalAddendumDictationState", area.State.GetType().Name);
                XElement dictation = Dictation(area);
                Assert.Equal(new[] { "PND_GROUP", "A", "7", null }, new[] { "Status", "Type", "Report", "LockedBy" }.Select(a => (string)dictation.Attribute(a)));
                Assert.True(Convert.FromBase64String((string)dictation.Element("Body")).Length > 44 + 16000 + 32 * 250);
                // The report, held while the addendum was edited, freed with its status.
                Assert.Equal(new[] { "VL", "" }, new[] { "Status", "LockedBy" }.Select(a => (string)area.Reports.Single().Attribute(a)));
            }
        }

        [Fact]
        public void ADictatedAddendumAnotherStationHoldsIsNotEditedAndItsReportStaysValidated()
        {
            // The dictation saved earlier, an addendum of the validated report, is being edited at another station.
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(reports =>
            {
                ValidatedReport(reports);
                SavedDictation(reports);
                reports.Element("Dictation").Add(new XAttribute("Type", "A"), new XAttribute("Report", 7), new XAttribute("LockedBy", "OTHER-STATION"));
            }, ExtendedAddenda))
            {
                area.ShowRefreshedReport();
                Assert.Equal("ViewDigitalAddendumDictationState", area.State.GetType().Name);
                // The edit button: the server refuses the dictation; the report it amends is not held for this station either.
                area.NewReport();
                Assert.Equal("ViewDigitalAddendumDictationState", area.State.GetType().Name);
                Assert.Equal(new[] { "VL", "" }, new[] { "Status", "LockedBy" }.Select(a => (string)area.Reports.Single().Attribute(a)));
            }
        }

        [Fact]
        public void TheReportOptionsOfADigitalDictationSavedEarlierAreChangedAtTheServer()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(SavedDictation) { Radio = "_digitalRadio", Priority = "2" })
            {
                area.ShowRefreshedReport();
                Assert.IsType<ViewDigitalDictationState>(area.State);
                // The report options button: the dictation held while the dialog is open; another priority chosen.
                area.State.ChangeReportAttributes(new ReportAttributesEvent(this, EventArgs.Empty));
                area.ShowRefreshedReport();

                Assert.IsType<ViewDigitalDictationState>(area.State);
                Assert.Equal(new[] { "DICT_SVD", "2", "1", null }, new[] { "Status", "Priority", "Template", "LockedBy" }.Select(a => (string)Dictation(area).Attribute(a)));
            }
        }

        [Fact]
        public void TheReportOptionsOfTheReportSavedBeforeNameItsAuthorAndKeepTheReviewerChosenAtTheServer()
        {
            using (var area = new ReportingArea(accession: "A1001") { Reviewer = "11" })
            {
                // CT HEAD's report by Anna Berg (General template): the report options button, the author as reviewer chosen.
                area.State.ChangeReportAttributes(new ReportAttributesEvent(this, EventArgs.Empty));
                area.ShowRefreshedReport();

                Assert.Equal("Berg Anna", area.Author);
                Assert.Equal(new[] { "11", "11", "1", "" }, new[] { "Author", "Reviewer", "Template", "LockedBy" }.Select(a => (string)area.Reports.Single().Attribute(a)));
            }
        }

        [Fact]
        public void ADigitalDictationWhoseEditIsCancelledIsReleasedByTheServerUnchanged()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportingArea(SavedDictation))
            {
                area.ShowRefreshedReport();
                area.NewReport();
                Assert.IsType<EditDigitalDictationState>(area.State);
                area.State.CancelReport(new CancelReportEvent(this, EventArgs.Empty));
                area.ShowRefreshedReport();

                Assert.IsType<ViewDigitalDictationState>(area.State);
                XElement dictation = Dictation(area);
                Assert.Equal(new[] { "DICT_SVD", "2026-12-10T09:00:00.000", null }, new[] { "Status", "LastChange", "LockedBy" }.Select(a => (string)dictation.Attribute(a)));
            }
        }

        [Fact]
        public void ANewReportLeftLockedByThisUserAtThisStationIsDeletedWhenTheStudyIsShownAgain()
        {
            // The new report this user started at this station (never saved) when the client went down.
            using (var area = new ReportingArea(reports =>
            {
                XElement started = reports.Element("Report");
                started.SetAttributeValue("Status", "LS");
                started.SetAttributeValue("LockedBy", Environment.MachineName);
                started.SetAttributeValue("ChangedBy", LoginSessionManager.GetDefaultSession().UserId);
                started.Element("Body").ReplaceWith(new XElement("Body"));
            }, accession: "A1001"))
            {
                Assert.Empty(area.Reports);
                area.ShowRefreshedReport(false);

                // No report: a new one can be started.
                Assert.IsType<NoReportState>(area.State);
                area.NewReport();
                Assert.IsType<NewTypedReportState>(area.State);
            }
        }

        [Fact]
        public void ADbCheckToolResultWithItsKeyAtTheStartIsKeptWhole()
        {
            string result = Path.GetTempFileName(), kept = Path.GetTempFileName();
            File.WriteAllText(result, "Table;Rows\nREPORT;3\n");

            new global::Reporting.ClsReport().ParseDbCheckToolResultFile(result, kept, "Table");

            Assert.Equal("Table;Rows\nREPORT;3\n", File.ReadAllText(kept));
        }
    }
}
