#region Imports
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using ZenlaDex.LanguageResources;
using log4net;
using static ZenlaDex.TransmitStudy.TransmitModel;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
#endregion

namespace ZenlaDex.TransmitStudy
{
	/// <summary>
	/// Dialog that lists transmit destinations and raises transmitSelected or cancelSelected; it
	/// does not send anything itself.
	/// </summary>
	public class TransmitView : BaseFormView
	{
		#region delegates
		internal delegate void CancelSelected();
		internal delegate void TransmitSelected( TransmitLocationInfo destination );
		#endregion

		#region events
		internal event CancelSelected cancelSelected;
		internal event TransmitSelected transmitSelected;
		#endregion

		#region data members
		static ILog log = LogManager.GetLogger( "ZenlaDex.TransmitStudy.TransmitView" );
		string lastLocationAlias;
		#endregion

		#region UI components
		private Label transmitToLabel;
		private ComboBox transmitLocationsCombo;
		private Button transmitButton;
		private Button cancelButton;
		#endregion

		#region Public properties
		/// <summary>
		/// Sets the list of transmit locations that should be displayed in the drop down list.
		/// </summary>
		internal IEnumerable<TransmitLocationInfo> TransmitLocations
		{
			// Setting this replaces every item in the list; the last location alias should be set
			// before it, because the alias is only applied while filling.
			set { this.FillTransmitLocationsCombo( value ); }
		}

		internal TransmitLocationInfo SelectedLocation
		{ 
			get 
			{  
				if( this.transmitLocationsCombo.SelectedItem == null )
					return null;
				// Returns null when nothing is selected or when the selection is the placeholder
				// string shown for an empty list.
				return this.transmitLocationsCombo.SelectedItem as TransmitLocationInfo; 
			} 
		}

		internal string LastLocationAlias
		{
			set { this.lastLocationAlias = value; }
		}

		/// <summary>
		/// Gets or sets the text label description of the selection to be transmitted.
		/// </summary>
		internal string SelectionDescription
		{
			get { return this.transmitToLabel.Text; }
			set { this.transmitToLabel.Text = value; }
		}
		#endregion
		private void InitializeComponent()
		{
			
			// Define visual attributes for form
			this.SuspendLayout();

			this.Font = GuiFonts.NormalRegular( this );
			this.Icon = ImpaxGraphics.GetIcon( "ICON_Application.ico" );
			this.BackColor = GuiColors.FormBackColor;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "transmitForm";
			this.Text = LR.GetString( "LR_TRANSMITTING" );
			this.WindowState = FormWindowState.Normal;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;

			// Defines the transmitting to label
			this.transmitToLabel = new Label();
			this.transmitToLabel.Name = "transmitToLabel";
			this.transmitToLabel.ForeColor = GuiColors.CaptionTextColor;
			this.transmitToLabel.BackColor = Color.Transparent;
			this.transmitToLabel.AutoSize = true;
			this.Controls.Add( this.transmitToLabel );

			this.transmitLocationsCombo = new ComboBox();
			this.transmitLocationsCombo.Name = "transmitLocations"; //for testing
			this.transmitLocationsCombo.BackColor = GuiColors.CaptionBackColor;
			this.transmitLocationsCombo.ForeColor = GuiColors.CaptionTextColor;
			this.transmitLocationsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.transmitLocationsCombo.TabIndex = 0;
			this.transmitLocationsCombo.Sorted = true;
			this.Controls.Add( this.transmitLocationsCombo );

			this.transmitButton = new Button();
			this.transmitButton.Name = "transmitButton";
			this.transmitButton.Text = LR.GetString( "LR_TRANSMIT" );
			this.transmitButton.ForeColor = GuiColors.ButtonForeColor;
			this.transmitButton.BackColor = GuiColors.ButtonBackColor;
			this.transmitButton.TabIndex = 1;
			GuiUtilities.SizeButton( this, this.transmitButton );
			this.transmitButton.Click += new EventHandler( this.transmitButton_Click );
			this.Controls.Add( this.transmitButton );

			this.cancelButton = new Button();
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = LR.GetString( "LR_CANCEL" );
			this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
			this.cancelButton.BackColor = GuiColors.ButtonBackColor;
			this.cancelButton.TabIndex = 2;
			GuiUtilities.SizeButton( this, this.cancelButton );
			this.cancelButton.Click += new EventHandler( this.cancelButton_Click );
			this.Controls.Add( this.cancelButton );

			this.ResumeLayout( false );
		}

		#region Initialization
		internal TransmitView()
		{
			this.InitializeComponent();
			this.Size = new Size( 300, 200 );

			// KeyPreview lets the form see Esc before the focused control does, so Esc cancels
			// from anywhere in the dialog.
			this.KeyPreview = true;		// So we can handle esc key
			this.KeyPress += new KeyPressEventHandler( TransmitView_KeyPress );
			this.Layout += new LayoutEventHandler( this.TransmitView_Layout );
		}
		#endregion

		private void TransmitView_KeyPress(Object sender, KeyPressEventArgs e)
		{
	
			// Character 27 is Esc; a null EventArgs is passed because the cancel handler does not
			// read it.
			if(e.KeyChar == 27)	// The escape key
				cancelButton_Click( this, null );	// Cancel this operation
		}
		
		#region UI methods

