/*
 * Shows a fixed-size message dialog with an optional status icon, up to three buttons and an
 * optional checkbox, and reports the chosen result through ResultEvent when the form closes.
 * Setting Buttons runs BuildButtons, which gives each visible button a label and a Tag holding the
 * result it returns. DefaultSelectedButton then reassigns the accept and cancel buttons, so it
 * must be set after Buttons, or BuildButtons overwrites it. A button press stores its tag's result
 * and closes the form, and the Closed handler raises ResultEvent. Layout follows the content: Load
 * places the message beside the icon, and message resizes grow the form's height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.ContextServer;

namespace ZenlaDex.Framework
{
	internal class GenericDialogBox : ScriptableForm
	{
		/// <summary>
		/// Receives the final result once the form has closed.
		/// </summary>
		public delegate void ResultDelegate(GenericDialog.GenericDialogResult result);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button cmdButton1;
		private System.Windows.Forms.Button cmdButton2;
		private System.Windows.Forms.PictureBox picStatusImage;
		private System.Windows.Forms.Button cmdButton3;
		/// <summary>
		/// Result handed to ResultEvent; it starts as Cancel through SetupDefaults and is replaced
		/// only by a button press.
		/// </summary>
		private GenericDialog.GenericDialogResult result;
		private GenericDialog.GenericDialogButtons buttons;
		private GenericDialog.GenericDialogButtonDefault defaultButton;
		private System.Windows.Forms.RichTextBox messageRichTextBox;
		private System.Windows.Forms.MessageBoxIcon dialogIcon;
		private System.Windows.Forms.CheckBox checkBox1;
		/// <summary>
		/// Set by the first handled press, so the MouseUp fallback does not handle the same press a
		/// second time.
		/// </summary>
		private bool gotAClick = false;

		/// <summary>
		/// Raised once, from the Closed handler; Dispose drops all subscribers.
		/// </summary>
		public event ResultDelegate ResultEvent;

		public string Message
		{
			get { return messageRichTextBox.Text; }
			set { messageRichTextBox.Text = value; }
		}

        public string CheckBoxText
        {
            get { return checkBox1.Text; }
            set { checkBox1.Text = value; }
        }

		public string Caption
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		/// <summary>
		/// Write-only. Null clears the picture; otherwise the icon is drawn as a bitmap. It shares
		/// the picture box with StatusMessageBoxIcon, so whichever is set last is shown. The
		/// message layout reads the picture only on Load, so set it before the form is shown.
		/// </summary>
		public Icon StatusImage
		{
			set
			{
				if(value == null)
				{
					picStatusImage.Image = null;
				}
				else
				{
			    	picStatusImage.Image = value.ToBitmap();
				}
			}
		}

		/// <summary>
		/// Stores the value and swaps the picture box image to the matching system icon at once.
		/// </summary>
		public MessageBoxIcon StatusMessageBoxIcon
		{
			get { return dialogIcon; }
			set 
			{ 
				dialogIcon = value;
				SetDialogIcon();
			}
		}

		/// <summary>
		/// Setting this rebuilds the labels, tags, visibility and the accept and cancel buttons
		/// from scratch.
		/// </summary>
		public GenericDialog.GenericDialogButtons Buttons
		{
			get { return buttons; }
			set 
			{ 
				buttons = value;
				BuildButtons();
			}
		}

		public GenericDialog.GenericDialogResult Result
		{
			get { return result; }
		}

		/// <summary>
		/// Takes effect only for a default that belongs to the current Buttons value; see
		/// SetDefaultButton.
		/// </summary>
		public GenericDialog.GenericDialogButtonDefault DefaultSelectedButton
		{
			get { return defaultButton;}
			set 
			{
				defaultButton = value;
				SetDefaultButton();
			}
		}



		/// <summary>
		/// InitializeComponent must run first, because every setup step writes to the controls it
		/// creates; SetupDefaults then sets the starting result.
		/// </summary>
		public GenericDialogBox()
			:base(ContextServerAsyncWrapper.Instance)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetupForm();
			SetupFonts();
			SetupColours();
			SetupDefaults();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Handlers are detached before base disposal, and clearing ResultEvent releases
			// subscribers once the form is discarded.
			if ( disposing )
			{
				// Unsubscribe button handlers.
				if(cmdButton1 != null)
				{
					cmdButton1.Click -= new EventHandler(this.cmdButtonX_Click);
					cmdButton1.MouseUp -= new MouseEventHandler(this.cmdButtonX_MouseUp);
				}

				if(cmdButton2 != null)
				{
					cmdButton2.Click -= new EventHandler(this.cmdButtonX_Click);
					cmdButton2.MouseUp -= new MouseEventHandler(this.cmdButtonX_MouseUp);
				}

				if(cmdButton3 != null)
				{
					cmdButton3.Click -= new EventHandler(this.cmdButtonX_Click);
					cmdButton3.MouseUp -= new MouseEventHandler(this.cmdButtonX_MouseUp);
				}

				// Unsubscribe form event handlers.
				this.Load -= new System.EventHandler(this.GenericDialogBox_Load);
				this.Closed -= new System.EventHandler(this.GenericDialogBox_Closed);

				ResultEvent = null;

				if(components != null)
				{
					components.Dispose();
				}

				base.Dispose(true);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmdButton1 = new System.Windows.Forms.Button();
			this.cmdButton2 = new System.Windows.Forms.Button();
			this.picStatusImage = new System.Windows.Forms.PictureBox();
			this.cmdButton3 = new System.Windows.Forms.Button();
			this.messageRichTextBox = new System.Windows.Forms.RichTextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// cmdButton1
			// 
			this.cmdButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdButton1.Location = new System.Drawing.Point(288, 88);
			this.cmdButton1.Name = "cmdButton1";
			this.cmdButton1.Size = new System.Drawing.Size(96, 25);
			this.cmdButton1.TabIndex = 0;
			this.cmdButton1.Text = "cmdButton1";
			this.cmdButton1.Click += new System.EventHandler(this.cmdButtonX_Click);
			this.cmdButton1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdButtonX_MouseUp);
			// 
			// cmdButton2
			// 
			this.cmdButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdButton2.Location = new System.Drawing.Point(184, 88);
			this.cmdButton2.Name = "cmdButton2";
			this.cmdButton2.Size = new System.Drawing.Size(96, 25);
			this.cmdButton2.TabIndex = 1;
			this.cmdButton2.Text = "cmdButton2";
			this.cmdButton2.Click += new System.EventHandler(this.cmdButtonX_Click);
			this.cmdButton2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdButtonX_MouseUp);
			// 
			// picStatusImage
			// 
			this.picStatusImage.Location = new System.Drawing.Point(16, 16);
			this.picStatusImage.Name = "picStatusImage";
			this.picStatusImage.Size = new System.Drawing.Size(40, 40);
			this.picStatusImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picStatusImage.TabIndex = 3;
			this.picStatusImage.TabStop = false;
			// 
			// cmdButton3
			// 
			this.cmdButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdButton3.Location = new System.Drawing.Point(80, 88);
			this.cmdButton3.Name = "cmdButton3";
			this.cmdButton3.Size = new System.Drawing.Size(96, 25);
			this.cmdButton3.TabIndex = 4;
			this.cmdButton3.Text = "cmdButton3";
			this.cmdButton3.Click += new System.EventHandler(this.cmdButtonX_Click);
			this.cmdButton3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdButtonX_MouseUp);
			// 
			// messageRichTextBox
			// 
			this.messageRichTextBox.AutoSize = true;
			this.messageRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.messageRichTextBox.DetectUrls = false;
			this.messageRichTextBox.Location = new System.Drawing.Point(64, 16);
			this.messageRichTextBox.Name = "messageRichTextBox";
			this.messageRichTextBox.ReadOnly = true;
			this.messageRichTextBox.Size = new System.Drawing.Size(320, 64);
			this.messageRichTextBox.Text = "";
			this.messageRichTextBox.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.messageRichTextBox_ContentsResized);
			this.messageRichTextBox.TabStop = false;
			// 
			// checkBox1
			// 
			this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(16, 60);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(15, 14);
			this.checkBox1.TabIndex = 5;
			// 
			// GenericDialogBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 118);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.messageRichTextBox);
			this.Controls.Add(this.cmdButton3);
			this.Controls.Add(this.cmdButton2);
			this.Controls.Add(this.cmdButton1);
			this.Controls.Add(this.picStatusImage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GenericDialogBox";
			this.Text = "GenericDialog";
			this.Load += new System.EventHandler(this.GenericDialogBox_Load);
			this.Closed += new EventHandler(this.GenericDialogBox_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Applies the shared dialog palette. The form, picture, message and checkbox share the
		/// popup background, and the buttons get their own colours.
		/// </summary>
		private void SetupColours()
		{
			this.BackColor = GuiColors.PopupDialogBackColor;
			this.ForeColor = GuiColors.LabelForeColor;

			this.picStatusImage.BackColor = GuiColors.PopupDialogBackColor;
			this.messageRichTextBox.BackColor = GuiColors.PopupDialogBackColor;
			this.messageRichTextBox.ForeColor = GuiColors.LabelForeColor;

			this.cmdButton1.BackColor = GuiColors.ButtonBackColor;
			this.cmdButton1.ForeColor = GuiColors.ButtonForeColor;

			this.cmdButton2.BackColor = GuiColors.ButtonBackColor;
			this.cmdButton2.ForeColor = GuiColors.ButtonForeColor;

			this.cmdButton3.BackColor = GuiColors.ButtonBackColor;
			this.cmdButton3.ForeColor = GuiColors.ButtonForeColor;

			this.checkBox1.ForeColor = GuiColors.LabelForeColor;
			this.checkBox1.BackColor = GuiColors.PopupDialogBackColor;
		}

		/// <summary>
		/// Fonts are fetched once and shared between controls: the regular one for the message and
		/// buttons, the small one for the checkbox.
		/// </summary>
		private void SetupFonts()
		{
			System.Drawing.Font regularFont = GuiFonts.NormalRegular(this);
			System.Drawing.Font smallFont = GuiFonts.SmallRegular(this);

			this.messageRichTextBox.Font = regularFont;

			this.checkBox1.Font = smallFont;

			this.cmdButton1.Font = regularFont;
			this.cmdButton2.Font = regularFont;
			this.cmdButton3.Font = regularFont;
		}

		/// <summary>
		/// The accept and cancel choices made here are only starting values; BuildButtons replaces
		/// them when Buttons is set.
		/// </summary>
		private void SetupForm()
		{
			this.Icon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
			this.ShowInTaskbar = false;
			this.ControlBox = true; // NOTE: Closing with the control box counts the pressing of the cancel button
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.AcceptButton = this.cmdButton2;
			this.CancelButton = this.cmdButton1;			

			this.picStatusImage.SizeMode = PictureBoxSizeMode.StretchImage;
			this.picStatusImage.Top		 = 16;
			this.picStatusImage.Left	 = 16;
		}

		/// <summary>
		/// Starting result for a form that closes without any button press.
		/// </summary>
		private void SetupDefaults()
		{
			this.result = GenericDialog.GenericDialogResult.Cancel;
			this.gotAClick = false;

		}

		/// <summary>
		/// With an icon, the message starts 16 pixels to the right of it. An icon with Left 16 and
		/// Width 40 gives a message Left of 72, and the message width is the form's outer width
		/// minus 72 minus a 16 pixel margin. Without an icon, the picture is hidden and the message
		/// starts at 16.
		/// </summary>
		private void SetupMessageLayout()
		{
			if(picStatusImage.Image != null)
			{
				messageRichTextBox.Left  = picStatusImage.Left + picStatusImage.Width + 16;
				messageRichTextBox.Width = this.Width - messageRichTextBox.Left - 16;
				picStatusImage.Visible   = true;
			}
			else
			{
				this.picStatusImage.Visible = false;
				this.messageRichTextBox.Left  = 16;
				this.messageRichTextBox.Width = this.Width - messageRichTextBox.Left - 16;
			}
		}

		/// <summary>
		/// Grows the form to fit the message, never shrinking the message below 64 pixels. The
		/// difference is the window's non-client height, so the client height becomes message
		/// bottom + 8 + button height + 5. With the designer layout, Top 16 and height 64 give a
		/// bottom of 80, and 80 + 8 + 25 + 5 = 118, the designer's client height.
		/// </summary>
		private void ResizeForMessage(int newHeight)
		{

			this.messageRichTextBox.Height = Math.Max(64, newHeight);
			
			int difference = this.Height - this.ClientSize.Height;

			this.Height = messageRichTextBox.Bottom + 8 + cmdButton1.Height + 5 + difference;

			// The checkbox row is visible only for OKRemember, as set by BuildButtons.
			if (this.checkBox1.Visible)
			{
				this.Height = this.Height + 8 + checkBox1.Height + 8 + 5; // < this isn't a mistake; checkbox has a little more spacing  above it than it does below
			}
			
		}


		/// <summary>
		/// Buttons sit right to left: cmdButton1 at the right edge, cmdButton2 beside it,
		/// cmdButton3 leftmost. Each branch sets labels from language resources, stores the
		/// returned result in Tag (null on hidden buttons), sets visibility and picks the accept
		/// and cancel buttons. Any value not matched falls through to the single OK button. Finally
		/// the accept button takes focus, so Enter presses it.
		/// </summary>
		private void BuildButtons()
		{
            // Here cmdButton2 reads as continue and returns OK.
            if (this.buttons == GenericDialog.GenericDialogButtons.RetryCancel)
            {

                this.cmdButton1.Text = LR.GetString("LR_CANCEL");
                this.cmdButton2.Text = LR.GetString("LR_CONTINUE");

                this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Cancel;
                this.cmdButton2.Tag = GenericDialog.GenericDialogResult.OK;
                this.cmdButton3.Tag = null;

                this.cmdButton1.Visible = true;
                this.cmdButton2.Visible = true;
                this.cmdButton3.Visible = false;
                this.checkBox1.Visible = false;


                this.AcceptButton = this.cmdButton2;
                this.CancelButton = this.cmdButton1;
            }
			else if(this.buttons == GenericDialog.GenericDialogButtons.OKCancel)
			{

				this.cmdButton1.Text = LR.GetString("LR_CANCEL");
				this.cmdButton2.Text = LR.GetString("LR_OK");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Cancel;
				this.cmdButton2.Tag = GenericDialog.GenericDialogResult.OK;
				this.cmdButton3.Tag = null; 

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = true;
				this.cmdButton3.Visible = false;
                this.checkBox1.Visible = false;


				this.AcceptButton = this.cmdButton2;
				this.CancelButton = this.cmdButton1;
			}
			else if(this.buttons == GenericDialog.GenericDialogButtons.YesNo)
			{

				this.cmdButton1.Text = LR.GetString("LR_NO");
				this.cmdButton2.Text = LR.GetString("LR_YES");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.No;
				this.cmdButton2.Tag = GenericDialog.GenericDialogResult.Yes;
				this.cmdButton3.Tag = null; 

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = true;
				this.cmdButton3.Visible = false;
                this.checkBox1.Visible = false;

				this.AcceptButton = this.cmdButton2;
				this.CancelButton = this.cmdButton1;
			}
			else if(this.buttons == GenericDialog.GenericDialogButtons.YesNoCancel)
			{

				// Yes sits leftmost and is the accept button; Cancel on the right answers Escape.
				this.cmdButton1.Text = LR.GetString("LR_CANCEL");
				this.cmdButton2.Text = LR.GetString("LR_NO");
                this.cmdButton3.Text = LR.GetString("LR_YES");

                this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Cancel;
				this.cmdButton2.Tag = GenericDialog.GenericDialogResult.No;
				this.cmdButton3.Tag = GenericDialog.GenericDialogResult.Yes;

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = true;
				this.cmdButton3.Visible = true;
                this.checkBox1.Visible = false;


                this.AcceptButton = this.cmdButton3;
				this.CancelButton = this.cmdButton1;
			}
			else if(this.buttons == GenericDialog.GenericDialogButtons.AbortRetryIgnore)
			{

				// Enter presses Retry in the middle, while Escape maps to Abort on cmdButton3.
				this.cmdButton1.Text = LR.GetString("LR_IGNORE");
				this.cmdButton2.Text = LR.GetString("LR_RETRY");
				this.cmdButton3.Text = LR.GetString("LR_ABORT");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Ignore;
				this.cmdButton2.Tag = GenericDialog.GenericDialogResult.Retry;
				this.cmdButton3.Tag = GenericDialog.GenericDialogResult.Abort;

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = true;
				this.cmdButton3.Visible = true;
                this.checkBox1.Visible = false;

				this.AcceptButton = this.cmdButton2;
				this.CancelButton = this.cmdButton3;
			}
			else if(this.buttons == GenericDialog.GenericDialogButtons.SaveDiscard)
			{

				this.cmdButton1.Text = LR.GetString("LR_DISCARD");
				this.cmdButton2.Text = LR.GetString("LR_SAVE");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Discard;
				this.cmdButton2.Tag = GenericDialog.GenericDialogResult.Save;
				this.cmdButton3.Tag = null; 

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = true;
				this.cmdButton3.Visible = false;
                this.checkBox1.Visible = false;

				this.AcceptButton = this.cmdButton2;
				this.CancelButton = this.cmdButton1;
			}
            else if (this.buttons == GenericDialog.GenericDialogButtons.OKRemember)
            {
                // A single OK button with the checkbox shown. The click handler returns OKRemember
                // only if the box is checked, and plain OK otherwise.
                cmdButton1.Text = LR.GetString("LR_OK");

                cmdButton1.Tag = GenericDialog.GenericDialogResult.OKRemember;
                cmdButton2.Tag = null;
                cmdButton3.Tag = null;

                cmdButton1.Visible = true;
                cmdButton2.Visible = false;
                cmdButton3.Visible = false;
                checkBox1.Visible = true;

                AcceptButton = cmdButton1;
                CancelButton = cmdButton1;

            }
			else if(this.buttons == GenericDialog.GenericDialogButtons.CancelRetryOk)
			{
				this.cmdButton1.Text = LR.GetString("LR_CANCEL");
				this.cmdButton2.Text = LR.GetString("LR_RETRY");
				this.cmdButton3.Text = LR.GetString("LR_OK");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Cancel;
				this.cmdButton2.Tag = GenericDialog.GenericDialogResult.Retry;
				this.cmdButton3.Tag = GenericDialog.GenericDialogResult.OK;

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = true;
				this.cmdButton3.Visible = true;
				this.checkBox1.Visible = false;

				this.AcceptButton = this.cmdButton2;
				this.CancelButton = this.cmdButton1;
			}
			else if(this.buttons == GenericDialog.GenericDialogButtons.DeleteCancel ||
				this.buttons == GenericDialog.GenericDialogButtons.IGNORE_CANCEL)
			{
				// DeleteCancel and IGNORE_CANCEL share one layout; this flag picks the second
				// button's label and result.
				bool delete = this.buttons == GenericDialog.GenericDialogButtons.DeleteCancel;

				this.cmdButton1.Text = LR.GetString("LR_CANCEL");
				this.cmdButton2.Text = LR.GetString(delete ? "LR_DELETE" : "LR_IGNORE");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Cancel;
				this.cmdButton2.Tag = delete ? GenericDialog.GenericDialogResult.Delete : GenericDialog.GenericDialogResult.Ignore;
				this.cmdButton3.Tag = null;

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = true;
				this.cmdButton3.Visible = false;
				this.checkBox1.Visible = false;

				this.AcceptButton = this.cmdButton2;
				this.CancelButton = this.cmdButton1;
			}
			else if(this.buttons == GenericDialog.GenericDialogButtons.Close)
			{
				// Close returns Cancel, the same result as dismissing the window.
				this.cmdButton1.Text = LR.GetString("LR_CLOSE");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.Cancel;
				this.cmdButton2.Tag = null;
				this.cmdButton3.Tag = null;

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = false;
				this.cmdButton3.Visible = false;
				this.checkBox1.Visible = false;

				this.AcceptButton = this.cmdButton1;
				this.CancelButton = this.cmdButton1;
			}
			else // GenericDialog.GenericDialogButtons.OK - default condition
			{

				// Also reached for any Buttons value not handled above.
				this.cmdButton1.Text = LR.GetString("LR_OK");

				this.cmdButton1.Tag = GenericDialog.GenericDialogResult.OK;
				this.cmdButton2.Tag = null;
				this.cmdButton3.Tag = null; 

				this.cmdButton1.Visible = true;
				this.cmdButton2.Visible = false;
				this.cmdButton3.Visible = false;
                this.checkBox1.Visible = false;

                
                this.AcceptButton = this.cmdButton1;
				this.CancelButton = this.cmdButton1;
			}

            ((Button)AcceptButton).Select();
		}

		/// <summary>
		/// Moves only the accept and cancel buttons for the current Buttons value. A default that
		/// names another button set, or a set with no choices here, leaves BuildButtons' choice in
		/// place. For example, YesNoCancel with YesNoCancelNo makes cmdButton2 (No) the accept
		/// button. Where the default is the cancel-side button, accept and cancel become the same
		/// button, so Enter and Escape both press it.
		/// </summary>
		private void SetDefaultButton()
		{
            if (buttons == GenericDialog.GenericDialogButtons.RetryCancel)
            {
                if (defaultButton == GenericDialog.GenericDialogButtonDefault.RetryCancelRetry)
                {
                    AcceptButton = this.cmdButton2;
                    CancelButton = this.cmdButton1;
                }
                else if (defaultButton == GenericDialog.GenericDialogButtonDefault.RetryCancelCancel)
                {
                    AcceptButton = this.cmdButton1;
                    CancelButton = this.cmdButton1;
                }
            }
			else if(buttons == GenericDialog.GenericDialogButtons.OKCancel)
			{
				if(defaultButton == GenericDialog.GenericDialogButtonDefault.OKCancelOK)
				{
                    AcceptButton = this.cmdButton2;
                    CancelButton = this.cmdButton1;
                }
				else if(defaultButton == GenericDialog.GenericDialogButtonDefault.OKCancelCancel)
				{
                    AcceptButton = this.cmdButton1;
                    CancelButton = this.cmdButton1;
                }
			}
			else if(buttons == GenericDialog.GenericDialogButtons.YesNo)
			{
				if(defaultButton == GenericDialog.GenericDialogButtonDefault.YesNoYes)
				{
                    AcceptButton = this.cmdButton2;
                    CancelButton = this.cmdButton1;
                }
				else if(defaultButton == GenericDialog.GenericDialogButtonDefault.YesNoNo)
				{
                    AcceptButton = this.cmdButton1;
                    CancelButton = this.cmdButton1;
                }
			}
			else if(buttons == GenericDialog.GenericDialogButtons.YesNoCancel)
			{
				if(defaultButton == GenericDialog.GenericDialogButtonDefault.YesNoCancelYes)
				{
                    AcceptButton = this.cmdButton3;
                    CancelButton = this.cmdButton1;
                }
				else if(defaultButton == GenericDialog.GenericDialogButtonDefault.YesNoCancelNo)
				{
                    AcceptButton = this.cmdButton2;
                    CancelButton = this.cmdButton1;
                }
				else if(defaultButton == GenericDialog.GenericDialogButtonDefault.YesNoCancelCancel)
				{
                    AcceptButton = this.cmdButton1;
                    CancelButton = this.cmdButton1;
                }
			}
			else if(buttons == GenericDialog.GenericDialogButtons.AbortRetryIgnore)
			{
				// Escape stays on Abort for every default.
				if(defaultButton == GenericDialog.GenericDialogButtonDefault.AbortRetryIgnoreAbort)
				{
                    AcceptButton = this.cmdButton3;
                    CancelButton = this.cmdButton3;
                }
				else if(defaultButton == GenericDialog.GenericDialogButtonDefault.AbortRetryIgnoreIgnore)
				{
                    AcceptButton = this.cmdButton1;
                    CancelButton = this.cmdButton3;
                }
				else if(defaultButton == GenericDialog.GenericDialogButtonDefault.AbortRetryIgnoreRetry)
				{
                    AcceptButton = this.cmdButton2;
                    CancelButton = this.cmdButton3;
                }
			}
			else if(buttons == GenericDialog.GenericDialogButtons.SaveDiscard)
			{
				if(defaultButton == GenericDialog.GenericDialogButtonDefault.SaveDiscardSave)
				{
                    AcceptButton = this.cmdButton2;
                    CancelButton = this.cmdButton1;
                }
				else if(defaultButton == GenericDialog.GenericDialogButtonDefault.SaveDiscardDiscard)
				{
                    AcceptButton = this.cmdButton1;
                    CancelButton = this.cmdButton1;
                }
			}

            ((Button)AcceptButton).Select();
		}

		/// <summary>
		/// Maps the stored MessageBoxIcon to a system icon and draws it as a bitmap; None and
		/// unmatched values clear the picture.
		/// </summary>
		private void SetDialogIcon()
		{
			Icon icon;

			if (this.dialogIcon == MessageBoxIcon.Asterisk)
			{
				icon = SystemIcons.Asterisk;
			}
			else if (this.dialogIcon == MessageBoxIcon.Error)
			{
				icon = SystemIcons.Error;
			}
			else if (this.dialogIcon == MessageBoxIcon.Exclamation)
			{
				icon = SystemIcons.Exclamation;
			}
			else if (this.dialogIcon == MessageBoxIcon.Hand)
			{
				icon = SystemIcons.Hand;
			}
			else if (this.dialogIcon == MessageBoxIcon.Information)
			{
				icon = SystemIcons.Information;
			}
			else if (this.dialogIcon == MessageBoxIcon.Question)
			{
				icon = SystemIcons.Question;
			}
			else if (this.dialogIcon == MessageBoxIcon.Stop)
			{
				icon = SystemIcons.WinLogo;
			}
			else if (this.dialogIcon == MessageBoxIcon.Warning)
			{
				icon = SystemIcons.Warning;
			}
			else
			{
				icon = null;
			}

			if (icon == null)
			{
				picStatusImage.Image = null;
				return;
			}

			picStatusImage.Image = icon.ToBitmap();
		}

		/// <summary>
		/// Marks the press as handled and takes the result from the button's Tag, falling back to
		/// Cancel when the tag holds no result. It then closes the form, which raises ResultEvent
		/// through the Closed handler. e can be null when this is called from the MouseUp fallback.
		/// </summary>
		private void cmdButtonX_Click(object sender, EventArgs e)
		{
			this.gotAClick = true;

			Button button = sender as Button;
			if(button != null)
			{
				if(button.Tag is GenericDialog.GenericDialogResult)
				{
					this.result = (GenericDialog.GenericDialogResult)button.Tag;

                    // special case - override OKResult if 'Remember' checked is false
                    if ((GenericDialog.GenericDialogResult)button.Tag == GenericDialog.GenericDialogResult.OKRemember && !checkBox1.Checked)
                    {
                        // OKRemember is kept only when the checkbox is ticked; an unticked box
                        // reports plain OK.
                        result = GenericDialog.GenericDialogResult.OK;
                    }
                }
				else 
				{
					this.result = GenericDialog.GenericDialogResult.Cancel;
				}

				Close();
			}
		}

		/// <summary>
		/// Fallback press: a left-button release inside the button's client area counts as a click
		/// if none was handled yet. The gotAClick check stops a press from being handled twice.
		/// </summary>
		private void cmdButtonX_MouseUp(object sender, MouseEventArgs e)
		{
			Control control = sender as Control;
			if(!gotAClick && e.Button == MouseButtons.Left && control != null && control.ClientRectangle.Contains(e.X, e.Y))
			{
				cmdButtonX_Click(sender, null);
			}
		}

		/// <summary>
		/// Reports the result to ResultEvent subscribers; it is Cancel unless a button press
		/// replaced it.
		/// </summary>
		private void GenericDialogBox_Closed(object sender, EventArgs e)
		{
			if(ResultEvent != null)
			{
				ResultEvent(result);
			}
		}

		/// <summary>
		/// Layout runs here, so an icon set before the form is shown decides where the message
		/// goes.
		/// </summary>
		private void GenericDialogBox_Load(object sender, System.EventArgs e)
		{
			SetupMessageLayout();
		}

		/// <summary>
		/// NewRectangle holds the size the message's content needs, and its height drives the
		/// form's height.
		/// </summary>
		private void messageRichTextBox_ContentsResized(object sender, ContentsResizedEventArgs e)
		{
			ResizeForMessage(e.NewRectangle.Height);
		}
	}
}
