using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	/// <summary>
	/// Small label control showing a flag text.
	/// </summary>
	public class FlagControl : System.Windows.Forms.UserControl, ILabelText, IClickableControl
	{
		private System.Windows.Forms.Label _lblLabel;
		private CheckState _state;
		private string _labelText = "ABC";
        private ArrayList _dragControls;

        // mode switching
		private bool _singleLineLayout = true;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private bool _suppressOnResizeHandling;
        private int screenIndex = Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;


		public FlagControl()
		{
			InitializeComponent();
            _dragControls = new ArrayList();
            _dragControls.Add(_lblLabel);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._lblLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lblLabel
            // 
            this._lblLabel.AutoSize = true;
            this._lblLabel.Location = new System.Drawing.Point(0, 0);
            this._lblLabel.Name = "_lblLabel";
            this._lblLabel.Size = new System.Drawing.Size(26, 16);
            this._lblLabel.TabIndex = 0;
            this._lblLabel.Text = "XYZ";
            // 
            // FlagControl
            // 
            this.Controls.Add(this._lblLabel);
            this.Name = "FlagControl";
            this.Size = new System.Drawing.Size(150, 32);
            this.ResumeLayout(false);
		}
		#endregion

		public bool SingleLineLayout
		{
			get
			{
				return _singleLineLayout;
			}
			set
			{
				_singleLineLayout = value;
			}
		}

		public System.Windows.Forms.CheckState State
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
				UpdateDisplayText();
				UpdateSizeAndLocations();

			}
		}

		//label mode
		public string LabelText
		{
			get
			{
				return _labelText;
			}
			set
			{
				_labelText = value;
				UpdateDisplayText();
				UpdateSizeAndLocations();
			}
		}

		private void UpdateDisplayText()
		{
			_lblLabel.Text = _state == CheckState.Checked ? _labelText : "-";
		}

		private void UpdateSizeAndLocations()
		{
            _suppressOnResizeHandling = true;
            if (_singleLineLayout)
            {
                this.Size = new Size(_lblLabel.Width, Height < _lblLabel.Height ? _lblLabel.Height : Height);
                _lblLabel.Top = (Height-_lblLabel.Height)/2; //centered
            }
            else
            {
                this.Size = new Size(Width < _lblLabel.Width ? _lblLabel.Width : Width, _lblLabel.Height);
            }
            _suppressOnResizeHandling = false;
		}

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!_suppressOnResizeHandling)
            {
                UpdateSizeAndLocations();
            }
        }

        #region IClickableControl Members

        Control[] IClickableControl.ClickableChildControls
        {
            get
            {
                return (Control[])_dragControls.ToArray(typeof(Control));
            }
        }

        bool IClickableControl.SupportsInteractionMode(ControlInteractionModes mode)
        {
            switch (mode)
            {
                case ControlInteractionModes.NormalMode:
                    return true;
                case ControlInteractionModes.EditMode:
                    return false;
            }
            return false;
        }

        ControlInteractionModes IClickableControl.InteractionMode
        {
            get { return ControlInteractionModes.NormalMode; }
            set { }
        }

        #endregion
    }
}
