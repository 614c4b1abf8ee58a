/*
 * Dialog where the user picks a delivery carrier and a destination address, then passes the choice
 * to subscribers. On load, the combo box is filled from PostStudyModel's carrier types, and OK
 * starts disabled. Choosing a carrier and editing the address both toggle OK: the printer carrier
 * needs no address, while other carriers need non-blank text. OK raises OnDemandSend with the
 * carrier code and address, then OnDistributionRequestInitiate with the code, and closes the form.
 * Each event is raised only when a carrier is selected and the event has subscribers. Cancel and
 * Escape only close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting;

namespace ZenlaDex.TextArea
{
	public class SendOnDemand : ZenlaDex.Framework.BaseFormView
	{
		#region Private Attributes
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		protected Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton okButton;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton cancelButton;
		protected System.Windows.Forms.ComboBox cmbCarriers;
		protected System.Windows.Forms.TextBox txtAddress;				
		/// <summary>
		/// Field initializers run before the constructor body, so this screen index is set before
		/// InitializeComponent uses it to choose control fonts.
		/// </summary>
		private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		private bool allowPrinterAsCarrier;
		private System.ComponentModel.Container components;

		#endregion Private Attributes

		#region Public Delegates

		public delegate void DistributionRequestInitiateEventHandler(object sender, DistributionRequestInitiateEventArgs e);

		public delegate void SendOnDemandEventHandler(
			object sender,
			SendOnDemandEventArgs e);
		#endregion Public Delegates

		#region Protected Constants
		/// <summary>
		/// Compared with the carrier dictionary keys in FillCarriers and with Carrier.TypeCode in
		/// SelectedCarrierChanged.
		/// </summary>
		protected const string CAR_TYPE_PRINTER = "P";
		#endregion Protected Constants

		#region Constructors and Destructors
		public SendOnDemand(bool allowPrinterAsCarrier)
		{
			this.allowPrinterAsCarrier = allowPrinterAsCarrier;
			this.InitializeComponent();
			GuiUtilities.SizeButton(this, this.okButton);
			GuiUtilities.SizeButton(this, this.cancelButton);
			Icon = ImpaxGraphics.GetIcon(@"ICON_Application.ico");
	
			KeyPreview = true;
			KeyPress += new KeyPressEventHandler(SendOnDemand_KeyPress);
			StartPosition = FormStartPosition.CenterScreen;
	
			// Runs on every layout pass and moves both buttons relative to groupBox2, replacing
			// the fixed locations set in InitializeComponent.
			Layout += new LayoutEventHandler(SendOnDemand_Layout);
			FormBorderStyle = FormBorderStyle.FixedDialog;

			AcceptButton = okButton;
			CancelButton = cancelButton;
		}
		#endregion Constructors and Destructors

		#region Public Events
		public event SendOnDemandEventHandler OnDemandSend;

		public event DistributionRequestInitiateEventHandler OnDistributionRequestInitiate;
		#endregion Public Events

		#region Private Properties

		private string DestinationAddress
		{
			get
			{
				return txtAddress.Text;
			}
			set
			{
				txtAddress.Text = value;
			}
		}
		#endregion Private Properties

		#region Public Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// Clearing the events drops the form's references to subscriber handlers once it
				// is disposed.
				OnDemandSend = null;
				OnDistributionRequestInitiate = null;
			}
			base.Dispose(disposing);
		}

		#endregion Public Methods

		#region Private Methods
		
		#region Windows Form Designer generated code


		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmbCarriers = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.okButton = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this.cancelButton = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cmbCarriers);
			this.groupBox1.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
			this.groupBox1.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this.groupBox1.Font = GuiFonts.NormalRegular(screenIndex);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(504, 56);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = LR.GetString("LR_CARRIER");
			// 
			// cmbCarriers
			// 
			this.cmbCarriers.Font = GuiFonts.NormalBold(screenIndex);
			this.cmbCarriers.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
			this.cmbCarriers.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this.cmbCarriers.Location = new System.Drawing.Point(8, 24);
			this.cmbCarriers.Name = "cmbCarriers";
			this.cmbCarriers.Size = new System.Drawing.Size(488, 21);
			this.cmbCarriers.TabIndex = 0;
			this.cmbCarriers.SelectedIndexChanged += new System.EventHandler(this.SelectedCarrierChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtAddress);
			this.groupBox2.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
			this.groupBox2.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this.groupBox2.Location = new System.Drawing.Point(8, 80);
			this.groupBox2.Font = GuiFonts.NormalRegular(screenIndex);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(504, 56);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = LR.GetString("LR_DESTINATION_FAX_EMAIL");
			// 
			// txtAddress
			// 
			this.txtAddress.Font = GuiFonts.NormalBold(screenIndex);
			this.txtAddress.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
			this.txtAddress.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this.txtAddress.Location = new System.Drawing.Point(8, 24);
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(480, 20);
			this.txtAddress.TabIndex = 0;
			this.txtAddress.Text = "";
			this.txtAddress.TextChanged += new System.EventHandler(this.AddressChanged);
			// 
			// okButton
			// 
			this.okButton.Font = GuiFonts.NormalRegular(screenIndex);
			this.okButton.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
			this.okButton.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this.okButton.Image = null;
			this.okButton.Location = new System.Drawing.Point(352, 144);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = LR.GetString("LR_OK");
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Font = GuiFonts.NormalRegular(screenIndex);
			this.cancelButton.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
			this.cancelButton.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this.cancelButton.Image = null;
			this.cancelButton.Location = new System.Drawing.Point(432, 144);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = LR.GetString("LR_CANCEL");
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// SendOnDemand
			// 
			this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
			this.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
			this.ClientSize = new System.Drawing.Size(520, 182);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendOnDemand";
			this.Text = LR.GetString("LR_REPORT_ON_DEMAND");
			this.Load += new System.EventHandler(this.SendOnDemand_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}


		#endregion

		private void FillCarriers()
		{
			System.Collections.DictionaryEntry[] carriers = PostStudyModel.GetCarrierTypes();
			foreach (System.Collections.DictionaryEntry de in carriers)
			{
				// The printer entry is added only when the constructor allowed it; the key is
				// compared as a string with CAR_TYPE_PRINTER.
				if (allowPrinterAsCarrier || de.Key.ToString() != CAR_TYPE_PRINTER) 
				{
					EmbeddedReporting.Carrier carrier = new EmbeddedReporting.Carrier(de, string.Empty);
					cmbCarriers.Items.Add(carrier);
				}
			}
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			EmbeddedReporting.Carrier carrier = cmbCarriers.SelectedItem as EmbeddedReporting.Carrier;

			// The address is passed as typed, without trimming, even for the printer carrier,
			// whose address box is disabled.
			if (carrier != null && OnDemandSend != null)
			{
				OnDemandSend(sender,
					new SendOnDemandEventArgs(carrier.TypeCode.ToString(),
					txtAddress.Text));
			}

			if (carrier != null && OnDistributionRequestInitiate != null)
			{
				OnDistributionRequestInitiate(
					sender,
					new EmbeddedReporting.DistributionRequestInitiateEventArgs(carrier.TypeCode.ToString()));
			}

			// Closes even when no carrier is selected, in which case neither event is raised.
			Close();
		}

		private void SendOnDemand_Load(object sender, System.EventArgs e)
		{
			this.FillCarriers();
			// From here on, only SelectedCarrierChanged and AddressChanged can enable OK.
			this.okButton.Enabled = false;
		}

		private void SelectedCarrierChanged(object sender, System.EventArgs e)
		{
			EmbeddedReporting.Carrier selected = cmbCarriers.SelectedItem as EmbeddedReporting.Carrier;
			if (selected != null)
			{
				// Printer needs no address, so OK is enabled at once. Other carriers first disable
				// OK and then load their stored address; that text change raises AddressChanged,
				// which enables OK again if the address is non-blank.
				if (selected.TypeCode == CAR_TYPE_PRINTER)
				{
					txtAddress.Enabled = false;
					this.okButton.Enabled = true;
				}
				else
				{
					this.okButton.Enabled = false;
					txtAddress.Enabled = true;
					this.DestinationAddress = selected.DestinationAddress;
				}
			}

			// An empty address box gets focus so the user can type an address.
			if (this.DestinationAddress.Length == 0)
			{
				txtAddress.Focus();
			}
		}


		private void AddressChanged(object sender, System.EventArgs e)
		{
			// Whitespace-only text counts as empty.
			if (this.DestinationAddress.Trim().Length == 0)
			{

				this.okButton.Enabled = false;
			}
			else
			{
				// Typing an address before choosing a carrier leaves OK disabled until a carrier
				// is picked.
				if (cmbCarriers.SelectedItem != null)
				{
					this.okButton.Enabled = true;
				}
				else
				{
					this.okButton.Enabled = false;
				}
			}
		}

		private void SendOnDemand_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 27 is the Escape character; KeyPreview lets the form receive it before the focused
			// child control.
			if (e.KeyChar == (char)27)
			{
				Close();
			}
		}

		private void SendOnDemand_Layout(object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();
			// Designer values give groupBox2 Right 512 and Bottom 136, so Cancel ends at x 512
			// with its top at 146, and OK sits 10 pixels to its left on the same row.
			cancelButton.Location = new Point(groupBox2.Right - cancelButton.Width, groupBox2.Bottom + 10);
			okButton.Location = new Point(cancelButton.Left - okButton.Width - 10, cancelButton.Top);	
			this.ResumeLayout();
		}
		#endregion Private Methods

	}
}
