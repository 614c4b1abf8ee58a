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
    }
}
