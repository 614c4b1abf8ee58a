using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.GraphicsResources;
using ZenlaDex.WorkListConstraints;
using LR = ZenlaDex.LanguageResources.LR;
using log4net;
using ZenlaDex.Pacs.Framework;
using System.Diagnostics.CodeAnalysis;

namespace ZenlaDex.Framework
{
    /// <summary>
    ///<para>
    ///The QueryItem class represents one query constraint line in an <see cref="ZenlaDex.Framework.QueryControl"></see>.      
    ///A Query item consist of an attribute name, an operator such as is or relative to and allows the user to select and or enter values.
    /// The User can remove this query item from the Query Control display using the - sign.
    ///</para>
    ///	<seealso cref="ZenlaDex.Framework.QueryControl"></seealso> 
    ///	<seealso cref="ZenlaDex.WorkListConstraints.QueryOperator"></seealso> 
    /// </summary>
    public partial class QueryItem : BaseComponentView
    {
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AdvancedSearch.QueryItem");
        private System.Windows.Forms.Label attributeLabel;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.ComboBox valueCombo;
        private System.Windows.Forms.ComboBox operatorCombo;
        private readonly NameValueComboItem editComboItem;
        private readonly NameValueComboItem currentUserComboItem;
        private readonly NameValueComboItem unclaimedComboItem;
        public System.Windows.Forms.TextBox valueText;
        private DateControl dateControl;
        private ErrorProvider errorProvider;
        private Icon errorIcon;
        private readonly ToolTip dragTip;
        private QueryControlLayoutDetails layoutDetails;
        private Color embeddedControlBackColor;
        private Color embeddedControlForeColor;
        private string attributeName;
        private InputType attributeInputType;
        private QueryOperator selectedOperator;
        private bool displayingWarningsFromParent;
        private DicomWarningsToDisplay dicomWarningLevel;
		/// <summary>
		/// The icon width is read once per instance and reserved to the left of the label.
		/// </summary>
		private readonly int ErrorProviderWidth = GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico").Width;

        /// <summary>
        /// Constructor for the Query Item
        /// </summary>
        public QueryItem()
        {
            FinderFavourites = new ArrayList();
            AttributeMessageIdentifier = "";
            SortValues = true;
            OperatorList = new ArrayList();
            AvailableConstraints = new List<EnumeratedAttribute>();
            
            editComboItem = new NameValueComboItem(LR.GetString("LR_EDIT") + "...", LR.GetString("LR_EDIT") + "...");

            currentUserComboItem = new NameValueComboItem(ConstraintTokens.CurrentUserToken, LR.GetString("LR_CURRENT_USER"));
            unclaimedComboItem = new NameValueComboItem("[UNCLAIMED]", LR.GetString("LR_UNCLAIMED"));

            InitializeComponent();

            SuspendLayout();
            // The child order is rearranged so the remove button sits at the top of the z-order,
            // above the value controls that share its row.
            Controls.SetChildIndex(attributeLabel, 1);
            Controls.SetChildIndex(operatorCombo, 1);
            Controls.SetChildIndex(valueCombo, 1);
            Controls.SetChildIndex(valueText, 1);
            Controls.SetChildIndex(dateControl, 1);
            Controls.SetChildIndex(removeButton, 0);
            // The three value controls occupy the same place, and AttributeInputType makes only
            // one of them visible, or none for age.
            ValueControlList = new List<Control>{valueCombo, valueText, dateControl};
            ResumeLayout(false);

            dragTip = new ToolTip();

            // The tooltip is not a child control, so it is disposed here together with the item.
            Disposed += QueryItem_Disposed;
        }

        void QueryItem_Disposed(object sender, EventArgs e)
        {
            dragTip.Dispose();
            if (errorProvider != null)
            {
                errorProvider.Dispose();
                if (errorIcon != null)
                {
                    errorIcon.Dispose();
                }
            }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;

                foreach (Control item in Controls)
                {
                    item.Font = value;
                }
            }
        }

        public Color EmbeddedControlBackColor
        {
            set
            {
                embeddedControlBackColor = value;
                removeButton.BackColor = value;
                valueCombo.BackColor = value;
                operatorCombo.BackColor = value;
                valueText.BackColor = value;
                dateControl.EmbeddedControlBackColor = value;
            }
            get { return embeddedControlBackColor; }
        }

        public Color EmbeddedControlForeColor
        {
            set
            {
                embeddedControlForeColor = value;
                removeButton.ForeColor = value;
                valueCombo.ForeColor = value;
                operatorCombo.ForeColor = value;
                valueText.ForeColor = value;
                dateControl.EmbeddedControlForeColor = value;
            }
            get { return embeddedControlForeColor; }
        }

