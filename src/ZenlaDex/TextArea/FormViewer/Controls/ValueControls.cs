/*
 * A user control that shows a caption label beside a value and lets the user edit that value. In
 * normal mode the value is a bold label. The Edit menu item swaps in a text box and an Apply
 * button, and Apply copies the typed text into the stored data and raises ValueChanged.
 * _contentControl refers to whichever control currently shows the value, and UpdateDisplayText
 * writes to it, substituting DefaultValue for empty data. The layout places the value one pixel
 * right of the caption and sets the control's height to the lowest child bottom.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.TextArea;
using ZenlaDex.Framework;
using ZenlaDex.User.Data;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
    #region Name-value control
    public class NameValueControl : System.Windows.Forms.UserControl, IStringValueControl, ILabelText, IClickableControl, IHighlightable
    {
        System.Windows.Forms.Label _lblLabel;
        System.Windows.Forms.Label _lblContent;
        System.Windows.Forms.TextBox _tbContent;
        CooperButton _btnApply;

        System.Windows.Forms.ContextMenu _contextMenu;
        System.Windows.Forms.MenuItem _contextMenuItemEdit;

        string _data;
        ControlInteractionModes _mode;
        System.Windows.Forms.Control _contentControl;
        ArrayList _dragControls;
        private System.ComponentModel.Container components;
        public event EventHandler ValueChanged;
        bool _editable=true;
        /// <summary>
        /// Read once per instance at construction, and every font lookup below passes it.
        /// </summary>
        private int screenIndex = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
        /// <summary>
        /// Shown in place of empty data; a null or empty default leaves the empty string shown.
        /// </summary>
        private string defaultValue = "";

        #region - Construction -
        public NameValueControl() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _mode = ControlInteractionModes.NormalMode;
            // Normal mode starts with the content label as the value display.
            _contentControl = _lblContent;
            // The text box and Apply button are created here but added to Controls only when
            // entering EditMode.
            _tbContent = new System.Windows.Forms.TextBox();
            _btnApply = new CooperButton();
            _btnApply.Click += new System.EventHandler(OnApplyButtonClicked);
            _btnApply.AutoSizeWidth = true;

            _contextMenuItemEdit.Text = LR.GetString("LR_EDIT");
            _btnApply.Text = LR.GetString("LR_APPLY");

            #region Fonts
            _lblLabel.Font = GuiFonts.NormalRegular(screenIndex);
            _lblContent.Font = GuiFonts.NormalBold(screenIndex);
            _btnApply.Font = GuiFonts.NormalRegular(screenIndex);
            _tbContent.Font = GuiFonts.NormalRegular(screenIndex);
            this.Font = GuiFonts.NormalRegular(screenIndex);
            #endregion

            _tbContent.BackColor = CooperColors.Grey2;
            
            // These children are returned by ClickableChildControls, and the text box is not among
            // them.
            _dragControls = new ArrayList();
            _dragControls.Add(_lblContent);
            _dragControls.Add(_btnApply);
            _dragControls.Add(_lblLabel);
        }
        #endregion

        #region - Dispose -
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
                // Disposed explicitly because, outside EditMode, they are not in Controls and so
                // are not disposed along with the children.
                _tbContent.Dispose();
                _btnApply.Dispose();
                _contextMenu.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region - Wizzard generated code -
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblLabel = new System.Windows.Forms.Label();
            this._lblContent = new System.Windows.Forms.Label();
            this._contextMenu = new System.Windows.Forms.ContextMenu();
            this._contextMenuItemEdit = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // _lblLabel
            // 
            this._lblLabel.AutoSize = true;
            this._lblLabel.Location = new System.Drawing.Point(0, 0);
            this._lblLabel.Name = "_lblLabel";
            this._lblLabel.Size = new System.Drawing.Size(28, 16);
            this._lblLabel.TabIndex = 0;
            this._lblLabel.Text = "label";
            // 
            // _lblContent
            // 
            this._lblContent.AutoSize = true;
            this._lblContent.Location = new System.Drawing.Point(56, 0);
            this._lblContent.Name = "_lblContent";
            this._lblContent.Size = new System.Drawing.Size(44, 16);
            this._lblContent.TabIndex = 1;
            this._lblContent.Text = "Content";
            // 
            // _contextMenu
            // 
            this._contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._contextMenuItemEdit});
            // 
            // _contextMenuItemEdit
            // 
            this._contextMenuItemEdit.Index = 0;
            this._contextMenuItemEdit.Text = "Edit";
            this._contextMenuItemEdit.Click += new System.EventHandler(this.OnMenuItemEditClicked);
            // 
            // NameValueControl
            // 
            this.Controls.Add(this._lblContent);
            this.Controls.Add(this._lblLabel);
            this.Name = "NameValueControl";
            this.Size = new System.Drawing.Size(296, 32);
            this.ResumeLayout(false);
        }
        #endregion

        #region - Implementation of ILabelText -
        public String LabelText
        {
            get { return _lblLabel.Text; }
            set
            {
                _lblLabel.Text = value;
                // A new caption can change the label width, so the value is moved to stay one
                // pixel to its right.
                UpdateLocationOfControlsAndSize();
            }
        }
        public string DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                // Takes effect only at the next UpdateDisplayText call.
                defaultValue = value;
            }
        }
        public bool Editable
        {
            get
            {
                return _editable;
            }
            set
            {
                this._editable = value;
            }
        }
        public bool Underline
        {
            get
            {
                return (_lblContent.Font.Style & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline;
            }
            set
            {
                if (value)
                {
                    _lblContent.Font = GuiFonts.NormalBoldUnderline(screenIndex);
                }
                else
                {
                    _lblContent.Font = GuiFonts.NormalBold(screenIndex);
                }
            }
        }
        #endregion

        #region - Implementation of IStringValueControl -
        public void UpdateData(string content)
        {
            // Leaving edit mode shows the new value in the label, and any unapplied text in the
            // box is not copied into _data.
            _data = content;
            if (this.InteractionMode == ControlInteractionModes.EditMode)
            {
                this.InteractionMode = ControlInteractionModes.NormalMode;
            }
            UpdateDisplayText(_data);
            UpdateLocationOfControlsAndSize();
        }

        public void ClearContent()
        {
            _data = "";
            if (this.InteractionMode == ControlInteractionModes.EditMode)
            {
                this.InteractionMode = ControlInteractionModes.NormalMode;
            }
            // Unlike UpdateData, no layout call follows here unless the mode switch made one.
            UpdateDisplayText(_data);
        }
        #endregion

        #region - Other implementation of interface IInteractionControl -
        public string GetData()
        {
            // Returns the last set or applied value, not the text currently typed in the box.
            return _data;
        }
        
        public ControlInteractionModes InteractionMode
        {
            get
            {
                return _mode;
            }
            set
            {
                // Setting the same mode again does nothing.
                if (this._mode != value)
                {
                    // _mode is updated only after this call, so the layout done inside it still
                    // sees the previous mode.
                    UpdateWhichControlsAreBeingDisplayed(_mode, value);
                    _mode = value;
                }
            }
        }

        private void UpdateWhichControlsAreBeingDisplayed(ControlInteractionModes oldMode, ControlInteractionModes newMode)
        {
            // A change between two non-edit modes leaves the children as they are.
            if (oldMode == ControlInteractionModes.EditMode || newMode == ControlInteractionModes.EditMode)
            {
                // If one of the modes are EditMode, the layout has changed.
                this.Controls.Remove(_tbContent);
                this.Controls.Remove(_btnApply);
                this.Controls.Remove(_lblContent);

                // Any mode other than EditMode falls through to the label layout.
                switch (newMode)
                {
                    case ControlInteractionModes.EditMode:
                        this.Controls.Add(_tbContent);
                        // These settings apply to the text box and the Apply button.
                        _tbContent.Dock = System.Windows.Forms.DockStyle.None;
                        _tbContent.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        this.Controls.Add(_btnApply);
                        _btnApply.Dock = System.Windows.Forms.DockStyle.None;
                        _btnApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                        // Switched last, once both edit controls are set up.
                        _contentControl = _tbContent;
                        break;
                    case ControlInteractionModes.NormalMode:
                    default:
                        this.Controls.Add(_lblContent);
                        _lblContent.Dock = System.Windows.Forms.DockStyle.None;
                        _lblContent.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        _contentControl = _lblContent;
                        break;
                }
                // Writes the value into the newly chosen control, so the text box opens with the
                // stored data or the default.
                UpdateDisplayText(_data);
                UpdateLocationOfControlsAndSize();
            }
        }

        private void UpdateDisplayText(String dataContent)
        {
            // Example: with data "" and default "none", the control shows "none" while GetData
            // still returns "".
            if (dataContent == "" && defaultValue != null && defaultValue != "")
            {
                dataContent = defaultValue;
            }
            _contentControl.Text = dataContent;
        }

        private void UpdateLocationOfControlsAndSize()
        {
            if (this._mode == ControlInteractionModes.EditMode)
            {
                // Edit layout: the button sits flush right, and the text box spans from one pixel
                // right of the caption to one pixel left of the button. For example, Width 296, a
                // 75-pixel button and caption right 40 give a text box at 41 with width 179.
                _btnApply.Location = new System.Drawing.Point(this.Width - _btnApply.Width, 0);
                _tbContent.Location = new System.Drawing.Point(_lblLabel.Right + 1, 0);
                _tbContent.Size = new System.Drawing.Size(_btnApply.Left - _tbContent.Left - 1, _tbContent.Height);
            }
            else
            {
                _contentControl.Location = new System.Drawing.Point(_lblLabel.Right + 1, 0);
            }
            // Height becomes the lowest bottom edge among the shown children, so the control grows
            // or shrinks to fit them.
            int height = Math.Max(_lblLabel.Bottom, _contentControl.Bottom);
            if (this._mode == ControlInteractionModes.EditMode)
            {
                height = Math.Max(height, _btnApply.Bottom);
            }
            // Setting Height raises OnResize, which repeats a similar height calculation.
            this.Height = height;
        }
        #endregion

        #region - Sizing -
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Uses the content label normally, and the text box and button heights in edit mode.
            int height = Math.Max(_lblContent.Bottom, _lblLabel.Bottom);
            if (this._mode == ControlInteractionModes.EditMode)
            {
                height = Math.Max(_lblLabel.Bottom, Math.Max(_tbContent.Bottom, _btnApply.Bottom));
            }
            this.Height = height;
        }
        #endregion

        #region - UI event handlers and user data handling -
        void OnMenuItemEditClicked(object sender, EventArgs e)
        {
            // Only switches mode; the stored value is unchanged until Apply.
            this.InteractionMode = ControlInteractionModes.EditMode;
        }

        void OnApplyButtonClicked(object sender, EventArgs e)
        {
            UserHasChangedTheValue();
        }

        private void UserHasChangedTheValue()
        {
            // The text is copied as typed. ValueChanged is raised with null event args, and the
            // control stays in edit mode.
            _data = _tbContent.Text;
            if (ValueChanged != null) 
            {
                ValueChanged(this, null);
            }
        }
        #endregion

        /// <summary>
        /// The explicit interface members forward to the public methods, so both call paths behave
        /// the same.
        /// </summary>
        void IStringValueControl.UpdateData(string content)
        {
            UpdateData(content);
        }

        void IStringValueControl.ClearContent()
        {
            ClearContent();
        }

        #region - Implementation of IInteractionControl -
        Control[] IClickableControl.ClickableChildControls
        {
            // Builds a new array on each call from the content label, the Apply button and the
            // caption label.
            get { return (Control[])_dragControls.ToArray(typeof(Control)); }
        }

        private bool highlight;
        public bool Highlight
        {
            get
            {
                return this.highlight;
            }
            set
            {
                this.highlight = value;
                // Highlighting swaps text and background colours, inverting the control.
                this.BackColor = value ? GuiColors.TextareaText : GuiColors.TextareaBackground;
                this.ForeColor = value ? GuiColors.TextareaBackground : GuiColors.TextareaText;
                
                // Passing true also invalidates the child controls, so the labels repaint in the
                // new colours.
                this.Invalidate(true);
            }
        }


        /// <summary>
        /// Only NormalMode and EditMode are reported as supported.
        /// </summary>
        bool IClickableControl.SupportsInteractionMode(ControlInteractionModes mode)
        {
            switch (mode)
            {
                case ControlInteractionModes.NormalMode:
                    return true;
                case ControlInteractionModes.EditMode:
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
    #endregion
}
