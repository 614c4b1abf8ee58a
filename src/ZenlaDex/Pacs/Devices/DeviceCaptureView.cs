/*
 * Modal dialog that waits for one button event from a device controller. The constructor builds,
 * styles and sizes the controls, subscribes to the controller's DeviceButtonUp event and only then
 * starts the controller, so no event can arrive before the handler is attached. A button event
 * stores the item, stops the controller, shows the item's text briefly and closes the form; Cancel
 * stops the controller, clears the item's key and closes. The form takes over the controller:
 * Dispose unsubscribes from it and disposes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;

using ZenlaDex.Pacs.Devices;

namespace ZenlaDex.Pacs.Devices
{
	internal class DeviceCaptureView : BaseFormView
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Devices.DeviceCaptureView");

		private System.Windows.Forms.TextBox txtCapture;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Label lblMessage;
		private System.ComponentModel.Container components = null;
		
		private BaseDeviceController controller = null;
		/// <summary>
		/// Set before any event arrives, so reading CapturedItem after a Cancel returns this
		/// default item with its key cleared.
		/// </summary>
		private DeviceItem capturedItem = new DeviceItem();

		#region Constructors

		public DeviceCaptureView(string title, BaseDeviceController deviceController)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// save the device controller
			controller = deviceController;

			// set the title
			this.Text = title;

			// setting up fonts and colours
			this.SetupFontsAndColours();

			// setting up event handlers
			this.SetupEventHandlers();

			// activate the device controller
			controller.Start();
		}
		#endregion

		#region Dispose method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// clean up
				if (controller != null)
				{
					controller.DeviceButtonUp -= new DeviceCapturedDelegate(deviceController_DigitalDeviceButtonUp);
					controller.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtCapture = new System.Windows.Forms.TextBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtCapture
			// 
			this.txtCapture.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtCapture.BackColor = System.Drawing.SystemColors.Control;
			this.txtCapture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCapture.Cursor = System.Windows.Forms.Cursors.Default;
			this.txtCapture.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtCapture.Location = new System.Drawing.Point(8, 48);
			this.txtCapture.Name = "txtCapture";
			this.txtCapture.ReadOnly = true;
			this.txtCapture.Size = new System.Drawing.Size(248, 31);
			this.txtCapture.TabIndex = 1;
			this.txtCapture.Text = "";
			this.txtCapture.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cmdCancel.Location = new System.Drawing.Point(176, 88);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(248, 37);
			this.lblMessage.TabIndex = 3;
			this.lblMessage.Text = "Press Button";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DeviceCaptureView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 21);
			this.ClientSize = new System.Drawing.Size(266, 120);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.txtCapture);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "DeviceCaptureView";
			this.Text = "Key Capture";
			this.ResumeLayout(false);
		}
		#endregion
	
		#region Properties Setters & Getters

		public DeviceItem CapturedItem
		{
			get { return capturedItem; }
		}
		#endregion

		#region Private methods

		private void SetupEventHandlers()
		{
			this.Layout += new LayoutEventHandler(frmCaptureKey_Layout);
			controller.DeviceButtonUp += new DeviceCapturedDelegate(deviceController_DigitalDeviceButtonUp);
		}

		private void SetupFontsAndColours()
		{
			// form colours
			this.BackColor = GuiColors.ConfigAreaBackground;
			this.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			// form fonts
			this.Font = GuiFonts.NormalRegular(this);

			// resize the form
			this.ResizeForm();
		}
		
		/// <summary>
		/// Places the prompt and the text box with 10-pixel margins, the box directly below the
		/// prompt and just as wide; with the designer's client width of 266 both are 266 - 2*10 =
		/// 246 wide. Heights come from GuiUtilities.ControlHeight, and the Cancel button is left
		/// where it is.
		/// </summary>
		private void ResizeForm()
		{
			lblMessage.Top = 10;
			lblMessage.Left = 10;
			lblMessage.Width = (this.ClientSize.Width - lblMessage.Left * 2);
			lblMessage.Height = GuiUtilities.ControlHeight(lblMessage);

			txtCapture.Top = lblMessage.Bottom;
			txtCapture.Left = lblMessage.Left;
			txtCapture.Width = lblMessage.Width;
			txtCapture.Height = GuiUtilities.ControlHeight(txtCapture);
		}
		#endregion

		#region Events Delegate Implementation

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			if (controller != null)
			{
				controller.Stop();
			}

			capturedItem.CapturedKey = "";
			this.Close();
		}

		private void deviceController_DigitalDeviceButtonUp(DeviceItem capturedDeviceItem)
		{
			// declarations
			string methodName = "deviceController_DigitalDeviceButtonUp(DeviceItem): ";

			log.Debug(methodName + "capturedDeviceItem: '" + capturedDeviceItem.ToString() + "'");

			this.capturedItem = capturedDeviceItem;
			controller.Stop();

			this.txtCapture.Text = this.capturedItem.ToString();
			// Forces the text box to paint now, because the following sleep holds this thread for
			// 500 ms before the form closes.
			this.txtCapture.Refresh();

			// Show the captured result
			System.Threading.Thread.Sleep(500);
			this.Close();
		}

		/// <summary>
		/// Re-runs the layout whenever the form lays out, for example after a resize or a font
		/// change.
		/// </summary>
		private void frmCaptureKey_Layout(object sender, LayoutEventArgs e)
		{
			ResizeForm();
		}
		#endregion
	}
}
