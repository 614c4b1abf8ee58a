using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using ZenlaDex.LocalCDImport;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class CDImportTests
    {
        /// <summary>
        /// A disc's study found by the finder and imported from the list's action menu (the user's role holds the import
        /// right): the import walks the DICOMDIR and each object of the study is stored at the server.
        /// </summary>
        [Fact]
        public void ADiscsStudyImportedFromTheActionMenuHasEachObjectStoredOnTheServer()
        {
            string disc = LocalCDQueryTests.WriteDisc();
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.FINDER.ADVANCED"))
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = LocalCDQueryTests.SearchDisc(controller, disc);
                    foreach (C1.Win.C1FlexGrid.Row row in ((ZenlaDex.WorkList.WorkListContentView)finder.WorkListContentView).Grid.Rows)
                        row.Selected = row.UserData is ZenlaDex.Pacs.Framework.PacsStudy && ((ZenlaDex.Pacs.Framework.PacsStudy)row.UserData).GlobalStudyId.StudyUid == "1.2.3.1";
                    ActionMenuTests.ActionMenu(finder).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_IMPORT")).PerformClick();

                    // beside the objects the store ships; the import's end acknowledged
                    string[] shipped = Directory.GetFiles(Path.Combine(ExportTestServer.DataFolder, "dicomstore")).Select(Path.GetFileName).ToArray();
                    System.Func<string[]> stored = () => Directory.GetFiles(Path.Combine(login.DataFolder, "dicomstore")).Select(Path.GetFileName).Except(shipped).OrderBy(n => n).ToArray();
                    DisplayTests.PumpUntil(() => stored().Length == 3);
                    Assert.Equal(new[] { "1.2.3.1.1.1.dcm", "1.2.3.1.1.2.dcm", "1.2.3.1.2.1.dcm" }, stored());
                    CDImportProgressForm progress = Application.OpenForms.OfType<CDImportProgressForm>().Single();
                    DisplayTests.PumpUntil(() => progress.Controls.Find("cancelButton", true)[0].Text == LR.GetString("LR_OK"));
                    ((Button)progress.Controls.Find("cancelButton", true)[0]).PerformClick();
                    DisplayTests.PumpUntil(() => progress.IsDisposed);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