        /// <summary>
        /// overriddes BackColor to also set the same value on the background of the label
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                attributeLabel.BackColor = value;
            }
        }

        /// <summary>
        /// overriddes ForeColor to also set the same value on the text of the label
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                attributeLabel.ForeColor = value;
            }
        }

        public int InnerControlHeight
        {
            get { return operatorCombo == null ? -1 : operatorCombo.Height; }
        }

        public int InnerControlWidth
        {
            get { return removeButton == null ? -1 : removeButton.Right; }
        }

        public int InnerControlBuffer
        {
            get { return 1; }
        }

        /// <summary>
        /// Initializes the child controls
        /// </summary>
        private void InitializeComponent()
        {
            attributeLabel = new System.Windows.Forms.Label();
            removeButton = new System.Windows.Forms.Button();
            valueText = new System.Windows.Forms.TextBox();
            valueCombo = new System.Windows.Forms.ComboBox();
            operatorCombo = new System.Windows.Forms.ComboBox();
            dateControl = new DateControl();
            SuspendLayout();
            // 
            // attributeLabel
            // 
            attributeLabel.Location = new System.Drawing.Point(8, 8);
            attributeLabel.Name = "attributeLabel";
            attributeLabel.TabIndex = 0;
            attributeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // removeButton
            // 
            removeButton.Location = new System.Drawing.Point(432, 8);
            removeButton.Name = "removeButton";
            removeButton.Size = new System.Drawing.Size(24, 24);
            removeButton.TabIndex = 2;
            removeButton.Text = "-";
            removeButton.Click += new System.EventHandler(removeButton_Click);
            // 
            // valueText
            // 
            valueText.Location = new System.Drawing.Point(248, 8);
            valueText.Name = "valueText";
            valueText.TabIndex = 3;
            valueText.Text = "";
            valueText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(value_KeyPress);
            valueText.KeyUp += new System.Windows.Forms.KeyEventHandler(valueText_KeyUp);
            // 
            // valueCombo
            // 
            valueCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            valueCombo.Location = new System.Drawing.Point(248, 8);
            valueCombo.Name = "valueCombo";
            valueCombo.TabIndex = 1;
			valueCombo.MaxDropDownItems = 16;
            valueCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(value_KeyPress);
            valueCombo.SelectedIndexChanged += new System.EventHandler(valueCombo_SelectedIndexChanged);
            // 
            // dateControl
            // 
            dateControl.Location = new System.Drawing.Point(248, 8);
            dateControl.Name = "dateControl";
            dateControl.Anchor = AnchorStyles.None;
            dateControl.TabIndex = 4;
            dateControl.Visible = false;
            dateControl.Changed += new System.EventHandler(dateControl_Changed);
            dateControl.performQuery += new DateControl.PerformQuery(dateControl_performQuery);
            // 
            // operatorCombo
            // 
            operatorCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            operatorCombo.Location = new System.Drawing.Point(120, 8);
            operatorCombo.Name = "operatorCombo";
            operatorCombo.TabIndex = 0;
			operatorCombo.MaxDropDownItems = 10;
            operatorCombo.SelectedIndexChanged += new System.EventHandler(operatorCombo_SelectedIndexChanged);
            // 
            // QueryItem
            // 
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(operatorCombo);
            Controls.Add(valueCombo);
            Controls.Add(valueText);
            Controls.Add(dateControl);
            Controls.Add(removeButton);
            Controls.Add(attributeLabel);
            Name = "QueryItem";
            Size = new System.Drawing.Size(472, 40);
            Tag = "-1";
            Layout += new System.Windows.Forms.LayoutEventHandler(QueryItem_Layout);
            ResumeLayout(false);
        }

        private void dateControl_Changed(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        private void dateControl_performQuery()
        {
            // Enter in a date box searches as Enter in the value box does
            if (performSearchEvent != null)
            {
                performSearchEvent(null, null);
            }
        }

        # region -> properties

        /// <summary>
        /// Constraints are all of the available constraint options for this attribute that will show up in the dropdown box when this attribute is selected.
        /// </summary>
        public List<EnumeratedAttribute> AvailableConstraints
        {
            get; set;
        }

        public ArrayList FinderFavourites
        {
            get; set;
        }

        /// <summary>
        /// Attribute Class, e.g. study
        /// </summary>
        public string AttributeClass
        {
            get; set;
        }

        /// <summary>
        /// Attribute name, e.g. study_date
        /// </summary>
        public string AttributeName
        {
            set { attributeName = value; attributeLabel.Text = attributeName; }
            get { return attributeName; }
        }

        public string AttributeMessageIdentifier
        {
            private get; set;
        }

        public string AttributeDataType
        {
            get; set;
        }

        public string AttributeDataFormat
        {
            get; set;
        }

        /// <summary>
        /// The input type, determines which controls get shown when
        /// the QueryItem initializes.
        /// </summary>
        public InputType AttributeInputType
        {
            get { return attributeInputType; }
            set
            {
                attributeInputType = value;

                switch (attributeInputType)
                {
                    case InputType.BooleanSelection:
                    case InputType.StringSelection:
                    case InputType.NumberSelection:
                    case InputType.ValueListSelection:
                        valueCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                        valueCombo.Visible = true;
                        valueText.Visible = false;
                        dateControl.Visible = false;
                        break;
                    case InputType.SelectOnNumber:
                        valueCombo.DropDownStyle = ComboBoxStyle.DropDown;
                        valueCombo.Visible = true;
                        valueText.Visible = false;
                        dateControl.Visible = false;
                        break;
                    case InputType.SelectOnString:
                    case InputType.FinderFavourite:
                    case InputType.FinderFavouriteEditableNoNewValues:
                        valueCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                        valueText.Visible = false;
                        valueCombo.Visible = true;
                        dateControl.Visible = false;
                        break;
                    case InputType.SelectOnStringDynamic:
                    case InputType.PartialStringMatch:
                    case InputType.SelectOnNumberDynamic:
                    case InputType.FinderFavouriteEditable:
                    case InputType.FinderFavouriteEditableWithCurrentUser:
                        valueCombo.DropDownStyle = ComboBoxStyle.DropDown;
                        valueText.Visible = false;
                        valueCombo.Visible = true;
                        dateControl.Visible = false;
                        break;
                    case InputType.DateAge:
                        valueText.Visible = false;
                        valueCombo.Visible = false;
                        dateControl.Visible = true;
                        break;
                    // Age lines show no value control here; their value is entered through the
                    // date panel that SetDefaultSelections opens.
                    case InputType.Age:
                        valueText.Visible = false;
                        valueCombo.Visible = false;
                        dateControl.Visible = false;
                        break;
                    default:
                        valueText.Visible = true;
                        valueCombo.Visible = false;
                        dateControl.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Case Sensitive matching (or otherwise) on a text attribute value
        /// </summary>
        public bool CaseSensitive
        {
            get; set;
        }

        /// <summary>
        /// The index of the query item within the query control.
        /// </summary>
        public int Index
        {
            get; set;
        }

        /// <summary>
        /// True if the selected query operator is negative in nature (not equal, doesn't contain etc.).
        /// </summary>
        public bool IsNegativeSearch
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the selected value of the query item combo.
        /// The selected value would be for example Yes or No where these values are selectable from the constraints file.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                // With an empty value combo the text box is taken as the value, so text lines
                // return a string and never null.
                if (valueCombo.Items.Count <= 0)
                    return valueText.Text;

                // No selection returns null even when the combo is editable and holds typed text.
                return valueCombo.SelectedIndex == -1 ? null : valueCombo.SelectedItem;
            }
            set
            {
                // Null is ignored, so SelectedValue cannot be used to clear the current value.
                if (value == null)
                {
                    return;
                }
                if (valueCombo.Items.Count > 0)
                {
                    bool inList = false;
                    for (var i = 0; i < valueCombo.Items.Count; i++)
                    {
                        if (valueCombo.Items[i].Equals(value))
                        {
                            valueCombo.SelectedIndex = i;
                            inList = true;
                            break;
                        }
                    }

                    // An unknown value is put at the top and selected only for the free-entry
                    // types; for fixed lists it is ignored and the current selection stays.
                    if (!inList && (attributeInputType == InputType.PartialStringMatch
                        || attributeInputType == InputType.SelectOnStringDynamic
                        || attributeInputType == InputType.SelectOnNumberDynamic))
                    {
                        valueCombo.Items.Insert(0, value);
                        valueCombo.SelectedIndex = 0;
                    }
                }
                else
                {
                    var stringValue = value as string;
                    var item = operatorCombo.SelectedItem as QueryOperatorComboItem;
                    if (item != null)
                    {
                        var queryOperator = item.QueryOperator;
                        // Text is not written for date or age range operators, whose value lives
                        // in the date control; with no operator selected nothing is written
                        // either.
                        if ((queryOperator.OperatorMatchType != MatchType.ComboSingularDate)
                            && (queryOperator.OperatorMatchType != MatchType.Date))
                        {
                            valueText.Text = stringValue;
                        }
                    }
                }
            }
        }

        private bool ManuallyChanged;

        public QueryOperator SelectedOperator
        {
            get
            {
                return selectedOperator;
            }
            set
            {
                // set selected operator and if positive or negative
                selectedOperator = value;

                // Operators are matched by reference, so a value not in OperatorList is stored in
                // selectedOperator but selects nothing in the combo, and IsNegativeSearch is not
                // recomputed for it.
                for (int i = 0; i < operatorCombo.Items.Count; i++)
                {
                    var item = operatorCombo.Items[i] as QueryOperatorComboItem;
                    if (item != null)
                    {
                        var queryOperator = item.QueryOperator;
                        if ((queryOperator != null) &&
                            queryOperator == selectedOperator)
                        {
                            // The flag makes operatorCombo_SelectedIndexChanged ignore the change
                            // this loop causes. It is cleared again below because
                            // SelectedIndexChanged does not fire when i is already selected, and a
                            // flag left set would swallow the next user pick.
                            ManuallyChanged = true;
                            operatorCombo.SelectedIndex = i;
                            SetEnabledOnValueCombo(queryOperator);
                            ManuallyChanged = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constraints are all of the available operator items (e.g. IS) for this attribute that will show up in the dropdown box when this attribute is selected. 
        /// </summary>
        public ArrayList OperatorList
        {
            get; set;
        }

        /// <summary>
        /// Indicates whether to sort the values in the value drop down box
        /// </summary>
        public bool SortValues
        {
            get; set;
        }

        /// <summary>
        /// When QueryControl gets focus, all QueryItems making up its
        /// content should have this property set to the same value.
        /// </summary>
        internal bool DisplayingWarningsFromParent
        {
            get
            {
                return displayingWarningsFromParent;
            }
            set
            {
                // Only turning parent display off at level all refreshes the warnings; turning it
                // on leaves the current icon in place.
                displayingWarningsFromParent = value;
                if (displayingWarningsFromParent == false
                    && dicomWarningLevel == DicomWarningsToDisplay.all)
                {
                    UpdateDicomWarnings();
                }
            }
        }

        internal DicomWarningsToDisplay DicomWarningLevel
        {
            get
            {
                return dicomWarningLevel;
            }
            set
            {
                dicomWarningLevel = value;
                UpdateDicomWarnings();
            }
        }

        /// <summary>
        /// The checks run in priority order: level none always hides the icon, a parent-driven
        /// display leaves it alone, a negative operator always shows it, later lines (Index &gt; 0)
        /// are checked for a constraint separator, and only the first line at level all is checked
        /// for being a queryable field.
        /// </summary>
        private void UpdateDicomWarnings()
        {
            // Caller has disallowed display of all warnings.
            if (dicomWarningLevel == DicomWarningsToDisplay.none)
            {
                HideErrorProvider();
                return;
            }
            if (displayingWarningsFromParent)
            {
                return;
            }
            if (IsNegativeSearch)
            {
                ShowErrorProvider();
                return;
            }
            if (Index > 0)
            {
                ConstraintSeperatorCheck();
                return;
            }
            if (dicomWarningLevel == DicomWarningsToDisplay.all &&
                Index == 0)
            {
                QueryableFieldCheck();
            }
            else
            {
                HideErrorProvider();
            }
        }

        #endregion

        #region -> eventhandling

        public delegate void queryItemRemoved(int index);

        public delegate void performSearchHandler(object sender, EventArgs e);

        public event queryItemRemoved queryItemRemovedEvent;

        public event EventHandler Changed;

        public event performSearchHandler performSearchEvent;

        #endregion
        #region -> methods
        /// <summary>
        /// Initializes the child controls of the current view.
        /// </summary>
		private void InitializeView()
        {
			log.Debug("InitializeView(): initializing QueryItem component");

            SuspendLayout();
			
			SetAttributeLabel();

			attributeLabel.Font = ApplicationConfiguration.Current.UseNormalFonts ?
				GuiFonts.NormalBold(this) : GuiFonts.SmallBold(this);

			attributeLabel.BackColor = Color.Transparent;
			attributeLabel.ForeColor = GuiColors.WorklistEditControlsForeColor;
            attributeLabel.TextAlign = ContentAlignment.MiddleRight;
            attributeLabel.Left = 1;
            attributeLabel.Top = InnerControlBuffer; //visual tweak

            operatorCombo.Top = attributeLabel.Top;
			operatorCombo.BackColor = GuiColors.WorklistEditControlsBackColor;
			operatorCombo.ForeColor = GuiColors.WorklistEditControlsForeColor;
			
            // setup the operator items
            foreach (QueryOperator qo in OperatorList)
            {
                QueryOperatorComboItem item = new QueryOperatorComboItem(qo);
                operatorCombo.Items.Add(item);
            }
			
            // select the first as the default item
            ManuallyChanged = true;
            if (operatorCombo.Items.Count > 0)
            {
                operatorCombo.SelectedIndex = 0;
            }
            ManuallyChanged = false;

            #region -> value combo setup
            
			valueCombo.Top = attributeLabel.Top;
            valueCombo.BackColor = GuiColors.WorklistEditControlsBackColor;
			valueCombo.ForeColor = GuiColors.WorklistEditControlsForeColor;
            
			#endregion

            valueText.Top = valueCombo.Top;
            valueText.BackColor = GuiColors.WorklistEditControlsBackColor;
            valueText.ForeColor = GuiColors.WorklistEditControlsForeColor;

            dateControl.Top = attributeLabel.Top;

            removeButton.Top = valueCombo.Top;
            removeButton.BackColor = GuiColors.ButtonBackColor;
            removeButton.ForeColor = GuiColors.ButtonForeColor;

            ResumeLayout(false);
        }

        private void SetEnabledOnValueCombo(QueryOperator qo)
        {
            // The value combo is disabled for the empty test, which takes no value; any other
            // operator enables it again.
            valueCombo.Enabled = !(qo.OperatorType == OperatorTypes.isEmpty);
        }

		public void SetAttributeLabel()
		{
            // By setting Index > 0 we're indicating this is not the first QueryItem.
            // By using a non-empty AttributeMessageIdentifier we're indicating that
            // a given top-level query item was configured to have an AND/OR label
            // that should be displayed.
            // For all other query items, setting Index > 0 will cause the visible
            // label of a query item to be OR.
            if (!string.IsNullOrEmpty(AttributeMessageIdentifier)
                && Index == 0)
			{
				attributeLabel.Text = LR.GetString(AttributeMessageIdentifier);
			}
			else if (Index > 0)
			{
				attributeLabel.Text = LR.GetString("LR_OR");
			}
        }

        private static bool ColumnSupportsNameToken(string column)
        {
            return column == "study.operator_name"
                || column == "study.name_of_physicians_reading_study"
                || column.StartsWith("study.performing_physician_name")
                || column.StartsWith("study.requesting_physician")
                || column.StartsWith("study.referring_physician_name");
        }

        /// <summary>
        /// Is the attribute associated with this QueryItem "Queryable == E"?
        /// If yes then no error provider.
        /// Otherwise constraints are missing or something is wrong in the source file, so show an error provider.
        /// </summary>
        private void QueryableFieldCheck()
        {
            // Missing the icon here means the attribute is a queryable imaging field; the check
            // runs only for the first line.
            bool queryable =
                QueryableDicomFields.Current.isDicomField(AttributeClass, attributeName);
            if (queryable == false)
            {
                ShowErrorProvider();
            }
            else
            {
                if (errorProvider != null)
                {
                    HideErrorProvider();
                }
            }
        }

        /// <summary>
        /// Is the attribute associated with this QueryItem part of a group?
        /// If yes then no error provider.
        /// Otherwise constraints are missing or something is wrong in the source file, so show an error provider.
        /// </summary>
        private void ConstraintSeperatorCheck()
        {
            bool hasSeperator =
                QueryableDicomFields.Current.hasConstraintSeperator(AttributeClass, attributeName);
            if (hasSeperator == false)
            {
                ShowErrorProvider();
            }
            else
            {
                if (errorProvider != null)
                {
                    HideErrorProvider();
                }
            }
        }

        /// <summary>
        /// Adds values to the drop down list of available constraints (these will have been parsed from the configuration file)
        /// </summary>
        public void LoadAvailableConstraints()
        {
            // selectedIndex is looked up in the combo after loading, because the combo may already
            // hold the current user and unclaimed items, skips empty entries and may be sorted.
            int selectedIndex = -1;
            object previousValue = SelectedValue;
            object selectedItem = null;

            valueCombo.Items.Clear();
            
            // Needed to reinitialize stuff created in changes to this control
            valueCombo.Sorted = false;
            valueCombo.BeginUpdate();


            // Dynamic string lines always offer the current user token; partial matches offer it
            // only for the name columns listed in ColumnSupportsNameToken. Only the reading
            // physician column also gets unclaimed.
            if (attributeInputType == InputType.SelectOnStringDynamic
             || (attributeInputType == InputType.PartialStringMatch
                && ColumnSupportsNameToken(AttributeClass + "." + attributeName)))
            {
                valueCombo.Items.Add(currentUserComboItem);
                if ((AttributeClass + "." + attributeName) == "study.name_of_physicians_reading_study")
                {
                    valueCombo.Items.Add(unclaimedComboItem);
                }
            }

            if (attributeInputType.IsFinderFavourite())
            {
                for (var i = 0; i < FinderFavourites.Count; i++)
                {
                    var favouriteItem = (IFavouriteItemValue)FinderFavourites[i];
                    if (favouriteItem.Value.Length > 0)
                    {
                        // Favourites are compared by reference with SelectedValue, unlike
                        // constraints, which use Equals.
                        if (favouriteItem == previousValue)
                        {
                            selectedItem = favouriteItem;
                        }

                        valueCombo.Items.Add(favouriteItem);
                    }
                }

                addEditMenuItem();
            }
            else
            {
                for (var i = 0; i < AvailableConstraints.Count; i++)
                {
                    var enumerated = AvailableConstraints[i];

                    // Duplicates by Contains, null entries and entries with empty display text are
                    // skipped.
                    if (enumerated != null &&
                        !valueCombo.Items.Contains(enumerated) &&
                        enumerated.DisplayString.Length > 0)
                    {
                        valueCombo.Items.Add(enumerated);
                        valueCombo.ValueMember = "AttributeValue";
                        valueCombo.DisplayMember = "DisplayString";

                        if (enumerated.Equals(previousValue))
                        {
                            selectedItem = enumerated;
                        }
                    }
                }
                if (AttributeClass.Equals("mtk_document_title") &&
                    attributeName.Equals("language_resource"))
                {
                    // Document titles and keywords keep their configured order and get an Edit
                    // item at the end, which would otherwise be sorted in among the values.
                    SortValues = false;
                    // Add the option of editing favorite document titles
                    addEditMenuItem();
                }

                if (AttributeClass.Equals("study_keyword") &&
                    attributeName.Equals("keywords"))
                {
                    SortValues = false;
                    // Add the option of editing favorite keywords
                    addEditMenuItem();
                }
                if (SortValues)
                {
                    valueCombo.Sorted = true;
                }
            }

            // The combo is updated between BeginUpdate and EndUpdate so the list is repainted once
            // after the selection is restored.
            if (selectedItem != null)
            {
                selectedIndex = valueCombo.Items.IndexOf(selectedItem);
            }
            valueCombo.SelectedIndex = selectedIndex;

            valueCombo.EndUpdate();
        }

        private void addEditMenuItem()
        {
            // Favourite and Edit items are shown through DisplayValue and Value, which replaces
            // the AttributeValue and DisplayString members set for constraints.
            valueCombo.DisplayMember = "DisplayValue";
            valueCombo.ValueMember = "Value";

            valueCombo.Items.Add(editComboItem);
        }

        /// <summary>
        /// Some controls need to have some defaults set, ie date and age controls,
        /// this is done via this function.
        /// </summary>
        public void SetDefaultSelections()
        {
            if (AttributeName == "patient_birth_date" || AttributeName == "study_date")
            {
                dateControl.ShowPanel(DateModes.DateIs);
                SelectedOperator = QueryOperator.GetOperator(OperatorTypes.dateExactMatch);
            }
            if (AttributeName == "age_at_study")
            {
                dateControl.ShowPanel(DateModes.AgeRange);
                SelectedOperator = QueryOperator.GetOperator(OperatorTypes.ageBetween);
            }

        }

        /// <summary>
        /// Removes the current query item from the query control
        /// </summary>
        /// <param name="sender">Object that sent this event</param>
        /// <param name="e">Arguments</param>
        private void removeButton_Click(object sender, EventArgs e)
        {
            // The item is removed from the parent before the event, so handlers see the remaining
            // items; Index is passed because the item is disposed straight after.
            Parent.Controls.Remove(this);

            // fire the event to resort the query items
            if (queryItemRemovedEvent != null)
            {
                queryItemRemovedEvent(Index);
            }

            Dispose();
        }

        private void value_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (sender is ComboBox)
            {
                ComboBox combo = sender as ComboBox;
                // Typing into an open editable drop-down closes the list first, so keystrokes go
                // to the text part.
                if (combo.DropDownStyle == ComboBoxStyle.DropDown && combo.DroppedDown)
                {
                    combo.DroppedDown = false;
                }
            }

            if (e.KeyChar == '\r')
            {
                // Event handler is registered in QueryControl instance
                // that hosts this QueryItem instance.
                if (performSearchEvent != null)
                {
                    // Enter starts a search through the host's handler and is then marked handled,
                    // so the control does not also handle it; Escape is swallowed too.
                    performSearchEvent(null, null);
                }

                e.Handled = true;
            }

            if (e.KeyChar == 27) // esc key
            {
                e.Handled = true;
            }
        }

        private void valueText_KeyUp(object sender, KeyEventArgs e)
        {
            // fire the change event as the user has entered text into the box and we don't know it untill now
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        private void operatorCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SelectedOperator and InitializeView raise this flag before setting SelectedIndex
            // from code, so the change they cause is swallowed here and no Changed event or
            // warning refresh fires; the flag is cleared on the way out so the next user pick is
            // handled normally.
            if (ManuallyChanged)
            {
                ManuallyChanged = false;
                return;
            }

            var item = operatorCombo.SelectedItem as QueryOperatorComboItem;
            if (item == null)
            {
                return;
            }

            var qo = item.QueryOperator;

            // The negative flag is derived from the SQL text, not the operator type: any operator
            // whose SqlOperator is exactly "<>" or contains "NOT LIKE" counts as negative.
            // UpdateDicomWarnings then always shows the error icon for such a line.
            if (qo.SqlOperator == "<>" || qo.SqlOperator.IndexOf("NOT LIKE", StringComparison.Ordinal) >= 0)
            {
                IsNegativeSearch = true;
            }
            else
            {
                IsNegativeSearch = false;
            }

            SetEnabledOnValueCombo(qo);
            if (
                (dicomWarningLevel == DicomWarningsToDisplay.all
                || dicomWarningLevel == DicomWarningsToDisplay.linked)
                )
            {
                UpdateDicomWarnings();
            }
            if (qo.OperatorMatchType == MatchType.Date)
            {
                dateControl.ShowPanel(qo.DateMode);
            }

            if (Changed != null)
            {
                // fire the change event as the user has entered text into the box and we don't know it untill now
                Changed(this, e);
            }
        }

        private void valueCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Each Edit branch opens a modal dialog; its save or close handler reloads the values,
            // and the handler is removed and the dialog shut down once ShowDialogue returns.
            if (attributeInputType.IsFinderFavourite() && EditComboItemClicked())
            {
                var favControl = new EditFinderFavouritesController(AttributeClass, AttributeName);
                favControl.ClosedEvent += editFavControl_Closed;

                favControl.Initialize();
                favControl.ShowDialogue(this);    // Pop it up for the user to set the favourites

                favControl.ClosedEvent -= editFavControl_Closed;
                favControl.ShutDown();

                // do our best to bring our form back to the fore
                BringToFront();
                Focus();
            }

            if (attributeInputType == InputType.ValueListSelection && EditComboItemClicked())
            {
                ArrayList unselected, selected;
                DocumentTitleUtilities.BuildFavoriteAndAvailableQueryTitleLists(out selected, out unselected);
                var favControl = new EditFavoritesListController(
                    unselected,
                    selected,
                    "LR_EDIT_FAVORITE_DOCUMENT_TITLES_FOR_BLAH",
                    "LR_FAVORITE_DOCUMENT_TITLES",
                    "LR_AVAILABLE_DOCUMENT_TITLES");
                favControl.saveFavoriteItems += new EditFavoritesListController.SaveFavoriteItems(documentTitleControl_saveFavoriteTitles);

                favControl.Initialize();
                favControl.ShowDialogue(this);

                favControl.saveFavoriteItems -= new EditFavoritesListController.SaveFavoriteItems(documentTitleControl_saveFavoriteTitles);
                favControl.ShutDown();

                // do our best to bring our form back to the fore
                BringToFront();
                Focus();
            }

            if (attributeInputType == InputType.StringSelection && EditComboItemClicked())
            {
                ArrayList selected, unselected;
                // The keyword service fills its out arguments in the order unselected, selected,
                // and copies are passed to the dialog in the order selected, unselected, which
                // differs from the document title call above.
                KeywordsService.Instance.BuildFavoriteAndAvailableKeywordsLists(out unselected, out selected);

                var favControl = new EditFavoritesListController(
                    new ArrayList(selected),
                    new ArrayList(unselected),
                    "LR_EDIT_FAVORITE_KEYWORDS_FOR_BLAH",
                    "LR_FAVORITE_KEYWORDS",
                    "LR_AVAILABLE_KEYWORDS");

                favControl.saveFavoriteItems += new EditFavoritesListController.SaveFavoriteItems(keywordFavoritesDialog_saveFavoriteKeywords);

                favControl.Initialize();
                favControl.ShowDialogue(this);

                favControl.saveFavoriteItems -= new EditFavoritesListController.SaveFavoriteItems(keywordFavoritesDialog_saveFavoriteKeywords);
                favControl.ShutDown();

                // do our best to bring our form back to the fore
                BringToFront();
                Focus();
            }

            if (Changed != null)
            {
                // tell others about this change
                Changed(this, e);
            }
        }

        private void documentTitleControl_saveFavoriteTitles(ArrayList selectedTitles)
        {
            DocumentTitleUtilities.SaveFavoriteQueryDocumentTitles(selectedTitles);
            AvailableConstraints = DocumentTitleUtilities.GetEnumeratedDocumentTitleList();
            UpdateAvailableConstraintsAndSelectedItem();
        }

        private void keywordFavoritesDialog_saveFavoriteKeywords(ArrayList selectedKeywords)
        {
            var service = KeywordsService.Instance;
            service.SaveFavoriteKeywordsList(selectedKeywords);

            var constraints = new List<EnumeratedAttribute>();
            foreach (string kw in service.GetKeywordsList())
            {
                var enumerated = new EnumeratedAttribute(kw);
                constraints.Add(enumerated);
            }
            AvailableConstraints = constraints;
            UpdateAvailableConstraintsAndSelectedItem();
        }

        private void UpdateAvailableConstraintsAndSelectedItem()
        {
            LoadAvailableConstraints();
            // After reloading, the first item is selected when more than one item exists; a list
            // holding only the Edit item is left with no selection, so Edit is not picked again.
            if (valueCombo.Items.Count > 1)
            {
                valueCombo.SelectedIndex = 0;
            }
            else
            {
                valueCombo.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Has the user clicked on value combo "Edit..." to bring up the favorites dialog?
        /// </summary>
        /// <returns></returns>
        private bool EditComboItemClicked()
        {
            var item = valueCombo.SelectedItem as NameValueComboItem;
            // Equals is used rather than a type test, so any NameValueComboItem equal to the
            // shared Edit item counts as a click on it.
            return item != null && item.Equals(editComboItem);
        }

        /// <summary>
        /// An Event handler (that is in fact reponsible for updating finder favourites) fired for favourite constraints
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">Arguments for the event</param>
        private void editFavControl_Closed(object sender, EventArgs e)
        {
            FinderFavourites = ZenlaDex.Framework.FinderFavourites.Instance.GetFinderFavouriteValuesForAttribute(AttributeClass, AttributeName);
            UpdateAvailableConstraintsAndSelectedItem();
        }

        public void SetControlNames(string controlNameSuffix)
        {
            valueText.Name = attributeName + controlNameSuffix;
            valueCombo.Name = attributeName + controlNameSuffix;
            operatorCombo.Name = attributeName + "_operator_combo" + controlNameSuffix;
            dateControl.SetControlNames(attributeName, controlNameSuffix);
        }

        public void SetupLayoutDetails(QueryControlLayoutDetails layoutDetailsIn, Graphics g)
        {
            int w = (int)operatorCombo.GetWidestItemWidth(g);
            // The shared details only ever grow, so after all items are measured they hold the
            // widest operator and value of any line.
            if (layoutDetailsIn.MinOperatorComboWidth < w)
            {
                layoutDetailsIn.MinOperatorComboWidth = w;
            }
            w = (int)valueCombo.GetWidestItemWidth(g);
            // The value column is at least 240 pixels and at least as wide as the date control,
            // whatever the widest list entry is.
            w = Math.Max(w, 240);
            w = Math.Max(w, dateControl.Width);
            if (layoutDetailsIn.MinValueControlsWidth < w)
            {
                layoutDetailsIn.MinValueControlsWidth = w;
            }
        }

        /// <summary>
        /// Controlls the drag drop capabilities that are used in the
        /// advanced search control
        /// </summary>
        public bool AdvancedControlEnabled
        {
            get { return advancedControlEnabled; }
            set
            {
                advancedControlEnabled = value;

                // Turn on or off drag drop objects for the attribute control
                if (advancedControlEnabled)
                {
                    attributeLabel.Cursor = Cursors.Hand;
                    // The tip is set on both the label and the item so it shows over the whole
                    // line.
                    dragTip.SetToolTip(attributeLabel, LR.GetString("LR_DRAG_TIP"));
                    dragTip.SetToolTip(this, LR.GetString("LR_DRAG_TIP"));
                }
                else
                {
                    attributeLabel.Cursor = Cursors.Default;
                    dragTip.RemoveAll();
                }
            }
        }

        private bool advancedControlEnabled = false;

        private void QueryItem_Layout(object sender, LayoutEventArgs e)
        {
            // No layout is done until ApplyLayoutDetails or CopyLayoutDetails has supplied
            // details, and none while the operator combo is missing.
            if (layoutDetails == null ||
                InnerControlHeight == -1)
            {
                return;
            }

            SuspendLayout();

            // The button is resized to a square of the operator combo height only when both its
            // width and its height differ from that height; a button already matching in one
            // dimension keeps its size.
            if (removeButton.Size.Width != InnerControlHeight)
            {
                if (removeButton.Size.Height != InnerControlHeight)
                {
                    removeButton.Size = new Size(InnerControlHeight, InnerControlHeight);
                }
            }

            // The label starts ErrorProviderWidth pixels in from the left so the error icon,
            // aligned to the label's top left, has room and does not overlap it.
            attributeLabel.Bounds = new Rectangle(ErrorProviderWidth, attributeLabel.Top, layoutDetails.MinAttributeLabelWidth, InnerControlHeight);

            // Example: Width 600, button 24, label 120, padding 4, icon 16 gives totalWidth 600 -
            // 24 - 120 - 4 - 16 = 436 for the operator and value columns together.
            int totalWidth = Width - removeButton.Width -
                             attributeLabel.Width - layoutDetails.ControlPadding - ErrorProviderWidth;
            int operatorComboMaxWidth;
            int valueControlsMaxWidth;
            // A ratio of 0.0 counts as not configured; 0.5 is written back into the shared
            // layoutDetails, so every item using the same object sees it from then on. In that
            // branch both columns get half, e.g. 436 * 0.5 = 218 each.
            if (layoutDetails.MaxOperatorColumnRatio != 0.0)
            {
                operatorComboMaxWidth = Convert.ToInt32(totalWidth * layoutDetails.MaxOperatorColumnRatio);
                valueControlsMaxWidth = totalWidth - operatorComboMaxWidth;
            }
            else
            {
                layoutDetails.MaxOperatorColumnRatio = 0.5;
                operatorComboMaxWidth = Convert.ToInt32(totalWidth * layoutDetails.MaxOperatorColumnRatio);
                valueControlsMaxWidth = operatorComboMaxWidth;
            }
            // The value column's minimum wins over the ratio: the operator column takes whatever
            // is left and can shrink below its own minimum, or become negative if totalWidth is
            // small.
            if (layoutDetails.MinValueControlsWidth > valueControlsMaxWidth)
            {
                valueControlsMaxWidth = layoutDetails.MinValueControlsWidth;
                operatorComboMaxWidth = totalWidth - valueControlsMaxWidth;
            }

            // keep in mind:  the widths might not be what's been configured if they won't fit
            if (layoutDetails.MinOperatorComboWidth + layoutDetails.MinValueControlsWidth + (layoutDetails.ControlPadding * 2) < totalWidth)
            {
                if (layoutDetails.FillOperatorColumn)
                {
                    // operator column filled to configured width
                    if (layoutDetails.MinOperatorComboWidth + (layoutDetails.ControlPadding * 2) <= operatorComboMaxWidth)
                    {
                        operatorCombo.Width = operatorComboMaxWidth - (layoutDetails.ControlPadding * 2);
                    }
                    else
                    {
                        // weird but legal, what they've configured won't even fit themselves
                        operatorCombo.Width = layoutDetails.MinOperatorComboWidth;
                    }
                    operatorCombo.Left = attributeLabel.Right + layoutDetails.ControlPadding;
                }
                else
                {
                    // operator column is assigned (at least) the portion it needs
                    operatorCombo.Width = layoutDetails.MinOperatorComboWidth;
                    if ((layoutDetails.MinOperatorComboWidth + (layoutDetails.ControlPadding * 2)) < operatorComboMaxWidth)
                    {
                        // there's room left to center text within the column
                        operatorCombo.Left = attributeLabel.Right + (operatorComboMaxWidth - operatorCombo.Width) / 2;
                    }
                    else
                    {
                        // just use available padding
                        operatorCombo.Left = attributeLabel.Right + layoutDetails.ControlPadding;
                    }
                }

                // fill the value column
                if (layoutDetails.MinOperatorComboWidth + (layoutDetails.ControlPadding * 2) < operatorComboMaxWidth)
                {
                    valueCombo.Width = valueControlsMaxWidth;
                    // The value column starts at the end of the operator column's share, not at
                    // the operator combo's right edge, so all lines sharing the layout line up in
                    // one column.
                    valueCombo.Left = attributeLabel.Right + operatorComboMaxWidth;

                    valueText.Width = valueControlsMaxWidth;
                    valueText.Left = valueCombo.Left;

                    dateControl.Top = valueCombo.Top;
                    dateControl.Left = valueCombo.Left;
                }
                else
                {
                    // weird but legal, what they've configured won't even fit themselves
                    valueCombo.Width = layoutDetails.MinValueControlsWidth;
                    valueCombo.Left = operatorCombo.Right + layoutDetails.ControlPadding;

                    valueText.Width = layoutDetails.MinValueControlsWidth;
                    valueText.Left = valueCombo.Left;

                    dateControl.Top = valueCombo.Top;
                    dateControl.Left = valueCombo.Left;
                }
            }
            else
            {
                // pack the full-width items in as tight as we can without orphaning space
                operatorCombo.Width = (layoutDetails.MinOperatorComboWidth < Convert.ToInt32(totalWidth * layoutDetails.MaxOperatorColumnRatio)) ?
                    layoutDetails.MinOperatorComboWidth : Convert.ToInt32(totalWidth * layoutDetails.MaxOperatorColumnRatio);
                operatorCombo.Left = attributeLabel.Right;

                valueCombo.Width = totalWidth - operatorCombo.Width;
                valueCombo.Left = operatorCombo.Right;

                valueText.Width = valueCombo.Width;
                valueText.Left = valueCombo.Left;

                dateControl.Top = valueCombo.Top;
                dateControl.Left = valueCombo.Left;
            }

            // The remove button is always pinned to the right edge, whichever branch above ran.
            removeButton.Left = Width - removeButton.Width;

            ResumeLayout();
        }

        public void ApplyLayoutDetails(QueryControlLayoutDetails layoutDetailsIn)
        {
            // A new layout is applied and laid out only when it differs from the current one by
            // Equals, which avoids a layout pass for every item when nothing changed.
            if (ReferenceEquals(layoutDetails, null)
            || !layoutDetails.Equals(layoutDetailsIn))
            {
                layoutDetails = layoutDetailsIn;
                PerformLayout();
            }
        }

        public void CopyLayoutDetails(QueryItem item)
        {
            // This shares the reference, not a copy, and does not call PerformLayout; changes to
            // the object, such as the ratio default written in QueryItem_Layout, affect both
            // items.
            layoutDetails = item.layoutDetails;
        }

        /// <summary>
        /// Initialize control
        /// </summary>
        /// <returns>True if initialized</returns>
        public override bool Initialize()
        {
            InitializeView();

            LoadAvailableConstraints();

            // These handlers are attached on every call, so calling Initialize twice would pass
            // each mouse event up twice.
            attributeLabel.MouseUp += new MouseEventHandler(attributeLabel_MouseUp);
            attributeLabel.MouseMove += new MouseEventHandler(attributeLabel_MouseMove);
            attributeLabel.MouseDown += new MouseEventHandler(attributeLabel_MouseDown);

            // Set the cursor things.
            attributeLabel.Cursor = Cursors.Hand;
            
            return true;
        }

        #region passthroughs for attribute name label

        /// <summary>Passes along Mouse Up events on the label to push up an event that is dealt with by the BaseControl Drag and Drop</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void attributeLabel_MouseUp(Object sender, MouseEventArgs e)
        {
            // Label mouse events reach the base drag and drop only while advanced mode is on.
            if (advancedControlEnabled)
            {
                OnMouseUp(e);
            }
        }

        /// <summary>Passes along Mouse Move events on the label to push up an event that is dealt with by the BaseControl Drag and Drop</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void attributeLabel_MouseMove(Object sender, MouseEventArgs e)
        {
            if (advancedControlEnabled)
            {
                OnMouseMove(e);
            }
        }

        /// <summary>Passes along mouse down events on the label to push up an event that is dealt with by the BaseControl Drag and Drop</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void attributeLabel_MouseDown(Object sender, MouseEventArgs e)
        {
            if (advancedControlEnabled)
            {
                OnMouseDown(e);
            }
        }
        #endregion

        /// <summary>
        /// Adds a QueryOperator to the query item operator combo and selects it.
        /// </summary>
        public void AddSelectQueryOperator(QueryOperator queryOperator)
        {
            QueryOperatorComboItem item = new QueryOperatorComboItem(queryOperator);
            operatorCombo.Items.Add(item);
            // The operator is selected without the ManuallyChanged flag, so the change handler
            // runs and raises Changed.
            operatorCombo.SelectedIndex = operatorCombo.Items.Count - 1;
        }

        /// <summary>
        /// Adds an EnumeratedAttribute to the query item value combo and selects it.
        /// </summary>
        public void AddSelectComboItem(EnumeratedAttribute enumeratedAttribute)
        {
            valueCombo.Items.Add(enumeratedAttribute);
            valueCombo.SelectedIndex = valueCombo.Items.Count - 1;
        }

        /// <summary>
        /// Showing error Provider to control by displaying error image.
        /// </summary>
        public void ShowErrorProvider()
        {
            if (errorProvider == null)
            {
                errorProvider = new ErrorProvider();
                errorIcon = GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico");
                errorProvider.Icon = errorIcon;
                errorProvider.SetIconAlignment(attributeLabel, ErrorIconAlignment.TopLeft);
            }
            // The error text is cleared first and then set again, so the icon and tooltip are
            // refreshed even when the same message was already set.
            errorProvider.SetError(attributeLabel, "");
            errorProvider.SetError(attributeLabel, LR.GetString("LR_NON_DICOM_FIELD_ERROR"));
            // The drag tooltip is switched off while the error icon shows, so only the error
            // tooltip appears over the label; HideErrorProvider switches it back on.
            dragTip.Active = false;
        }

        /// <summary>
        /// Hide error Provider to control by hiding error image.
        /// </summary>
        public void HideErrorProvider()
        {
            if (errorProvider != null)
            {
                errorProvider.SetError(attributeLabel, "");
            }
            dragTip.Active = true;
        }

		/// <summary>
		/// Returns the query item's data as specified by the current state of the item
		/// which includes the matchType carrying out in a QueryControl object
		/// </summary>
		/// <returns>Query item's data</returns>
		public QueryItemData GetQueryItemData(MatchType matchType)
		{
		    var item = operatorCombo.SelectedItem as QueryOperatorComboItem;
            if (item == null)
            {
                return null;
            }

            var qo = item.QueryOperator;

		    var queryItem = new QueryItemData
		    {
		        attributeInputType = attributeInputType,
		        attributeDataType = AttributeDataType,
		        attributeDataFormat = AttributeDataFormat,
		        attributeClass = AttributeClass,
		        attributeName = attributeName,
		        matchType = matchType,
		        operatorType = qo.OperatorType,
		        valueText = valueText.Text
		    };
		    var enumerated = valueCombo.SelectedItem as EnumeratedAttribute;
            var comboItem = valueCombo.SelectedItem as NameValueComboItem;
            string comboText;
            if (enumerated != null)
            {
                comboText = enumerated.AttributeValue;
            }
            else if (comboItem != null)
            {
                comboText = comboItem.Value;
            }
            else
            {
                comboText = valueCombo.Text;
            }
            string editComboValue;

            if (attributeInputType == InputType.PartialStringMatch
                || attributeInputType == InputType.SelectOnStringDynamic
                || attributeInputType == InputType.SelectOnNumberDynamic)
            {
                // For free-entry types, the localised Edit text is cleared so it is never used as
                // a search value.
                editComboValue = LR.GetString("LR_EDIT") + "...";
                if (comboText.Equals(editComboValue))
                {
                    // ignore edit text at runtime
                    comboText = "";
                }
            }
		    queryItem.comboText = comboText;

		    queryItem.caseSensitive = CaseSensitive;
		    queryItem.IsNegativeSearch = IsNegativeSearch;

		    // Favourites are saved as the grouped item when they are one, otherwise as a plain
		    // favourite; a non-favourite item yields null.
		    if (AttributeInputType.IsFinderFavourite())
		    {
                if (valueCombo.SelectedItem is GroupedFavouriteItemValue)
                {
                    queryItem.groupedFavoriteItem = valueCombo.SelectedItem as GroupedFavouriteItemValue;
                }
                else
                {
                    queryItem.favoriteItem = valueCombo.SelectedItem as FavouriteItemValue;
                }
            }

            // Date control data is saved only for range operators, matching ConstraintsValid,
            // which validates the date only then.
            if (qo.OperatorMatchType == MatchType.Date)
            {
                queryItem.dateControlData = dateControl.GetData();
            }

            return queryItem;
		}

		/// <summary>
		/// Sets the date mode as per the current state of the <c>SelectdOperator</c>
		/// </summary>
		public void SetDateMode()
		{
            if (AttributeInputType == InputType.DateAge)
               dateControl.ShowPanel(SelectedOperator.DateMode);
		}

		/// <summary>
		/// Returns true if the current state of the QueryItem comprised of its
		/// <c>SelectedOperator</c>, <c>OperatorList</c> and its value is consistent,
		/// that is constitutes a valid constraint to execute a search
		/// </summary>
		public bool ConstraintsValid()
		{
            var item = operatorCombo.SelectedItem as QueryOperatorComboItem;
            if (item != null)
            {
                var qo = item.QueryOperator;

                if (qo.OperatorMatchType == MatchType.Date)
                {
                    return dateControl.IsDateValid();
                }
                return true;
            }

            return false;
		}

		/// <summary>
		/// Updates the query item as per the specified data
		/// </summary>
		/// <param name="data">Query item data</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		public void UpdateQueryItemData(QueryItemData data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			switch (AttributeInputType)
			{
			    case InputType.PartialStringMatch:
			    case InputType.SelectOnStringDynamic:
			        bool found = false;
			        var nameValueComboItem = new NameValueComboItem(data.comboText, string.Empty);

			        // Only the special tokens are matched by list position; any other saved text
			        // is typed into the editable combo.
			        if (nameValueComboItem.Equals(currentUserComboItem))
                    {
                        for (var i = 0; i < valueCombo.Items.Count; i++)
                        {
                            var nameValue = valueCombo.Items[i] as NameValueComboItem;
                            if (nameValue != null && nameValue.Equals(currentUserComboItem))
                            {
                                valueCombo.SelectedIndex = i;
                                found = true;
                                break;
                            }
                        }
                    }
                    else if (nameValueComboItem.Equals(unclaimedComboItem))
                    {
                        for (var i = 0; i < valueCombo.Items.Count; i++)
                        {
                            var nameValue = valueCombo.Items[i] as NameValueComboItem;
                            if (nameValue != null && nameValue.Equals(unclaimedComboItem))
                            {
                                valueCombo.SelectedIndex = i;
                                found = true;
                                break;
                            }
                        }
                    }
			        if (!found)
			        {
			            valueCombo.Text = data.comboText;
			        }
			        break;
                case InputType.SelectOnNumber:
                case InputType.SelectOnNumberDynamic:
			    case InputType.NumberSelection:
			        valueCombo.Text = data.comboText;
			        break;
                case InputType.SelectOnString:
                case InputType.StringSelection:
                case InputType.ValueListSelection:
                case InputType.BooleanSelection:
                    // Fixed lists match the saved text against AttributeValue; no match leaves the
                    // current selection as it is.
                    for (var i = 0; i < valueCombo.Items.Count; i++)
                    {
                        var convalue = valueCombo.Items[i] as EnumeratedAttribute;
                        if (convalue != null)
                        {
                            if (convalue.AttributeValue == data.comboText)
                            {
                                valueCombo.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    break;
                case InputType.TextBox:
                // The other types show the text box (see AttributeInputType), e.g. a rule's modality (ComboBox)
                default:
                    valueText.Text = data.valueText;
                    break;
                case InputType.DateAge:
                    dateControl.SetData(data.dateControlData);
                    break;
                case InputType.Age:
                    break;
            }
        }

        /// <summary>Gives the focus to the applicable value widget</summary>
        public void SetFocus()
        {
            // Every visible value control is focused in turn, so when more than one is visible the
            // last in the list keeps the focus.
            foreach (Control ctl in ValueControlList)
            {
                if (ctl.Visible)
                {
                    ctl.Focus();
                }
            }
        }

        /// <summary>The value based controls for this control (set in the constructor)</summary>
        List<Control> ValueControlList;

        /// <summary>
        /// QueryOperatorComboItem
        /// 
        /// A query operator combo item for the QueryOperatorCombo contains a QueryOperator object 
        /// </summary>
        private class QueryOperatorComboItem
        {
            /// <summary>
            /// The query operator
            /// </summary>
			private readonly QueryOperator queryOperator;

            /// <summary>
            /// Creation of the query operator combo item
            /// </summary>
            /// <param name="queryOperator">QueryOperator the query item is using</param>
            public QueryOperatorComboItem(QueryOperator queryOperator)
            {
				this.queryOperator = queryOperator;
            }

            /// <summary>
            /// Accessor for the QueryOperator
            /// </summary>
			public QueryOperator QueryOperator
			{
				get { return queryOperator; }
			}

            /// <summary>
            /// Display value of the query operator combo in its selected state.
            /// </summary>
            /// <returns>String to display</returns>
            public override string ToString()
            {
                var message = OperatorDisplayValue.GetDisplayValue(queryOperator.OperatorType);
                // Entries starting with LR_ are resource keys and are looked up; other entries are
                // shown as written.
                if (message.StartsWith("LR_"))
                {
                    return LR.GetString(message);
                }

                return message;
            }
        }

        /// <summary>
        /// A static lookup table for operator types to display in QueryItems
        /// </summary>
        private static class OperatorDisplayValue
        {
            /// <summary>
            /// A list of operator types and their corresponding display values (either
            /// in text mode or as messages id's that can be resolved in LR.GetString() calls
            /// </summary>
            private static readonly Hashtable values;

        static OperatorDisplayValue()
        {
            values = new Hashtable();
            
            // k, so not all of this is an "operator"
            values[OperatorTypes.isOperator] = "LR_IS";
            values[OperatorTypes.isNotOperator] = "LR_IS_NOT";
            values[OperatorTypes.contains] = "LR_CONTAINS";
            values[OperatorTypes.doesNotContain] = "LR_DOES_NOT_CONTAIN";
            values[OperatorTypes.startsWith] = "LR_STARTS_WITH";
            values[OperatorTypes.endsWith] = "LR_ENDS_WITH";
            values[OperatorTypes.anyDate] = "LR_ANY_DATE";
            values[OperatorTypes.dateExactMatch] = "LR_DATE_IS";
            values[OperatorTypes.dateToday] = "LR_TODAY";
            values[OperatorTypes.dateYesterday] = "LR_YESTERDAY";
            values[OperatorTypes.dateWithinLast] = "LR_WITHIN_THE_LAST";
            values[OperatorTypes.dateOlderThan] = "LR_OLDER_THAN";
            values[OperatorTypes.dateBetween] = "LR_DATE_BETWEEN";
            values[OperatorTypes.anyAge] = "LR_ANY_AGE";
            values[OperatorTypes.ageIs] = "LR_AGE_IS";
            values[OperatorTypes.ageAtMost] = "LR_AT_MOST";
            values[OperatorTypes.ageAtLeast] = "LR_AT_LEAST";
            values[OperatorTypes.ageBetween] = "LR_AGE_BETWEEN";
            values[OperatorTypes.no] = "LR_NO";
            values[OperatorTypes.yes] = "LR_YES";
            values[OperatorTypes.doesNotExist] = "Does not exist";
            values[OperatorTypes.isEmpty] = "LR_IS_EMPTY";
            values[OperatorTypes.userContextContains] = "LR_IN_USER_CONTEXT_FIELD";
            }

            /// <summary>
            /// Gets the display value corresponding to an operator type
            /// </summary>
            /// <param name="operatorType">The type to get the value for</param>
            /// <returns>The value for the given operator type</returns>
            public static string GetDisplayValue(OperatorTypes operatorType)
            {
                // Operator types missing from the table return null, and ToString above then
                // throws on StartsWith.
                return (string)values[operatorType];
            }
        }
        #endregion

    } // end of class
} // end of namespace
