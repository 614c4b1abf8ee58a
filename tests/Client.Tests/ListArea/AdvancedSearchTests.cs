/*
 * Tests the advanced finder, which is the first work list of the list area. Some tests hand it
 * criteria serialized by Criteria; others drive the criteria panel's own controls: the criteria
 * combo, value boxes, date and age boxes and operator combos. Each search runs through
 * GrantedLogin.RunQuery, and the test compares the study refs or accession numbers found; in these
 * cases accession A100n is study ref n. Protected handlers such as OnKeyDown, OnKeyPress and
 * OnKeyUp are called by reflection so that controls react as they would to real keys. Dialogs the
 * code opens are answered by handlers registered beforehand with DisplayTests.OnDialog.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class AdvancedSearchTests
    {
        /// <summary>
        /// Each item goes into its own QueryData, so n items become n separate criteria, serialized
        /// as QueryContentData XML text for SetQueryCriteria. With no items the array is empty.
        /// </summary>
        internal static string Criteria(params QueryItemData[] items)
        {
            var text = new StringWriter();
            new XmlSerializer(typeof(QueryContentData)).Serialize(text, new QueryContentData { queryData = items.Select(i => new QueryData { queryItemData = new[] { i } }).ToArray() });
            return text.ToString();
        }

        /// <summary>
        /// Each row gives the attribute's class and name, the value, and the expected study refs
        /// joined by spaces in ascending numeric order. An empty string means no match, because
        /// string.Join of an empty sequence gives "".
        /// </summary>
        [Theory]
        [InlineData("patient", "patient_name", "smith", "3 4")]
        [InlineData("patient", "patient_id", "P001", "1 2")]
        [InlineData("study", "modality", "CT", "1 5")]
        [InlineData("study", "study_date", "20261205", "3")]
        [InlineData("patient", "patient_id", "P999", "")]
        public void TheAdvancedFinderFindsExactlyTheMatchingStudies(string attributeClass, string attributeName, string value, string studies)
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var finder = Assert.IsType<AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                // Every item is typed STRING; the study_date case then adds the date input,
                // operator, match type and date data below.
                var item = new QueryItemData { attributeClass = attributeClass, attributeName = attributeName, valueText = value, attributeDataType = "STRING" };
                if (attributeName == "study_date")
                {
                    item.attributeInputType = InputType.DateAge;
                    item.operatorType = OperatorTypes.dateExactMatch;
                    item.matchType = MatchType.Date;
                    // ParseExact with a null provider uses the current culture, but the
                    // digits-only yyyyMMdd pattern makes the result the same in any culture;
                    // "20261205" gives 5 December.
                    item.dateControlData = new DateData { DateMode = DateModes.DateIs, StaticDate = System.DateTime.ParseExact(value, "yyyyMMdd", null) };
                }
                finder.SetQueryCriteria(Criteria(item));

                GrantedLogin.RunQuery(finder, finder.PerformSearch);

                // Ordering the numeric refs before joining makes "1 5" independent of the order in
                // which the server returns rows.
                Assert.Equal(studies, string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef).OrderBy(n => n)));
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        [Fact]
        public void TheAdvancedFinderFindsTheStudiesOfAKeywordChosenFromItsCriteria()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    // Chosen by keys: the arrow keys move to the criterion, Enter adds it.
                    var panel = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel;
                    var criteria = CreateWorkListTests.Find<ComboBox>(panel, "criteriaCombo");
                    var keyDown = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    // Down is pressed at most Items.Count times and stops as soon as LR_KEYWORDS
                    // is selected, so a missing entry cannot loop forever.
                    for (int i = 0; i < criteria.Items.Count && criteria.SelectedItem.ToString() != "LR_KEYWORDS"; i++)
                        keyDown.Invoke(criteria, new object[] { new KeyEventArgs(Keys.Down) });
                    // Enter adds the selected criterion as a new Query in the panel; the Single
                    // that follows requires it to be the only one.
                    keyDown.Invoke(criteria, new object[] { new KeyEventArgs(Keys.Enter) });
                    // The keyword is typed into that criterion's valueText box.
                    CreateWorkListTests.Find<TextBox>(CreateWorkListTests.All<ZenlaDex.Framework.Query>(panel).Single(), "valueText").Text = "Fracture";

                    GrantedLogin.RunQuery(finder, finder.PerformSearch);

                    // A1001 (study 1) has the keyword.
                    Assert.Equal(new[] { 1L }, finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The finder favourite criterion (current patient location) shows its combo; its LR_EDIT..., the master list,
        /// LR_ADD "WARD 3", LR_OK: the stand-in keeps the value.
        /// </summary>
        [Fact]
        public void AFinderFavouritesComboEditsItsMasterListAtTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                // Private instance members of the dialogs and controls are reached with these
                // flags.
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // The handler is registered before anything opens the dialog. It appends an empty
                // row and commits "WARD 3" as that row's label through OnAfterLabelEdit. It then
                // queues the OK click with BeginInvoke, so OK runs after the work the edit itself
                // queues on the view.
                var masterList = Client.Tests.ImageArea.DisplayTests.OnDialog<ZenlaDex.Framework.EditEnumeratedValuesView>(view =>
                {
                    ((Button)typeof(ZenlaDex.Framework.EditEnumeratedValuesView).GetField("addFlatButton", flags).GetValue(view)).PerformClick();
                    var values = (ListView)typeof(ZenlaDex.Framework.EditEnumeratedValuesView).GetField("flatListView", flags).GetValue(view);
                    // Items.Count − 1 is the row the add button has just appended.
                    typeof(ListView).GetMethod("OnAfterLabelEdit", flags).Invoke(values, new object[] { new LabelEditEventArgs(values.Items.Count - 1, "WARD 3") });
                    // LR_OK after the value the edit hands on (the view's BeginInvoke)
                    view.BeginInvoke((System.Action)((Button)typeof(ZenlaDex.Framework.EditEnumeratedValuesView).GetField("okButton", flags).GetValue(view)).PerformClick);
                });
                // When the favourites dialog opens, its edit button opens the master-list editor
                // handled above, and the favourites dialog is then closed.
                var favourites = Client.Tests.ImageArea.DisplayTests.OnDialog<ZenlaDex.Framework.EditFinderFavouritesView>(view =>
                {
                    ((Button)typeof(ZenlaDex.Framework.EditFinderFavouritesView).GetField("editButton", flags).GetValue(view)).PerformClick();
                    view.Close();
                });
                try
                {
                    var panel = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel;
                    // The criterion is added with an empty value; its line must show the value
                    // combo and not a text box.
                    CreateWorkListTests.AddCriterion(panel, "LR_CURRENT_PATIENT_LOCATION", "");
                    var combo = (ComboBox)typeof(ZenlaDex.Framework.QueryItem).GetField("valueCombo", flags).GetValue(CreateWorkListTests.All<ZenlaDex.Framework.QueryItem>(panel).Single());
                    Assert.True(combo.Visible);

                    // The last entry of the combo is picked, and what it opens is answered by the
                    // handlers registered above.
                    combo.SelectedIndex = combo.Items.Count - 1;

                    // Each stored element becomes its first three child values joined by spaces,
                    // giving the class, the attribute and the value, such as "patient
                    // current_patient_location WARD 3".
                    var stored = System.Xml.Linq.XDocument.Load(Path.Combine(login.DataFolder, "enumeratedvalues.xml")).Root.Elements().Select(v => string.Join(" ", v.Elements().Take(3).Select(e => e.Value)));
                    Assert.Contains("patient current_patient_location WARD 3", stored);
                }
                finally
                {
                    // The dialog handlers are disposed even when an assert fails, so they do not
                    // answer dialogs in later tests.
                    masterList.Dispose();
                    favourites.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The study date chosen from the criteria shows its date box in its line's value column (clear of its operator
        /// combo and its -); the search finds the studies of the date typed there, and with LR_DATE_BETWEEN those from
        /// the one date to the other, run by Enter in its date box; with LR_WITHIN_THE_LAST those of the days typed in its
        /// number box.
        /// </summary>
        [Fact]
        public void TheStudyDateCriterionFindsTheStudiesOfTheDateOrRangeTypedInItsDateBoxes()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    var panel = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel;
                    CreateWorkListTests.AddCriterion(panel, "LR_STUDY_DATE", "");
                    var line = CreateWorkListTests.All<ZenlaDex.Framework.QueryItem>(panel).Single();
                    var operators = CreateWorkListTests.Find<ComboBox>(line, "operatorCombo");
                    var dates = CreateWorkListTests.Find<ZenlaDex.Framework.DateControl>(line, "dateControl");
                    // The date is typed as text in the current culture's short date format, so it
                    // passes through the box's own parsing.
                    CreateWorkListTests.Find<TextBox>(line, "dateIsTextBox").Text = new System.DateTime(2026, 12, 5).ToShortDateString();

                    GrantedLogin.RunQuery(finder, finder.PerformSearch);

                    // Only study 3, A1003, is of that date.
                    Assert.Equal(new[] { 3L }, finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef));
                    // The date control's left edge must lie between the operator combo's right
                    // edge and the point where the control's full width would reach the remove
                    // button, so it overlaps neither.
                    Assert.InRange(dates.Left, operators.Right, CreateWorkListTests.Find<Button>(line, "removeButton").Left - dates.Width);

                    // 5 to 12 December: A1003 to A1005 (A1001 is of the 1st, A1008 of the 13th; A1007, of the 11th, is withheld).
                    operators.SelectedIndex = operators.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "LR_DATE_BETWEEN");
                    // Switching the operator to LR_DATE_BETWEEN shows separate from and to boxes,
                    // which are filled in place of dateIsTextBox.
                    CreateWorkListTests.Find<TextBox>(line, "fromDateTextBox").Text = new System.DateTime(2026, 12, 5).ToShortDateString();
                    var to = CreateWorkListTests.Find<TextBox>(line, "toDateTextBox");
                    to.Text = new System.DateTime(2026, 12, 12).ToShortDateString();

                    // Enter in a date box runs the search, as in a value box
                    GrantedLogin.RunQuery(finder, () => typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(to, new object[] { new KeyPressEventArgs('\r') }));

                    // The range includes both ends, so studies 3, 4 and 5 are found, and the
                    // layout check is repeated for the range layout.
                    Assert.Equal(new[] { 3L, 4L, 5L }, finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef).OrderBy(n => n));
                    Assert.InRange(dates.Left, operators.Right, CreateWorkListTests.Find<Button>(line, "removeButton").Left - dates.Width);

                    // Within the last days since the 10th, their number typed in its box: A1004, A1005, A1008.
                    operators.SelectedIndex = operators.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "LR_WITHIN_THE_LAST");
                    // Days are chosen as the unit, so the number below counts days back from
                    // today.
                    var units = CreateWorkListTests.Find<ComboBox>(line, "ageTypeComboBox");
                    units.SelectedIndex = units.Items.IndexOf("LR_DAYS_LOWER");
                    // The count is today minus the fixed day in the code; five days after that day
                    // it would be "5". It is typed into the up-down's inner TextBox, so it goes
                    // through text entry and not through Value.
                    CreateWorkListTests.Find<NumericUpDown>(line, "ageUpDown").Controls.OfType<TextBox>().Single().Text = (System.DateTime.Today - new System.DateTime(2026, 12, 10)).Days.ToString();

                    GrantedLogin.RunQuery(finder, finder.PerformSearch);

                    // Counting back that many days from today reaches the fixed day, so studies 4,
                    // 5 and 8 fall within it.
                    Assert.Equal(new[] { 4L, 5L, 8L }, finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef).OrderBy(n => n));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The patient's age chosen from the criteria (the shipped catalogue's), LR_AT_LEAST 60 years typed in its number box:
        /// the search finds the studies of patients 60 or older at the study.
        /// </summary>
        [Fact]
        public void ThePatientAgeCriterionFindsTheStudiesOfPatientsOfTheAgeTyped()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    var panel = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel;
                    // The age criterion is taken from the catalogue with an empty value, and its
                    // line is then set to LR_AT_LEAST 60.
                    CreateWorkListTests.AddCriterion(panel, "LR_PATIENT_AGE", "");
                    var line = CreateWorkListTests.All<ZenlaDex.Framework.QueryItem>(panel).Single();
                    var operators = CreateWorkListTests.Find<ComboBox>(line, "operatorCombo");
                    operators.SelectedIndex = operators.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "LR_AT_LEAST");
                    // As with the day count, 60 is typed as text into the up-down's inner box.
                    CreateWorkListTests.Find<NumericUpDown>(line, "ageUpDown").Controls.OfType<TextBox>().Single().Text = "60";

                    GrantedLogin.RunQuery(finder, finder.PerformSearch);

                    // Born 1960 (A1001, A1002) and 1955 (A1009); the others were younger than 60 at their studies.
                    Assert.Equal("A1001 A1002 A1009", string.Join(" ", finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => (string)s.ColumnData["study.accession_number"]).OrderBy(a => a)));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheCriterionsPlusAddsASecondValueLineThatTheSearchTakesAsWell()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    var panel = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel;
                    // The first value line of the accession number criterion holds A1001.
                    CreateWorkListTests.AddCriterion(panel, "LR_ACCESSION_NUMBER", "A1001");
                    var criterion = CreateWorkListTests.All<ZenlaDex.Framework.Query>(panel).Last();
                    // The criterion's own addButton adds a second QueryItem line inside that same
                    // criterion, not a new criterion.
                    CreateWorkListTests.Find<Button>(criterion, "addButton").PerformClick();
                    // The second line (its controls named after the field).
                    CreateWorkListTests.All<ZenlaDex.Framework.QueryItem>(criterion).Last().Controls.OfType<TextBox>().Single().Text = "A1005";

                    GrantedLogin.RunQuery(finder, finder.PerformSearch);

                    // Both lines count as alternatives, so a study matching either value is found,
                    // giving 1 and 5.
                    Assert.Equal(new[] { 1L, 5L }, finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef).OrderBy(n => n));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void EnterInTheFinderRunsItsSearchAndLeavesTheSelectedRowToOpenByADoubleClick()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    var panel = ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ListAreaPanel;
                    CreateWorkListTests.AddCriterion(panel, "LR_PATIENT_NAME", "smith");
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    // Enter in the criterion's box runs the search; the main window sees each Enter let go (the second
                    // one in the results' grid, a row selected).
                    GrantedLogin.RunQuery(finder, () => typeof(Control).GetMethod("OnKeyPress", flags).Invoke(CreateWorkListTests.Find<TextBox>(panel, "valueText"), new object[] { new KeyPressEventArgs('\r') }));
                    // The main window receives the key-up of that first Enter with no row
                    // selected, and a second one after row 1 is selected; the study is then opened
                    // only by the double click below.
                    typeof(Control).GetMethod("OnKeyUp", flags).Invoke(controller.MainWindow, new object[] { new KeyEventArgs(Keys.Enter) });
                    // SelectRow(1) selects the row at index 1, and the Single below requires
                    // exactly one selected item.
                    finder.SelectRow(1);
                    typeof(Control).GetMethod("OnKeyUp", flags).Invoke(controller.MainWindow, new object[] { new KeyEventArgs(Keys.Enter) });

                    // The row double clicked (as the grid raises it) opens in the display.
                    var study = (PacsStudy)finder.SelectedWorkListItems.Single();
                    // The grid is reached through the controller's private workListContentView
                    // field.
                    var grid = ((ZenlaDex.WorkList.WorkListContentView)typeof(ZenlaDex.WorkList.WorkListContentController).GetField("workListContentView", flags).GetValue(finder)).grid;
                    ((System.Delegate)typeof(ZenlaDex.DataGrid.WrappedDataGrid).GetField("workListItemDoubleClickEvent", flags).GetValue(grid)).DynamicInvoke(grid, study);
                    // PumpUntil's result is asserted here, so a display that never shows the
                    // study's patient fails the test.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer != null && ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer.GetCurrentPatient() == study.PatientId.PatientId));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AnEmptyAdvancedSearchClearsTheResultsAndRunsNoQuery()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var finder = Assert.IsType<AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                // The CT criterion finds two studies, which shows that the search runs before the
                // criteria are emptied.
                finder.SetQueryCriteria(Criteria(new QueryItemData { attributeClass = "study", attributeName = "modality", valueText = "CT" }));
                GrantedLogin.RunQuery(finder, finder.PerformSearch);
                Assert.Equal(2, finder.GetCurrentDataItems().Count);

                // PerformSearch is called directly, not through RunQuery, because with empty
                // criteria no query is expected. The results must be cleared and LastQuery must be
                // "".
                finder.SetQueryCriteria("");
                finder.PerformSearch();

                Assert.Empty(finder.GetCurrentDataItems());
                Assert.Equal("", finder.LastQuery);
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }
    }
}
