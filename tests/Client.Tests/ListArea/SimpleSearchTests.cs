/*
 * Runs the simple finder against the test server's study data and checks the accession numbers of
 * the studies it finds. GrantedLogin is given the advanced finder key, and the first work list of
 * the list area is then expected to be a FinderController. Queries run either through DoQuery with
 * a criteria string or by clicking the view's search button after its controls are set, and each
 * one waits through GrantedLogin.RunQuery. Other tests check the location label, the message shown
 * for an empty search, and the favourites dialogs opened from LR_EDIT... entries. Each test ends
 * by closing its window and shutting the controller down.
 */
using System.Linq;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.SimpleFinder;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class SimpleSearchTests
    {
        /// <summary>
        /// Passed to GrantedLogin; with this key the tests expect the first work list to be a
        /// FinderController.
        /// </summary>
        private const string AdvancedFinder = "ZENLADEX.PACS_CLIENT.FINDER.ADVANCED";

        /// <summary>
        /// Each row pairs a criteria string with the expected accession numbers, sorted and
        /// space-separated; P999 matches no study, and string.Join of no items gives the empty
        /// string.
        /// </summary>
        [Theory]
        [InlineData("patient.patient_name LIKE \"SMITH*\"", "A1003 A1004")]
        [InlineData("patient.patient_id = \"P001\"", "A1001 A1002")]
        [InlineData("patient.patient_id = \"P999\"", "")]
        public void TheSimpleFinderFindsExactlyTheMatchingStudies(string criteria, string accessionNumbers)
        {
            using (var login = new GrantedLogin(AdvancedFinder))
            {
                var controller = login.OpenMainWindow();
                var finder = Assert.IsType<FinderController>(GrantedLogin.ListArea(controller).WorkLists[0]);

                GrantedLogin.RunQuery(finder, () => finder.DoQuery(criteria));

                // Accession numbers are read from the column data and sorted, so the expected
                // strings list them in ascending order.
                var found = finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => (string)s.ColumnData["study.accession_number"]).OrderBy(n => n);
                Assert.Equal(accessionNumbers, string.Join(" ", found));
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        /// <summary>
        /// A favourite keyword that holds a quote (2" nodule, given to P004's CT CHEST), chosen in the keywords combo: the
        /// finder finds that study.
        /// </summary>
        [Fact]
        public void AKeywordHoldingAQuoteChosenInTheKeywordsComboFindsItsStudy()
        {
            using (var login = new GrantedLogin(AdvancedFinder))
            {
                // studies.xml is edited before the main window opens: study A1005 gets a keyword
                // containing a double quote as its Keywords attribute.
                string studies = System.IO.Path.Combine(login.DataFolder, "studies.xml");
                System.Xml.Linq.XDocument data = System.Xml.Linq.XDocument.Load(studies);
                data.Root.Elements("Study").Single(s => (string)s.Attribute("study.accession_number") == "A1005").SetAttributeValue("Keywords", "2\" nodule");
                data.Save(studies);
                // Registered after the file is saved, with a handler over a new DataStore of the
                // data folder, so the queries below run against the edited data.
                login.Server.Register("WorkListWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.WorkListService), new AppServer.WorkListServiceHandler(new AppServer.DataStore(login.DataFolder)));
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<FinderController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    // Saved as a favourite first so that InitializeComboItems lists it and the
                    // combo can select it by that exact string.
                    ZenlaDex.Framework.KeywordsService.Instance.SaveFavoriteKeywordsList(new System.Collections.ArrayList { "2\" nodule" });
                    var keywords = new KeywordsControl();
                    keywords.InitializeComboItems();
                    keywords.Combo.SelectedItem = "2\" nodule";

                    // The constraint built by the control from the selected keyword, quote
                    // included, is passed to DoQuery as it is.
                    GrantedLogin.RunQuery(finder, () => finder.DoQuery(keywords.Constraint));

                    Assert.Equal("A1005", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => (string)s.ColumnData["study.accession_number"])));
                }
                finally
                {
                    // In finally, so the controller is closed even when an assertion fails.
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The patient age combo's LR_AGE_BETWEEN...: its dialog's date control given 20 to 40 years, LR_OK, LR_SEARCH: the
        /// studies of patients of those ages at the study (A1005: 36, A1008: 32; A1007, 38, is withheld; the others 44 to 67).
        /// LR_AT_LEAST... given 60 years: A1001 (66), A1002 (65), A1009 (67).
        /// </summary>
        [Theory]
        [InlineData("LR_AGE_BETWEEN...", "fromAgeUpDown toAgeUpDown", "20 40", "A1005 A1008")]
        [InlineData("LR_AT_LEAST...", "ageUpDown", "60", "A1001 A1002 A1009")]
        public void ThePatientAgeChosenInItsDialogFindsTheStudiesOfPatientsOfThoseAges(string entry, string upDowns, string years, string accessionNumbers)
        {
            using (var login = new GrantedLogin(AdvancedFinder))
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<FinderController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    // The single FinderView found among the children of the list area panel's
                    // child controls; Single fails the test if there is none or more than one.
                    var view = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => x.Controls.OfType<FinderView>()).Single();
                    var age = CreateWorkListTests.All<PatientAgeControl>(view).Single();
                    // FindStringExact gives the index of the entry by its resource key text.
                    // Setting the index does not open the dialog; the committed-selection call
                    // below does that.
                    age.Combo.SelectedIndex = age.Combo.FindStringExact(entry);
                    // The handler for the DateControlForm is active only for the single reflective
                    // call inside the using block.
                    using (Client.Tests.ImageArea.DisplayTests.OnDialog<DateControlForm>(dialog =>
                    {
                        // Names and values are split on spaces and zipped by position: for the
                        // first row fromAgeUpDown gets 20 and toAgeUpDown gets 40; for the second,
                        // ageUpDown gets 60.
                        foreach (var upDown in upDowns.Split(' ').Zip(years.Split(' '), (name, value) => new { name, value }))
                            CreateWorkListTests.Find<System.Windows.Forms.NumericUpDown>(dialog, upDown.name).Value = decimal.Parse(upDown.value);
                        CreateWorkListTests.All<System.Windows.Forms.Button>(dialog).Single(b => b.Text == "LR_OK").PerformClick();
                    }))
                        typeof(System.Windows.Forms.ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(age.Combo, new object[] { System.EventArgs.Empty });

                    // The search button's PerformClick is the action, so the query is built from
                    // the view's controls rather than passed to DoQuery.
                    GrantedLogin.RunQuery(finder, CreateWorkListTests.Find<System.Windows.Forms.Button>(view, "searchButton").PerformClick);

                    Assert.Equal(accessionNumbers, string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => (string)s.ColumnData["study.accession_number"]).OrderBy(n => n)));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// At the Second archive, P005 typed and searched: its CT SPINE (B2001). The patient id then typed over with P999
        /// and not searched, the finder refreshed: the search made runs again there, and B2001 stays.
        /// </summary>
        [Fact]
        public void ARefreshAtTheRemoteArchiveRunsTheSearchMadeNotTheCriteriaTypedSince()
        {
            using (var login = new GrantedLogin(AdvancedFinder))
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<FinderController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    var view = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => x.Controls.OfType<FinderView>()).Single();
                    var archive = view.Controls.Find("locationsPanelContents", true).Single().Controls.OfType<System.Windows.Forms.RadioButton>().Single(b => b.Text == "Second archive");
                    archive.Checked = true;
                    // Checked is set and the button clicked so the Click handler runs and the
                    // finder switches to the archive.
                    archive.PerformClick();
                    var patientId = CreateWorkListTests.All<PatientIdControl>(view).Single();
                    patientId.Text = "P005";
                    GrantedLogin.RunQuery(finder, CreateWorkListTests.Find<System.Windows.Forms.Button>(view, "searchButton").PerformClick);
                    Assert.Equal("B2001", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => (string)s.ColumnData["study.accession_number"])));

                    // The new text is never searched, so the refresh must reuse the last search
                    // made at the archive; P999 found nothing in the criteria theory above, so
                    // B2001 shows the typed text was ignored.
                    patientId.Text = "P999";
                    GrantedLogin.RunQuery(finder, finder.RefreshQuery);

                    Assert.Equal("B2001", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => (string)s.ColumnData["study.accession_number"])));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A disc drive chosen as the finder's location, then the locations offered updated with an archive chosen:
        /// the finder's location label names that archive.
        /// </summary>
        [Fact]
        public void TheLocationsOfferedUpdatedAfterADiscWasChosenLabelTheChosenArchive()
        {
            using (var login = new GrantedLogin(AdvancedFinder))
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var view = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => x.Controls.OfType<FinderView>()).Single();
                    // Called directly with a CD query on a drive path, which puts the view into
                    // the disc state before the update arrives.
                    view.searchLocationsChanged(new ZenlaDex.SearchLocations.SearchLocationInfo { SetQueryType = ZenlaDex.SearchLocations.SearchLocationType.CdQuery, CdDrive = new ZenlaDex.SearchLocations.SearchLocationKey(null, "/media/cdrom") });

                    // The update carries a PACS query with one location aliased Second archive;
                    // its first argument is passed as null.
                    view.searchLocationsUpdated(null, new ZenlaDex.SearchLocations.SearchLocationInfo { SetQueryType = ZenlaDex.SearchLocations.SearchLocationType.PacsQuery, PacsLocations = new System.Collections.ArrayList { new ZenlaDex.Pacs.Data.SearchLocationData { Alias = "Second archive" } } });

                    // The label is the LR_LOCATION resource key, a colon, then the alias; resource
                    // keys appear as their raw text in these tests.
                    Assert.Equal("LR_LOCATION: Second archive", CreateWorkListTests.Find<System.Windows.Forms.Label>(view, "locationsLabel").Text);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// With no criteria entered, RefreshQuery reports LR_UNCONSTRAINED_QUERY through
        /// updateResultsMessage; only that message is asserted.
        /// </summary>
        [Fact]
        public void AnEmptySearchAsksForCriteriaAndRunsNoQuery()
        {
            using (var login = new GrantedLogin(AdvancedFinder))
            {
                var controller = login.OpenMainWindow();
                var view = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => x.Controls.OfType<FinderView>()).Single();
                string message = null;
                // Keeps the last message the view reports; it stays null if none is raised, and
                // then the assertion fails.
                view.updateResultsMessage += m => message = m;

                view.RefreshQuery();

                Assert.Equal("LR_UNCONSTRAINED_QUERY", message);
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        /// <summary>
        /// LR_EDIT... of each favourites combo the finder shows opens the favourites dialog of its attribute.
        /// </summary>
        [Fact]
        public void LrEditOfEachFavouritesComboOfTheFinderOpensItsFavourites()
        {
            using (var login = new GrantedLogin(AdvancedFinder))
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var view = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => x.Controls.OfType<FinderView>()).Single();
                    var opened = new System.Collections.Generic.List<string>();
                    // Every FinderComboBox under the view is set to its last item, and only those
                    // whose last item is LR_EDIT... go on to open a dialog.
                    foreach (FinderComboBox finderCombo in CreateWorkListTests.All<FinderComboBox>(view))
                    {
                        finderCombo.SelectedIndex = finderCombo.Combo.Items.Count - 1;
                        if (finderCombo.Text != "LR_EDIT...")
                            continue;
                        // The dialog handler records which combo opened it and then closes the
                        // dialog so the loop can move on to the next combo.
                        using (Client.Tests.ImageArea.DisplayTests.OnDialog<ZenlaDex.Framework.EditFinderFavouritesView>(d => { opened.Add(finderCombo.Name); d.Close(); }))
                            typeof(System.Windows.Forms.ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(finderCombo.Combo, new object[] { System.EventArgs.Empty });
                    }

                    // The names are sorted before comparing, so visiting order does not matter;
                    // these two combos, and no others, must have opened the dialog.
                    Assert.Equal(new[] { "patientLocationCombo", "referringPhysicianCombo" }, opened.OrderBy(n => n));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
