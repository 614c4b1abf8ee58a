/*
 * Shows text read-only in a scrolling, word-wrapped box with an OK button under its right edge, as
 * contents of a drop-down button. Callers set the text through Content, may call Initialise to
 * restyle, and listen for OkClicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using LRes = ZenlaDex.LanguageResources.LR;
using ZenlaDex.Framework;
using Quatenex.FentaRa.UI.WinForms;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	public class MultilineFullContentControl:UserControl, ICooperDropDownButtonContents
	{
		private IContainer components;
		private CooperButton btnOk;
		private TextBox multilineContent;
		/// <summary>
		/// Field initializers run before the constructor body, so the screen index is ready when
		/// InitializeComponent picks fonts.
		/// </summary>
		private int screenIndex = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		public event EventHandler OkClicked;
		public event EventHandler CancelClicked;

		public MultilineFullContentControl()
		{
			// Size must be set before InitializeComponent, which derives the layout from it:
			// 650x400 gives a 630x340 text box at (10,10) and the OK button at (540,360).
			this.Size = new Size(650, 400);
			this.InitializeComponent();
		}

		/// <summary>
		/// Write-only: setting it replaces the whole text of the box, and there is no getter.
		/// </summary>
		public String Content
		{
			set{multilineContent.Text = value;}
		}

		/// <summary>
		/// The child controls live in Controls, which the base class disposes; only the components
		/// container needs releasing here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			multilineContent = new TextBox();
			multilineContent.Multiline = true;
			multilineContent.Location = new Point(10, 10);
			multilineContent.Dock = DockStyle.None;
			multilineContent.Name = "multilineContent";
			multilineContent.TabIndex = 0;
			multilineContent.ForeColor = GuiColors.TextareaText;
			multilineContent.BackColor = CooperColors.Grey1;
			multilineContent.Font = GuiFonts.NormalBold(screenIndex);
			multilineContent.BorderStyle = BorderStyle.None;
			multilineContent.ReadOnly = true;
			multilineContent.Size = new Size(Width - 20, Height - 60);
			multilineContent.TabStop = false;
			multilineContent.ScrollBars = ScrollBars.Vertical;
			multilineContent.WordWrap=true;


            // OK button
            btnOk = new CooperButton();
            btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOk.Font = GuiFonts.NormalRegular(screenIndex);
            btnOk.ForeColor = CooperColors.Grey4;
            btnOk.BackColor = CooperColors.Grey1;
            btnOk.Image = null;
			btnOk.Location = new Point(multilineContent.Right - 100, multilineContent.Bottom + 10);
			btnOk.Name="btnOk";
			btnOk.TabIndex=1;
			btnOk.Text = LRes.GetString("LR_OK");
			btnOk.Click += new System.EventHandler(this.OnOkButtonClicked);

			this.Controls.Add(multilineContent);
			this.Controls.Add(btnOk);
		}

		/// <summary>
		/// Reapplies the OK label, fonts and colours from InitializeComponent and also styles the
		/// control itself; it only assigns values, so calling it again is harmless.
		/// </summary>
		public void Initialise()
		{
			// OK button
			btnOk.Text = LRes.GetString("LR_OK");
			btnOk.Font = GuiFonts.NormalRegular(screenIndex);
			btnOk.ForeColor = CooperColors.Grey4;
			btnOk.BackColor = CooperColors.Grey1;

			Font = GuiFonts.NormalRegular(screenIndex);
			BackColor = CooperColors.Grey1;
			ForeColor = CooperColors.Grey4;
		}

		void OnOkButtonClicked(object sender, EventArgs e)
		{
			// Handlers receive null event args.
			if(OkClicked != null)
				OkClicked(this, null);
		}

		void OnCancelButtonClicked(object sender, EventArgs e)
		{
			if(CancelClicked!=null)
				CancelClicked(this, null);
		}



	}
}
