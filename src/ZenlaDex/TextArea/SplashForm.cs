/*
 * Shows a borderless splash window with an animated bitmap and a status line, run as a modal
 * dialog on its own thread. StartSplash resets the splashReady event and starts that thread, which
 * stores the form in the static instance field and sets the event once the form is shown or
 * creation fails. The static methods reach the form through Invoke and its prebuilt delegates.
 * CloseSplash and UpdateStatusSplash first wait on the event, while ShowWarning and ShowError do
 * not. Closing disposes the form and clears instance, so later static calls do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Class to load splashscreen showing file-specific iamge
	/// </summary>
	public class SplashForm : Form
	{
		private Container components;

		/// <summary>
		/// Written on the splash thread and cleared in Dispose; the static methods treat null as no
		/// splash.
		/// </summary>
		private static SplashForm       instance;

		/// <summary>
		/// Reset when a splash is started and set once it is shown or failed to start.
		/// </summary>
		private static readonly ManualResetEvent splashReady = new ManualResetEvent(true);

		/// <summary>
		/// The form takes ownership of the bitmap and disposes it in Dispose.
		/// </summary>
		private readonly Bitmap         bmp;
		/// <summary>
		/// Set on the first paint, so InternalCloseSplash stops only an animation that was actually
		/// started.
		/// </summary>
		private Boolean                 currentlyAnimating;
        private Label                   pleaseWait;
		private Label updateStatus;

        /// <summary>
        /// Built once in the constructor as the targets that the static methods pass to Invoke.
        /// </summary>
        private readonly DelegateCloseSplash delegateClose;
        private readonly DelegateUpdateStatusSplash delegateUpdateStatus;
        private readonly DelegateShowWarningSplash delegateShowWarning;
        private readonly DelegateShowErrorSplash delegateShowError;

        public SplashForm(Bitmap image, string mainInfoText, string startText)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent(mainInfoText, startText);

            this.bmp = image;
            this.delegateClose = new DelegateCloseSplash(InternalCloseSplash);
            this.delegateUpdateStatus = new DelegateUpdateStatusSplash(InternalUpdateStatusSplash);
            this.delegateShowWarning = new DelegateShowWarningSplash(InternalShowWarningSplash);
            this.delegateShowError = new DelegateShowErrorSplash(InternalShowErrorSplash);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                this.bmp.Dispose();

                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
            // Cleared whether or not disposing is true.
            SplashForm.instance = null;
        }

        #region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(string mainInfoText, string startText)
		{
			this.components = new System.ComponentModel.Container();
            this.pleaseWait = new System.Windows.Forms.Label();
			this.updateStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// updateStatus
			// 
            this.updateStatus.Location = new System.Drawing.Point(14, 160);
			this.updateStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.updateStatus.CausesValidation = false;
			this.updateStatus.Cursor = System.Windows.Forms.Cursors.Default;
			this.updateStatus.Name = "updateStatus";
			this.updateStatus.Size = new System.Drawing.Size(472, 20);
			this.updateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.updateStatus.TabIndex = 1;
			this.updateStatus.Text = startText;
            this.updateStatus.ForeColor = System.Drawing.Color.Black;
            // 
            // pleaseWait
            // 
            this.pleaseWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.pleaseWait.Location = new System.Drawing.Point(22, 88);
            this.pleaseWait.Name = "pleaseWait";
            this.pleaseWait.Size = new System.Drawing.Size(456, 40);
            this.pleaseWait.TabIndex = 2;
            this.pleaseWait.Text = mainInfoText;
            this.pleaseWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pleaseWait.ForeColor = System.Drawing.Color.Black;
            // 
			// SplashForm
			// 
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.ClientSize = new System.Drawing.Size(500, 192);
			this.ControlBox = false;
			this.Controls.Add(this.pleaseWait);
			this.Controls.Add(this.updateStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SplashForm";
			this.TopMost = true;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SplashFormPaint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(SplashFormKeyDown);
			this.ResumeLayout(false);
		}

        #endregion Windows Form Designer generated code

        #region Static helper methods

        /// <summary>
        /// Thread.Start passes a single object, so the three constructor arguments travel together
        /// in this class.
        /// </summary>
        internal class SplashData
        { 
            public Bitmap Image;
            public string MainInfoText;
            public string StartText;
        }
        public static void StartSplash(Bitmap image, string mainInfoText, string startText) 
        {
            SplashData splashData = new SplashData
                                    {
                                        Image = image,
                                        MainInfoText = mainInfoText,
                                        StartText = startText
                                    };

            // Start App in new thread
            Thread mySplashThread = new Thread(MySplashThreadFunc);
            mySplashThread.Name = "SplashThread";
            // The reset happens before Start, so the thread cannot set the event first and then
            // have it reset, which would leave CloseSplash waiting forever.
            splashReady.Reset();
            mySplashThread.Start(splashData);
        }

		public static void CloseSplash()
		{
            // The event starts signalled, so when no splash was ever started this returns at once
            // and instance is null.
            splashReady.WaitOne();

            if (instance == null)
            { return; }

            // Invoke blocks the caller until the splash thread has run the delegate. Waiting for
            // the splash to be shown above makes sure its handle exists by then.
            instance.Invoke(instance.delegateClose);
		}

		public static void UpdateStatusSplash(String update)
		{
            splashReady.WaitOne();

            if (instance == null)
            { return; }

            instance.Invoke(instance.delegateUpdateStatus, new object[] { update });
		}

		/// <summary>
		/// Without a wait on splashReady, a warning sent before the splash thread has assigned
		/// instance is dropped.
		/// </summary>
		public static void ShowWarning(String warning)
		{
            if (instance == null)
            { return; }

            instance.Invoke(instance.delegateShowWarning, new object[] { warning });
		}

        public static void ShowError(String error)
        {
            if (instance == null)
            { return; }

            instance.Invoke(instance.delegateShowError, new object[] { error });
		}

		#endregion Static helper methods

        #region Internal helper methods

        /// <summary>
        /// Net onderdoen van voorgaande opgesplitst in verschillende functies -> zonder dit vast te stellen
        /// traden definitief problemen op bij afsluiten form impax-client-text.
        /// </summary>
        private void InternalCloseSplash()
        {
            // Unregister event-handlers 
            this.Paint -= new System.Windows.Forms.PaintEventHandler(SplashFormPaint);
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            this.KeyDown -= new System.Windows.Forms.KeyEventHandler(SplashFormKeyDown);
            
            if (currentlyAnimating)
            {
                ImageAnimator.StopAnimate(this.bmp, OnFrameChanged);
            }

            // Closing the modal form lets ShowDialog on the splash thread return so the thread
            // ends; Dispose then clears instance.
            this.Close();
            this.Dispose();
        }

        private void InternalUpdateStatusSplash(string update)
        {
            updateStatus.Text = update;
        }

        private void InternalShowWarningSplash(string warning)
        {
            GenericDialog.Show(this, warning, "IMPAX", GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Warning);
        }

        private void InternalShowErrorSplash(string error)
        {
            GenericDialog.Show(this, error, "IMPAX", GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
        }

		#endregion Internal helper methods

		#region Private methods

		private void AnimateImage()
		{
			if (!this.currentlyAnimating)
			{
				ImageAnimator.Animate(this.bmp, OnFrameChanged);
				this.currentlyAnimating = true;
			}
		}

		private static void MySplashThreadFunc(object obj)
		{
			try
			{ 
                SplashData splashData = (SplashData)obj;
				instance = new SplashForm(splashData.Image, splashData.MainInfoText, splashData.StartText);
				// This overrides the TopMost set in InitializeComponent.
				instance.TopMost = false;
				instance.Shown += delegate { splashReady.Set(); };
				instance.ShowDialog();
			}
			catch (Exception e)
			{
				// The event is signalled on failure too, so callers waiting in CloseSplash or
				// UpdateStatusSplash are not blocked.
				splashReady.Set();
				GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, e.Message);
			}
        }

        private void SplashFormPaint(object sender, PaintEventArgs e)
        {
            // Animation starts on the first paint; each later frame change invalidates the form,
            // and UpdateFrames moves the bitmap to its current frame before it is drawn.
            AnimateImage();
            
            ImageAnimator.UpdateFrames();

            e.Graphics.DrawImage(this.bmp, 234, 32);
        }

        private void OnFrameChanged(object o, EventArgs e)
		{
			this.Invalidate();
		}

		private static void SplashFormKeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is set, so the form sees this key before its child controls.
			if (e.Alt && (e.KeyCode.CompareTo(Keys.F4) == 0))
			{
				e.Handled = true; // to prevent closing splashScreen with ALT-F4
			}
		}

		#endregion Private methods
	}
}
