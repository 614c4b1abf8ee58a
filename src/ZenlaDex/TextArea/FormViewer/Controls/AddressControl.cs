/*
 * Shows a caption label followed by an address formatted as text, with the caption in regular font
 * and the address in bold. UpdateData fills the address from an AddressType, and a null address
 * clears it. Highlighting swaps the background and text colours. Both labels are offered to the
 * clickable-control framework as clickable children, and the control supports only normal
 * interaction mode. The static AddressToString helper builds the multiline text this control shows
 * and can also build a single-line form for other callers.
 */
#region Using Directives

using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;

using ZenlaDex.Framework;

using ZenlaDex.Pacs.Framework;


using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

using ZenlaDex.Clinical.Data;

#endregion

namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
    /// This control shows a label and the content of an address.
    /// </summary>
    public class AddressControl : UserControl, ILabelText, IClickableControl, IHighlightable
    {
        #region Constructors

        /// <summary>
        /// Constructor for an address control
        /// </summary>
        public AddressControl()
        {
            InitializeComponent();

            // The fonts are set again after InitializeComponent. The screenIndex field is already
            // set by its initializer before the constructor body runs.
            _lblAddressLabel.Font = GuiFonts.NormalRegular(screenIndex);
            _lblAddressContent.Font = GuiFonts.NormalBold(screenIndex);

            // These two labels are the children returned as clickable controls.
            _dragControls = new ArrayList();
            _dragControls.Add(_lblAddressContent);
            _dragControls.Add(_lblAddressLabel);
        }

        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            // The container is set to null after base disposal, so it is never disposed twice.
            components = null;
        }

        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this._pnlAddress = new System.Windows.Forms.Panel();
            this._lblAddressLabel = new System.Windows.Forms.Label();
            this._lblAddressContent = new System.Windows.Forms.Label();
            this._pnlAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pnlAddress
            // 
            this._pnlAddress.Controls.Add(this._lblAddressContent);
            this._pnlAddress.Controls.Add(this._lblAddressLabel);
            this._pnlAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this._pnlAddress.Location = new System.Drawing.Point(0, 0);
            this._pnlAddress.Name = "_pnlAddress";
            this._pnlAddress.Size = new System.Drawing.Size(232, 48);
            this._pnlAddress.TabIndex = 0;
            // 
            // _lblAddressLabel
            // 
            this._lblAddressLabel.AutoSize = true;
            this._lblAddressLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this._lblAddressLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
            this._lblAddressLabel.Location = new System.Drawing.Point(0, 0);
            this._lblAddressLabel.Name = "_lblAddressLabel";
            this._lblAddressLabel.TabIndex = 0;
            // 
            // _lblAddressContent
            // 
            this._lblAddressContent.AutoSize = true;
            this._lblAddressContent.Dock = System.Windows.Forms.DockStyle.Left;
            this._lblAddressContent.Location = new System.Drawing.Point(34, 0);
            this._lblAddressContent.Name = "_lblAddressContent";
            this._lblAddressContent.TabIndex = 2;
            // 
            // AddressControl
            // 
            this.Controls.Add(this._pnlAddress);
            this.Name = "AddressControl";
            this.Size = new System.Drawing.Size(232, 48);
            this._pnlAddress.ResumeLayout(false);
            this.ResumeLayout(false);

        }        
        #endregion

        #region ILabelText Members

        public string LabelText
        {
            get { return _lblAddressLabel.Text; }
            set { _lblAddressLabel.Text = value; }
        }

        #endregion

        #region UpdateData

        /// <summary>
        /// Clears the content of address control
        /// </summary>
        public void ClearContent()
        {
            _lblAddressContent.Text = "";
        }

        /// <summary>
        /// Update the screen contents for given AddressType
        /// </summary>
        public void UpdateData(AddressType address)
        {
            // The address always goes through the multiline format, one part per line.
            if (address != null)
            {
                _lblAddressContent.Text = AddressToString(address,true);
            }
            else
            {
                ClearContent();
            }
        }        

        #endregion

        #region IClickableControl Members

        Control[] IClickableControl.ClickableChildControls
        {
            // A new array is built on every read, so callers cannot change the list through it.
            get { return (Control[])_dragControls.ToArray(typeof(Control)); }
        }

        /// <summary>
        /// Only normal mode is supported. Edit mode and every other mode return false.
        /// </summary>
        bool IClickableControl.SupportsInteractionMode(ControlInteractionModes mode)
        {
            switch (mode)
            {
                case (ControlInteractionModes.NormalMode):
                    return true;
                case (ControlInteractionModes.EditMode):
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The mode is fixed, so values assigned to it are ignored.
        /// </summary>
        ControlInteractionModes IClickableControl.InteractionMode
        {
            get
            {
                return ControlInteractionModes.NormalMode;
            }
            set
            {
            }
        }

        #endregion

        #region IHighlightable Members

        public bool Highlight
        {
            get { return highlight; }
            set
            {
                highlight = value;
                // In highlight mode the text and background colours are swapped. Invalidate(true)
                // repaints the child labels too.
                BackColor = value ? GuiColors.TextareaText : GuiColors.TextareaBackground;
                ForeColor = value ? GuiColors.TextareaBackground : GuiColors.TextareaText;
                Invalidate(true);
            }
        }

        #endregion

        #region Private members

        private System.Windows.Forms.Panel _pnlAddress;
        private System.Windows.Forms.Label _lblAddressLabel;
        private System.Windows.Forms.Label _lblAddressContent;

        private ArrayList _dragControls;

        private System.ComponentModel.Container components = null;

        private bool   highlight = false;
        /// <summary>
        /// Which screen's font sizes the labels use comes from the GUI configuration, read when the
        /// control is created.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        #endregion

        #region Static members

        /// <summary>
        /// Each non-empty part is followed by the separator, which is CRLF in multiline mode and a
        /// comma plus a space otherwise. Single-line example: street "Main St 1", postal code
        /// "12345", city "Town" and country "X" give "Main St 1, 12345 Town, X".
        /// </summary>
        internal static string AddressToString(AddressType address, bool multiline)
        {
            StringBuilder stb = new StringBuilder();
            string newLine;
            if (multiline)
                newLine = "\r\n";
            else
                newLine = ", ";

            if (address.StreetInfo != null && address.StreetInfo.Length > 0)
            {
                stb.Append(address.StreetInfo + newLine);
            }
            // Unlike the other parts, this line needs only one of postal code or city to be
            // non-null, and empty values are not skipped. The two parts are joined by a space.
            if (address.PostalCode != null || address.City != null)
            {
                stb.Append(address.PostalCode + ' ' + address.City + newLine);
            }
            if (address.GeographicDesignation != null && address.GeographicDesignation.Length > 0)
            {
                stb.Append(address.GeographicDesignation + newLine);
            }
            if (address.OtherDesignation != null && address.OtherDesignation.Length > 0)
            {
                stb.Append(address.OtherDesignation + newLine);
            }
            if (address.Region != null && address.Region.Length > 0)
            {
                stb.Append(address.Region + newLine);
            }
            if (address.Country != null && address.Country.Length > 0)
            {
                // Country is appended without a separator, so the text ends cleanly when a country
                // is present. Without a country, the text ends with the last separator.
                stb.Append(address.Country);
            }
            
            return stb.ToString();
        }
        
        #endregion
    }
}
