/*
 * Edits one study access rule through a form with a name, a description, a list of criteria and an
 * include-unverified checkbox. Construction fills the add-criteria combo with study-management
 * attributes, leaving out date_time_verified. When the rule already has a name, its stored XML is
 * parsed. The date_time_verified entry becomes the checkbox state, and the confidentiality_code
 * doesNotExist and isEmpty items are stripped before the rest becomes Query controls in the
 * criteria panel. On OK, ExtractCompleteQueryControlSet adds those hidden criteria back, and the
 * result is serialized into the StudyRule passed in. Every change to the criteria runs
 * AdjustQueryLayout and then RedrawCriteriaPanel.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.GraphicsResources;


#endregion

namespace ZenlaDex.ConfigArea
{
    #region Class documentation
    /// <summary>
    /// Dialog for displaying study access rule details
    /// </summary>
    #endregion
    public class AccessControlRuleDialog : Form
    {
        #region Inner classes

        /// <summary>
        /// Panel with user painting, all-in-WM_PAINT and optimized double buffering turned on, so
        /// the criteria panel is drawn from a buffer while RedrawCriteriaPanel moves and resizes
        /// its Query controls.
        /// </summary>
        private class PanelAdapter : Panel
        {
            public PanelAdapter()
            {
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                this.UpdateStyles();
            }
        }

        #endregion

        #region Other

        private System.ComponentModel.Container components;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblAddCriteria;
        private System.Windows.Forms.ComboBox cbAddCriteria;
        /// <summary>
        /// Holds only Query controls in the code shown, but every loop over its Controls still
        /// filters with "as Query" and skips anything else.
        /// </summary>
        private PanelAdapter pnlCriteria;
        /// <summary>
        /// Not backed by a Query control in the panel; it is read from and written back to a hidden
        /// date_time_verified criterion in the rule XML.
        /// </summary>
        private System.Windows.Forms.CheckBox chkIncludeUnverified;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.ErrorProvider errorProvider;

        #endregion

        #region Private data members
        #region Model data members

        /// <summary>
        /// The caller's rule object; only btnOk_Click writes to it, and the constructor reads its
        /// Name, so it must not be null.
        /// </summary>
        private readonly StudyRule studyRule;
        /// <summary>
        /// Query controls looked up by their Index in control_QueryItemRemovedEvent; it must stay
        /// in step with those Index values for removal to dispose the right control.
        /// </summary>
        private readonly List<Query> queries;
        /// <summary>
        /// Set only in edit mode; IsNameUnique uses it so a rule may keep its own name without
        /// being reported as a duplicate.
        /// </summary>
        private string originalName;
        private readonly bool editMode;

        #endregion

        #region Hard-coded data members

        /// <summary>
        /// Shared items added to the saved XML and stripped again on load, so the user never sees
        /// them; every save reuses these same instances.
        /// </summary>
        private static readonly QueryItem vipDoesNotExistItem;
        private static readonly QueryItem vipIsEmptyItem;
        /// <summary>
        /// Produces the date_time_verified "&lt;&gt;" F criterion added on save when the checkbox
        /// is unchecked; LoadQueryControlData maps it back to an unchecked box.
        /// </summary>
        private static readonly QueryItem includeVerifiedItem;

        #endregion
        #endregion


        #region Construction/destruction

        #region Constructor
        public AccessControlRuleDialog
            (
            StudyRule studyRule
            )
        {
            this.studyRule = studyRule;
            // A rule with a null Name is treated as new; any non-null name, even an empty one,
            // opens the dialog in edit mode.
            this.editMode = studyRule.Name != null;
            queries = new List<Query>();

            StartPosition = FormStartPosition.CenterScreen;
            CommonsConstructor();
        }

        #endregion

        #region Finalization
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    btnOk.Click -= new EventHandler(btnOk_Click);
                    Layout -= new LayoutEventHandler(AccessControlRuleDialog_Layout);
                    txtName.TextChanged -= new EventHandler(txtName_TextChanged);
                    cbAddCriteria.SelectionChangeCommitted -= new EventHandler(cbAddCriteria_SelectionChangeCommitted);
                    // Only controls still in the panel are unhooked here; a removed Query was
                    // already unhooked and disposed in control_QueryItemRemovedEvent.
                    foreach (Control control in pnlCriteria.Controls)
                    {
                        Query query = control as Query;
                        if (query != null)
                        {
                            query.QueryItemAddedEvent -= new Query.QueryItemAdded(control_QueryItemAddedEvent);
                            query.QueryItemRemovedEvent -= new Query.QueryItemRemoved(control_QueryItemRemovedEvent);
                        }
                    }
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                // base.Dispose is inside the try, so a failure there also goes to
                // HandleShutDownException instead of propagating to the caller.
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }

        #endregion

        #region Constructor commons
        /// <summary>
        /// Order matters: controls are created, then styled, then filled, and the handlers are
        /// attached last. Because of this, setting txtName.Text while loading an existing rule does
        /// not run ValidateName, and OK stays enabled until the name is edited.
        /// </summary>
        private void CommonsConstructor()
        {
            InitializeComponent();
            InitializeComponentMore();
            LoadControlData();

            this.Layout += new LayoutEventHandler(AccessControlRuleDialog_Layout);
            btnOk.Click += new EventHandler(btnOk_Click);
            txtName.TextChanged += new EventHandler(txtName_TextChanged);
            cbAddCriteria.SelectionChangeCommitted += new EventHandler(cbAddCriteria_SelectionChangeCommitted);

        }

        #endregion
        #region InitializeComponent
        /// <summary>
        /// Replaces the placeholder "*" texts set by InitializeComponent with localized strings,
        /// and applies the shared colours and fonts; it must run after InitializeComponent has
        /// created the controls.
        /// </summary>
        private void InitializeComponentMore()
        {
            // Form properties
            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;
            this.Text = LR.GetString("LR_NEW_STUDY_ACCESS_RULE");
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.Font = GuiFonts.NormalRegular(this);


            // Labels
            this.btnOk.Font = this.Font;
            this.btnOk.BackColor = GuiColors.ButtonBackColor;
            this.btnOk.ForeColor = GuiColors.ButtonForeColor;
            this.btnOk.Text = LR.GetString("LR_OK");
            this.btnCancel.Font = this.Font;
            this.btnCancel.BackColor = GuiColors.ButtonBackColor;
            this.btnCancel.ForeColor = GuiColors.ButtonForeColor;
            this.btnCancel.Text = LR.GetString("LR_CANCEL");

            ConfigAreaHelper.UniformResizeButtons(new Button[] { btnOk, btnCancel }, 0, 4);

            this.lblName.BackColor = GuiColors.ConfigAreaBackground;
            this.lblName.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.lblName.Text = LR.GetString("LR_NAME") + ":";
            
            this.lblAddCriteria.BackColor = GuiColors.ConfigAreaBackground;
            this.lblAddCriteria.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.lblAddCriteria.Text = LR.GetString("LR_INCLUDE_ONLY_STUDIES_THAT_MATCH") + ":";

            this.lblDescription.BackColor = GuiColors.ConfigAreaBackground;
            this.lblDescription.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.lblDescription.Text = LR.GetString("LR_DESCRIPTION") + ":";


            // Others
            this.txtName.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.txtName.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.txtDescription.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.txtDescription.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.cbAddCriteria.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.cbAddCriteria.ForeColor = GuiColors.ConfigAreaUserControlTextColor;


            // CheckBox
            this.chkIncludeUnverified.BackColor = GuiColors.ConfigAreaBackground;
            this.chkIncludeUnverified.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            this.chkIncludeUnverified.Text = LR.GetString("LR_INCLUDE_UNVERIFIED_STUDIES");
        }


        /// <summary>
        /// Sets the starting positions and tab order; the positions are overwritten by RedrawView
        /// on every Layout event. AcceptButton and CancelButton map Enter and Esc to the two
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // Declarations
            //
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblAddCriteria = new System.Windows.Forms.Label();
            this.cbAddCriteria = new System.Windows.Forms.ComboBox();
            this.pnlCriteria = new PanelAdapter();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.chkIncludeUnverified = new System.Windows.Forms.CheckBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();

            //
            // Suspend layout
            //
            this.SuspendLayout();

            //
            // btnOk
            //
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(352, 328);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "btnOk";

            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(432, 328);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "btnCancel";

            //
            // lblName
            //
            this.lblName.Location = new System.Drawing.Point(16, 16);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(100, 16);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "*Name";

            //
            // txtName
            //
            this.txtName.Location = new System.Drawing.Point(16, 40);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(240, 20);
            this.txtName.TabIndex = 3;
            this.txtName.Text = "";

            //
            // lblAddCriteria
            //
            this.lblAddCriteria.Location = new System.Drawing.Point(16, 72);
            this.lblAddCriteria.Name = "lblAddCriteria";
            this.lblAddCriteria.Size = new System.Drawing.Size(208, 16);
            this.lblAddCriteria.TabIndex = 5;
            this.lblAddCriteria.Text = "*Include only studies that match:";

            //
            // cbAddCriteria
            //
            this.cbAddCriteria.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAddCriteria.Location = new System.Drawing.Point(16, 96);
            this.cbAddCriteria.MaxDropDownItems = 20;
            this.cbAddCriteria.Name = "cbAddCriteria";
            this.cbAddCriteria.Size = new System.Drawing.Size(240, 21);
            this.cbAddCriteria.TabIndex = 6;

            //
            // pnlCriteria
            //
            this.pnlCriteria.AutoScroll = true;
            this.pnlCriteria.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlCriteria.Location = new System.Drawing.Point(16, 128);
            this.pnlCriteria.Name = "pnlCriteria";
            this.pnlCriteria.Size = new System.Drawing.Size(488, 192);
            this.pnlCriteria.TabIndex = 7;

            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;

            //
            // chkIncludeUnverified
            //
            this.chkIncludeUnverified.Location = new System.Drawing.Point(16, 328);
            this.chkIncludeUnverified.Name = "chkIncludeUnverified";
            this.chkIncludeUnverified.Size = new System.Drawing.Size(160, 24);
            this.chkIncludeUnverified.TabIndex = 8;
            this.chkIncludeUnverified.Text = "*Include Unverified Studies";

            //
            // lblDescription
            //
            this.lblDescription.Location = new System.Drawing.Point(272, 16);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(100, 16);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "*Description";

            //
            // txtDescription
            //
            this.txtDescription.Location = new System.Drawing.Point(272, 40);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(232, 80);
            this.txtDescription.TabIndex = 4;
            this.txtDescription.Text = "";

            //
            // AccessControlRuleDialog
            //
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(514, 358);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.chkIncludeUnverified);
            this.Controls.Add(this.pnlCriteria);
            this.Controls.Add(this.cbAddCriteria);
            this.Controls.Add(this.lblAddCriteria);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccessControlRuleDialog";
            this.ShowInTaskbar = false;
            this.Text = "*Study Access Rule";

            //
            // Resume layout
            //
            this.ResumeLayout(false);

        }
        #endregion
        #region Operations performed to control data on creation
        /// <summary>
        /// Item 0 of the combo is a prompt and not an attribute;
        /// cbAddCriteria_SelectionChangeCommitted ignores it.
        /// </summary>
        private void LoadControlData()
        {
            cbAddCriteria.Items.Clear();
            cbAddCriteria.Items.Add(LR.GetString("LR_ADD_CRITERIA"));
            List<AttributeStruct> availableColumns = AvailableColumnsModel.Instance.GetAvailableAttributes(WorkListTypes.StudyManagement);

            // Taking date_time_verified out of the list means it can only be set through the
            // checkbox, which keeps the hidden criterion and the checkbox from conflicting.
            RemoveDateTimeVerifiedFromAvailableColumns(availableColumns);

            AvailableColumnsGuiHelper.Instance.AddAvailableColumns(cbAddCriteria, availableColumns);
            cbAddCriteria.SelectedIndex = 0;
            
            if (editMode)
            {
                this.originalName = studyRule.Name;
                txtName.Text = studyRule.Name;
                txtDescription.Text = studyRule.Description;
                txtName.Focus();
                // Puts the caret at the start of the loaded name without selecting the text.
                txtName.Select(0, 0);
                LoadQueryControlData();
            }
            else
            {
                // A new rule has an empty name, so OK starts disabled; ValidateName enables it
                // once a valid, unique name is typed.
                btnOk.Enabled = false;
                txtName.Focus();
            }
        }

        /// <summary>
        /// Expects a QueryContentData root with QueryData children, each holding QueryItem elements
        /// with attributeClass, attributeName, operatorType and comboText. Hidden items are removed
        /// from the XML before deserialization. Any exception is logged, and the dialog still opens
        /// with whatever was loaded by then.
        /// </summary>
        private void LoadQueryControlData()
        {
            try
            {
                StudyAccessRuleEntity ruleEntity = studyRule.StudyAccessRuleEntity;
                XmlDocument queryDoc = ConfigAreaHelper.LoadXmlDocument(ruleEntity.RuleXml.OuterXml);
                XmlNode queryContentDataNode = queryDoc.SelectSingleNode("QueryContentData");
                XmlNodeList queryDataList = queryContentDataNode.SelectNodes("QueryData");

                // Rule containing "IsNotOperator" item with F value can be interpreted as includeUnverified checkDox being unchecked
                chkIncludeUnverified.Checked = true;  
                for (int i = 0; i < queryDataList.Count; i++)
                {
                    XmlNode queryDataNode = queryDataList[i];
                    // SelectSingleNode returns the first match, so the class name comes from the
                    // first QueryItem, for example "study" + "." + "confidentiality_code".
                    string className =
                        queryDataNode.SelectSingleNode("QueryItem/attributeClass").InnerText + "."
                        + queryDataNode.SelectSingleNode("QueryItem/attributeName").InnerText;
            
                    if (className == "study.date_time_verified")
                    {
                        XmlNodeList qItems = queryDataNode.SelectNodes("QueryItem");
                        for (int j = 0; j < qItems.Count; j++)
                        {
                            XmlNode qItem = qItems[j];
                            string operatorType = qItem.SelectSingleNode("operatorType").InnerText;
                            string valueText = qItem.SelectSingleNode("comboText").InnerText;

                            // The checkbox becomes unchecked only on this exact pair. For example,
                            // a rule saved with the box unchecked holds an isNotOperator item with
                            // comboText F and reloads unchecked.
                            if (operatorType == "isNotOperator" && valueText == "F")
                            {
                                chkIncludeUnverified.Checked = false;
                                break;
                            }
                        }
                        // The whole entry is dropped so no Query control is shown for it;
                        // btnOk_Click recreates it from the checkbox.
                        queryContentDataNode.RemoveChild(queryDataNode);
                    }
                    else if (className == "study.confidentiality_code")
                    {
                        XmlNodeList qItems = queryDataNode.SelectNodes("QueryItem");
                        for (int j = 0; j < qItems.Count; j++)
                        {
                            XmlNode qItem = qItems[j];
                            string operatorType = qItem.SelectSingleNode("operatorType").InnerText;

                            // Only the two hidden operators are removed; items the user entered
                            // with other operators stay in the entry.
                            if (operatorType == "doesNotExist" || operatorType == "isEmpty")
                            {
                                queryDataNode.RemoveChild(qItem);
                            }

                        }
                        // Queried again after removal. An entry that held only the two hidden
                        // items, as saved when the user added no confidentiality criterion, is
                        // left with 0 items and is removed whole.
                        qItems = queryDataNode.SelectNodes("QueryItem");
                        if (qItems.Count == 0)
                        {
                            queryContentDataNode.RemoveChild(queryDataNode);
                        }

                    }
                }
                // InnerXml reflects the removals above, so the controls are built from the trimmed
                // document.
                Query[] queryControlSet = AvailableColumnsGuiHelper.Instance.DeserializeToQueryControls(
                    AvailableColumnsModel.Instance, queryDoc.InnerXml, DicomWarningsToDisplay.NoConnection);

                if (queryControlSet != null)
                {
                    for (int i = 0; i < queryControlSet.Length; i++)
                    {
                        Query queryControl = queryControlSet[i];
                        queryControl.QueryItemAddedEvent += new Query.QueryItemAdded(control_QueryItemAddedEvent);
                        queryControl.QueryItemRemovedEvent += new Query.QueryItemRemoved(control_QueryItemRemovedEvent);
                        // queries is empty when this runs from the constructor, so each Index
                        // matches the control's position in queries after the AddRange below.
                        queryControl.Index = i;
                        queryControl.Font = this.Font;
                        queryControl.BackColor = GuiColors.ConfigAreaBackground;
                        queryControl.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
                        queryControl.EmbeddedControlBackColor = GuiColors.ConfigAreaUserControlBackColor;
                        queryControl.EmbeddedControlForeColor = GuiColors.ConfigAreaUserControlTextColor;
                        pnlCriteria.Controls.Add(queryControl);
                    }
                    queries.AddRange(queryControlSet);
                    // Column widths are worked out before the controls are stacked, because
                    // RedrawCriteriaPanel places them using their resulting heights.
                    AdjustQueryLayout();
                    RedrawCriteriaPanel();
                }
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, "LoadQueryControlData(): ", true, true);
            }


        }

        #endregion

        #endregion

        #region Event handlers

        /// <summary>
        /// Runs on every Layout event, including resizes, so all bounds are recomputed from the
        /// current ClientSize each time.
        /// </summary>
        private void AccessControlRuleDialog_Layout(object sender, LayoutEventArgs e)
        {
            RedrawView();
        }

        /// <summary>
        /// Adding an item inside a Query can change its size, so column widths are worked out again
        /// and the panel is restacked.
        /// </summary>
        private void control_QueryItemAddedEvent()
        {
            this.AdjustQueryLayout();
            this.RedrawCriteriaPanel();
        }
        #endregion

        #region Layout routines
        /// <summary>
        /// Two columns: name, criteria label and combo on the left, description on the right. The
        /// criteria panel takes the full width and the remaining height, and the checkbox and
        /// buttons share the bottom row.
        /// </summary>
        private void RedrawView()
        {
            SuspendLayout();

            int left, width, top, height, criteriaPanelHeight;

            // For a ClientSize.Width of 514, left = 257 + 10 = 267 and width = 257 - 20 = 237, so
            // both columns are 237 wide with a 10-pixel margin on each side.
            left = ClientSize.Width / 2 + 10;               // at the right half
            width = ClientSize.Width / 2 - 20;
            top = 10;
            height = ConfigAreaHelper.ControlHeight(lblName);
            lblName.Bounds = new Rectangle(10, top, width, height);
            height = ConfigAreaHelper.ControlHeight(lblDescription);
            lblDescription.Bounds = new Rectangle(left, top, width, height);
            top = Math.Max(lblName.Bottom, lblDescription.Bottom) + 10;

            height = ConfigAreaHelper.ControlHeight(txtName);
            txtName.Bounds = new Rectangle(10, top, width, height);
            top = txtName.Bottom + 10;
            height = ConfigAreaHelper.ControlHeight(lblAddCriteria);
            lblAddCriteria.Bounds = new Rectangle(10, top, width, height);
            top = lblAddCriteria.Bottom + 10;
            height = ConfigAreaHelper.ControlHeight(cbAddCriteria);
            cbAddCriteria.Bounds = new Rectangle(10, top, width, height);
            // The description box runs from the top of txtName to the bottom of the combo,
            // matching the height of the left column below the labels.
            txtDescription.Bounds = new Rectangle(left, txtName.Top, width, cbAddCriteria.Bottom - txtName.Top);
            top = Math.Max(cbAddCriteria.Bottom, txtDescription.Bottom) + 10;

            // The panel gets whatever height remains after the button row and two 10-pixel gaps.
            // For example, with top at 130, a height of 358 and 23-pixel buttons, it is 358 - 130
            // - 23 - 20 = 185.
            criteriaPanelHeight = ClientSize.Height - top - btnOk.Height - 20;
            pnlCriteria.Bounds = new Rectangle(10, top, ClientSize.Width - 20, criteriaPanelHeight);
            top = pnlCriteria.Bottom + 10;
            height = ConfigAreaHelper.ControlHeight(chkIncludeUnverified);
            chkIncludeUnverified.Bounds = new Rectangle(10, top, width, height);

            // Right align buttons
            // That's why Cancel is laid first.
            int xRightBtnCancel = ClientSize.Width - btnCancel.Width - 10;
            btnCancel.Location = new System.Drawing.Point(xRightBtnCancel, top);
            // For a width of 514 and 75-pixel buttons, Cancel sits at 514 - 75 - 10 = 429 and OK
            // at 429 - 75 - 10 = 344.
            int xRightBtnOk = btnCancel.Left - btnOk.Width - 10;
            btnOk.Location = new System.Drawing.Point(xRightBtnOk, top);

            ResumeLayout();

            // Query widths come from pnlCriteria.Width, so they are restacked after the panel's
            // bounds have changed.
            RedrawCriteriaPanel();
        }

        /// <summary>
        /// Stacks the Query controls in Controls order, 10 pixels apart, each as wide as the panel
        /// minus 40. For example, three controls 30 high get tops of 10, 50 and 90. AutoScroll is
        /// off while they move and on again afterwards, so the scroll range is worked out from the
        /// final positions.
        /// </summary>
        private void RedrawCriteriaPanel()
        {
            pnlCriteria.AutoScroll = false;
            pnlCriteria.SuspendLayout();
            int controlTop = 10;
            int controlWidth = pnlCriteria.Width - 40;      // minus margins and width for vertical scroll-bar
            foreach (Control control in pnlCriteria.Controls)
            {
                Query query = control as Query;
                if (query != null)
                {
                    query.Width = controlWidth;
                    query.Location = new Point(10, controlTop);
                    query.ApplyVisualStyles();
                    controlTop += query.Height + 10;
                }
            }
            pnlCriteria.AutoScroll = true;
            pnlCriteria.ResumeLayout();
        }

        /// <summary>
        /// Two passes share one QueryControlLayoutDetails. Every Query first contributes through
        /// SetupLayoutDetails with a Graphics from this form, then every Query applies the same
        /// finished details. The same details therefore reach every criterion.
        /// </summary>
        private void AdjustQueryLayout()
        {
            QueryControlLayoutDetails queryControlLayoutDetails = new QueryControlLayoutDetails();
            queryControlLayoutDetails.ControlPadding = 10;
            queryControlLayoutDetails.FillOperatorColumn = true;
            queryControlLayoutDetails.MaxOperatorColumnRatio = 0.4;

            using (Graphics g = CreateGraphics())
            {
                foreach (Control control in pnlCriteria.Controls)
                {
                    Query query = control as Query;
                    if (query != null)
                    {
                        query.SetupLayoutDetails(queryControlLayoutDetails, g);
                    }
                }
            }
            // Widened once, after every Query has contributed and before any applies the details.
            queryControlLayoutDetails.MinOperatorComboWidth += SystemInformation.VerticalScrollBarWidth;

            foreach (Control control in pnlCriteria.Controls)
            {
                Query query = control as Query;
                if (query != null)
                {
                    query.ApplyLayoutDetails(queryControlLayoutDetails);
                }
            }
        }
        #endregion

        #region Event handling methods

        /// <summary>
        /// Acts only while the list is dropped down, so selection changes made with the list closed
        /// add nothing. Index 0, the prompt, is also ignored.
        /// </summary>
        private void cbAddCriteria_SelectionChangeCommitted(object sender, EventArgs e)
        {            
            if (cbAddCriteria.DroppedDown)
            {
                // To be sure, sort of validation:
                if (cbAddCriteria.SelectedIndex == 0)
                {
                    return;
                }

                try
                {
                    AttributeStruct attrStruct = (AttributeStruct) cbAddCriteria.SelectedItem;
                    
                    // Change the input type for classes that we know won't need to display a combo-box.
                    // For those that we know will, we need to provide all the applicable combo items
                    // for the given match type when we provide the query items.
                    if (attrStruct.attributeMatchType == MatchType.CODE_STRING_MATCH
                        || attrStruct.attributeMatchType == MatchType.WORKLIST_MATCH)
                    {
                        attrStruct.attributeInputType = InputType.WIDE_TEXT;
                    }
                    
                    // Create a Query control.
                    QueryOperator queryOperator
                        = QueryOperator.GetSelectedOperatorForConstraint(attrStruct.attributeMatchType, "", "");
                    // The queries list is passed in here, and queries.Count is read only after
                    // this call returns to set the new control's Index.
                    Query query = AvailableColumnsGuiHelper.Instance.CreateQueryControl(
                        AvailableColumnsModel.Instance, attrStruct, queryOperator, null, DicomWarningsToDisplay.NoConnection, queries);

                    // Set default QueryItem, index, add event listener.
                    query.QueryItemAt(0).SetDefaultSelections();
                    query.Index = queries.Count - 1;
                    query.QueryItemAddedEvent += new Query.QueryItemAdded(control_QueryItemAddedEvent);
                    query.QueryItemRemovedEvent += new Query.QueryItemRemoved(control_QueryItemRemovedEvent);                
                    query.Font = this.Font;
                    query.BackColor = GuiColors.ConfigAreaBackground;
                    query.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
                    query.EmbeddedControlBackColor = GuiColors.ConfigAreaUserControlBackColor;
                    query.EmbeddedControlForeColor = GuiColors.ConfigAreaUserControlTextColor;

                    // Set up layout.
                    query.Width = this.pnlCriteria.ClientSize.Width - 25;        // margins + space for scroll-bar
                    // Added at the end of the panel's Controls, so RedrawCriteriaPanel stacks it
                    // below the existing criteria.
                    pnlCriteria.Controls.Add(query);
                    AdjustQueryLayout();
                    RedrawCriteriaPanel();

                    // Focus on this most recently added query.
                    query.Focus();
                }
                catch (Exception ex)
                {
                    // No point in trying to continue, since 
                    // we'd very likely fail later on.
                    ExceptionLogger.LogException(ex, "cbAddCriteria_SelectionChangeCommitted(): ", true, true);
                }
            }
        }

        /// <summary>
        /// An index of -1 skips removal and only restacks the panel. Otherwise the Query at that
        /// index in queries is unhooked, disposed and dropped from the list.
        /// </summary>
        private void control_QueryItemRemovedEvent(int index)
        {
            if (index != -1)
            {
                Query query = queries[index];

                if (index != queries.Count - 1)
                {
                    for (int i = index; i < queries.Count; i++)
                    {
                        queries[i].Index = i - 1;
                    }
                }
                query.QueryItemAddedEvent -= new Query.QueryItemAdded(control_QueryItemAddedEvent);
                query.QueryItemRemovedEvent -= new Query.QueryItemRemoved(control_QueryItemRemovedEvent);
                // Disposing a WinForms control removes it from its parent, so it drops out of
                // pnlCriteria.Controls and out of later layout passes.
                query.Dispose();
                queries.RemoveAt(index);
                AdjustQueryLayout();
            }
            RedrawCriteriaPanel();
        }

        /// <summary>
        /// Validates on every text change, so the error icon and the OK button track the name as it
        /// is typed.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ValidateName();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Control values are read into the StudyRule here, once the criteria are built, so
                // a failure leaves the rule as it was. Since btnOk has DialogResult.OK, the dialog
                // closes after this handler returns, unless it logs an exception.
                Query[] queryControlSet = ExtractCompleteQueryControlSet();
                // The set includes the hidden confidentiality and verified criteria, so the saved
                // XML holds items the dialog never shows.
                string queryXml = AvailableColumnsGuiHelper.Instance.SerializeFromQueryControls(queryControlSet);
                XmlDocument queryDoc = ConfigAreaHelper.LoadXmlDocument(queryXml);
                StudyAccessRuleEntity ruleEntity = new StudyAccessRuleEntity();
                // Stores the same QueryContentData root that LoadQueryControlData looks for when
                // the rule is edited again.
                ruleEntity.RuleXml = queryDoc.SelectSingleNode("QueryContentData");

                // The class name is the same fixed value for every rule saved here, whatever
                // criteria it holds.
                studyRule.ClassName = "ZenlaDex.Security.AccessControl.Business.AllStudiesRule";
                studyRule.Description = txtDescription.Text;
                studyRule.Name = txtName.Text.Trim();
                this.studyRule.StudyAccessRuleEntity = ruleEntity;
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, "btnOk_Click(): ", true, true);
                this.DialogResult = DialogResult.None;
            }
        }

        #endregion

        #region Utility methods
        /// <summary>
        /// Builds the three shared items once per process. The two confidentiality items use empty
        /// operator text with the doesNotExist and isEmpty operators. The verified item pairs
        /// isNotOperator ("&lt;&gt;") with combo item F, the pair LoadQueryControlData looks for.
        /// </summary>
        static AccessControlRuleDialog()
        {
            vipDoesNotExistItem = new QueryItem();
            vipDoesNotExistItem.AttributeClass = "study";
            vipDoesNotExistItem.AttributeName = "confidentiality_code";
            vipDoesNotExistItem.AttributeInputType = InputType.Exists;
            vipDoesNotExistItem.AttributeDataType = "string";
            vipDoesNotExistItem.AddSelectQueryOperator(new QueryOperator("", OperatorTypes.doesNotExist));

            vipIsEmptyItem = new QueryItem();
            vipIsEmptyItem.AttributeClass = "study";
            vipIsEmptyItem.AttributeName = "confidentiality_code";
            vipIsEmptyItem.AttributeInputType = InputType.Exists;
            vipIsEmptyItem.AttributeDataType = "string";
            vipIsEmptyItem.AddSelectQueryOperator(new QueryOperator("", OperatorTypes.isEmpty));

            includeVerifiedItem = new QueryItem();
            includeVerifiedItem.AttributeClass = "study";
            includeVerifiedItem.AttributeName = "date_time_verified";
            includeVerifiedItem.AttributeInputType = InputType.TextBox;
            includeVerifiedItem.AttributeDataType = "long";
            includeVerifiedItem.CaseSensitive = false;
            includeVerifiedItem.AddSelectQueryOperator(new QueryOperator("<>", OperatorTypes.isNotOperator));
            includeVerifiedItem.AddSelectComboItem(new EnumeratedAttribute("F"));

        }

        /// <summary>
        /// List.Remove uses Equals and removes only the first match; if no entry equals the
        /// study/date_time_verified struct, the list is left as it was.
        /// </summary>
        private void RemoveDateTimeVerifiedFromAvailableColumns(List<AttributeStruct> availableColumns)
        {
            availableColumns.Remove(new AttributeStruct("study", "date_time_verified"));
        }

        /// <summary>
        /// Returns the panel's Query controls in panel order plus the hidden criteria. For example,
        /// a panel with one modality criterion, no confidentiality criterion and the box unchecked
        /// gives three queries: modality, a new confidentiality query and a new verified query.
        /// </summary>
        private Query[] ExtractCompleteQueryControlSet()
        {
            ArrayList list = new ArrayList();
            bool hadConfidentialityCode = false;
            for (int i = 0; i < pnlCriteria.Controls.Count; i++)
            {
                Query query = pnlCriteria.Controls[i] as Query;
                if (query != null)
                {
                    list.Add(query);
                    if (query.AttributeClass + "." + query.AttributeName == "study.confidentiality_code")
                    {
                        QueryItem[] items = query.QueryItems;
                        // Two user items give an array of 4: the user items at 0 and 1,
                        // doesNotExist at 2 and isEmpty at 3. The live control's QueryItems is
                        // replaced with this array.
                        QueryItem[] newItems = new QueryItem[items.Length + 2];
                        items.CopyTo(newItems, 0);
                        newItems[newItems.Length - 2] = vipDoesNotExistItem;
                        newItems[newItems.Length - 1] = vipIsEmptyItem;
                        query.QueryItems = newItems;
                        hadConfidentialityCode = true;
                    }
                }
            }

            if (!hadConfidentialityCode)
            {
                // Built only for serialization and never added to the panel; it carries just the
                // two hidden confidentiality items.
                Query query = new Query();
                query.AttributeMatchType = MatchType.ALPHANUMERIC_MATCH;
                query.AttributeMessageIdentifier = "LR_CONFIDENTIALITY_CODE";
                query.QueryItems = new QueryItem[] { vipDoesNotExistItem, vipIsEmptyItem };
                list.Add(query);
            }

            if (! chkIncludeUnverified.Checked)
            {
                Query query = new Query();
                query.AttributeMatchType = MatchType.ALPHANUMERIC_MATCH;
                query.AttributeMessageIdentifier = "LR_HIS_VERIFIED";
                query.QueryItems = new QueryItem[] { includeVerifiedItem};
                list.Add(query);
            }
            
            return (Query[]) list.ToArray(typeof(Query));
        }

        /// Need to validate name 
        /// 
        ///    1. not empty
        ///    2. doesn't already exist
        void ValidateName()
        {
            // The name is trimmed before checking, so a name of only spaces counts as empty.
            // Uniqueness is also checked on the trimmed text, and btnOk_Click saves the trimmed
            // text.
            string name = txtName.Text.Trim();
            // Ends as null when the name is acceptable. The checks run in order: an empty name
            // comes first, then a duplicate, then the character and length check, so only the
            // first failure is shown.
            string message;
            if (name.Length < 1)
            {
                message = LR.GetString("LR_PLEASE_ENTER_RULE_NAME");
            }
            else if (!IsNameUnique(name))
            {
                message = LR.GetString("LR_NAME_ALREADY_EXISTS");
            }
            else
            {
                message = this.MessageAboutNameAsCN(name);
            }

            if (object.ReferenceEquals(message, null))
            {
                errorProvider.SetError(txtName, "");
                btnOk.Enabled = true;
            }
            else
            {
                errorProvider.SetError(txtName, message);
                btnOk.Enabled = false;
            }
        }

        /// <summary>
        /// Maps the result of CheckCNStringState to a localized message and returns null for Valid;
        /// any other state gets the generic invalid-data text.
        /// </summary>
        private string MessageAboutNameAsCN(string name)
        {
            string message = null;
            switch (ConfigAreaHelper.CheckCNStringState(name))
            {
                case CNStringState.Valid:
                    // nothing to do
                    break;
                case CNStringState.InvalidCharacter:
                    message = LR.GetString("LR_TEXT_CONTAINS_INVALID_CHARACTER");
                    break;
                case CNStringState.InvalidLength:
                    // 64 is the argument to the maximum-length message; the length limit itself is
                    // decided by CheckCNStringState, not here.
                    message = LR.GetString("LR_FIELD_MAXIMUM", 64.ToString());
                    break;
                default:
                    // shouldn't occur
                    message = LR.GetString("LR_INVALID_DATA");
                    break;
            }
            return message;
        }

        /// <summary>
        /// For example, editing a rule named "Chest" and keeping "Chest" returns true without
        /// checking StudyRuleNames. The comparison with originalName is case-sensitive, so "chest"
        /// goes on to the lookup.
        /// </summary>
        private bool IsNameUnique(string name)
        {
            // If originalName is same as name do not consider it as a duplicate name. 
            // This is the case for edit mode where the user is saving the same name
            if (originalName != null && originalName.Equals(name))
            {
                return true;
            }

            return (!AccessControlModel.StudyRuleNames.ContainsKey(name));
        }
        #endregion
    }
}
