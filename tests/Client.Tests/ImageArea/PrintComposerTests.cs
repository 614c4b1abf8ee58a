/*
 * Drives the print composer end to end under a granted login. A shared helper opens a CT work-list
 * study, switches the viewer into its composite layout mode through a private handler, checks the
 * composer's default template and printer, and drops one image into the layout's first image cell
 * by invoking the view's private drop handler with a hand-built data object. Each test then works
 * on the composer the helper returns: previewing the film and sampling its pixels, closing it and
 * checking where keyboard focus goes, or printing to a server-side print handler registered before
 * the main window opens. Each test closes the main window and shuts the controller down in a
 * finally block, so a failed assertion does not leave the session's windows open for the next
 * test.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.CompositeLayoutChooser;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.ImageDisplay;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which these tests rely on because
    /// they share process-wide state such as Application.OpenForms and the display controller's
    /// static members.
    /// </summary>
    [Collection("Login session")]
    public class PrintComposerTests
    {
        /// <summary>
        /// Opens the first study of the CT work list, the composer (the viewer's composite layout mode on) and drags an
        /// image of the study from the viewer into the layout's first cell.
        /// </summary>
        private static CompositeLayoutChooser ComposeAnImage(ApplicationController controller, out CompositeLayoutChooserView view)
        {
            var display = DisplayTests.Display(controller);
            DisplayTests.Open(display, DisplayTests.CtWorkListStudies(controller)[0]);
            // The viewer's composite layout (WYSIWYG print) mode on.
            typeof(DisplayController).GetMethod("studyImageViewer_SetWysiwygControlVisible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(display, new object[] { 1 });
            // Single() fails the test if switching the mode opened no composer form, or if more
            // than one is open.
            var composer = Application.OpenForms.OfType<CompositeLayoutChooser>().Single();
            // Find with true searches nested containers as well, so the combo box is found
            // wherever the form's layout places it.
            Assert.Equal("Two images", ((ComboBox)composer.Controls.Find("cmbTemplateNames", true).Single()).Text);
            // First() rather than Single() lets the tree hold more than one control of that name;
            // only the first one's text is checked.
            Assert.Equal("FILMPRINTER", ((ComboBox)composer.Controls.Find("cmbPrinters", true).First()).Text);

            // An image of the study dragged from the viewer into the layout's first cell.
            view = (CompositeLayoutChooserView)composer.Controls.Find("CompositeLayoutChooserView", true).Single();
            // Only a picture box whose tag data marks it as an image cell can be the drop target,
            // and First throws if the view has none.
            var cell = view.Controls.OfType<PictureBox>().First(p => p.Tag is PictureBoxTagData && ((PictureBoxTagData)p.Tag).dataType == "IMAGE");
            // The drop carries two formats: a selection XML naming one study, series and SOP
            // instance with 64 x 64 geometry and a roam rectangle covering the whole image, and a
            // blank bitmap of the same size.
            var dragged = new DataObject();
            dragged.SetData(DataFormats.UnicodeText, "<SELECTION><STUDY study_uid=\"1.2.826.0.1.3680043.2.1.1\" gsid_cluster_id=\"1\" gsid_study_ref=\"1\"><SERIES>" +
                "<IMAGE_ELEMENT series_uid=\"1.2.826.0.1.3680043.2.1.1.1\" sop_instance_uid=\"1.2.826.0.1.3680043.2.1.1.1.1\" is_colour=\"F\" magnify=\"F\" image_width=\"64\" " +
                "image_height=\"64\" pixel_spacing_x=\"1\" pixel_spacing_y=\"1\" roam_left=\"0\" roam_top=\"0\" roam_right=\"64\" roam_bottom=\"64\" rotation=\"0\" /></SERIES></STUDY></SELECTION>");
            dragged.SetData(DataFormats.Bitmap, new Bitmap(64, 64));
            // The private drop handler is called directly, so no mouse drag is needed; the event
            // arguments give Copy as both the allowed and the chosen effect, at point 0,0.
            typeof(CompositeLayoutChooserView).GetMethod("Frame_DragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(view, new object[] { cell, new DragEventArgs(dragged, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });

            // The view is returned through the out parameter because the tests read its preview
            // image, while the composer form supplies the buttons they click.
            return composer;
        }

        [Fact]
        public void ThePrintComposerOffersTheServersLayoutAndPrinterAndPreviewsTheFilm()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    CompositeLayoutChooserView view;
                    var composer = ComposeAnImage(controller, out view);
                    bool previewed = false;
                    // The dialog hook sets the flag and closes the preview as soon as it appears,
                    // so the click's handling can finish; disposing the hook after the click
                    // removes it.
                    using (DisplayTests.OnDialog<PrintPreviewDlg>(dialog => { previewed = true; dialog.Close(); }))
                        ((Button)composer.Controls.Find("btnPrintPreview", true).Single()).PerformClick();
                    Assert.True(previewed);
                    // The film of the preset's printable area (345 x 420 mm), the image in the left cell, the right one empty.
                    Bitmap film = view.PrintPreviewImage;
                    // The film is 345 wide and 420 high. The sampled points sit at mid-height (420
                    // / 2 = 210) and near the centres of the two halves (345 / 4 ≈ 86 and 3 × 345
                    // / 4 ≈ 258).
                    Assert.Equal(new Size(345, 420), film.Size);
                    // The left cell holds the dropped image and reads gray; the right cell is
                    // empty and reads black.
                    Assert.Equal(Color.Gray.ToArgb(), film.GetPixel(86, 210).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), film.GetPixel(258, 210).ToArgb());
                    composer.Hide();
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void ThePrintComposersCloseLeavesTheComposerMode()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    CompositeLayoutChooserView view;
                    var composer = ComposeAnImage(controller, out view);
                    // The click on LR_CLOSE focuses it; the composer hidden, the keyboard is the display window's again.
                    var close = (Button)composer.Controls.Find("btnClose", true).Single();
                    // Focus() returns false if the button cannot take focus, so this also confirms
                    // the composer is shown and usable before the click.
                    Assert.True(close.Focus());
                    close.PerformClick();
                    // After the click, the composer must be hidden and hold no focus, and the form
                    // that hosts the display view must have it.
                    Assert.False(composer.Visible);
                    Assert.False(composer.ContainsFocus);
                    Assert.True(DisplayController.DisplayViewControl.FindForm().ContainsFocus);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void ThePrintComposerSendsTheComposedFilmToTheServersPrintService()
        {
            using (var login = new GrantedLogin())
            {
                // The handler keeps every request it receives. It is registered before the main
                // window opens, so the client's print calls reach it.
                var printer = new AppServer.PrinterServiceHandler(new AppServer.DataStore(login.DataFolder));
                login.Server.Register("PrintWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.PrinterService), printer);
                var controller = login.OpenMainWindow();
                try
                {
                    CompositeLayoutChooserView view;
                    var composer = ComposeAnImage(controller, out view);
                    string message = null;
                    // A Windows Forms timer ticks on the UI thread while messages are pumped, so
                    // every 100 ms it can look for the result dialog that the print click brings
                    // up and close it.
                    var box = new Timer { Interval = 100 };
                    box.Tick += (sender, e) =>
                    {
                        // The dialog is matched by its type name and read through reflection, and
                        // only a visible one counts.
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "GenericDialogBox" && f.Visible);
                        if (dialog == null) return;
                        // The timer stops before the dialog is read and closed, so a later tick
                        // cannot handle the same dialog again.
                        box.Stop();
                        message = (string)dialog.GetType().GetProperty("Message").GetValue(dialog);
                        dialog.Close();
                    };
                    box.Start();
                    ((Button)composer.Controls.Find("btnPrint", true).Single()).PerformClick();
                    // Pumping keeps the UI thread processing messages, so the timer fires and the
                    // server's reply can arrive before the message is checked.
                    DisplayTests.PumpUntil(() => message != null);
                    box.Dispose();

                    Assert.Equal("LR_PRINT_JOB_SUCCESS", message);
                    // Assert.Single fails unless exactly one print request reached the server.
                    AppServer.PrinterServiceHandler.PrintRequest request = Assert.Single(printer.Requests);
                    // The printed document must name the SOP instance of the image dropped into
                    // the cell.
                    Assert.Contains("sop_instance_uid=\"1.2.826.0.1.3680043.2.1.1.1.1\"", request.Document);
                    Assert.Equal(1, request.Copies);
                    composer.Hide();
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
