/*
 * Shows a splash-image window that, when built with collectPIN true, also asks for a smart-card
 * PIN. The constructor sets getPIN first. InitializeComponent then reads getPIN to decide whether
 * to create the text box, message label and buttons. After that, layoutForm sizes everything
 * around the splash image. The Login and Cancel buttons close the form and leave the result in
 * DialogResult and UserPIN.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.Authentication.Common
{
	public class SmartCardPinForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button loginButton;
		private System.Windows.Forms.Label loginMsg;
		private System.Windows.Forms.TextBox PINTextbox;
		private BaseComponentView graphicPanel;
		private System.Windows.Forms.PictureBox splashPicture;
		private string userPIN;
		/// <summary>
		/// Must be set before InitializeComponent runs. When it is false, PINTextbox, loginMsg and
		/// both buttons are never created and stay null.
		/// </summary>
		private readonly bool getPIN;

		private static readonly ILog log = LogManager.GetLogger
			("ZenlaDex.Authentication.Ixlelia.SmartCardPinForm");

		private System.ComponentModel.Container components = null;

		public string UserPIN
		{
			// Null until Login or CancelLogin runs. After CancelLogin it is an empty string.
			get { return userPIN; }
		}
		public string MessageString
		{
		  get { return loginMsg.Text;}
		  set 
		  { 
			// Null or empty values are ignored, so the previous text stays. This setter needs the
			// PIN controls, so it only works when collectPIN was true.
			if (!String.IsNullOrEmpty(value))
			{
			  loginMsg.Text=value;
			  loginMsg.Height=GuiUtilities.ControlHeight(loginMsg);
			  // Puts the label flush above the text box, using the label's new height.
			  loginMsg.Location=new Point(PINTextbox.Left, PINTextbox.Top-loginMsg.Height);
			}
		  }
		}

		private void Login()
		{
			DialogResult=DialogResult.OK;
			userPIN=PINTextbox.Text;
			Close();
		}
		
		private void CancelLogin()
		{
			DialogResult=DialogResult.Abort;
			// Clears any typed PIN so a cancelled form never returns one.
			userPIN="";
			Close();
		}
		
		private void SyncButtons()
		{
			// Login stays disabled while the box is empty. This runs on each KeyUp in the box.
			loginButton.Enabled = (PINTextbox.Text != "");
		}
		public SmartCardPinForm(bool collectPIN)
		{
			getPIN=collectPIN;
			InitializeComponent();
			layoutForm();
		}
		private void layoutForm()
		{
			int border = SystemInformation.CaptionHeight + SystemInformation.BorderSize.Height;
			int originX = 0;
			int originY = 0;
			// Fallback size used when the configured screen index cannot be read.
			int screenWidth = 1024;
			int screenHeight = 768;
			try
			{
				originX = Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].Bounds.Left;
				originY = Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].Bounds.Top;
				screenWidth = Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].WorkingArea.Width;
				screenHeight = Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].WorkingArea.Height;
			}
			catch (Exception x)
			{
				log.Error("Could not figure out screen area for screen: " + ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen,x);
			}

			splashPicture.SizeMode = PictureBoxSizeMode.AutoSize;
			splashPicture.Image=ImpaxGraphics.GetBitmap("JPEG_splash_green_small.jpg");
			// The picture is AutoSize, so after the image loads its size is the image's size, and
			// the panel copies it.
			graphicPanel.Size=splashPicture.Size;
			graphicPanel.Location=new Point(0,0);

			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			Height=graphicPanel.Height;
			Width=graphicPanel.Width;

			if (getPIN)
			{
			  GuiUtilities.SizeButton(this, cancelButton);
			  GuiUtilities.SizeButton(this, loginButton);
			  // The panel, both buttons and three border gaps share one row. For example, a 404
			  // panel, 80 buttons and a 20 border give 404+80+80+60=624.
			  Width=graphicPanel.Width+loginButton.Width+cancelButton.Width+3*border;
			  Height=graphicPanel.Height+border;
			  cancelButton.Location=
				new Point(Width-cancelButton.Width-border, 
				Height-border*2-cancelButton.Height);
			  loginButton.Location=
				new Point(cancelButton.Left-loginButton.Width-border,cancelButton.Top);
			  // The box spans both buttons plus the gap between them. It sits two borders above
			  // the button row.
			  PINTextbox.Width=loginButton.Width+cancelButton.Width+border;
			  PINTextbox.Location=new Point(graphicPanel.Right+border,cancelButton.Top-2*border); 			


			  loginMsg.Location=new Point(PINTextbox.Left,PINTextbox.Top-border);
			  loginMsg.Width=PINTextbox.Width;

			}

			// Centers the form in the working area. For example, a 1920 wide screen and a 624 wide
			// form give originX += 648.
			originX+=((screenWidth-Width)/2);
			originY+=((screenHeight-Height)/2);
			
			Location=new Point (originX,originY);

		}
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			DialogResult=DialogResult.Abort;
			graphicPanel = new ZenlaDex.Framework.BaseComponentView();
			splashPicture = new System.Windows.Forms.PictureBox();

			graphicPanel.Controls.Add(this.splashPicture);
			graphicPanel.Location = new System.Drawing.Point(8, 8);
			graphicPanel.Name = "graphicPanel";
			graphicPanel.TabStop = false;
			graphicPanel.Size = new System.Drawing.Size(432, 456);
			graphicPanel.TabIndex = 2;

			splashPicture.Name = "splashPicture";
			splashPicture.Size = new System.Drawing.Size(404, 427);
			splashPicture.Location=new System.Drawing.Point(0,0);
			splashPicture.TabIndex = 0;
			splashPicture.TabStop = false;
			splashPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.splashPicture_Paint);


			components = new System.ComponentModel.Container();
			MaximizeBox=false;
			MinimizeBox=false;
			ShowInTaskbar=false;
			FormBorderStyle=FormBorderStyle.None;
			BackColor=GuiColors.FormBackColor;
			StartPosition=FormStartPosition.CenterScreen;
			Text=ApplicationConfiguration.Current.GuiSetup.WindowCaption;
			KeyPreview=true;
			Location = new System.Drawing.Point(0, 0);
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			if (getPIN)
			{
				FormBorderStyle=FormBorderStyle.FixedDialog;
				ShowInTaskbar=true;
				PINTextbox = new System.Windows.Forms.TextBox();
				loginMsg = new System.Windows.Forms.Label();
				cancelButton = new System.Windows.Forms.Button();
				loginButton = new System.Windows.Forms.Button();

				loginMsg.ForeColor = GuiColors.LabelForeColor;
				loginMsg.Font=GuiFonts.LargeRegular(this);
				loginMsg.AutoSize=false;

				PINTextbox.PasswordChar = '*';
				PINTextbox.Size = new System.Drawing.Size(184, 25);
				PINTextbox.TabIndex = 1;
				PINTextbox.Text = "";
				PINTextbox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PINTextbox_KeyUp);
				PINTextbox.Font=GuiFonts.LargeRegular(this);

				loginButton.Text = LR.GetString("LR_LOGIN");
				loginButton.BackColor = GuiColors.ButtonBackColor;
				loginButton.ForeColor = GuiColors.ButtonForeColor;
				loginButton.Enabled = false;
				loginButton.TabIndex = 2;
				loginButton.Font=GuiFonts.LargeRegular(this);
				loginButton.Click += new System.EventHandler(loginButton_Click);

				cancelButton.Text = LR.GetString("LR_CANCEL");
				cancelButton.BackColor = GuiColors.ButtonBackColor;
				cancelButton.ForeColor = GuiColors.ButtonForeColor;
				cancelButton.TabIndex = 3;
				cancelButton.Font=GuiFonts.LargeRegular(this);
				cancelButton.Click += new System.EventHandler(cancelButton_Click);

				Controls.Add(loginMsg);
				Controls.Add(PINTextbox);
				Controls.Add(loginButton);
				Controls.Add(cancelButton);
				AcceptButton = loginButton;
				CancelButton = cancelButton;
			}
			Controls.Add(graphicPanel);
		}
		#endregion
		private void loginButton_Click(object sender, System.EventArgs e)
		{
			Login();
		}
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			CancelLogin();
		}

		private void PINTextbox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			SyncButtons();
		}
		private void splashPicture_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Font caption=GuiFonts.LargeRegular(this);
			// Draws the configured caption at a fixed offset on top of the splash image.
			e.Graphics.DrawString(ApplicationConfiguration.Current.GuiSetup.WindowCaption,caption,Brushes.Black,10,45);		
		}
	}
}
