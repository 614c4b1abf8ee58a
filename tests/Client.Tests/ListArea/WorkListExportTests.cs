/*
 * Drives the client through a granted login to export the CT work list, then checks what lands in
 * the XML file and on the server. The first test goes through the action menu: its clicks block on
 * modal file dialogs and message boxes, so a WinForms timer fills in and answers them. The second
 * test calls the exporter directly. It compares the role group written to the file with the group
 * kept on the shown work list. Both tests remove two role cache entries from the default login
 * session afterwards, so the next test in the collection starts without them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.LanguageResources;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class WorkListExportTests
    {
        /// <summary>
        /// Yields the control itself, then each child followed by that child's own descendants (a
        /// depth-first, pre-order walk), so controls nested in a dialog's panels are found too.
        /// </summary>
        private static IEnumerable<Control> All(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
        }

        [Fact]
        public void AWorkListExportedFromItsActionMenuToAnXmlFileIsSavedAgainOnTheServerWhenImportedFromTheMenu()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                // A WinForms timer ticks on the UI thread and keeps ticking while a modal dialog
                // runs its own message loop, which is what lets it answer dialogs opened from
                // inside PerformClick.
                var timer = new Timer { Interval = 200 };
                string file = Path.Combine(login.DataFolder, "exported.xml");
                try
                {
                    WorkListContentController ctList;
                    // The list given a column in an earlier window: its saved layout's nameless columns are exported too.
                    WorkListTests.AddColumn(StudyOperationsTests.SelectA1005(controller, out ctList), ctList, "keywords");
                    // Closing and reopening the main window makes the list load again from what
                    // the earlier window saved, so the export sees that saved layout rather than
                    // only the in-memory one.
                    GrantedLogin.Close(controller);
                    controller = login.OpenMainWindow();
                    StudyOperationsTests.SelectA1005(controller, out ctList);
                    // The file dialogs (Mono's own): the file's name typed, Save or Open; the messages closed.
                    var answered = new HashSet<Form>();
                    // Collects the text of every control of each form closed unanswered, so
                    // message box texts can be checked after the blocking clicks return.
                    var shown = new List<string>();
                    timer.Tick += delegate
                    {
                        // The open forms are copied with ToList first because closing one inside
                        // the loop changes Application.OpenForms.
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        {
                            var controls = All(f).ToList();
                            Button button = controls.OfType<Button>().FirstOrDefault(b => b.Text == "Save" || b.Text == "Open");
                            // answered.Add returns false for a dialog already handled, so a file
                            // dialog still open on a later tick falls to the else branch and is
                            // closed rather than filled in again.
                            if (button != null && answered.Add(f))
                            {
                                // Only controls whose type is exactly ComboBox count, not
                                // subclasses, and the last of them gets the full path.
                                controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = file;
                                button.PerformClick();
                            }
                            else
                            {
                                shown.AddRange(controls.Select(c => c.Text));
                                f.Close();
                            }
                        }
                    };
                    timer.Start();
                    // PerformClick returns only after the modal forms it opens are closed, which
                    // the timer does, so the file exists on the next line.
                    ActionMenuTests.ActionMenu(ctList).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_EXPORT_WORKLIST")).PerformClick();

                    // The work list's definition (its criteria: CT) and its role's group with the role's DN.
                    XElement exported = XDocument.Load(file).Root;
                    // Elements are matched by LocalName so any XML namespace is ignored; Single
                    // requires exactly one Criteria element in the whole file.
                    Assert.Contains("CT", exported.Descendants().Single(e => e.Name.LocalName == "Criteria").Value);
                    // The group is written as the role's id, a bar, then the role's DN.
                    Assert.Equal("radiologists|CN=Radiologist,OU=Roles,DC=hospital,DC=example", exported.Descendants().Single(e => e.Name.LocalName == "GroupSecurityID").Value);

                    // The file imported from the menu: the server holds the work list twice.
                    ActionMenuTests.ActionMenu(ctList).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_IMPORT_WORKLISTS")).PerformClick();
                    // The same timer answers the Open dialog with the same file; shown then holds
                    // the import message's text, which tells success from error.
                    Assert.DoesNotContain(LR.GetString("LR_WORKLIST_IMPORT_ERROR"), shown);
                    Assert.Contains(LR.GetString("LR_WORKLIST_IMPORT_SUCCESS"), shown);
                    // Counts the WorkListMetaData entries captioned CT studies in the server's
                    // data file: the original plus the imported copy make 2.
                    Assert.Equal(2, XDocument.Load(Path.Combine(login.DataFolder, "worklists.xml")).Root.Elements().Count(e => e.Name.LocalName == "WorkListMetaData" && e.Elements().Any(c => c.Name.LocalName == "Caption" && c.Value == "CT studies")));
                }
                finally
                {
                    // Disposing the timer stops its ticks before the windows are closed.
                    timer.Dispose();
                    // The role cache the export filled in the session (RoleCache's keys).
                    ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().SessionData.Remove("RoleGuidCache");
                    ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().SessionData.Remove("RoleDnCache");
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AWorkListExportedToAFileKeepsItsOwnRoleGroupForItsNextSave()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    StudyOperationsTests.SelectA1005(controller, out ctList);
                    string file = Path.Combine(login.DataFolder, "exported.xml");
                    // The exporter is called with the path directly, so no timer is set up here;
                    // DialogResult.OK is expected back.
                    Assert.Equal(DialogResult.OK, new ZenlaDex.Pacs.Framework.WorklistImporterExporter().Export(ctList, file));

                    // The file's group carries the role's DN; the work list shown (what a save of it sends) keeps the role's id.
                    Assert.Equal("radiologists|CN=Radiologist,OU=Roles,DC=hospital,DC=example", XDocument.Load(file).Root.Descendants().Single(e => e.Name.LocalName == "GroupSecurityID").Value);
                    // Index 0 assumes the list has at least one group; it still holds the bare id,
                    // so writing the DN into the file left the in-memory definition unchanged.
                    Assert.Equal("radiologists", ctList.WorkListDefinition.WorkListDetails.ListGroup[0].GroupSecurityID);
                }
                finally
                {
                    ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().SessionData.Remove("RoleGuidCache");
                    ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().SessionData.Remove("RoleDnCache");
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
