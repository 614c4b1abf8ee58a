/*
 * Builds labelled drop-down controls for a form viewer. An abstract base lays out a caption label,
 * a combo box and a read-only value label side by side. It sizes the combo to its widest item and
 * raises a selection event, and PriorityControl specialises it for a study's priority. Setting
 * StudyInfo decides, per study and permission, whether the read-only label is shown in place of
 * the combo. Setting SelectedItem syncs both views from a stored value. Items are
 * DropDownComboItem objects whose ToString is their display text, which the combo shows and the
 * width calculation measures.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using log4net;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data.Report;
using Quatenex.FentaRa.UI.WinForms.CooperControls;


namespace ZenlaDex.TextArea.FormViewer.Controls {
    #region DropDownControl
    /// <summary>
    /// Subclasses supply SelectedItem, the StudyInfo setter and SetReadOnlyValue, while this base
    /// owns layout, sizing, click and highlight support and the selection event.
    /// </summary>
    public abstract class DropDownControl : UserControl, IClickableControl, IHighlightable {

        /// <summary>
        /// Handlers receive this control as sender and the committed item's data value, which is
        /// null when nothing is selected.
        /// </summary>
        public delegate void SelectionChangeCommitted(object sender, object selectedItem);

        #region fields
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        protected Label label;

        protected TaskData.PossibleNameTypes cjkRepresentation = TaskData.PossibleNameTypes.SingleByte;

        /// <summary>
        /// Holds only the caption label; ClickableChildControls copies it into a new Control array
        /// each time it is read.
        /// </summary>
        private ArrayList dragControls;
        protected NoMouseWheelComboBox dropDownCombo;
        private SelectionChangeCommitted selectionChangeCommittedHandler;

        /// <summary>
        /// True while UpdateSizeAndLocations runs, so the resizes it causes do not re-enter it
        /// through OnResize.
        /// </summary>
        private bool suppressOnResizeHandling;

        /// <summary>
        /// False by default; only SetAuthorizedToEdit changes it, and SetAppropriateLabel reads it.
        /// </summary>
        protected bool authorizedToEdit;

        protected Label readOnlyDropDownValue;

        private System.ComponentModel.Container components;
        #endregion fields


        #region event handling
        /// <summary>
        /// Add and remove change the handler field without a lock. Each builds a new delegate from
        /// a snapshot, and CompareExchange stores it only if the field still holds that snapshot.
        /// If another thread changed it meanwhile, the loop retries with the value found, so no
        /// concurrent subscription is lost.
        /// </summary>
        public event SelectionChangeCommitted selectionChangeCommitted
        {
            add
            {
                SelectionChangeCommitted oldValue = selectionChangeCommittedHandler;
                SelectionChangeCommitted assumedValue;

                do {
                    assumedValue = oldValue;

                    SelectionChangeCommitted newValue = (SelectionChangeCommitted)System.Delegate.Combine(assumedValue, value);

                    oldValue = System.Threading.Interlocked.CompareExchange
                        (ref selectionChangeCommittedHandler, newValue, assumedValue);
                } while (oldValue != assumedValue);
            }
            remove
            {
                SelectionChangeCommitted oldValue = selectionChangeCommittedHandler;
                SelectionChangeCommitted assumedValue;

                do {
                    assumedValue = oldValue;

                    // Removing a handler that was never added leaves the list unchanged, and
                    // removing the last one leaves the field null.
                    SelectionChangeCommitted newValue = (SelectionChangeCommitted)System.Delegate.Remove(assumedValue, value);

                    oldValue = System.Threading.Interlocked.CompareExchange
                        (ref selectionChangeCommittedHandler, newValue, assumedValue);
                } while (oldValue != assumedValue);
            }
        }
        #endregion event handling

        #region constructors
        private bool highlight = false;
        protected object selectedItem = null;

        /// <summary>
        /// Null items give an empty combo, and SelectedIndex -1 starts with no selection; layout is
        /// suspended while the children are built and added.
        /// </summary>
        public DropDownControl(ArrayList items) {
            this.SuspendLayout();
            InitializeComponent();

            label = new Label();
            label.AutoSize = true;
            label.Text = "label: ";

            dropDownCombo = new NoMouseWheelComboBox();
            dropDownCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            dropDownCombo.BackColor = CooperColors.Grey3;
            dropDownCombo.ForeColor = Color.Black;
            dropDownCombo.Visible = true;

            readOnlyDropDownValue = new Label();
            readOnlyDropDownValue.Text = "";
            // Hidden until SetReadOnlyValue shows it for a user who may not edit.
            readOnlyDropDownValue.Visible = false;
            readOnlyDropDownValue.TabStop = false;
            readOnlyDropDownValue.AutoSize = true;

            if (items != null) {
                dropDownCombo.Items.AddRange(items.ToArray());
            }
            dropDownCombo.SelectedIndex = -1;

            // Sizes the combo to the items just added; an empty list gives the minimum width of
            // 30.
            sizeDropDownCombo();

            this.Controls.Add(label);
            this.Controls.Add(dropDownCombo);
            this.Controls.Add(readOnlyDropDownValue);
            
            dragControls = new ArrayList();
            // ControlClickPlugin hooks MouseUp on this control and on these children, so clicks on
            // the label are reported while the combo is not in the list.
            dragControls.Add(label);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the read-only value when editing is refused and changes nothing otherwise, so it
        /// must run after SetAuthorizedToEdit.
        /// </summary>
        protected virtual void SetAppropriateLabel() {
            if (authorizedToEdit == false) 
            {
                SetReadOnlyValue();
            }
        }

        /// <summary>
        /// Editing needs the permission for this study and an empty AETitle. authorizedToEdit is
        /// set again for each study, and the combo is hidden when editing is refused.
        /// </summary>
        protected virtual void SetAuthorizedToEdit(StudyInfo study, string permission) 
        {
            if (LoginSessionManager.IsAuthorizedForStudy(permission, study.GlobalStudyId) && string.IsNullOrEmpty(study.AETitle))
            {
                authorizedToEdit = true;
                dropDownCombo.Visible = true;
            }
            else
            {
                authorizedToEdit = false;
                dropDownCombo.Visible = false;
            }
        }

        private void InitializeComponent() {
            this.Name = "DropDownControl";
            this.Size = new Size(150, 32);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region protected methods
        protected abstract void SetReadOnlyValue();
        #endregion protected methods

        #region public methods
        public TaskData.PossibleNameTypes CJKRepresentation
        {
            get { return cjkRepresentation; }
            set { cjkRepresentation = value; }
        }

        public abstract object SelectedItem
        {
            get;
            set;
        }

        public abstract StudyInfo StudyInfo
        {
            set;
        }

        /// <summary>
        /// Puts the caption at the origin and both the combo and the read-only label 5 pixels right
        /// of it, at the same spot. It then sizes this control to end where the combo ends. The
        /// suppress flag stops that Size change from calling back into this method through
        /// OnResize.
        /// </summary>
        protected void UpdateSizeAndLocations()
        {
            this.SuspendLayout();
            suppressOnResizeHandling = true;

            if ((label != null) && (dropDownCombo != null))
            {
                label.Location = new Point(0, 0);
                dropDownCombo.Location = new Point(label.Right + 5, label.Top);
                readOnlyDropDownValue.Location = new Point(label.Right + 5, label.Top);
                this.Size = new Size(dropDownCombo.Right, dropDownCombo.Height);
            }

            sizeDropDownCombo();

            suppressOnResizeHandling = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Measures each item's display text in this control's Font, keeps the widest, rounds
        /// through Convert.ToInt32 and adds 30. Example: items measuring 41.2 and 52.4 give 52 + 30
        /// = 82 pixels. Every item must be a DropDownComboItem, or the loop's cast throws.
        /// </summary>
        protected void sizeDropDownCombo(){

            if (dropDownCombo == null || dropDownCombo.Items == null) {
                return;
            }

            int maxwidth = 0;
            using (Graphics g = this.CreateGraphics()) {
                foreach (DropDownComboItem item in dropDownCombo.Items) {

                    int w = Convert.ToInt32(g.MeasureString(item.ToString(), this.Font).Width);
                    if (w > maxwidth) {
                        maxwidth = w;
                    }
                }
            }

            maxwidth = maxwidth + 30; //Extra 30 to accommodate for drop down with and drop down arrow

            dropDownCombo.Width = maxwidth;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// An outside resize re-runs the layout, which resets Size from the combo, so the control
        /// keeps its computed size.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);

            if (!suppressOnResizeHandling) {
                UpdateSizeAndLocations();
            }
        }

        /// <summary>
        /// Does nothing without subscribers; otherwise each handler runs on the calling thread in
        /// subscription order.
        /// </summary>
        protected void RaiseSelectionChangeEvent(object selectedObject) {
            if (selectionChangeCommittedHandler != null) {
                selectionChangeCommittedHandler(this, selectedObject);
            }
        }
        #endregion protected methods

        #region IClickableControl
        Control[] IClickableControl.ClickableChildControls {
            get {
                return (Control[])dragControls.ToArray(typeof(Control));
            }
        }

        /// <summary>
        /// Only NormalMode is supported, so ControlClickPlugin never offers StartEditMode or
        /// StopEditMode for these controls.
        /// </summary>
        bool IClickableControl.SupportsInteractionMode(ControlInteractionModes mode) {
            switch (mode) {
            case ControlInteractionModes.NormalMode:
                return true;

            case ControlInteractionModes.EditMode:
            return false;
            }

            return false;
        }

        /// <summary>
        /// Always reports NormalMode, and the setter ignores its value.
        /// </summary>
        ControlInteractionModes IClickableControl.InteractionMode {
            get {
                return ControlInteractionModes.NormalMode;
            }
            set { }
        }
        #endregion

        #region IHighlightable Members

        /// <summary>
        /// True swaps the text-area foreground and background colors; Invalidate(true) repaints the
        /// child controls as well.
        /// </summary>
        public bool Highlight {
            get { return highlight; }
            set {
                highlight = value;

                this.BackColor = value ? GuiColors.TextareaText : GuiColors.TextareaBackground;
                this.ForeColor = value ? GuiColors.TextareaBackground : GuiColors.TextareaText;
                this.Invalidate(true);
            }
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Its combo items must be PriorityDropDownItem objects whose data values are priority strings,
    /// since SelectedItem casts each item to that type.
    /// </summary>
    public class PriorityControl : DropDownControl {

        public PriorityControl(ArrayList items)
            : base(items) {
            label.Text = LR.GetString("LR_PRIORITY") + ": ";
            // User commits are forwarded to subscribers as the chosen item's data value.
            dropDownCombo.SelectionChangeCommitted += new EventHandler(dropDownCombo_SelectionChangeCommitted);
        }

        public override object SelectedItem {
            get {
                return selectedItem;
            }
            // Clears both views first, so a null or non-string value leaves no selection and empty
            // read-only text. For a string, the read-only text is formatted from it and the first
            // item whose string DataValue equals it exactly is selected. Example: "MED" selects
            // the item showing the LR_MEDIUM text, and a value with no match leaves the combo
            // unselected.
            set {
                readOnlyDropDownValue.Text = "";
                dropDownCombo.SelectedValue = "";
                dropDownCombo.SelectedIndex = -1;
                selectedItem = value;

                if (selectedItem != null) {
                    if (selectedItem as string != null && ((string)selectedItem).Length >= 0) {
                        readOnlyDropDownValue.Text = Utilities.FormatData(DataTypes.Priority, "study.study_priority_id", (string)selectedItem);

                        foreach (PriorityDropDownItem ddi in dropDownCombo.Items) {
                            string priorityDataValue = ddi.DataValue as string;
                            if (priorityDataValue != null && priorityDataValue == (string)selectedItem) {
                                dropDownCombo.SelectedItem = ddi;
                                break;
                            }
                        }
                    }
                }

                UpdateSizeAndLocations();
            }
        }

        public override StudyInfo StudyInfo
        {
            // Authorization is set first because SetAppropriateLabel reads authorizedToEdit.
            set { SetAuthorizedToEdit(value, "ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY"); SetAppropriateLabel();}
        }

        protected override void SetReadOnlyValue()
        {
            readOnlyDropDownValue.Visible = true;

            // A non-string selectedItem reaches FormatData as null.
            string strPriority = selectedItem as string;
            string strValue = Utilities.FormatData(DataTypes.Priority, "study.study_priority_id", strPriority);

            readOnlyDropDownValue.Text = strValue;
        }

        /// <summary>
        /// The local selectedItem shadows the field, which stays unchanged; only the raised event
        /// carries the newly committed data value.
        /// </summary>
        private void dropDownCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            object selectedData = null;
            DropDownComboItem selectedItem = dropDownCombo.SelectedItem as DropDownComboItem;

            if (selectedItem != null) {
                selectedData = selectedItem.DataValue;
            }

            RaiseSelectionChangeEvent(selectedData);
        }

    }

    #region DropDownComboItems
    /// <summary>
    /// Pairs a data value with display text; ToString returns DisplayValue, so the combo displays
    /// it and sizeDropDownCombo measures it.
    /// </summary>
    public abstract class DropDownComboItem {
        protected string displayValue;
        protected object dataValue;

        public abstract string DisplayValue { get; }

        public object DataValue
        {
            get { return dataValue; }
        }

        public DropDownComboItem(object dataValue) {
            this.dataValue = dataValue;
        }

        public override string ToString() {
            return DisplayValue;
        }
    }

    public class PriorityDropDownItem : DropDownComboItem {
        /// <summary>
        /// The localized texts are looked up once per item, when it is constructed.
        /// </summary>
        private string statText = LR.GetString("LR_STAT_WORKLIST_NOTIFIER") + "!";
        private string mediumText = LR.GetString("LR_MEDIUM");
        private string lowText = LR.GetString("LR_LOW");

        public PriorityDropDownItem(object dataValue)
            : base(dataValue) {
        }

        /// <summary>
        /// Matches case-sensitively: "HIGH" gives the stat text with "!" appended, "MED" and "LOW"
        /// give their texts, and any other string or a non-string gives an empty string.
        /// </summary>
        public override string DisplayValue {
            get {
                string priorityDataValue = dataValue as string;
                if (priorityDataValue != null) {
                    switch (priorityDataValue) {
                        case "HIGH":
                            return statText;                            
                        case "MED":
                            return mediumText;
                        case "LOW":
                            return lowText;
                        default:
                            break;
                    }
                }
                return "";
            }
        }
    }
    #endregion
}
