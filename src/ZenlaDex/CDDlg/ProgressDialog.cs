/*
 * Shows a borderless popup with a message and a progress bar that either reports real counts or,
 * in indeterminate mode, cycles on its own. Callers open it with ShowMe, update it with
 * SetMessage, SetIndeterminate or Progressing, and close it with HideMe. In indeterminate mode a
 * System.Threading.Timer posts each step to the UI thread, and a real progress report or hiding
 * stops that timer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using ZenlaDex.Framework;

namespace ZenlaDex.CDDlg
{
	/// <summary>
	/// Popup dialog showing a message and a progress bar.
	/// </summary>
	internal class ProgressDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlContainer;
		private System.Windows.Forms.Label lblProgressing;
		private System.Windows.Forms.ProgressBar prgProgressing;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Threading.Timer timer = null;
		private Control host;

		public ProgressDialog(Control host)
		{
			//
			// Required for Windows Form Designer support
			//
			this.host = host;
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				if(timer != null)
				{
					timer.Dispose();
					timer = null;
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlContainer = new System.Windows.Forms.Panel();
			this.lblProgressing = new System.Windows.Forms.Label();
			this.prgProgressing = new System.Windows.Forms.ProgressBar();
			this.pnlContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlContainer
			// 
			this.pnlContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlContainer.Controls.Add(this.prgProgressing);
			this.pnlContainer.Controls.Add(this.lblProgressing);
			this.pnlContainer.Location = new System.Drawing.Point(2, 2);
			this.pnlContainer.Name = "pnlContainer";
			this.pnlContainer.Size = new System.Drawing.Size(296, 76);
			this.pnlContainer.TabIndex = 2;
			// 
			// lblProgressing
			// 
			this.lblProgressing.Location = new System.Drawing.Point(20, 12);
			this.lblProgressing.Name = "lblProgressing";
			this.lblProgressing.Size = new System.Drawing.Size(264, 24);
			this.lblProgressing.TabIndex = 0;
			this.lblProgressing.Text = "Progressing";
			this.lblProgressing.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// prgProgressing
			// 
			this.prgProgressing.Location = new System.Drawing.Point(50, 44);
			this.prgProgressing.Name = "prgProgressing";
			this.prgProgressing.Size = new System.Drawing.Size(196, 14);
			this.prgProgressing.TabIndex = 1;
			// 
			// ProgressDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(300, 80);
			this.Controls.Add(this.pnlContainer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ProgressDialog";
			this.Text = "Progress Dialog";
			this.BackColor = GuiColors.FormBackColor;
			this.pnlContainer.BackColor = GuiColors.PopupDialogBackColor;
			this.lblProgressing.ForeColor = GuiColors.LabelForeColor;
			this.lblProgressing.Font = GuiFonts.NormalBold(0);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.pnlContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		public void ShowMe(string msg, bool tm)
		{
			StopTimer();

			lblProgressing.AutoSize = true;
			lblProgressing.Text = msg;
			// When the autosized label is wider than the panel, the panel widens and, if needed,
			// so does the form. For example, a 350-pixel label makes the panel 350, the form 354
			// and the bar 354 - 2*50 = 254.
			if (pnlContainer.Width < lblProgressing.Width)
			{
				pnlContainer.Width = lblProgressing.Width;
				if (this.Width < (pnlContainer.Width + 4))
				{
					this.Width = pnlContainer.Width + 4;
					prgProgressing.Width = this.Width - prgProgressing.Left*2;
				}
			}

			lblProgressing.Left = (pnlContainer.Width - lblProgressing.Width) / 2;
			if (tm)
			{
				StartTimer();
			}

			if (!this.Visible)
			{
				Cursor.Current = Cursors.WaitCursor;
                try
                {
                    this.Refresh();
                    base.Show();
                }
                catch
                {
                }
			}

		}

		public void HideMe()
		{
			StopTimer();
			this.Hide();
			this.host.Cursor = Cursors.Default;
		}

		public void SetMessage(string msg)
		{
			lblProgressing.Text = msg;
		}

		public void SetIndeterminate(bool indeterminate)
		{
			if(indeterminate)
			{
				StartTimer();
			}
			else
			{
				StopTimer();
			}
		}

		public void Progressing(int completed, int total)
		{
			if(this.Visible)
			{
				this.Refresh();
				StopTimer();
				// Maximum is set before Value because ProgressBar rejects a Value above its
				// current Maximum, so completed must lie between 0 and total.
				prgProgressing.Maximum = total;
				prgProgressing.Value = completed;
				Application.DoEvents();
				Thread.Sleep(0);
			}
		}

		private void StartTimer()
		{
			prgProgressing.Value = 0;
			prgProgressing.Maximum = 10;
			if (timer != null)
			{
				StopTimer();
			}
			System.Threading.TimerCallback cb = new System.Threading.TimerCallback(onTimer);
			timer = new System.Threading.Timer(cb, this, 100, 100);
		}

		private void StopTimer()
		{
			prgProgressing.Value = 0;
			if(timer != null)
			{
				timer.Dispose();
				timer = null;
			}
		}


		private void onTimer(object obj)
		{
			try
			{
				// Timer callbacks run on a pool thread, so the step is posted to the UI thread.
				// The exception is ignored when the form has no window handle.
				this.BeginInvoke(new MethodInvoker(stepTimer));
			}
			catch (InvalidOperationException)
			{
			}
		}

		private void stepTimer()
		{
			// A step may already be queued when StopTimer runs, so a null timer means that step is
			// dropped.
			if (timer == null)
			{
				return;
			}
			int value = this.prgProgressing.Value;
			// Values run from 0 to 10 and then wrap, so one cycle takes 11 ticks, about 1.1
			// seconds.
			if(value == this.prgProgressing.Maximum)
			{
				prgProgressing.Value = 0;
			}
			else
			{
				prgProgressing.Value = value +1;
			}
		}
	}
}
