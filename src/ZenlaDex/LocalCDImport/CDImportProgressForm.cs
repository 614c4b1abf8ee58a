/*
 * Progress dialog that a CD import running on a worker thread drives through IProgressCallback.
 * Each public callback marshals its work onto the form's thread with Invoke and runs a matching
 * Do* method. Begin, SetMaximum and SetRange first block on initEvent until OnLoad has run. The
 * Cancel button or closing the form sets abortEvent, which the worker polls through IsAborting.
 * Failed studies are collected as they arrive and listed when ImportComplete swaps the progress
 * controls for a summary and turns the button into OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.LocalCDImport
{

	/// <summary>
	/// Summary description for CDImportProgressForm.
	/// </summary>
	public class CDImportProgressForm : System.Windows.Forms.Form, IProgressCallback
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label imageLabel;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Label studyLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.TextBox failedStudiesText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private List<PacsStudy> selectedItems;
		/// <summary>
		/// Filled by FailedStudy directly on the calling thread, without Invoke; read only when
		/// DoImportComplete builds the summary.
		/// </summary>
		private readonly ArrayList failedStudies = new ArrayList();

		public List<PacsStudy> SelectedItems
		{
			get { return selectedItems; }
			// The setter stores a copy, so later changes to the caller's list do not reach this
			// form; a null value throws from the List constructor.
			set { selectedItems = new List<PacsStudy>(value); }
		}

		/// <summary>
		/// Read once at construction from configuration and used to choose the form font for that
		/// screen.
		/// </summary>
		private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		/// <summary>
		/// Written on the form's thread in OnClosing and read by End on the worker thread, hence
		/// volatile; it stays true until the form starts closing.
		/// </summary>
		private volatile bool requiresClose;
		/// <summary>
		/// Manual reset, so once OnLoad sets it, every later wait returns at once instead of
		/// consuming the signal.
		/// </summary>
		private readonly ManualResetEvent initEvent = new ManualResetEvent(false);
		/// <summary>
		/// Stays set once AbortWork sets it, so IsAborting keeps returning true afterwards.
		/// </summary>
		private readonly ManualResetEvent abortEvent = new ManualResetEvent(false);
        private System.Windows.Forms.Label errorLabel;

		/// <summary>
		/// Initializes a new instance of the <see cref="CDImportProgressForm"/> class.
		/// </summary>
		public CDImportProgressForm()
		{
			requiresClose = true;
			InitializeComponent();
			Initialize();
		}

		private void Initialize()
		{
			progressBar.Step = 1;

            Text = LanguageResources.LR.GetString("LR_CD_IMPORT");

			BackColor = Framework.GuiColors.FormBackColor;
			Font = Framework.GuiFonts.NormalRegular(screenIndex);

			studyLabel.BackColor = Framework.GuiColors.FormBackColor;
			studyLabel.ForeColor = Framework.GuiColors.ButtonForeColor;
			studyLabel.Font = Framework.GuiFonts.NormalRegular(this);

			imageLabel.BackColor = Framework.GuiColors.FormBackColor;
			imageLabel.ForeColor = Framework.GuiColors.ButtonForeColor;
			imageLabel.Font = Framework.GuiFonts.NormalRegular(this);

			statusLabel.BackColor = Framework.GuiColors.FormBackColor;
			statusLabel.ForeColor = Framework.GuiColors.ButtonForeColor;
			statusLabel.Font = Framework.GuiFonts.NormalRegular(this);

			errorLabel.BackColor = Framework.GuiColors.FormBackColor;
			errorLabel.ForeColor = Framework.GuiColors.ButtonForeColor;
			errorLabel.Font = Framework.GuiFonts.NormalRegular(this);
			
            failedStudiesText.BackColor = Framework.GuiColors.FormBackColor;
			failedStudiesText.ForeColor = Framework.GuiColors.ButtonForeColor;
			failedStudiesText.Font = Framework.GuiFonts.SmallRegular(this);
			failedStudiesText.ScrollBars = ScrollBars.Both;
			failedStudiesText.Multiline = true;

			cancelButton.BackColor = Framework.GuiColors.ButtonBackColor;
			cancelButton.ForeColor = Framework.GuiColors.ButtonForeColor;

			cancelButton.Text = LanguageResources.LR.GetString("LR_CANCEL");
		}

        /// <summary>
        /// Signals that the form is loaded and ready to receive progress updates.
        /// </summary>
        /// <param name="e">Empty.</param>
        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Set after base.OnLoad, when the window handle exists, because Invoke cannot run
			// before then.
			initEvent.Set();
		}

        /// <summary>
        /// Aborts the running import when the form closes.
        /// </summary>
        /// <param name="e">Empty.</param>
        protected override void OnClosing(CancelEventArgs e)
		{
			// Cleared before aborting so a later End from the worker does not try to close a form
			// that is already closing.
			requiresClose = false;
			AbortWork();
			base.OnClosing(e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cancelButton = new System.Windows.Forms.Button();
			this.imageLabel = new System.Windows.Forms.Label();
			this.statusLabel = new System.Windows.Forms.Label();
			this.studyLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.errorLabel = new System.Windows.Forms.Label();
			this.failedStudiesText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.Cursor = System.Windows.Forms.Cursors.Default;
			this.cancelButton.Location = new System.Drawing.Point(224, 68);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Text = "cancelButton";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// imageLabel
			// 
			this.imageLabel.Location = new System.Drawing.Point(153, 40);
			this.imageLabel.Name = "imageLabel";
			this.imageLabel.Size = new System.Drawing.Size(104, 23);
			this.imageLabel.TabIndex = 10;
			// 
			// statusLabel
			// 
			this.statusLabel.Location = new System.Drawing.Point(9, 72);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(215, 23);
			this.statusLabel.TabIndex = 8;
			// 
			// studyLabel
			// 
			this.studyLabel.Location = new System.Drawing.Point(49, 40);
			this.studyLabel.Name = "studyLabel";
			this.studyLabel.Size = new System.Drawing.Size(88, 23);
			this.studyLabel.TabIndex = 7;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(9, 8);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(287, 23);
			this.progressBar.TabIndex = 6;
			// 
			// errorLabel
			// 
			this.errorLabel.Location = new System.Drawing.Point(8, 8);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.TabIndex = 12;
			this.errorLabel.Text = "errorLabel";
			this.errorLabel.Visible = false;
            this.errorLabel.AutoSize = true;
			// 
			// failedStudiesText
			// 
			this.failedStudiesText.Location = new System.Drawing.Point(8, errorLabel.Bottom);
			this.failedStudiesText.Name = "failedStudiesText";
			this.failedStudiesText.Size = new System.Drawing.Size(296, this.cancelButton.Top - this.errorLabel.Bottom - 5);
			this.failedStudiesText.TabIndex = 13;
			this.failedStudiesText.Text = "";
			this.failedStudiesText.Visible = false;
			// 
			// CDImportProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(310, 98);
			this.Controls.Add(this.errorLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.imageLabel);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.studyLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.failedStudiesText);
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDImportProgressForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CD Import";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		private void AbortWork( )
		{
		    SetStatusLabel(LanguageResources.LR.GetString("LR_ABORTING_CD_IMPORT") + "...");
            //Abort request for threads.
			abortEvent.Set();
		}

		#region implementation of IProgressCallback
		public void Begin( )
		{
			// Blocks the worker until the form has loaded, so the Invoke below has a window handle
			// to post to.
			initEvent.WaitOne();
			InvokeUnlessClosed(new MethodInvoker(DoBegin));
		}

        public void SetMaximum(int maximum)
		{
			initEvent.WaitOne();
			InvokeUnlessClosed(new MaximumInvoker(DoSetMaximum), new object[] {maximum});
		}

        public void SetRange(int minimum, int maximum)
		{
			initEvent.WaitOne();
			InvokeUnlessClosed(new RangeInvoker(DoSetRange), new object[] {minimum, maximum});
		}

		public void SetStudyLabel(string text)
		{
			InvokeUnlessClosed(new SetStudyLabelInvoker(DoSetStudyLabel), new object[] {text});
		}

		public void SetImageLabel(string text)
		{
			InvokeUnlessClosed(new SetImageLabelInvoker(DoSetImageLabel), new object[] {text});
		}

		public void SetStatusLabel(string text)
		{
            InvokeUnlessClosed(new SetStatusLabelInvoker(DoSetStatusLabel), new object[] { text });
		}

		public void SetError(string text)
		{
			InvokeUnlessClosed(new SetErrorInvoker(DoSetError), new object[] {text});
		}

		public void Increment(int val)
		{
			InvokeUnlessClosed(new IncrementInvoker(DoIncrement), new object[] {val});
		}

        public void EnableButton(bool enable)
		{
			InvokeUnlessClosed(new EnableButtonInvoker(DoEnableButton), new object[] {enable});
		}

        public void ImportComplete()
		{
			InvokeUnlessClosed(new ImportCompleteInvoker(DoImportComplete), new object[] {});
		}

		public void FailedStudy(string pid, string acc, int count)
		{
			failedStudies.Add(new FailedStudy(pid, acc, count));
		}

		public bool IsAborting
		{
			// A zero timeout tests the event without blocking the worker.
			get { return abortEvent.WaitOne(0, false); }
		}

        /// <summary>
        /// Set by a Cancel/OK click and reset to false by DoImportComplete, so it is true after
        /// completion only if the user clicks OK afterwards.
        /// </summary>
        public bool IsAcknowledged { get; private set; }

        public void End()
		{
			if (requiresClose)
			{
				InvokeUnlessClosed(new MethodInvoker(DoEnd));
			}
		}
		#endregion

		/// <summary>
		/// Invokes the method on the form's thread. The user may close the form at any time, also between a check and
		/// the Invoke; a call that comes after it closed is dropped.
		/// </summary>
		private void InvokeUnlessClosed(Delegate method, params object[] args)
		{
			try
			{
				Invoke(method, args);
			}
			catch (InvalidOperationException)
			{
				// The exception is swallowed only when the form has been disposed or has no
				// handle; any other InvalidOperationException is rethrown.
				if (!IsDisposed && IsHandleCreated)
				{
					throw;
				}
			}
		}

		#region Invoke methods
		private void DoSetStudyLabel(string text)
		{
			studyLabel.Text = text;
		}

		private void DoSetImageLabel(string text)
		{
			imageLabel.Text = text;
		}

		private void DoSetStatusLabel(string text)
		{
			statusLabel.Text = text;
		}

		/// <summary>
		/// errorLabel sits where the progress bar was, so the progress controls are hidden first;
		/// the button text becomes OK.
		/// </summary>
		private void DoSetError(string text)
		{
			statusLabel.Hide();
			imageLabel.Hide();
			statusLabel.Hide();
			studyLabel.Hide();
			progressBar.Hide();
			errorLabel.Text = text;
			errorLabel.Show();
            cancelButton.Text = LanguageResources.LR.GetString("LR_OK");
		}

		private void DoIncrement(int val)
		{
			progressBar.Increment(val);
		}

		private void DoBegin()
		{
			cancelButton.Enabled = true;
		}

		private void DoSetRange(int minimum, int maximum)
		{
			progressBar.Minimum = minimum;
			progressBar.Maximum = maximum;
			// The bar restarts at the new minimum.
			progressBar.Value = minimum;
		}

		private void DoSetMaximum(int maximum)
		{
			// The value is reset to zero before the new maximum takes effect; Minimum is left
			// unchanged.
			progressBar.Value = 0;
			progressBar.Maximum = maximum;
		}

		private void DoEnd()
		{
			Close();
		}

		private void DoEnableButton(bool enable)
		{
			cancelButton.Enabled = enable;
			// The title-bar close box follows the button, so while the button is disabled the user
			// cannot close the form that way either.
			ControlBox = enable;
		}

		private void DoImportComplete()
		{
			statusLabel.Hide();
			imageLabel.Hide();
			statusLabel.Hide();
			studyLabel.Hide();
			progressBar.Hide();
			errorLabel.Text = LanguageResources.LR.GetString("LR_CD_IMPORT_COMPLETE");
			errorLabel.Show();
			if (failedStudies.Count > 0)
			{
				foreach (FailedStudy item in failedStudies)
				{
					// Each failed study's localized line from FailedStudy.ToString goes on its own
					// line.
					failedStudiesText.Text += item + "\r\n";
				}

				failedStudiesText.Show();
			}
            cancelButton.Text = LanguageResources.LR.GetString("LR_OK");
			cancelButton.Enabled = true;
			IsAcknowledged = false;
		}
		#endregion

		#region Delegates
        /// <summary>
        /// Each delegate matches the signature of one Do* method, so Invoke can call it with the
        /// argument array built by the caller.
        /// </summary>
        public delegate void EnableButtonInvoker(bool enable);

        public delegate void ImportCompleteInvoker();

        public delegate void IncrementInvoker(int val);

        public delegate void MaximumInvoker(int maximum);

        public delegate void RangeInvoker(int minimum, int maximum);

        public delegate void SetErrorInvoker(string text);

        public delegate void SetImageLabelInvoker(string text);

        public delegate void SetStatusLabelInvoker(string text);

        public delegate void SetStudyLabelInvoker(string text);
        #endregion

        private void cancelButton_Click(object sender, EventArgs e)
		{
			// The click does not close the form; it records the acknowledgment, requests an abort
			// and disables the button so it cannot be pressed twice.
			IsAcknowledged = true;
			AbortWork();
			cancelButton.Enabled = false;
        }
	}
}
