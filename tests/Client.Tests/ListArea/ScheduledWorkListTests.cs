/*
 * Checks the work list holiday editor, the library model for scheduled and scheduled sign-off work
 * lists, and the round calendar against the server data of a GrantedLogin. Most tests drive
 * controllers and views directly. Dialogs that a step opens are handled by callbacks registered
 * through OnForm, OnDialog or Answer before that step runs, so the using blocks have to wrap the
 * action that shows the form. Changes are shown to be kept by reading them again through a fresh
 * model or controller, or from the data folder's XML files. The calendar test needs no login and
 * builds its RondController by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.CreateWorklists;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Ronds;
using ZenlaDex.ScheduledWorklistHolidays;
using ZenlaDex.WorkListSelector;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// Shares the serial "Login session" collection with the other list area tests, so their server
    /// data is never changed at the same time.
    /// </summary>
    [Collection("Login session")]
    public class ScheduledWorkListTests
    {
        [Fact]
        public void TheHolidayEditorShowsTheWorkListHolidaysAndAddsOne()
        {
            // The login is needed only for its server data; the form gives the editor's view a
            // window so its controls are created and laid out.
            using (var login = new GrantedLogin())
            using (var form = new Form())
            {
                var holidays = new WorklistHolidaysController();
                // Initialize has to run before View is used, since the view and its holiday list
                // are set up from the loaded data.
                holidays.Initialize();
                form.Controls.Add(holidays.View);
                form.Show();
                // The editor starts with the two holidays in the server data, read in on-screen
                // order by Shown.
                Assert.Equal(new[] { "Closed for moving", "Christmas Day" }, Shown(holidays.View));

                // The name is the only input given; the other fields keep the editor's defaults.
                holidays.View.Controls.Find("holidayNameTextBox", true)[0].Text = "New Year";
                ((Button)holidays.View.Controls.Find("addHolidayButton", true)[0]).PerformClick();

                // Kept by the server (a date every year: 1 January, the editor's first date) and shown first.
                Assert.Equal(new[] { "New Year", "Closed for moving", "Christmas Day" }, Shown(holidays.View));
                // A second controller reads the data again, so the assertion checks what the
                // server kept and not the first editor's memory.
                var added = new WorklistHolidaysController();
                added.Initialize();
                Assert.Equal((int)ZenlaDex.Pacs.Data.HolidayTypes.SameDateEveryYear, added.HolidayData.AGFAHCE_HOLIDAY.Single(h => h.NAME == "New Year").TYPE);
                // This view was never added to a form, so it is disposed here explicitly.
                added.View.Dispose();
            }
        }

        [Fact]
        public void AHolidayIsDeletedWhenItsQuestionIsAnsweredDeleteAndKeptOnCancel()
        {
            using (var login = new GrantedLogin())
            using (var form = new Form())
            {
                var holidays = new WorklistHolidaysController();
                holidays.Initialize();
                form.Controls.Add(holidays.View);
                form.Show();
                // The holiday clicked in the list (its name shown, Delete enabled), Delete asked: Cancel, then Delete.
                foreach (var answer in new[] { GenericDialog.GenericDialogResult.Cancel, GenericDialog.GenericDialogResult.Delete })
                    using (CreateWorkListTests.OnForm("GenericDialogBox", dialog => new[] { "cmdButton1", "cmdButton2", "cmdButton3" }
                        .SelectMany(n => dialog.Controls.Find(n, true)).Cast<Button>().FirstOrDefault(b => b.Visible && Equals(b.Tag, answer))?.PerformClick()))
                    {
                        // The check boxes sit in the first child of holidayListGroup; Single fails
                        // if the name is missing or appears twice.
                        Control holiday = holidays.View.Controls.Find("holidayListGroup", true)[0].Controls[0].Controls.OfType<CheckBox>().Single(c => c.Text == "Closed for moving");
                        // Control.OnClick is protected, so it is invoked by reflection to raise
                        // Click as a user's click would, which selects the holiday and enables
                        // Delete.
                        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(holiday, new object[] { EventArgs.Empty });
                        ((Button)holidays.View.Controls.Find("deleteButton", true)[0]).PerformClick();
                        // After Cancel the holiday must still be listed, and after Delete it must
                        // be gone; the boolean compares both cases in one assertion.
                        Assert.Equal(answer == GenericDialog.GenericDialogResult.Cancel, Shown(holidays.View).Contains("Closed for moving"));
                    }
                // The file check after the loop shows the deletion was written to holidays.xml,
                // not only removed from the view.
                Assert.DoesNotContain("Closed for moving", System.IO.File.ReadAllText(System.IO.Path.Combine(login.DataFolder, "holidays.xml")));
            }
        }

        [Fact]
        public void AHolidayDeletedInTheLibrarysHolidayEditorNoLongerFallsOnItsScheduledWorkLists()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // The -1 values stay in place if the library callback never runs, so the final
                    // assertion fails rather than passing by accident.
                    int before = -1, after = -1;
                    // Christmas Day, the one active holiday, clicked in the editor's list and deleted, the editor then closed with OK.
                    using (CreateWorkListTests.OnForm("CreateWorklistsViewDialog", editor =>
                    {
                        Control holiday = editor.Controls.Find("holidayListGroup", true)[0].Controls[0].Controls.OfType<CheckBox>().Single(c => c.Text == "Christmas Day");
                        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(holiday, new object[] { EventArgs.Empty });
                        // Answer supplies Delete to the confirmation question that the delete
                        // button raises.
                        using (CreateWorkListTests.Answer(GenericDialog.GenericDialogResult.Delete))
                            ((Button)editor.Controls.Find("deleteButton", true)[0]).PerformClick();
                        ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
                    }))
                    using (Client.Tests.ImageArea.DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        // The round calendar is reached through private fields, so it is the same
                        // one the library uses.
                        var selector = Client.Tests.ConfigArea.ConfigAreaTests.Field<WorkListContentSelectorController>(controller, "workListContentSelectorController");
                        var calendar = Client.Tests.ConfigArea.ConfigAreaTests.Field<RondController>(selector, "rondController");
                        before = calendar.Holidays.Count;
                        // The holiday button opens the editor modally, and the editor callback
                        // above deletes and confirms before PerformClick returns, so the next line
                        // reads the count after the change.
                        library.Controls.Find("ScheduledWorklistTabPage", true).Single().Controls.OfType<Button>().Single(b => b.Text == "LR_HOLIDAYS").PerformClick();
                        after = calendar.Holidays.Count;
                        library.Close();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent { ShowScheduled = true });

                    Assert.Equal(new[] { 2, 0 }, new[] { before, after });
                }
                finally
                {
                    // Closing the main window in finally keeps a failed assertion from leaving the
                    // session open for the next test in the collection.
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ScheduledWorkListsReorderedInTheLibraryKeepTheirNewOrderOnOk()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var model = new WorkListContentSelectorModel();
                    WorklistsLoadedEventArgs loaded = null;
                    model.workListsLoaded += (sender, args) => loaded = args;
                    // With false as the last argument, loaded is already set when the call
                    // returns, which the next line relies on.
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.Scheduled, false);
                    // The copy gets ListRef 202 after the original 201, as the sorted order below
                    // shows.
                    Assert.True(model.DuplicateScheduledWorklist(loaded.ScheduledWorkLists.Single(), "radiologists"));
                    // The lists are loaded again so that loaded also contains the copy.
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.Scheduled, false);
                    var shown = model.SortScheduledWorklist(loaded.ScheduledWorkLists);
                    Assert.Equal(new long[] { 201, 202 }, shown.Select(w => w.ListRef));

                    // The copy dragged above the round, then LR_OK: the order is saved, and read again the same.
                    shown.Reverse();
                    Assert.True(model.SaveScheduledWorklistOrders(shown));
                    // A fresh model reads the saved order back, so the check does not rest on the
                    // first model's state.
                    var again = new WorkListContentSelectorModel();
                    again.workListsLoaded += (sender, args) => loaded = args;
                    again.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.Scheduled, false);
                    Assert.Equal(new long[] { 202, 201 }, again.SortScheduledWorklist(loaded.ScheduledWorkLists).Select(w => w.ListRef));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The radiologists' scheduled sign-off lists loaded in the background, as the library loads its lists: the loaded
        /// event gives their round, as a load that waits for it does.
        /// </summary>
        [Fact]
        public void TheScheduledSignOffListsLoadedInTheBackgroundAreGivenAsWhenWaitedFor()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var model = new WorkListContentSelectorModel();
                    WorklistsLoadedEventArgs loaded = null;
                    model.workListsLoaded += (sender, args) => loaded = args;
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.ScheduledSignoffList, false);
                    Assert.Equal("CT reading round", Assert.Single(loaded.ScheduledWorkLists).WorkListName);
                    // Reset so that only the background load below can make the wait succeed.
                    loaded = null;

                    // Without the last argument the load runs in the background, and loaded is set
                    // later through the message loop.
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.ScheduledSignoffList);

                    // PumpUntil returns false if 15000 ms pass first, and the assertion turns that
                    // timeout into a failure.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => loaded != null, 15000));
                    Assert.Equal("CT reading round", Assert.Single(loaded.ScheduledWorkLists).WorkListName);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheLibraryListsCreatesCopiesAndDeletesTheGroupsScheduledWorkLists()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var model = new WorkListContentSelectorModel();
                    WorklistsLoadedEventArgs loaded = null;
                    ArrayList holidays = null;
                    model.workListsLoaded += (sender, args) => loaded = args;
                    model.holidaysLoaded += (sender, days) => holidays = days;

                    // The cardiologists' group has no scheduled lists, so an empty result is
                    // expected.
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "cardiologists" }, WorkListTypes.Scheduled, false);
                    Assert.Empty(loaded.ScheduledWorkLists);
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.Scheduled, false);
                    var round = Assert.Single(loaded.ScheduledWorkLists);
                    Assert.Equal("CT reading round", round.WorkListName);
                    // Repeat days are numbers 0 to 6, one per weekday, so this round is due every
                    // day.
                    Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, round.WorkListRepeat);

                    // Active holidays only, on their dates within two years from today.
                    model.LoadScheduledHolidays();
                    // Once this year's 25 December has passed, the next one counts. For example,
                    // on 28 December the expected first date is next year's 25 December, while on
                    // 25 December itself it is today.
                    var christmas = new DateTime(DateTime.Today.Month == 12 && DateTime.Today.Day > 25 ? DateTime.Today.Year + 1 : DateTime.Today.Year, 12, 25);
                    // Only active holidays come back, each on every date it falls within two
                    // years, which for Christmas Day gives two dates.
                    Assert.Equal(new[] { christmas, christmas.AddYears(1) }, holidays.Cast<HolidayStruct>().Select(h => h.holidayDate));

                    // Duplicated into the group, then the original deleted: the copy stays.
                    Assert.True(model.DuplicateScheduledWorklist(round, "radiologists"));
                    // Deleting the original, 201, leaves only the copy made on the line before.
                    Assert.True(model.DeleteScheduledWorklist(201));
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.Scheduled, false);
                    var copy = Assert.Single(loaded.ScheduledWorkLists);
                    Assert.Equal(202, copy.ListRef);
                    Assert.Equal(round.WorkListRepeat, copy.WorkListRepeat);

                    // A new one, on Mondays.
                    var mondays = new ScheduledWorkListLibraryMetaDataData();
                    var list = mondays.ScheduledList.AddScheduledListRow("MR round", 0, "", "", DateTime.Now, "", "doctor", null);
                    mondays.ScheduledDay.AddScheduledDayRow(list, 1, DateTime.Now);
                    long listRef = 0;
                    // listRef is passed by ref and receives the new list's ref, 203.
                    Assert.True(new CreateWorklistsModel(new WorklistMetaDataService()).SaveScheduledWorklist(mondays, "radiologists", ref listRef));
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.Scheduled, false);
                    Assert.Equal(203, listRef);
                    Assert.Equal(new[] { 1 }, loaded.ScheduledWorkLists.Single(w => w.ListRef == 203).WorkListRepeat);
                    // The copy keeps its days (the new list's days, numbered by the client as the copy's were, are others).
                    Assert.Equal(round.WorkListRepeat, loaded.ScheduledWorkLists.Single(w => w.ListRef == 202).WorkListRepeat);
                }
                finally
                {
                    // The session is ended with Close and ShutDown on the controller instead of
                    // GrantedLogin.Close.
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void AScheduledWorkListMadeInTheLibraryIsKeptWithItsDays()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // A priority grouping rule made in the rules editor of the dialog's priority grouping tab.
                    using (CreateWorkListTests.OnForm("PriorityGroupingRulesEditorForm", editor =>
                    {
                        CreateWorkListTests.Find<Button>(editor, "cmdNew").PerformClick();
                        CreateWorkListTests.Find<TextBox>(editor, "txtRuleName").Text = "CT first";
                        CreateWorkListTests.AddCriterion(editor, "LR_MODALITY", "CT");
                        CreateWorkListTests.Find<Button>(editor, "cmdSave").PerformClick();
                    }))
                    using (CreateWorkListTests.OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        // Named, of the scheduled kind, the rule picked, a criterion, Mondays, the user's role: OK.
                        CreateWorkListTests.Find<TextBox>(dialog, "nameText").Text = "MR round";
                        var group = CreateWorkListTests.Find<ComboBox>(dialog, "groupCombo");
                        // The group combo is matched by item text, so Single fails if the item is
                        // missing or appears twice.
                        group.SelectedItem = group.Items.Cast<object>().Single(i => i.ToString() == "LR_SCHEDULED_WORKLISTS");
                        CreateWorkListTests.Find<TabControl>(dialog, "worklistTab").SelectedTab = CreateWorkListTests.Find<TabPage>(dialog, "priorityGroupingRulesPage");
                        CreateWorkListTests.Find<Button>(dialog, "cmdEditRules").PerformClick();
                        var rules = CreateWorkListTests.Find<ListBox>(dialog, "lstAllRules");
                        rules.SelectedItem = rules.Items.Cast<WorklistPriorityGroupingRule>().Single(r => r.Name == "CT first");
                        CreateWorkListTests.Find<Button>(dialog, "cmdAddSelected").PerformClick();
                        CreateWorkListTests.AddCriterion(dialog, "LR_MODALITY", "MR");
                        CreateWorkListTests.Find<CheckBox>(dialog, "dayOfWeekCheck[Monday]").Checked = true;
                        // Checking the Radiologist node of the group tree gives the list to that
                        // role.
                        CreateWorkListTests.Node(CreateWorkListTests.All<ZenlaDex.Framework.GroupTree>(dialog).Single().Nodes, "Radiologist").Checked = true;
                        CreateWorkListTests.Find<Button>(dialog, "okButton").PerformClick();
                    }))
                    using (Client.Tests.ImageArea.DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        ((StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single()).Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        library.Close();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());

                    var model = new WorkListContentSelectorModel();
                    WorklistsLoadedEventArgs loaded = null;
                    model.workListsLoaded += (sender, args) => loaded = args;
                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.Scheduled, false);
                    // The new list is found by name because its ListRef is assigned by the server.
                    var round = loaded.ScheduledWorkLists.Single(w => w.WorkListName == "MR round");
                    Assert.Equal(new[] { 1 }, round.WorkListRepeat);
                    // The rule is kept as the new list's.
                    var service = new WorklistMetaDataService();
                    // Each rule set entry is formatted as ListRef:RuleRef; exactly one entry, rule
                    // 1, must belong to the new list.
                    Assert.Equal(new[] { round.ListRef + ":1" }, service.GetScheduledWorkListMetaDataByRef(round.ListRef).PriorityRuleSet.Select(r => r.ListRef + ":" + r.RuleRef));

                    // Deleted from the library, the list goes with its rule set.
                    Assert.True(model.DeleteScheduledWorklist(round.ListRef));
                    // Once the list is deleted, today's metadata has no rule set entries left.
                    Assert.Empty(service.GetScheduledWorkListMetaData(DateTime.Today, DateTime.Today).PriorityRuleSet);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AScheduledWorkListIsNotDueOnAHoliday()
        {
            // The panel only hosts the calendar's controls; this test needs no login.
            using (var container = new Panel())
            {
                var christmas = new DateTime(2026, 12, 25);
                var round = new ScheduledWorkListMetaData { WorkListName = "CT reading round", ListRef = 201, WorkListRepeat = new[] { 0, 1, 2, 3, 4, 5, 6 } };
                round.WorkListGroups.Add("radiologists");
                // The calendar is given one round due every day, one group and one holiday,
                // instead of loading them.
                var calendar = new RondController
                {
                    ComponentContainer = container,
                    ScheduledWorkLists = new List<ScheduledWorkListMetaData> { round },
                    SelectedScheduledWorkLists = new List<WorkListMetaData>(),
                    SelectedGroups = new ArrayList { "radiologists" },
                    Holidays = new ArrayList { new HolidayStruct { holidayName = "Christmas Day", holidayDate = christmas } }
                };
                // Initialize runs before StartDate is set, and the later StartDate assignments
                // rebuild the boxes shown.
                calendar.Initialize();
                // Starting 3 days before gives 22 to 28 December; the 25th is left out, so six
                // boxes are due.
                calendar.StartDate = christmas.AddDays(-3);

                // Each RondCheckBox in the "panel" control is one due instance; the dates are
                // sorted for comparison.
                Func<IEnumerable<DateTime>> due = () => container.Controls.Find("panel", true)[0].Controls.OfType<RondCheckBox>().Select(b => b.InstanceDate.Date).OrderBy(d => d).ToList();
                Assert.Equal(Enumerable.Range(0, 7).Select(d => christmas.AddDays(d - 3)).Where(d => d != christmas), due());

                // The week after: due every day again.
                calendar.StartDate = christmas.AddDays(4);
                // Starting on the 29th, d runs from 4 to 10, seven days with no holiday, so all
                // seven are due.
                Assert.Equal(Enumerable.Range(4, 7).Select(d => christmas.AddDays(d)), due());
                calendar.ShutDown();
            }
        }

        /// <summary>
        /// Returns holiday names in on-screen order, top first.
        /// </summary>
        private static string[] Shown(Control holidayView)
        {
            // A check box per work list holiday (its row in the Tag), docked top: the last added shows on top.
            Control list = holidayView.Controls.Find("holidayListGroup", true)[0].Controls[0];
            // Controls docked to the top show the last added on top, so reversing the collection
            // gives the order a user sees.
            return list.Controls.OfType<CheckBox>().Reverse().Select(c => c.Text).ToArray();
        }
    }
}
