/*
 * Tests of the study comments features that run against a live login session and read the results
 * back from the server, through its study service or its files in the login's data folder. Some
 * tests drive StudyCommentsModel directly and catch its answers by subscribing to events for the
 * length of a call. The others drive the controls of the comments view, calling private handlers
 * by reflection and answering modal dialogs with WinForms timers that tick while the handler's
 * modal loop runs. Finally blocks put back the shared state each test changed: TaskData, the study
 * cache's query interface, user preferences, the site's timers and the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Client.Tests.ListArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.StudyComments;
using ZenlaDex.TextArea;
using ZenlaDex.WorkList;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// The shared "Login session" collection stops xUnit from running these tests in parallel with
    /// others that use the same login and the same process-wide singletons.
    /// </summary>
    [Collection("Login session")]
    public class StudyCommentsTests
    {
        /// <summary>
        /// The comments view's control that adds a comment to the shown study; the view gets the study with the study's
        /// report (after the study list), on a busy machine later.
        /// </summary>
        private static StudyCommentControl AddControl()
        {
            // A delegate rather than a one-off query, so that each call sees controls created
            // since the last one. The filter on Create keeps only the add control and leaves out
            // any controls that show existing comments.
            Func<IEnumerable<StudyCommentControl>> adds = () => TextAreaTests.All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyCommentControl>().Where(c => c.CommentState == StudyCommentState.Create);
            // The view gets the study asynchronously, so messages are pumped until at least one
            // add control appears.
            DisplayTests.PumpUntil(() => adds().Any());
            // Single throws if the view holds more than one add control, so the test expects
            // exactly one.
            return adds().Single();
        }

        [Fact]
        public void AStudyCommentAddedIsKeptByTheServerAndListedWithTheStudy()
        {
            using (var login = new GrantedLogin())
            {
                try
                {
                    TextAreaTests.FreshTaskData();
                    // Only the identifying fields are filled in. The plain UID and the global id
                    // name the same seeded study, which already holds one comment.
                    var study = new StudyInfo
                    {
                        ID = new IdType { IdDomain = "", IdText = "1.2.826.0.1.3680043.2.1.2" },
                        GlobalStudyId = new GlobalStudyId { StudyRef = 2, StudyUid = "1.2.826.0.1.3680043.2.1.2", ClusterId = "1" }
                    };
                    Comment[] answered = null;
                    // The handler keeps the comment array the model publishes after a change.
                    TaskData.StudyCommentsUpdated updated = (s, comments) => answered = comments;
                    // Subscribed before the call and removed right after it. The assertion below
                    // reads answered without pumping, so the event must be raised during
                    // SetPacsStudyComments, or answered stays null and Select throws.
                    TaskData.Instance.studyCommentsUpdated += updated;
                    var model = new StudyCommentsModel(() => new AdminConfigService());
                    model.SetPacsStudyComments(new StudyCommentsContext(new Comment { Text = "Fracture of the 5th rib.", Author = "Doctor Test", ChangeDate = DateTime.Now, ChangeDateSpecified = true }, StudyCommentAction.Add, study));
                    TaskData.Instance.studyCommentsUpdated -= updated;
                    // The server's list after the add: the seeded comment first, then the new one.
                    Assert.Equal(new[] { "Compared with prior chest film.", "Fracture of the 5th rib." }, answered.Select(c => c.Text));

                    // A later look at the study (the comments tab's poll) lists both, the new one by its author.
                    Comment[] added = null;
                    // A second model instance, so the poll shares no state with the model that
                    // made the change.
                    var poll = new StudyCommentsModel(() => new AdminConfigService());
                    poll.pollingCommentsUpdated += (a, e, d) => added = a;
                    // With an empty known list, every comment on the server counts as added. Two
                    // on the server give an added array of length 2.
                    poll.CheckStudyCommentsForUpdates(study, new Comment[0]);
                    // The poll answers asynchronously, so messages are pumped until the event has
                    // set added.
                    DisplayTests.PumpUntil(() => added != null);
                    Assert.Equal(2, added.Length);
                    Assert.Equal("Doctor Test", added.Single(c => c.Text == "Fracture of the 5th rib.").Author);
                }
                finally
                {
                    TaskData.FlushInstance();
                }
            }
        }
    
        [Fact]
        public void ACommentAddedThroughTheCommentsViewIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                // The bare form serves as the controller's component container, and its first
                // control is the comments view used below.
                var form = new System.Windows.Forms.Form();
                // The private static preferences are saved by reflection. SetPreferences below
                // replaces them for the whole process, and the finally block restores them.
                object preferencesBefore = typeof(UserPreferences).GetField("preferences", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var controller = new StudyCommentsController { ComponentContainer = form };
                try
                {
                    TextAreaTests.FreshTaskData();
                    var id = new IdType { IdDomain = "", IdText = "1.2.826.0.1.3680043.2.1.2" };
                    // The user's rights and the study cache they are read from (it queries the server), as the main window sets them up.
                    System.Xml.XmlNode preferences = new ZenlaDex.User.Web.Services.Proxy.UserWebService(LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/UserWebService.asmx" }.GetPreferences();
                    UserPreferences.SetPreferences(new Preferences(preferences));
                    LoginSessionManager.SetAuthorizationContext(preferences.SelectSingleNode("//authorization").OuterXml);
                    // The study cache is a process-wide singleton. It is cleaned, then given a
                    // live query interface, and both steps are undone in the finally block.
                    PacsStudyCache.GetInstance().Cleanup();
                    PacsStudyCache.GetInstance().QueryStudyInterface = new QueryStudyInterface();
                    controller.Initialize();
                    // Reading Handle forces the view's window to be created before a study is set.
                    // The value itself is not used.
                    IntPtr handle = form.Controls[0].Handle;
                    // The study as the server answers it, with the user's rights on it: the view offers the add control.
                    controller.TheStudy = WebServices.Current.StudyService.GetStudy(id);
                    // Finds the add control inside newStudyCommentPanel at any depth. Single
                    // demands exactly one panel and one add control in it.
                    var add = form.Controls[0].Controls.Find("newStudyCommentPanel", true).Single().Controls.OfType<StudyCommentControl>().Single();
                    add.Controls.Find("commentText", true).Single().Text = "Old healed fracture.";
                    // The save handler is private, so it is invoked by reflection with a null
                    // sender, as a button click would call it.
                    typeof(StudyCommentControl).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(add, new object[] { null, EventArgs.Empty });

                    // Read back from the server rather than from the controller, so the assertion
                    // checks what was kept.
                    StudyInfo kept = WebServices.Current.StudyService.GetStudy(id);
                    Assert.Contains("Old healed fracture.", kept.PacsStudyComments.Select(c => c.Text));
                    // The text area shows the study's comments afresh (as on the model's answer): an empty add control again.
                    controller.UpdateStudyComments(kept);
                }
                finally
                {
                    // Order of teardown: the controller shuts down while its container still
                    // exists, and the form is disposed after it.
                    controller.ShutDown();
                    form.Dispose();
                    PacsStudyCache.GetInstance().QueryStudyInterface = null;
                    PacsStudyCache.GetInstance().Cleanup();
                    UserPreferences.SetPreferences((Preferences)preferencesBefore);
                    TaskData.FlushInstance();
                }
            }
        }

        [Fact]
        public void TheCommentsPollReportsACommentEditedAndOneDeletedSinceTheStudyWasShown()
        {
            using (var login = new GrantedLogin())
            {
                try
                {
                    TextAreaTests.FreshTaskData();
                    var study = new StudyInfo
                    {
                        ID = new IdType { IdDomain = "", IdText = "1.2.826.0.1.3680043.2.1.2" },
                        GlobalStudyId = new GlobalStudyId { StudyRef = 2, StudyUid = "1.2.826.0.1.3680043.2.1.2", ClusterId = "1" }
                    };
                    Comment[] shown = null;
                    TaskData.StudyCommentsUpdated updated = (s, comments) => shown = comments;
                    TaskData.Instance.studyCommentsUpdated += updated;
                    var model = new StudyCommentsModel(() => new AdminConfigService());
                    // A second comment is added first, so that there is something to delete later.
                    model.SetPacsStudyComments(new StudyCommentsContext(new Comment { Text = "Second look.", Author = "Doctor Test" }, StudyCommentAction.Add, study));
                    // The array published after the add becomes the list the poll compares
                    // against, as if the study had been shown at that point.
                    Comment[] known = shown;
                    // A clone is edited, so the known array keeps the old text. Editing the known
                    // instance itself would leave the poll with no difference to report.
                    Comment edited = (Comment)known.Single(c => c.Text == "Compared with prior chest film.").Clone();
                    edited.Text = "Compared with prior chest film of 2025.";
                    model.SetPacsStudyComments(new StudyCommentsContext(edited, StudyCommentAction.Edit, study));
                    // The delete passes the instance from the known array, so the comment is named
                    // by its server identity.
                    model.SetPacsStudyComments(new StudyCommentsContext(known.Single(c => c.Text == "Second look."), StudyCommentAction.Delete, study));
                    TaskData.Instance.studyCommentsUpdated -= updated;

                    Comment[] added = null, changed = null, deleted = null;
                    // A separate flag, because added stays null when nothing was added, so the
                    // test cannot wait on added.
                    bool polled = false;
                    model.pollingCommentsUpdated += (a, e, d) => { added = a; changed = e; deleted = d; polled = true; };
                    // Compared with known, the server now differs by one edited comment and one
                    // missing comment, and has no new ones.
                    model.CheckStudyCommentsForUpdates(study, known);
                    DisplayTests.PumpUntil(() => polled);
                    Assert.Null(added);
                    Assert.Equal("Compared with prior chest film of 2025.", changed.Single().Text);
                    Assert.Equal("Second look.", deleted.Single().Text);
                }
                finally
                {
                    TaskData.FlushInstance();
                }
            }
        }
    
        [Fact]
        public void AVoiceCommentAddedKeepsItsClipOnTheServerAndComesBackWithTheStudy()
        {
            using (var login = new GrantedLogin())
            {
                try
                {
                    TextAreaTests.FreshTaskData();
                    var study = new StudyInfo
                    {
                        ID = new IdType { IdDomain = "", IdText = "1.2.826.0.1.3680043.2.1.2" },
                        GlobalStudyId = new GlobalStudyId { StudyRef = 2, StudyUid = "1.2.826.0.1.3680043.2.1.2", ClusterId = "1" }
                    };
                    // The comments view's add, as the post-study controller joins it: the recorder's file (written
                    // here) sent to the server through the text area's model, then the comment with the clip's UID.
                    var postStudy = new PostStudyModel("doctor");
                    // Binds the post-study model to the current TaskData before any voice clip
                    // calls.
                    postStudy.UpdateData(TaskData.Instance, false);
                    // The recorder's temporary file path. The bytes written there make up the clip
                    // that is sent.
                    string recorded = postStudy.RetrieveTemporaryVoiceClipPath();
                    byte[] clip = { 0x52, 0x49, 0x46, 0x46, 1, 2, 3, 4 };
                    System.IO.File.WriteAllBytes(recorded, clip);
                    // AddVoiceClip uploads the file and returns the clip's UID, which the comment
                    // carries in SopInstanceUid.
                    var voice = new Comment { Format = CommentFormat.Voice, Text = "0:00:02", Author = "Doctor Test", SopInstanceUid = postStudy.AddVoiceClip(2, recorded) };
                    Comment[] answered = null;
                    TaskData.StudyCommentsUpdated updated = (s, comments) => answered = comments;
                    TaskData.Instance.studyCommentsUpdated += updated;
                    new StudyCommentsModel(() => new AdminConfigService()).SetPacsStudyComments(new StudyCommentsContext(voice, StudyCommentAction.Add, study));
                    TaskData.Instance.studyCommentsUpdated -= updated;

                    // The server's answer must hold exactly one voice comment, and its UID is used
                    // to fetch the clip.
                    Comment kept = answered.Single(c => c.Format == CommentFormat.Voice);
                    // The clip fetched afresh from the server (the local copy gone), as the comments view asks for it.
                    System.IO.File.Delete(postStudy.RetrieveVoiceClip(kept.SopInstanceUid));
                    // A byte-for-byte match with the array written above proves that the clip
                    // round-tripped through the server.
                    Assert.Equal(clip, System.IO.File.ReadAllBytes(postStudy.RetrieveVoiceClip(kept.SopInstanceUid)));
                }
                finally
                {
                    TaskData.FlushInstance();
                }
            }
        }

        [Fact]
        public void AVoiceClipRecordedThroughTheCommentsViewIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                // A site with advanced study comments: the comments view offers voice clips.
                string site = System.IO.Path.Combine(login.DataFolder, "site.xml");
                // site.xml is changed and saved before the client is opened below.
                var siteXml = System.Xml.Linq.XDocument.Load(site);
                siteXml.Root.Add(new System.Xml.Linq.XElement("AdvancedStudyCommentsEnabled", "true"));
                siteXml.Save(site);
                ApplicationController controller = null;
                // Ticks every 200 ms on the UI thread, so it can close a modal box while the test
                // thread sits in that box's modal loop.
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller);
                    var add = AddControl();
                    // The study comments tab chosen (the study's report, saved before, is on top).
                    Client.Tests.Reporting.ReportJobTests.ReportingArea.ChooseTabOf(add);
                    typeof(StudyCommentControl).GetMethod("audioLinkLabel_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(add, new object[] { null, null });
                    // Record about a second and a half through the recorder's buttons, stop, save.
                    var record = (System.Windows.Forms.Button)add.Controls.Find("cmdRecord", true).Single();
                    var stop = (System.Windows.Forms.Button)add.Controls.Find("cmdStop", true).Single();
                    // Precondition: the recorder must be ready before Record is clicked, or the
                    // timing below means nothing.
                    Assert.True(record.Enabled);
                    // An error box (modal) of the recorder or the save is closed and kept, so the test fails on it instead of hanging.
                    string error = null;
                    closer.Tick += (s, e) =>
                    {
                        // Any visible modal form counts as the error box. Its control texts are
                        // joined into the error message before it closes.
                        var box = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Modal && f.Visible);
                        if (box == null) return;
                        error = string.Join(" ", TextAreaTests.All(box).Select(c => c.Text));
                        box.Close();
                    };
                    // Started before Record, because a modal box raised by Record or Save would
                    // otherwise block the test with nothing to close it.
                    closer.Start();
                    record.PerformClick();
                    DateTime until = DateTime.Now.AddSeconds(1.5);
                    // Pumps rather than sleeps, so the recorder's messages and the closer's ticks
                    // are handled during the 1.5 seconds.
                    DisplayTests.PumpUntil(() => DateTime.Now > until);
                    stop.PerformClick();
                    typeof(StudyCommentControl).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(add, new object[] { null, EventArgs.Empty });
                    // Checked before any server reads, so a failure reports the text of the box
                    // instead of a later missing comment.
                    Assert.Null(error);

                    // The shown study's voice comment is read from the server. Single requires
                    // exactly one.
                    Comment voice = WebServices.Current.StudyService.GetStudy(TaskData.Instance.ShownStudyInfo.ID).PacsStudyComments.Single(c => c.Format == CommentFormat.Voice);
                    // The author the server kept must be the expected user's name.
                    Assert.Equal("Anna Berg", voice.Author);
                    // The server's clip: an 8 kHz 8-bit mono wave file of silence, of a second at least.
                    byte[] clip = System.IO.File.ReadAllBytes(System.IO.Path.Combine(login.DataFolder, "voicecomments", voice.SopInstanceUid + ".wav"));
                    Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(clip, 0, 4));
                    // In the canonical 44-byte RIFF/WAVE header, offset 40 holds the size of the
                    // data chunk in bytes.
                    int length = BitConverter.ToInt32(clip, 40);
                    // At 8000 one-byte samples per second, 8000 bytes is one second. The 1.5 s
                    // recording gives room above that bound.
                    Assert.True(length >= 8000, "recorded " + length + " bytes");
                    // The header plus the data must make up the whole file: for example, 44 +
                    // 12000 = 12044 bytes, with no extra chunks.
                    Assert.Equal(44 + length, clip.Length);
                    Assert.All(clip.Skip(44), b => Assert.Equal(0x80, b));
                }
                finally
                {
                    // The closer is disposed before the client closes, so it does not tick against
                    // forms that are being torn down.
                    closer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AFavouriteAddedInTheCommentsViewsFavouritesDialogIsKeptByTheServerAndGoesIntoTheComment()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                // The favourites dialog (modal) used as the user does: a new favourite for the study's modality (CT)
                // saved, then chosen with OK; closed after a while (from its opening) if it is still open.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                // MaxValue until the real deadline is set just before the dialog opens. A dialog
                // found after the deadline is only closed, so the test fails on its assertions
                // instead of hanging.
                DateTime until = DateTime.MaxValue;
                timer.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<FavouriteStudyCommentsDialog>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    // Stopped at once, because the button clicks below can pump messages, and a
                    // second tick must not handle the same dialog again.
                    timer.Stop();
                    Func<string, System.Windows.Forms.Control> find = name => dialog.Controls.Find(name, true).Single();
                    if (DateTime.Now < until)
                    {
                        find("cannedCommentText").Text = "No acute findings.";
                        ((System.Windows.Forms.Button)find("upButton")).PerformClick();
                        var list = (System.Windows.Forms.ListBox)find("cannedCommentList");
                        // Selects the new favourite by its text. IndexOf gives -1 if it is
                        // missing, and the selection is then cleared.
                        list.SelectedIndex = list.Items.Cast<object>().Select(c => c.ToString()).ToList().IndexOf("No acute findings.");
                        ((System.Windows.Forms.Button)find("okButton")).PerformClick();
                    }
                    // Close runs in both cases, so the dialog never stays open and blocks the
                    // test.
                    dialog.Close();
                };
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller);
                    var add = AddControl();
                    until = DateTime.Now.AddSeconds(30);
                    timer.Start();
                    // The handler opens the modal favourites dialog. The timer started above
                    // answers it inside the handler's modal loop.
                    typeof(StudyCommentControl).GetMethod("favouriteCommentsLabel_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(add, new object[] { null, null });
                    Assert.Contains("No acute findings.", add.Controls.Find("commentText", true).Single().Text);

                    // A fresh model loads the favourites from the server, so the assertion checks
                    // what was kept rather than the dialog's state.
                    var later = new StudyCommentsModel(() => new AdminConfigService());
                    System.Collections.ArrayList offered = null;
                    later.commentsLoaded += (s, c) => offered = c;
                    later.LoadComments();
                    // LoadComments answers through commentsLoaded asynchronously, so messages are
                    // pumped until offered is set.
                    DisplayTests.PumpUntil(() => offered != null);
                    Assert.Contains("No acute findings.", offered.Cast<object>().Select(c => c.ToString()));
                }
                finally
                {
                    // The timer is disposed before the client closes, so no tick runs against a
                    // closing client.
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
