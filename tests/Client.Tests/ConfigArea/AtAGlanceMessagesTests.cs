/*
 * Drives the At-a-Glance message editor against the test server. A Rota message is stored as the
 * Radiologist role's preference through UserAdminWebService. The editor is then opened, a timer
 * edits the message in the open view and presses OK, and the preference read back from the server
 * must hold the new text.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Client.Tests.ListArea;
using ZenlaDex.AtAGlance.Config;
using ZenlaDex.Framework;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    [Collection("Login session")]
    public class AtAGlanceMessagesTests
    {
        /// <summary>
        /// Content holds Base64 of UTF-8 text and is decoded here; a missing Rota message makes
        /// content null and the call throw.
        /// </summary>
        private static string Message(UserAdminWebService service, string role)
        {
            var content = service.GetInheritedPreferences(role).SelectSingleNode("//AtAGlanceMessages/Message[@Name='Rota']/@Content");
            return Encoding.UTF8.GetString(Convert.FromBase64String(content.Value));
        }

        [Fact]
        public void AMessageEditedInTheAtAGlanceEditorIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var service = new UserAdminWebService(LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/UserAdminWebService.asmx" };
                var messages = new AtAGlanceMessageCollection();
                messages.Add(new AtAGlanceMessage("Rota", @"{\rtf1 Early shift}", new System.Collections.ArrayList()));
                var preferences = new XmlDocument();
                // The message XML is wrapped in the preferences group and an item at the
                // Radiologist level, which UpdatePreferences stores for that role.
                preferences.LoadXml("<groups><group name='zenlaDex-PreferencesImpaxAtAGlance'><item name='main' levelID='" + PreferencesTests.Radiologist + "'>" + messages.GetXml() + "</item></group></groups>");
                service.UpdatePreferences(PreferencesTests.Radiologist, preferences.DocumentElement);

                var editor = new AtAGlanceConfigController { AdminServiceUrl = new Uri(service.Url) };
                var timer = new Timer { Interval = 200 };
                // ShowView blocks while the view is open, so the edits come from this timer. It
                // checks every 200 ms until the view exists, then stops itself before acting so it
                // acts once.
                timer.Tick += delegate
                {
                    var view = Application.OpenForms.OfType<AtAGlanceConfigView>().SingleOrDefault();
                    if (view == null)
                        return;
                    timer.Stop();
                    try
                    {
                        Field<ComboBox>(view, "comboBoxActiveMessages").SelectedItem = "Rota";
                        Field<RichTextBox>(view, "richTextBoxMessage").Text = "Late shift";
                        Field<Button>(view, "buttonOk").PerformClick();
                    }
                    finally
                    {
                        // Closing in finally lets ShowView return even when a field lookup throws.
                        view.Close();
                    }
                };
                try
                {
                    editor.Initialize();
                    editor.LoadData();
                    timer.Start();
                    editor.ShowView();
                    // The server copy is read after ShowView has returned, so OK must already have
                    // saved the text typed.
                    Assert.Contains("Late shift", Message(service, PreferencesTests.Radiologist));
                }
                finally
                {
                    timer.Dispose();
                    // The timer is disposed and the editor shut down even when the assertion
                    // fails.
                    editor.ShutDown();
                }
            }
        }
    }
}
