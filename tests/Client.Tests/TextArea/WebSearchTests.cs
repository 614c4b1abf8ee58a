/*
 * Tests that drive the study view's web search tabs through their private handlers by reflection,
 * each inside its own GrantedLogin with DOE,JOHN's CT study opened. Configuring a tab opens a
 * modal dialog that blocks the invoking call, so a WinForms timer, started just before the
 * configure call, fills the dialog and presses its save handler from inside the dialog's own
 * message loop. The tests then read back the URL the tab searched (the private lastUrl field), the
 * tab's SearchConfiguration, or the preferences file written to the login's data folder. The
 * Search helper also rewrites the served study data first, so a test can vary the study
 * description.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Application;
using ZenlaDex.TextArea;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so these tests never overlap with
    /// one another's login or open dialogs.
    /// </summary>
    [Collection("Login session")]
    public class WebSearchTests
    {
        [Fact]
        public void AWebSearchTabAddedAndConfiguredSearchesTheShownStudyAndIsKeptInThePreferencesOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                // Declared outside the try so the finally block can pass it to GrantedLogin.Close
                // even when opening the client throws first.
                ApplicationController controller = null;
                // The configuration dialog (modal) answered as the user does: Google, OK (the study description ticked).
                var timer = new Timer { Interval = 100 };
                // A WinForms timer ticks on the UI thread through whatever message loop is
                // running, which is the modal dialog's loop while configureButton_Click waits on
                // it.
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<WebSearchConfigDialog>().FirstOrDefault();
                    // Ticks that come before the dialog is open, or after it has closed, do
                    // nothing, so the 100 ms interval only sets how soon the dialog is answered.
                    if (dialog == null) return;
                    ((ComboBox)typeof(WebSearchConfigDialog).GetField("searchEngineComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).SelectedItem = "Google";
                    // The handler is invoked with a null sender and empty arguments, so it is
                    // treated as the OK press.
                    typeof(WebSearchConfigDialog).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                };
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller);
                    // Single fails the test unless exactly one StudyView is shown after the study
                    // opens.
                    var studyView = TextAreaTests.All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyView>().Single();

                    // The tab control's "new" button, then the new tab's configure button.
                    typeof(StudyView).GetMethod("tabControl_NewPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(studyView, new object[] { null, EventArgs.Empty });
                    var tab = TextAreaTests.All(studyView).OfType<WebTabPage>().Single();
                    var webSearch = TextAreaTests.All(tab).OfType<WebSearch>().Single();
                    // The timer is started only here and stopped straight after, so it can answer
                    // no dialog except the one this configure call opens.
                    timer.Start();
                    typeof(WebSearch).GetMethod("configureButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(webSearch, new object[] { null, EventArgs.Empty });
                    timer.Stop();

                    // The study description "CT HEAD" reaches the query lowercased, with its space
                    // as "+": "ct+head".
                    Assert.Equal("http://www.google.com/search?hl=en&q=ct+head&btnG=Google+Search", typeof(WebTabPage).GetField("lastUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab));
                    ((ApplicationModel)typeof(ApplicationController).GetField("applicationModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)).SaveUserPreferences("");
                    string kept = File.ReadAllText(Path.Combine(login.DataFolder, "preferences.xml"));
                    Assert.Contains("WebSearchConfig", kept);
                    // Checking the tab's own TabUid ties the kept WebSearchConfig to this tab and
                    // not just to any saved search.
                    Assert.Contains(tab.SearchConfiguration.TabUid, kept);
                }
                finally
                {
                    // Disposed in finally so a failed test leaves no live timer that could answer
                    // a dialog in a later test.
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A web search tab added to DOE,JOHN's CT HEAD and configured in its dialog with a custom URL that names the user
        /// and the password: the tab searches with the user's id, but not with the user's login password.
        /// </summary>
        [Fact]
        public void ACustomSearchUrlIsGivenTheUserIdButNotTheLoginPassword()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<WebSearchConfigDialog>().FirstOrDefault();
                    if (dialog == null) return;
                    ((ComboBox)typeof(WebSearchConfigDialog).GetField("searchEngineComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).SelectedItem = "LR_CUSTOM";
                    ((TextBox)typeof(WebSearchConfigDialog).GetField("customText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = "http://intranet.example/search?user=[USER_ID]&password=[PASSWORD]&q=[SEARCH_TERMS]";
                    typeof(WebSearchConfigDialog).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                };
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller);
                    var studyView = TextAreaTests.All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyView>().Single();
                    typeof(StudyView).GetMethod("tabControl_NewPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(studyView, new object[] { null, EventArgs.Empty });
                    var tab = TextAreaTests.All(studyView).OfType<WebTabPage>().Single();
                    timer.Start();
                    typeof(WebSearch).GetMethod("configureButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(TextAreaTests.All(tab).OfType<WebSearch>().Single(), new object[] { null, EventArgs.Empty });
                    timer.Stop();

                    // The expected URL has [USER_ID] replaced by the default session's UserId,
                    // [PASSWORD] replaced by nothing and [SEARCH_TERMS] by "ct+head".
                    Assert.Equal("http://intranet.example/search?user=" + ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().UserId + "&password=&q=ct+head",
                        typeof(WebTabPage).GetField("lastUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab));
                }
                finally
                {
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A web search tab added to DOE,JOHN's CT HEAD (its description as the server's study service gives it the one
        /// given) and configured in its dialog as the user does: Google, the ignore words typed, OK. The URL the tab
        /// searched, and the configuration kept.
        /// </summary>
        private static string Search(string description, string ignore, out SearchConfiguration kept)
        {
            // Each call gets a login of its own, so the edited studies.xml is seen only by this
            // search.
            using (var login = new GrantedLogin())
            {
                string studies = Path.Combine(login.DataFolder, "studies.xml");
                XDocument data = XDocument.Load(studies);
                // Single throws unless exactly one Study carries the description "CT HEAD", so the
                // edit always hits that one study.
                data.Root.Elements("Study").Single(s => (string)s.Attribute("study.study_description") == "CT HEAD").SetAttributeValue("study.study_description", description);
                data.Save(studies);
                // Registered after the file is saved, so the handler's DataStore reads the folder
                // with the changed description.
                login.Server.Register("StudyInfoService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.EnterpriseStudyInfoService), new AppServer.StudyInfoServiceHandler(new AppServer.DataStore(login.DataFolder)));
                ApplicationController controller = null;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<WebSearchConfigDialog>().FirstOrDefault();
                    // The same answer as in the first test, plus the ignore words typed into
                    // ignoreText before save.
                    if (dialog == null) return;
                    ((ComboBox)typeof(WebSearchConfigDialog).GetField("searchEngineComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).SelectedItem = "Google";
                    ((TextBox)typeof(WebSearchConfigDialog).GetField("ignoreText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = ignore;
                    typeof(WebSearchConfigDialog).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                };
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller);
                    var studyView = TextAreaTests.All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyView>().Single();
                    typeof(StudyView).GetMethod("tabControl_NewPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(studyView, new object[] { null, EventArgs.Empty });
                    var tab = TextAreaTests.All(studyView).OfType<WebTabPage>().Single();
                    timer.Start();
                    typeof(WebSearch).GetMethod("configureButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(TextAreaTests.All(tab).OfType<WebSearch>().Single(), new object[] { null, EventArgs.Empty });
                    timer.Stop();
                    // Captured before the finally block closes the controller, so the caller gets
                    // the configuration as the dialog left it.
                    kept = tab.SearchConfiguration;
                    return (string)typeof(WebTabPage).GetField("lastUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);
                }
                finally
                {
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AStudyDescriptionWithAnAmpersandIsSearchedWhole()
        {
            SearchConfiguration kept;
            // "CT HEAD & NECK" becomes "ct+head+%26+neck"; the ampersand is escaped, so it cannot
            // end the q parameter and cut off "neck".
            Assert.Equal("http://www.google.com/search?hl=en&q=ct+head+%26+neck&btnG=Google+Search", Search("CT HEAD & NECK", "", out kept));
        }

        [Fact]
        public void IgnoreWordsTypedOnLinesOfTheirOwnAreEachKeptAndLeftOutOfTheSearch()
        {
            SearchConfiguration kept;
            // The two words are joined by Environment.NewLine, as typing them on separate lines in
            // the text box would give.
            string url = Search("CT HEAD", "head" + Environment.NewLine + "brain", out kept);
            Assert.Equal(new[] { "head", "brain" }, kept.IgnoreWords);
            // Removing "head" from "ct head" leaves "ct " with its space, which is why the query
            // ends "ct+" and not "ct".
            Assert.Equal("http://www.google.com/search?hl=en&q=ct+&btnG=Google+Search", url);
        }

        /// <summary>
        /// Two web search tabs added to DOE,JOHN's CT HEAD, the second dragged before the first: the order kept for the
        /// next load (each configuration's TabIndex, which the tabs are sorted by when they are made again) is the
        /// dragged one.
        /// </summary>
        [Fact]
        public void WebSearchTabsDraggedIntoAnotherOrderAreKeptInThatOrder()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller);
                    var studyView = TextAreaTests.All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyView>().Single();
                    // Looked up once and invoked twice, giving the two WebSearch tabs the test
                    // reorders.
                    MethodInfo newPressed = typeof(StudyView).GetMethod("tabControl_NewPressed", BindingFlags.NonPublic | BindingFlags.Instance);
                    newPressed.Invoke(studyView, new object[] { null, EventArgs.Empty });
                    newPressed.Invoke(studyView, new object[] { null, EventArgs.Empty });
                    // The private Crownwood.Magic TabControl is taken directly so its pages can be
                    // moved the way a drag would leave them.
                    var tabControl = (Crownwood.Magic.Controls.TabControl)typeof(StudyView).GetField("tabControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(studyView);
                    var tabs = tabControl.TabPages.OfType<WebTabPage>().ToList();
                    // Only WebTabPage pages are counted, so any other pages on the control do not
                    // affect the count of two.
                    Assert.Equal(2, tabs.Count);

                    // The second tab dragged before the first.
                    tabControl.TabPages.Remove(tabs[1]);
                    // Inserting at the index of tabs[0], read after the removal, places tabs[1]
                    // directly before it.
                    tabControl.TabPages.Insert(tabControl.TabPages.IndexOf(tabs[0]), tabs[1]);
                    // The drag-end handler is called only after the move, so it sees the finished
                    // order, with the tab control as sender and null event data.
                    typeof(StudyView).GetMethod("tabControl_PageDragEnd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(studyView, new object[] { tabControl, null });

                    // Only the relative order is asserted, so the test holds whatever numbering
                    // the handler gives the TabIndex values.
                    Assert.True(tabs[1].SearchConfiguration.TabIndex < tabs[0].SearchConfiguration.TabIndex);
                }
                finally
                {
                    // No timer here, because no dialog is opened; closing the controller is the
                    // only cleanup needed.
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
