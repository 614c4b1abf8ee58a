/*
 * Shows a labelled date, optionally followed by the age in whole years, as two left-docked labels.
 * UpdateData and the LabelText setter change label text and then recompute the height. The two
 * labels act as the clickable area, only normal interaction mode is supported, and highlighting
 * swaps the text and background colours.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	public class BirthdayControl : System.Windows.Forms.UserControl, ILabelText, IClickableControl, IHighlightable
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label _lblDateContent;
		private System.Windows.Forms.Label _lblDateLabel;
		private bool _showAge = true;    
		private ArrayList _dragControls;
    
    /// <summary>
    /// Field initializers run before the constructor body, so this configured screen index is
    /// already set when the fonts are chosen below.
    /// </summary>
    private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		public BirthdayControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
      _lblDateLabel.Font = GuiFonts.NormalRegular(screenIndex);
      _lblDateContent.Font = GuiFonts.NormalBold(screenIndex);
			// Both labels are collected so that ClickableChildControls can report clicks on them
			// as clicks on this control.
			_dragControls = new ArrayList();
			_dragControls.Add( _lblDateContent );
			_dragControls.Add( _lblDateLabel );
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this._lblDateContent = new System.Windows.Forms.Label();
			this._lblDateLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lblDateContent
			// 
			this._lblDateContent.AutoSize = true;
			this._lblDateContent.Dock = System.Windows.Forms.DockStyle.Left;
			this._lblDateContent.Location = new System.Drawing.Point(35, 0);
			this._lblDateContent.Name = "_lblDateContent";
			this._lblDateContent.TabIndex = 3;
			// 
			// _lblDateLabel
			// 
			this._lblDateLabel.AutoSize = true;
			this._lblDateLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._lblDateLabel.Location = new System.Drawing.Point(0, 0);
			this._lblDateLabel.Name = "_lblDateLabel";
			this._lblDateLabel.TabIndex = 2;
			// 
			// BirthdayControl
			// 
			this.BackColor = System.Drawing.Color.Empty;
			this.Controls.Add(this._lblDateContent);
			this.Controls.Add(this._lblDateLabel);
			this.Name = "BirthdayControl";
			this.Size = new System.Drawing.Size(240, 24);
			this.ResumeLayout(false);

		}
		#endregion

		#region ILabelText Member

		public bool ShowAge
		{
			get { return _showAge; }
			set { _showAge = value; }
		} // ShowAge


		public string LabelText
		{
			get { return _lblDateLabel.Text;}
			set { _lblDateLabel.Text = value; UpdateSize(); }
		}

		#endregion

		#region ILabelContent Member

		/// <summary>
		/// Writes the short date, plus the age in parentheses when ShowAge is true, then resizes;
		/// the age is formatted with the current UI culture.
		/// </summary>
		public void UpdateData( DateTime date ) {
			if ( _showAge ) // calculate age
        _lblDateContent.Text = date.ToShortDateString() + " (" + GetAge( date ).ToString(CultureInfo.CurrentUICulture) + ')';
      else
        _lblDateContent.Text = date.ToShortDateString();
			UpdateSize();
		}

    public void ClearContent() {
      _lblDateContent.Text = "";
    }
	 
		/// <summary>
		/// Packs month and day as month*100+day so they compare in one step: today 4 March gives
		/// 304 and a birthdate on 5 March gives 305; since 304 &lt; 305 the birthday has not yet
		/// come this year, so one is taken off the year difference.
		/// </summary>
		private int GetAge( DateTime date ) {
			DateTime now = DateTime.Now;
			int currentMonth_Day = now.Month * 100 +  now.Day ;
			int thisMonth_Day = date.Month * 100 + date.Day;
			if (currentMonth_Day >= thisMonth_Day) {
        return now.Year - date.Year;
			}
      return now.Year - date.Year - 1;
		}

		#endregion

		private void UpdateSize() {
			// Height follows the taller of the two auto-sized labels; the width is left unchanged.
			Height = Math.Max( _lblDateContent.Height, _lblDateLabel.Height );
		}

    #region IClickableControl Members

    Control[] IClickableControl.ClickableChildControls {
      get {
        return (Control[])_dragControls.ToArray( typeof( Control ) );
      } // get
    }

    bool IClickableControl.SupportsInteractionMode( ControlInteractionModes mode ) {
      switch ( mode ) {
      case ControlInteractionModes.NormalMode:
        return true;
      case ControlInteractionModes.EditMode:
        return false;
      default:
        return false;
      } // end switch
    } // SupportsInteractionMode

    ControlInteractionModes IClickableControl.InteractionMode {
      get {
        return ControlInteractionModes.NormalMode;
      } // get
      // The assigned value is ignored, so InteractionMode always reads as NormalMode.
      set {
        // EditMode is not supported
      } // set
    } // InteractionMode

    #endregion

    private bool highlight;

    #region IHighlightable Members

    /// <summary>
    /// Invalidate(true) repaints the child labels as well, so they pick up the swapped colours.
    /// </summary>
    public bool Highlight {
      set {
        this.highlight = value;
        this.BackColor = value ? GuiColors.TextareaText : GuiColors.TextareaBackground;
        this.ForeColor = value ? GuiColors.TextareaBackground : GuiColors.TextareaText;
        this.Invalidate(true);
      }
      get {
        return this.highlight;
      }
    }

    #endregion
  }
}
