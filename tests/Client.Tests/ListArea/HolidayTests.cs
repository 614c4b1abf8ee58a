using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.ScheduledWorklistHolidays;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class HolidayTests
    {
        [Fact]
        public void AHolidayAddedInTheHolidayDialogIsKeptByTheServerAndListedWithTheOthers()
        {
            using (var login = new GrantedLogin())
            {
                var holidays = new WorklistHolidaysController();
                holidays.Initialize();
                var view = holidays.View;
                Assert.Equal(new[] { "New Year" }, holidays.HolidayData.AGFAHCE_HOLIDAY.Select(h => h.NAME));

                view.Controls.Find("holidayNameTextBox", true).Single().Text = "Founders Day";
                ((RadioButton)view.Controls.Find("specificDateRadioButton", true).Single()).Checked = true;
                ((ComboBox)view.Controls.Find("specificMonthComboBox", true).Single()).SelectedIndex = 4;
                ((ComboBox)view.Controls.Find("specificDateComboBox", true).Single()).SelectedIndex = 19;
                ((Button)view.Controls.Find("addHolidayButton", true).Single()).PerformClick();

                var added = holidays.HolidayData.AGFAHCE_HOLIDAY.Single(h => h.NAME == "Founders Day");
                Assert.Equal(System.DateTime.Now.Year + "0520", added.ORIGINAL_DATE);
                Assert.Contains("Founders Day", File.ReadAllText(Path.Combine(login.DataFolder, "holidays.xml")));
                var list = (Panel)typeof(ScheduleWorklistHolidaysView).GetField("holidayListPanel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
                Assert.Equal(2, list.Controls.OfType<CheckBox>().Count());
                view.Dispose();
            }
        }

        [Fact]
        public void TheScheduledWorkListsSkipTheHolidaysOnTheDaysTheyFallOnInTheComingTwoYears()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var library = new ZenlaDex.WorkListSelector.WorkListContentSelectorModel();
                System.Collections.ArrayList loaded = null;
                library.holidaysLoaded += (sender, holidays) => loaded = holidays;

                library.LoadScheduledHolidays();

                var days = loaded.Cast<ZenlaDex.Pacs.Ronds.HolidayStruct>().ToList();
                var firstNewYear = new System.DateTime(System.DateTime.Today.Year + (System.DateTime.Today.DayOfYear == 1 ? 0 : 1), 1, 1);
                Assert.Equal(new[] { firstNewYear, firstNewYear.AddYears(1) }, days.Select(h => h.holidayDate).Take(2));
                Assert.All(days, h => Assert.Equal("New Year", h.holidayName));
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }
    }
}
