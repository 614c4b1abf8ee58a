/*
 * Checks favourite searches of the advanced finder. One test saves the MR criteria under a name
 * through the "New..." dialog. It expects the search to find study 3, the name to reach the
 * server's preferences.xml, and the favourite to be offered and run again in a second main window.
 * Another test gives a blank name and expects the combo to end on its first item. A 100 ms Windows
 * Forms timer answers each dialog by filling the private name box and clicking save. The last test
 * passes a twice-escaped favourites element to PreferenceParser.TryParse and compares the repaired
 * XML.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class FavouriteSearchTests
    {
        /// <summary>
        /// Searches the list area panel and all its nested controls by name; Single throws unless
        /// exactly one control has that name.
        /// </summary>
        private static ComboBox FavouritesCombo(ApplicationController controller)
        {
            return (ComboBox)((ApplicationView)controller.MainWindow).ListAreaPanel.Controls.Find("FavouriteSearchesCombo", true).Single();
        }

        /// <summary>
        /// Returns the found studies' refs as strings, in list order, so that they compare with a
        /// string array.
        /// </summary>
        private static string[] Found(AdvancedSearchController finder)
        {
            return finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef.ToString()).ToArray();
        }

        [Fact]
        public void AFavouriteSearchSavedInTheAdvancedFinderIsThereAtTheNextLoginAndRunsItsSearch()
        {
            // Without the at-a-glance drawer: under Mono its labels, painted while the finder's dialog closes, at times
            // end the process in GDI+ (ObjectBusy).
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW"))
            {
                var controller = login.OpenMainWindow();
                var finder = (AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                // Only MR studies match; in the server's data that is study 3, as asserted below.
                finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new QueryItemData { attributeClass = "study", attributeName = "modality", valueText = "MR" }));
                var timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    var dialog = Application.OpenForms.OfType<NewFavouriteSearchDialog>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    // Stopped first so that a later tick cannot fill and save the same dialog a
                    // second time.
                    timer.Stop();
                    ((TextBox)typeof(NewFavouriteSearchDialog).GetField("nameText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = "MR studies";
                    ((Button)typeof(NewFavouriteSearchDialog).GetField("saveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
                };
                timer.Start();
                var combo = FavouritesCombo(controller);

                // "New...": the favourite of the criteria, named in its dialog, is chosen and searched at once.
                GrantedLogin.RunQuery(finder, () => combo.SelectedItem = LR.GetString("LR_NEW") + "...");
                timer.Dispose();
                Assert.Equal(new[] { "3" }, Found(finder));
                // The window is closed and the controller shut down before preferences.xml is read
                // and before a second window opens on the same server.
                controller.MainWindow.Close();
                controller.ShutDown();
                Assert.Contains("MR studies", System.IO.File.ReadAllText(System.IO.Path.Combine(login.DataFolder, "preferences.xml")));

                // A new controller on the same login builds its own list area and combo, which
                // must offer the saved name.
                controller = login.OpenMainWindow();
                finder = (AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                combo = FavouritesCombo(controller);
                Assert.Contains("MR studies", combo.Items.Cast<object>());
                // Choosing the favourite by its name runs its stored criteria, which again find
                // study 3.
                GrantedLogin.RunQuery(finder, () => combo.SelectedItem = "MR studies");
                Assert.Equal(new[] { "3" }, Found(finder));
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        [Fact]
        public void ABlankNameInTheNewFavouriteDialogLeavesNewFreeToChooseAgain()
        {
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW"))
            {
                var controller = login.OpenMainWindow();
                var finder = (AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new QueryItemData { attributeClass = "study", attributeName = "modality", valueText = "MR" }));
                var timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    var dialog = Application.OpenForms.OfType<NewFavouriteSearchDialog>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    timer.Stop();
                    ((TextBox)typeof(NewFavouriteSearchDialog).GetField("nameText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = "  ";
                    ((Button)typeof(NewFavouriteSearchDialog).GetField("saveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
                };
                timer.Start();
                var combo = FavouritesCombo(controller);

                // Saved under a blank name: no favourite, and the combo is back on its caption, not on "New...".
                combo.SelectedItem = LR.GetString("LR_NEW") + "...";
                timer.Dispose();
                Assert.Equal(0, combo.SelectedIndex);
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        [Fact]
        public void EscapedFavouritesWithASelfClosingNilElementAreRepairedWhole()
        {
            // Loading turns each &amp;lt; into &lt; in the element's text, and one more decode
            // gives <, so two decodes yield the inner favourites document.
            var doc = new System.Xml.XmlDocument();
            // Stored escaped twice, as the parser's decoding loop expects.
            doc.LoadXml("<FavouriteSearches>&amp;lt;FavouriteSearches xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"&amp;gt;&amp;lt;anyType&amp;gt;&amp;lt;Name&amp;gt;MR studies&amp;lt;/Name&amp;gt;&amp;lt;QueryCriteria xsi:nil=\"true\" /&amp;gt;&amp;lt;/anyType&amp;gt;&amp;lt;/FavouriteSearches&amp;gt;</FavouriteSearches>");
            System.Xml.XmlElement repaired;
            Assert.True(ZenlaDex.Framework.PreferenceParser.TryParse(doc.DocumentElement, out repaired));
            // Expected: the namespace declaration and xsi:nil are gone, QueryCriteria stays as an
            // empty element, and the name is unchanged.
            Assert.Equal("<FavouriteSearches><anyType><Name>MR studies</Name><QueryCriteria /></anyType></FavouriteSearches>", repaired.InnerXml);
        }
    }
}
