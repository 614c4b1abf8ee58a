/*
 * A nearly transparent borderless form sized just inside a WordReportControl, which catches
 * mouse-wheel input and turns it into scrolling of the control's active Word document window. The
 * control is required at construction and must be stored before InitializeComponent runs, because
 * the form takes its size from it.
 */
namespace ZenlaDex.TextArea.Views
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using Quatenex.FentaRa.UI.WinForms.CooperControls;

    using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
    using ZenlaDex.TextArea.EmbeddedReporting.Word;


    public class ProtectionForm : BaseFormView
    {
        #region Fields
        private System.ComponentModel.Container components;
        private WordReportControl wordReportControl;
        #endregion Fields


        #region Initialization (Constructor, InitializeComponents, LookAndFeel)
        /// <summary>
        /// Initializes a new instance of the ProtectionForm class.
        /// </summary>
        public ProtectionForm(WordReportControl wordReportControl)
        {
            ArgumentValidation.ThrowIfNull("WordReportEditControl", wordReportControl);

            this.wordReportControl = wordReportControl;

            this.InitializeComponent();

            this.InitializeLookAndFeel();

            this.WireUpEventHandlers();
        }


        private void WireUpEventHandlers()
        {
            this.MouseWheel += new MouseEventHandler(OnMouseWheel);
        }


        private void InitializeLookAndFeel()
        {
            // At 0.02 opacity the form is practically invisible but still receives mouse input
            // over the area it covers.
            this.Opacity = 0.02;
            this.BackColor = CooperColors.White;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.Visible = true;
        }

        #endregion // Initialization (Constructor, InitializeComponents, LookAndFeel)


        #region Handling Events (Mouse,..)

        private void OnMouseWheel(object sender, MouseEventArgs mouseEventArguments)
        {
            object unit = System.Type.Missing;
            object count = System.Type.Missing;
            object repeat = System.Type.Missing;


            // One wheel notch is 120 units, so a delta of 240 gives repeat 2 (scroll up) and -240
            // gives count 2 (scroll down); a delta under one notch yields 0. Arguments left as
            // Type.Missing let Word apply its defaults.
            if (mouseEventArguments.Delta > 0)
            {
                repeat = mouseEventArguments.Delta / 120;
            }
            else
            {
                count = Math.Abs(mouseEventArguments.Delta / 120);
            }

            
            // Without an active document the wheel is ignored, but the form still comes to the
            // front.
            if (this.wordReportControl.HasActiveDocument)
            {
                this.wordReportControl.ActiveDocument.ActiveWindow.SmallScroll(ref count, ref repeat, ref unit, ref unit);
            }

            // Bringing the form to the front and focusing it keeps it over the Word control, so
            // the next wheel event reaches this form.
            this.BringToFront();
            this.Focus();
        }

        #endregion // Handling Events (Mouse,..)




        #region Reliability (Dispose)

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion // Reliability (Dispose)


        /// <summary>
        /// Each dimension is 8 pixels smaller than the control's.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(wordReportControl.Width - 8, wordReportControl.Height - 8);
            this.Text = "ProtectionForm";
        }
    }
}