		/// <summary>
		/// On form change size, update all the positions of the form components.
		/// </summary>
		private void TransmitView_Layout( object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();
			// The combo is sized from its contents first, and the lines below lay out the other
			// controls from that size.
			this.SizeComboBox();
			// start with the top item first
			this.transmitToLabel.Location = new Point( 10, 10 );

			//transmit combo box, with its label above
			this.transmitLocationsCombo.Location = new Point( this.transmitToLabel.Left, 
				this.transmitToLabel.Bottom + 5 );
			// This overrides the content width from SizeComboBox, so the combo always spans the
			// client area less a 10-pixel margin on each side.
			this.transmitLocationsCombo.Width = this.ClientSize.Width - 20;

			this.cancelButton.Location = new Point(
				this.ClientSize.Width - cancelButton.Width - 10,
				this.transmitLocationsCombo.Bottom + 10 );

			this.transmitButton.Location = new Point( this.cancelButton.Left - this.transmitButton.Width - 10, 
				this.cancelButton.Top );

			// The height is driven by the sum of various controls' heights
			// as they flow down the form.

			Height = this.transmitButton.Bottom + 40;

			this.ResumeLayout();
		}

		/// <summary>
		/// Finds the item in the drop down list of transmit locations matching the <paramref name="locationAlias"/>
		/// and selects that in the list.
		/// </summary>
		/// <param name="locationAlias">The transmit location alias to be matched and selected in the list.</param>
		private void SelectLastLocation( string locationAlias )
		{
			// Look at transmit destinations in drop down list
			foreach( Object item in this.transmitLocationsCombo.Items )
			{
				TransmitLocationInfo itemLocation = item as TransmitLocationInfo;
				if( itemLocation != null )
				{
					// Only the first match is selected; a null or unknown alias leaves the current
					// selection as it is.
					if( itemLocation.Alias == locationAlias )
					{
						// Found the item - select it
						this.transmitLocationsCombo.SelectedItem = item;
						break;
					}
				}
			}
		}

		internal void SizeComboBox()
		{
			// With an empty list there is nothing to measure, so the width stays as it is.
			if ( this.transmitLocationsCombo.Items.Count == 0 )
			{
				log.Debug( "SizeComboBox: No items in the combobox, leaving the default width." );
				return;
			}
			//calculate the width of the combo box
			float comboWidth = 1.0F;
			using( Graphics graphics = this.CreateGraphics() )
			{
				foreach ( Object comboItem in this.transmitLocationsCombo.Items )
				{
					// get the width of the string being displayed for the selected item
					comboWidth = 
						Math.Max( 
						comboWidth, graphics.MeasureString( comboItem.ToString(), 
						GuiFonts.NormalRegular( this ) ).Width );
				}
			}
			
			// Example: a widest item of 150.6 px gives 150 + 4 + the scroll bar width (often 17) =
			// 171 px, which leaves room for the drop-down arrow.
			this.transmitLocationsCombo.Width = (int)comboWidth + 4 + SystemInformation.VerticalScrollBarWidth;

			// reset the width back to the width of the transmitToLabel if that is bigger.
			if ( this.transmitToLabel.Width > this.transmitLocationsCombo.Width )
				this.transmitLocationsCombo.Width = this.transmitToLabel.Width;

			// The client area is widened so the label has the same margin on its right as on its
			// left.
			if ( this.transmitToLabel.Right > this.ClientSize.Width )
				this.ClientSize = new System.Drawing.Size( 
					this.transmitToLabel.Right + this.transmitToLabel.Left, this.ClientSize.Height );
		}

		#endregion

		#region event handlers

		private void transmitButton_Click( object sender, System.EventArgs e )
		{
			if ( this.transmitSelected != null )
			{
				// Clicking with no selection does nothing, and the placeholder string becomes null
				// through the cast.
				if( this.transmitLocationsCombo.SelectedItem != null )
					this.transmitSelected( this.transmitLocationsCombo.SelectedItem as TransmitLocationInfo );
			}
		}

		private void cancelButton_Click( object sender, System.EventArgs e )
		{
			if ( this.cancelSelected != null )
				this.cancelSelected();
		}
		#endregion

		private void FillTransmitLocationsCombo( IEnumerable< TransmitLocationInfo > transmitLocations )
		{
			this.transmitLocationsCombo.Items.Clear();

			foreach( TransmitLocationInfo info in transmitLocations )
			{
				// for some mysterious reason, this has been null.
				if( info != null )
				{
					this.transmitLocationsCombo.Items.Add( info );
				}
				else
				{
					log.Error( "FillTransmitLocationsCombo: Expecting an object of type TransmitModel.TransmitLocationInfo, found null. Not adding to list of transmit locations." );
				}
				
			}
			if( this.transmitLocationsCombo.Items.Count == 0 )
			{
				this.transmitButton.Enabled = false;
				// With no destinations a placeholder string is added so the list is not blank; the
				// transmit button is disabled, so the placeholder can never be sent.
				this.transmitLocationsCombo.Items.Add( "..." );
			}
			else
			{
				this.transmitLocationsCombo.SelectedIndex = 0;
				this.transmitButton.Enabled = true;
				// Index 0 is selected first so something is always chosen; the last used alias
				// then overrides it only if it matches an item.
				this.SelectLastLocation( this.lastLocationAlias );
			}
		}
	}
}
