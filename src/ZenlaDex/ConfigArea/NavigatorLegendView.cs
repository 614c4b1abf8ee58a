/*
 * Shows a two-row legend, a coloured swatch beside a localized description for inherited and for
 * own configuration in the navigator. The constructor takes text from LR and colours and fonts
 * from GuiColors and GuiFonts, replacing the designer defaults. After that it sets the initialized
 * flag and hooks the Layout event, so every layout pass positions the labels through RedrawView.
 * ShutDown clears the flag and unhooks the handler again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using log4net;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Legend explaining the colours used for inherited and own configuration in the navigator.
	/// </summary>
	public class NavigatorLegendView : BaseComponentView
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Colour swatch for inherited configuration; it has no text, only a background colour.
		/// </summary>
		private System.Windows.Forms.Label inheritedConfigLabel;
		private System.Windows.Forms.Label inheritedConfigurationDescriptionLabel;
		private System.Windows.Forms.Label hasConfigurationDescriptionLabel;
		/// <summary>
		/// Colour swatch for configuration the node holds itself.
		/// </summary>
		private System.Windows.Forms.Label hasConfigLabel;

		/// <summary>
		/// Flag used to determine if this view has been initialized yet.
		/// </summary>
		private bool	initialized		= false;

		public NavigatorLegendView()
		{
			InitializeComponent();

			this.inheritedConfigurationDescriptionLabel.Text = LR.GetString("LR_INHERITED_CONFIGURATION");
			this.hasConfigurationDescriptionLabel.Text = LR.GetString("LR_HAS_CONFIGURATION");

			this.BackColor = GuiColors.ConfigAreaBackground;
			this.inheritedConfigLabel.BackColor = GuiColors.ConfigAreaNavigatorTextColor;
			this.inheritedConfigurationDescriptionLabel.BackColor	= GuiColors.ConfigAreaBackground;
			this.inheritedConfigurationDescriptionLabel.AutoSize	= true;

			this.hasConfigurationDescriptionLabel.BackColor = GuiColors.ConfigAreaBackground;
			this.hasConfigLabel.BackColor = GuiColors.ConfigAreaNavigatorConfigOverridenTextColor;

			this.inheritedConfigurationDescriptionLabel.ForeColor = GuiColors.ConfigAreaNavigatorTextColor;
			this.hasConfigurationDescriptionLabel.ForeColor = GuiColors.ConfigAreaNavigatorConfigOverridenTextColor;
			this.hasConfigurationDescriptionLabel.AutoSize		= true;

			this.inheritedConfigurationDescriptionLabel.Font = GuiFonts.SmallRegular(this);
			this.hasConfigurationDescriptionLabel.Font	= GuiFonts.SmallRegular(this);

			// Set only after the labels are styled, so layout passes before this point leave the
			// designer positions untouched.
			this.initialized		= true;
			this.Layout += new LayoutEventHandler(NavigatorLegendView_Layout);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public override void ShutDown()
		{
			try
			{
				this.initialized		= false;

				// A new delegate for the same method and instance compares equal, so this removes
				// the handler added in the constructor.
				this.Layout -= new LayoutEventHandler(NavigatorLegendView_Layout);

				base.ShutDown();
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.inheritedConfigLabel = new System.Windows.Forms.Label();
			this.inheritedConfigurationDescriptionLabel = new System.Windows.Forms.Label();
			this.hasConfigurationDescriptionLabel = new System.Windows.Forms.Label();
			this.hasConfigLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// inheritedConfigLabel
			// 
			this.inheritedConfigLabel.BackColor = System.Drawing.Color.Silver;
			this.inheritedConfigLabel.Location = new System.Drawing.Point(8, 12);
			this.inheritedConfigLabel.Name = "inheritedConfigLabel";
			this.inheritedConfigLabel.Size = new System.Drawing.Size(24, 16);
			this.inheritedConfigLabel.TabIndex = 0;
			// 
			// inheritedConfigurationDescriptionLabel
			// 
			this.inheritedConfigurationDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.inheritedConfigurationDescriptionLabel.ForeColor = System.Drawing.Color.Gray;
			this.inheritedConfigurationDescriptionLabel.Location = new System.Drawing.Point(36, 12);
			this.inheritedConfigurationDescriptionLabel.Name = "inheritedConfigurationDescriptionLabel";
			this.inheritedConfigurationDescriptionLabel.Size = new System.Drawing.Size(144, 20);
			this.inheritedConfigurationDescriptionLabel.TabIndex = 2;
			this.inheritedConfigurationDescriptionLabel.Text = "inheritedConfigurationDescriptionLabel";
			this.inheritedConfigurationDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hasConfigurationDescriptionLabel
			// 
			this.hasConfigurationDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.hasConfigurationDescriptionLabel.ForeColor = System.Drawing.Color.Gray;
			this.hasConfigurationDescriptionLabel.Location = new System.Drawing.Point(36, 32);
			this.hasConfigurationDescriptionLabel.Name = "hasConfigurationDescriptionLabel";
			this.hasConfigurationDescriptionLabel.Size = new System.Drawing.Size(144, 16);
			this.hasConfigurationDescriptionLabel.TabIndex = 3;
			this.hasConfigurationDescriptionLabel.Text = "hasConfigurationDescriptionLabel";
			this.hasConfigurationDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hasConfigLabel
			// 
			this.hasConfigLabel.BackColor = System.Drawing.Color.Silver;
			this.hasConfigLabel.Location = new System.Drawing.Point(8, 32);
			this.hasConfigLabel.Name = "hasConfigLabel";
			this.hasConfigLabel.Size = new System.Drawing.Size(24, 16);
			this.hasConfigLabel.TabIndex = 4;
			// 
			// NavigatorLegendView
			// 
			this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.Controls.Add(this.hasConfigLabel);
			this.Controls.Add(this.hasConfigurationDescriptionLabel);
			this.Controls.Add(this.inheritedConfigurationDescriptionLabel);
			this.Controls.Add(this.inheritedConfigLabel);
			this.Name = "NavigatorLegendView";
			this.Size = new System.Drawing.Size(188, 56);
			this.ResumeLayout(false);

		}
		#endregion

		private void RedrawView()
		{
			// Does nothing before construction finishes or after ShutDown.
			if (!this.initialized)
			{
				return;
			}
			this.SuspendLayout();

			this.inheritedConfigLabel.Top = 10;
			this.inheritedConfigLabel.Left = 10;

			this.inheritedConfigurationDescriptionLabel.Top = 10;
			// The swatch is 24 wide, so placed at 10 its right edge is 34 and the description
			// starts at 39.
			this.inheritedConfigurationDescriptionLabel.Left = this.inheritedConfigLabel.Right + 5;

			// The description labels are AutoSize, so the second row's offset follows the real
			// height of the first description.
			this.hasConfigLabel.Top = this.inheritedConfigurationDescriptionLabel.Bottom + 10;
			this.hasConfigLabel.Left = 10;

			// The second description is aligned to the top of its swatch rather than centred on
			// it.
			this.hasConfigurationDescriptionLabel.Top = this.hasConfigLabel.Top;
			this.hasConfigurationDescriptionLabel.Left = this.hasConfigLabel.Right + 5;
			
			this.ResumeLayout();
		}
		private void NavigatorLegendView_Layout(object sender, LayoutEventArgs e)
		{
			this.RedrawView();
		}


		static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
	}
}
