/*
 * Tests the DR window-level tool. The first test opens the tool through the image viewer's feature
 * state on a CT study and checks which curves it offers and which window it sets when one is
 * picked. The second builds a one-curve table directly, with no login, and checks how a curve's
 * low and high bounds become the image's centre and width. Both read the window back through a new
 * WindowLevelDRInterface's GetFracWl, so they expect the value the tool sets to be visible to any
 * instance. The UI test closes the main window and shuts the controller down in finally.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Pacs.ImageDisplay;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class WindowLevelTests
    {
        /// <summary>
        /// Both outputs are zeroed first because ref arguments must be definitely assigned before
        /// the call; GetFracWl then overwrites them with the current centre and width as fractions.
        /// </summary>
        private static void Window(out float center, out float width)
        {
            center = width = 0;
            new WindowLevelDRInterface().GetFracWl(ref center, ref width);
        }

        [Fact]
        public void TheDrWindowLevelToolOffersTheServersCurvesAndSetsTheChosenWindowOnTheImage()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    DisplayTests.Open(DisplayTests.Display(controller), DisplayTests.CtWorkListStudies(controller)[0]);
                    // Setting the DRWindowLevel feature of viewer cell 0,0 to 1 opens the tool as
                    // a form; Single below fails unless exactly one such form is open.
                    DisplayController.ImageViewer.SetFeatureState(0, 0, (uint)Feature.DRWindowLevel, 1);
                    var tool = Application.OpenForms.OfType<DisplayWindowLevelDR>().Single();
                    var curves = (ComboBox)tool.Controls["LUTComboBox"];
                    // Skip(1) drops the first entry, which is the image's own curve, so only the
                    // server's curves are compared, in order.
                    Assert.Equal(new[] { "Soft tissue", "Bone" }, curves.Items.Cast<object>().Skip(1).Select(c => c.ToString()));

                    // Index 2 is the second server curve, "Bone". By the rule the second test
                    // checks, centre 0.7 and width 0.4 correspond to a span from 0.5 to 0.9.
                    curves.SelectedIndex = 2;
                    float center, width;
                    Window(out center, out width);
                    // The third argument compares the values rounded to three decimal places,
                    // which absorbs float error.
                    Assert.Equal(0.7f, center, 3);
                    Assert.Equal(0.4f, width, 3);

                    // Its LR_CLOSE (focused by the click) hides it and the keyboard is the display window's again.
                    var close = (Button)tool.Controls["CloseButton"];
                    // Focus must succeed, so the click happens while the keyboard is inside the
                    // tool; the later asserts check that focus moves back to the display view's
                    // form.
                    Assert.True(close.Focus());
                    close.PerformClick();
                    Assert.False(tool.Visible);
                    Assert.False(tool.ContainsFocus);
                    Assert.True(DisplayController.DisplayViewControl.FindForm().ContainsFocus);

                    // Turning the feature back to 0 must close the tool entirely, so no
                    // DisplayWindowLevelDR is left in OpenForms.
                    DisplayController.ImageViewer.SetFeatureState(0, 0, (uint)Feature.DRWindowLevel, 0);
                    Assert.Empty(Application.OpenForms.OfType<DisplayWindowLevelDR>());
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// The mapping rule: the image's own curve comes first with the image's window (centre 0.3, width 0.2 spans 0.2-0.4);
        /// a curve's span goes to the image as its centre and width.
        /// </summary>
        [Fact]
        public void TheImagesOwnWindowComesFirstAndACurvesSpanGoesToTheImageAsCentreAndWidth()
        {
            // The tool is given a DataSet with a "LUT" table whose columns it reads by name. It
            // holds one curve, Lung, spanning 0.1 to 0.5.
            var curves = new DataSet();
            DataTable table = curves.Tables.Add("LUT");
            table.Columns.Add("LUT_NAME");
            table.Columns.Add("LUT_LOW", typeof(float));
            table.Columns.Add("LUT_HIGH", typeof(float));
            table.Columns.Add("LUT_DATA");
            table.Rows.Add("Lung", 0.1f, 0.5f, "0,0,1,1");
            // The image window is set before the tool is built, so the tool's first entry reflects
            // centre 0.3 and width 0.2.
            new WindowLevelDRInterface().SetFracWl(0.3f, 0.2f);
            float center, width;
            using (var tool = new DisplayWindowLevelDR(curves))
            {
                // Straight after construction the window must be unchanged.
                Window(out center, out width);
                Assert.Equal(0.3f, center, 3);
                Assert.Equal(0.2f, width, 3);

                ((ComboBox)tool.Controls["LUTComboBox"]).SelectedIndex = 1;
                // Selecting Lung maps 0.1 to 0.5 to a centre of (0.1 + 0.5) / 2 = 0.3 and a width
                // of 0.5 − 0.1 = 0.4.
                Window(out center, out width);
                Assert.Equal(0.3f, center, 3);
                Assert.Equal(0.4f, width, 3);
            }
        }
    }
}
