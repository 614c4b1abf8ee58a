/*
 * Read-only WinForms control that shows one patient string in an auto-sized label. The control's
 * width follows the label, and the label is centred vertically whenever either height changes.
 * Text arrives through IStringValueControl, where empty input shows a blank placeholder.
 * IClickableControl exposes the label as the clickable child and allows only normal interaction
 * mode.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

using ZenlaDex.Framework;

using Quatenex.FentaRa.ConfigurableGui.View;


namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
	/// Summary description for PatientInfoControl.
	/// </summary>
	public class  PatientInfoControl : System.Windows.Forms.UserControl, IStringValueControl, IClickableControl
	{
        /// <summary>
        /// Read when the instance is created; the constructor uses it to choose the label font for
        /// that screen.
        /// </summary>
        private int screenIndex = Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        private System.Windows.Forms.Label _lblContent;

		#region private variables
		private string _data;
		/// <summary>
		/// Shown instead of empty text whenever there is no data, so the label never holds an empty
		/// string.
		/// </summary>
		private const string blankValue = "  ";

		/// <summary>
		///  collection ui controls containing draggable data
		/// </summary>
		private ArrayList _dragControls;
		#endregion

		#region events
		public event EventHandler ValueChanged;
		#endregion

		#region private variables

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Last heights used for centring, so the label is repositioned only when a height really
		/// changes.
		/// </summary>
		private int prevLabelHeight = 0;
		private int prevHeight = 0;
		#endregion
		
		public PatientInfoControl()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

            _lblContent.Font = GuiFonts.LargeRegular(screenIndex);
			// Set after the font so the control starts as wide as the placeholder text in that
			// font.
			this.Width = _lblContent.Width;
			_lblContent.Resize += new EventHandler(_lblContent_Resize);
			_lblContent.Text = blankValue;
			_dragControls = new ArrayList();
			_dragControls.Add(_lblContent);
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

			//make sure this obj will not get called twice
			components = null;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._lblContent = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lblContent
            // 
            this._lblContent.AutoSize = true;
            this._lblContent.Location = new System.Drawing.Point(0, 15);
            this._lblContent.Name = "_lblContent";
            this._lblContent.TabIndex = 0;
            // 
            // PatientInfoControl
            // 
            this.Controls.Add(this._lblContent);
            this.Name = "PatientInfoControl";
            this.ResumeLayout(false);
		}
		#endregion

		#region event's handling
		private void _lblContent_Resize(object sender, EventArgs e)
		{
			// Keeps the control exactly as wide as the auto-sized label whenever the text or font
			// changes its size.
			this.Width = _lblContent.Width;		
			if (_lblContent.Height != prevLabelHeight)
			{			
				// Integer centring: a control 41 high with a label 16 high gives Top = 25 / 2 =
				// 12.
				_lblContent.Top = (this.Height - _lblContent.Height) / 2;
				prevLabelHeight = _lblContent.Height;
			}
		}

		protected override void OnResize(EventArgs e) 
		{
			base.OnResize (e);
			if (this.Height != prevHeight)
			{
				// Re-centres with the same formula when the control itself changes height, e.g.
				// after the layout manager resizes it.
				_lblContent.Top = (this.Height - _lblContent.Height) / 2;
				prevHeight = this.Height;
			}
		}

		#endregion
		#region IStringValueControl implementation
		void IStringValueControl.UpdateData(string content)
		{
			// The raw value is stored before the check, so UpdateData(null) makes GetData return
			// null while ClearContent makes it return "".
			_data = content;
			if (_data == null || _data.Length == 0)
			{
				_lblContent.Text = blankValue;				
				return;
			}
			_lblContent.Text = content;
		}


		void IStringValueControl.ClearContent()
		{
			_data = "";
			_lblContent.Text = blankValue;
		}

		string IStringValueControl.GetData()
		{
			return _data;
		}

		#endregion

		#region IClickableControl implementation

		Control[] IClickableControl.ClickableChildControls 
		{			
			get 
			{
				// Builds a new array on every read, so callers cannot change the internal list
				// through it.
				return (Control[])_dragControls.ToArray(typeof(Control));
			}
		}

		bool IClickableControl.SupportsInteractionMode(ControlInteractionModes mode)		
		{
			// Only normal mode is supported; edit mode and any other mode return false.
			switch (mode)
			{
				case ControlInteractionModes.NormalMode :
					return true;
				case ControlInteractionModes.EditMode :
					return false;
				default :
					return false;
			}
		}
		
		ControlInteractionModes IClickableControl.InteractionMode
		{
			get 
			{
				return ControlInteractionModes.NormalMode;
			}
			// Assignments are ignored, so the getter always reports normal mode.
			set { }
		}

		#endregion
	}
}
