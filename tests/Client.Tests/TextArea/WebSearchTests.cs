using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Client.Tests.ListArea;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Application;
using ZenlaDex.TextArea;
using Xunit;

namespace Client.Tests.TextArea
{
    [Collection("Login session")]
    public class WebSearchTests
    {
        [Fact]
        public void AWebSearchTabAddedAndConfiguredSearchesTheShownStudyAndIsKeptInThePreferencesOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                // The configuration dialog (modal) answered as the user does: Google, OK (the study description ticked).
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<WebSearchConfigDialog>().FirstOrDefault();
                    if (dialog == null) return;
                    ((ComboBox)typeof(WebSearchConfigDialog).GetField("searchEngineComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).SelectedItem = "Google";
                    typeof(WebSearchConfigDialog).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                };
                try
                {
                    controller = login.OpenInClientState();
                    TextAreaTests.OpenCtStudy(controller);
                    var studyView = TextAreaTests.All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyView>().Single();

                    // The tab control's "new" button, then the new tab's configure button.
                    typeof(StudyView).GetMethod("tabControl_NewPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(studyView, new object[] { null, EventArgs.Empty });
                    var tab = TextAreaTests.All(studyView).OfType<WebTabPage>().Single();
                    var webSearch = TextAreaTests.All(tab).OfType<WebSearch>().Single();
                    timer.Start();
                    typeof(WebSearch).GetMethod("configureButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(webSearch, new object[] { null, EventArgs.Empty });
                    timer.Stop();

                    Assert.Equal("http://www.google.com/search?hl=en&q=ct+head&btnG=Google+Search", typeof(WebTabPage).GetField("lastUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab));
                    ((ApplicationModel)typeof(ApplicationController).GetField("applicationModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)).SaveUserPreferences("");
                    string kept = File.ReadAllText(Path.Combine(login.DataFolder, "preferences.xml"));
                    Assert.Contains("WebSearchConfig", kept);
                    Assert.Contains(tab.SearchConfiguration.TabUid, kept);
                }
                finally
                {
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
