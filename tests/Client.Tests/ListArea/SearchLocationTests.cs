/*
 * Checks that the advanced finder searches the system at first, then the archive named in the
 * user's preferences once that archive's radio button is chosen, and that a later group change
 * keeps that choice. The finder is the first work list of the list area. Its criteria are set
 * once, each search runs through GrantedLogin.RunQuery, and the results are read back as PacsStudy
 * study refs.
 */
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other, so these share the
    /// login setup one at a time.
    /// </summary>
    [Collection("Login session")]
    public class SearchLocationTests
    {
        [Fact]
        public void TheAdvancedFinderOffersTheRemoteArchiveOfThePreferencesAndSearchesThere()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = (AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                    // Radio buttons of the locations panel, found by name anywhere under the list
                    // area panel; Single fails the test unless exactly one such panel exists.
                    var locations = ((ApplicationView)controller.MainWindow).ListAreaPanel.Controls.Find("locationsPanelContents", true).Single().Controls.OfType<RadioButton>();
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new QueryItemData { attributeClass = "study", attributeName = "modality", valueText = "CT" }));

                    // The system first; then the archive of the user's search locations: the CT study it holds.
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    // Study refs are sorted so the expected string does not depend on the order
                    // the search returns them in.
                    Assert.Equal("1 5", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef).OrderBy(n => n)));
                    var archive = locations.Single(b => b.Text == "Second archive");
                    // Checked is set and the button is also clicked, because PerformClick raises
                    // the Click event, which setting Checked alone does not.
                    archive.Checked = true;
                    archive.PerformClick();
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    Assert.Equal("6", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef)));

                    // A change between groups that leave the locations unlocked keeps the archive the user chose.
                    finder.UpdateSearchLocationsState(ZenlaDex.Framework.WorkListGroups.WorklistSearchResults);
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    Assert.Equal("6", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef)));
                }
                finally
                {
                    // In finally, so the window is closed and the controller shut down even when
                    // an assertion fails, before the login is disposed.
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
