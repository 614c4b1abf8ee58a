using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ZenlaDex.LanguageResources;
using log4net;
using System.Globalization;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The Query class controls the laying out and addition/removal
	/// of QueryItems.
	/// It handles mouse events from its child QueryItems and calls
	/// delegates for external windows to act on drag/drop events such 
	/// as window resize or repositionig of Query controls.
	/// </summary>
	public class Query : ZenlaDex.Framework.BaseComponentView
	{
		#region Class Level Variables
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AdvancedSearch.Query");		
        private const int itemBuffer = 5;
        private int topPos;
        private System.Windows.Forms.Button addButton;
        private QuerySplitter splitControl;
		
		//Drag-n-Drop Variables
        private bool isDragging = false;
        private int dragTop=0;
		public event DragRequestDelegate DropRequest;
        public event DragRequestDelegate MoveRequest;
        public delegate void DragRequestDelegate(Query sender, int dragTop);
		#endregion

		#region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		public Query()
		{
			// InstanceInitialize common members
			this.SortValues = true;
			this.AttributeMessageIdentifier = "";
			this.SelectedValue = null;
			this.BottomDrop = null;
			this.TopDrop = null;
			this.OperatorList = new ArrayList();
			this.FinderFavourites = new ArrayList();
			this.IsDraggingSplit = false;
            this.AvailableConstraints = new List<EnumeratedAttribute>(); 

			// Initialize windows components
			this.InitializeComponent();

            // Handle dispose event to release unmanaged dragTip
            this.Disposed += new EventHandler(Query_Disposed);
		}

        /// <summary>
        /// Dispose of unmanaged resources
        /// </summary>
        private void Query_Disposed(object sender, EventArgs e)
        {
            dragTip.Dispose();
        }

		#region Designer-Generated code

		/// <summary>
		/// Designer generated code
		/// </summary>
		private void InitializeComponent()
		{
            this.addButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(848, 16);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(24, 24);
            this.addButton.TabIndex = 0;
            this.addButton.Text = "+";
            this.addButton.Visible = false;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // Query
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.addButton);
            this.Name = "Query";
            this.Size = new System.Drawing.Size(888, 200);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.Query_Layout);
            this.EnabledChanged += new System.EventHandler(this.Query_EnabledChanged);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// This can be used to disable the drag-and-drop functionality,
        /// as well as the removal button.
        /// </summary>
        private void Query_EnabledChanged(object sender, EventArgs e)
        {
            if (splitControl != null)
                splitControl.RemoveButtonEnabled = this.Enabled;
        }

		#endregion
		#endregion

		#region Public Properties

        /// <summary>
        /// Indicates whether to allow insertion of Text drop target at the top
        /// of this component. Currently it is allowed under two circumstances:
        /// when the top of this component has an active QueryBreak or when 
        /// split control is not visible when it means it was removed from the top.
        /// </summary>
        public bool AllowDropTop {
            get {
                return QueryBreak || (splitControl != null && !splitControl.Visible);
            }
        }

        /// <summary>
        /// This flag is used to indicate that the dragging is taking
        /// place on the 'split control' component. The split control
        /// needs to be removed from the layout before dragging, as it
        /// affects the positions of the QueryControls to be dragged.
        /// </summary>
        public bool IsDraggingSplit { get; private set; }

        /// <summary>
        /// Indicates whether the query break split control is active. This maps onto 
        /// the split control activity, so once a query control in set e.g. in an xml
        /// file with a break, the break can be taken away from the split control, so
        /// that it does not get auto-inserted once e.g. laid out.
        /// </summary>
        public bool QueryBreak {
            get
            {
                return splitControl != null && splitControl.Active;
            }
            set 
            {
                this.DefaultQueryBreak = value;
                if (splitControl != null)
                    splitControl.Active = value;
            }
        }

        public bool DefaultQueryBreak { get; private set; }

        void thisSplitter_SplitRemoved()
        {
            QueryBreak = false;
        }

        /// <summary>
        /// Gets or sets a list of DICOM attributes that are enumerated attributes.
        /// These attributes are ones that need their actual values converting to
        /// strings. It is an array to allow a single query item to have multiple
        /// attributes to select from.
        /// </summary>
        public List<EnumeratedAttribute> AvailableConstraints { get; set; }

        /// <summary>
        /// Gets or sets a list of FinderFavourites. These favourites are list of 
        /// Patient IDs or Accession Numbers that belongs into this user's group, or
        /// other groups that this user is a member of.
        /// </summary>
        public ArrayList FinderFavourites { get; set; }

        /// <summary>
        /// The DICOM attribute metadata values are used to construct Query Items.
        /// </summary>
        public string AttributeClass { get; set; }
        public string AttributeName { get; set; }
        public string AttributeDataType { get; set; }
        public string AttributeDataFormat { get; set; }

        /// <summary>
        /// The Input Type of a DICOM Query Constraint, as specified in XML.
        /// </summary>
        public ZenlaDex.WorkListConstraints.InputType AttributeInputType { get; set; }

        public ZenlaDex.WorkListConstraints.MatchType AttributeMatchType { get; set; }

        /// <summary>
        /// Flag to indicate whether all Query Items are set to be case-sensitive search.
        /// This only has meaning for a search on a text-based DICOM attribute.
        /// </summary>
        public bool CaseSensitive { get; set; }

        /// <summary>
        /// Flag to indicate whether any of our Query Items' selected operators has a
        /// negative meaning.
        /// </summary>
        public bool ContainsNegativeSearch { get; set; }

        /// <summary>
        /// Represents a list of query operators, as specified in XML. These define 
        /// the operators available for selection in a search, e.g. for a date-range
        /// constraint the operators would be GT, LE, EQ.
        /// </summary>
        public ArrayList OperatorList { get; set; }

        /// <summary>
        /// Function to change the visibility of the add button, and the
        /// buttons on individual QueryItems.
        /// </summary>
        public bool AdvancedControlEnabled {
            set {
                advancedControlEnabled = value;
                SetEnableDragItems();
                if (splitControl != null)
                {
                    splitControl.Locked = !advancedControlEnabled;
                }
                if (advancedControlEnabled)
                {
                    this.Cursor = Cursors.Hand;
                    dragTip.SetToolTip(this, LR.GetString("LR_DRAG_TIP"));
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    dragTip.RemoveAll();
                }
            }
        }
        private bool advancedControlEnabled = true;

        readonly ToolTip dragTip = new ToolTip();

		/// <summary>
		/// Member controls are given consitent names, by adding their order to a base name.
		/// </summary>
		public string AddButtonName
		{
			set
			{
				addButton.Name = value;
			}
		}

		public int Index { get; set; }

		/// <summary>
		/// Attach the splitter to this query
		/// </summary>
		public QuerySplitter SplitControl
		{
			get
			{
				return splitControl;
			}
			set
			{
				splitControl = value;
				if (splitControl != null) 
				{
					splitControl.Active = DefaultQueryBreak;
					splitControl.SplitRemoved += new QuerySplitter.SplitRemovedDelegate(thisSplitter_SplitRemoved);
                    SetupDragDropEventHandlers(splitControl.SplitLabel);
				}
			}
		}

        public PictureBox TopDrop { get; set; }
        public PictureBox BottomDrop { get; set; }

		//Query values
		public object SelectedValue { get; set; }
        public ZenlaDex.WorkListConstraints.QueryOperator SelectedOperator { get; set; }
        public string AttributeMessageIdentifier { get; set; }
		
		//Results view settings
		public bool SortValues { get; set; }	

		public int QueryItemCount
		{
			get
			{
				return queryItems.Count;
			}
		}
		
		/// <summary>
		/// QueryItems that this query control owns.
		/// </summary>
		private ArrayList queryItems = new ArrayList();

		/// <summary>
		/// Gets or sets the QueryItems that this query control owns.
		/// </summary>
		public QueryItem[] QueryItems
		{
			get
			{
				if (ReferenceEquals(queryItems, null))
					return null;
				return (QueryItem[])queryItems.ToArray(typeof(QueryItem));
			}
			set
			{
				if (ReferenceEquals(value, null))
					return;
				queryItems = new ArrayList(value);
			}
		}

        /// <summary>
        /// The dicom warning level to display
        /// </summary>
        public DicomWarningsToDisplay DicomWarningLevel
        {
            get
            {
                return dicomWarningLevel;
            }
            set
            {
                dicomWarningLevel = value;
                if (queryItems != null)
                {
                    foreach (QueryItem item in queryItems)
                    {
                        if (item != null)
                            item.DicomWarningLevel = dicomWarningLevel;
                    }
                }
            }
        }

        private DicomWarningsToDisplay dicomWarningLevel;


		#endregion

		#region Events

		/// <summary>
		/// QueryItemAdded delegate.
		/// </summary>
		public delegate void QueryItemAdded();

		/// <summary>
		/// Event that is dispatched each time a new QueryItem is added
		/// </summary>
		public event QueryItemAdded QueryItemAddedEvent;

		/// <summary>
		/// QueryItemRemoved delegate.
		/// </summary>
		public delegate void QueryItemRemoved(int index);

		/// <summary>
        /// Event that is dispatched when the value of this query has changed
		/// </summary>
        public event EventHandler QueryItemChanged;

		/// <summary>
		/// Event that is dispatched each time a QueryItem is deleted
		/// </summary>
		public event QueryItemRemoved QueryItemRemovedEvent;

		/// <summary>
		/// PerformSearch delegate.
		/// </summary>
		public delegate void PerformSearchHandler(object sender, System.EventArgs e);

		/// <summary>
		/// Event that is dispatched if the search needs to be performed
		/// </summary>
		public event PerformSearchHandler PerformSearchEvent;

		#endregion
	
		#region Update members
		
		/// <summary>
		/// BackColor Property
		/// If this is set, send on to all child controls
		/// So they can all take on the same BackColor
		/// </summary>
		public override System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				if (queryItems != null)
				{
					foreach (QueryItem thisQueryItem in queryItems)
					{
						thisQueryItem.BackColor = value;
					}
				}
			}
		}

		/// <summary>
		/// ForeColor Property
		/// If this is set, send on to all child controls
		/// So they can all take on the same ForeColor
		/// </summary>
		public override System.Drawing.Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				if (queryItems != null)
				{
					foreach (QueryItem thisQueryItem in queryItems)
					{
						thisQueryItem.ForeColor = value;
					}
				}
			}
		}

		/// <summary>
		/// Font Property
		/// If this is set, send on to all child controls
		/// So they can all take on the same Font
		/// </summary>
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				if (queryItems != null)
				{
					foreach (QueryItem thisQueryItem in queryItems)
					{
						thisQueryItem.Font = value;
					}
				}
			}
		}

		/// <summary>
		/// EmbeddedControlBackColor Property
		/// If this is set, send on to all child controls and the
		/// add button (if one still exists).
		/// </summary>
		private Color embeddedControlBackColor = GuiColors.ButtonBackColor;
		public Color EmbeddedControlBackColor
		{
			get
			{
				return embeddedControlBackColor;
			}
			set
			{
				embeddedControlBackColor = value;
				if (queryItems != null)
				{
					foreach (QueryItem thisQueryItem in queryItems)
					{
						thisQueryItem.EmbeddedControlBackColor = value;
					}
					addButton.BackColor = value;
				}
			}
		}

		/// <summary>
		/// EmbeddedControlForeColor Property
		/// If this is set, send on to all child controls and the
		/// add button (if one still exists).
		/// </summary>
		private Color embeddedControlForeColor = GuiColors.ButtonForeColor;
		public Color EmbeddedControlForeColor
		{
			get
			{
				return embeddedControlForeColor;
			}
			set
			{
				embeddedControlForeColor = value;
				if (queryItems != null)
				{
					foreach (QueryItem thisQueryItem in queryItems)
					{
						thisQueryItem.EmbeddedControlForeColor = value;
					}
					addButton.ForeColor = value;
				}
			}
		}

		#endregion

		/// <summary>
		/// QueryItemAt returns the QueryItem at the specified index.
		/// </summary>
		public QueryItem QueryItemAt(int index)
		{
			if (queryItems.Count <= index)
				return null;
			return (QueryItem)(queryItems[index]);
		}

		#region Methods

		/// <summary>
		/// InitializeQuery() Function.
		/// This function removes all Query Items, then adds the first
		/// query item & set of controls. This should be called first
		/// when a query control is constructed (i.e. to get minimum
		/// size for a new component.
		/// </summary>
		/// <returns>The first QueryItem.</returns>
		public QueryItem InitializeQuery()
		{
            log.Debug("InitializeQuery(): initializing Query component");

			this.Cursor = Cursors.Hand;

			//Remove old items
			foreach (QueryItem thisQueryItem in queryItems)
			{
				thisQueryItem.queryItemRemovedEvent	-= new QueryItem.queryItemRemoved(ItemRemoved);
				thisQueryItem.performSearchEvent	-= new QueryItem.performSearchHandler(QueryItem_performSearch);
                thisQueryItem.Changed -= new EventHandler(thisItem_Changed);
				
				thisQueryItem.Dispose();
				this.Controls.Remove(thisQueryItem);
			}
			queryItems.Clear();

			QueryItem thisItem = new QueryItem();

			topPos = 1;
			SetQueryItemProperties(thisItem);

			topPos = thisItem.Bottom + 5;
            
			//Add the add button
            this.SuspendLayout();
            addButton.Left = thisItem.Right + 5;
            addButton.Top = thisItem.Top;
            addButton.Visible = true;
            this.ResumeLayout(false);

			//And finally add this item to the collection	
            queryItems.Add(thisItem);
            this.SuspendLayout();
			this.Controls.Add(thisItem);
            
			//Set our size to fit this single item
			this.Height = thisItem.Bottom + 1;
            this.ResumeLayout(false);

			//Attach the drag drop events
			SetupDragDropEventHandlers(this);
			
			//Set the control colors
			addButton.BackColor = GuiColors.ButtonBackColor;
			addButton.ForeColor = GuiColors.ButtonForeColor;
			
			return thisItem;
		}

        /// <summary>
        /// Is used to apply enumerated attribute value/display options
        /// to all the query items.
        /// </summary>
        public void SetEnumeratedAttributeValues(List<EnumeratedAttribute> values)
        {
            AvailableConstraints = values;
            if (queryItems == null)
                return;
            foreach (QueryItem q in queryItems)
            {
                q.AvailableConstraints = values;
                object selectedValue = q.SelectedValue;
                q.LoadAvailableConstraints();
                q.SelectedValue = selectedValue;
            }
        }

		/// <summary>
		/// AddSubItem() Function.
		/// Function to add a single row of Query Controls.
		/// </summary>
		public QueryItem AddSubItem()
		{
			QueryItem thisItem = new QueryItem();
		    thisItem.BackColor = this.BackColor;
            thisItem.AdvancedControlEnabled = advancedControlEnabled;

			SetQueryItemProperties(thisItem);
			topPos = thisItem.Bottom + 5;

			//And finally add this item to the collection
			queryItems.Add(thisItem);
			this.Controls.Add(thisItem);

			//Resize the query control to fit
			this.Height = thisItem.Bottom + 1;

			return thisItem;
		}

		/// <summary>
		/// ApplyVisualStyles Method.
		/// This runs through all child items, and applies the current
		/// color and font properties.
		/// We don't set colors on the buttons because they also use colors
		/// to indicate valid/invalid search ranges, & being gray on white
		/// isn't useful.
		/// </summary>
		public void ApplyVisualStyles()
		{
			//Set the control colors
			foreach (QueryItem thisQueryItem in queryItems)
			{
				thisQueryItem.BackColor				= BackColor;
				thisQueryItem.ForeColor				= ForeColor;
				thisQueryItem.EmbeddedControlBackColor = EmbeddedControlBackColor;
				thisQueryItem.EmbeddedControlForeColor = EmbeddedControlForeColor;
				thisQueryItem.Font					= Font;
			}
		}

		/// <summary>
		/// Display validation error icons for this query.
		/// </summary>
		public void DisplayErrorProvider(bool show)
		{
            if (queryItems.Count <= 0)
                return;
            
            // Show tooltip warnings from only the first query item, because the
            // validation can be from attributes with range constraints specified
            // under multiple query items.
            if (queryItems[0] is QueryItem)
            {
                var firstQueryItem = queryItems[0] as QueryItem;
                if (show)
                {
                    firstQueryItem.ShowErrorProvider();
                    firstQueryItem.DisplayingWarningsFromParent = true;
                }
                else
                {
                    firstQueryItem.HideErrorProvider();
                    firstQueryItem.DisplayingWarningsFromParent = false;
                }
            }
		}

		/// <summary>
		/// GetQueryData Method.
		/// Used to collate Query Attributes into a message
		/// for contacting the webservice.
		/// </summary>
		public ZenlaDex.WorkListConstraints.QueryData GetQueryData()
		{
			ZenlaDex.WorkListConstraints.QueryData data = new ZenlaDex.WorkListConstraints.QueryData();

			data.attributeMessageIdentifier = AttributeMessageIdentifier;

			ArrayList items = new ArrayList();
			foreach (QueryItem tmpQueryItem in this.queryItems )
			{
				ZenlaDex.WorkListConstraints.QueryItemData itemData = tmpQueryItem.GetQueryItemData(AttributeMatchType);
				items.Add(itemData);
			}
            
			data.queryItemData = (ZenlaDex.WorkListConstraints.QueryItemData[]) items.ToArray(typeof(ZenlaDex.WorkListConstraints.QueryItemData));
			
			return data;
		}

		/// <summary>
		/// Returns whether all query item constraints are valid.
		/// </summary>
		public bool ConstraintsValid()
		{
			bool valid = true;
			foreach (QueryItem tmpQueryItem in this.queryItems)
			{
				if (!tmpQueryItem.ConstraintsValid())
				{
					valid = false;
					break;
				}
			}

			return valid;
		}

		/// <summary>
		/// SetupLayoutDetails
		/// Runs through member controls, setting their dimensions based
		/// upon the measured text height/width
		/// </summary>
		public void SetupLayoutDetails(QueryControlLayoutDetails layoutDetails, Graphics g)
		{
			//Measure the attribute label here, before others, to ensure it gets a chance to
			//at least size itself.
			//Use the Bold version of font to ensure most room - this is what the querycontrol does
			//We don't use the RenderComponent MeasureDimensions as here we only have a graphics
			//object, & don't get access to parent control
			Font boldFont = new Font(this.Font, FontStyle.Bold);
			//A criterion saved without its message identifier is labelled with its attribute name (QueryItem.SetAttributeLabel)
			string label = string.IsNullOrEmpty(this.AttributeMessageIdentifier) ? this.AttributeName : LR.GetString(this.AttributeMessageIdentifier);
			int minAttributeLabelWidth = Convert.ToInt32(g.MeasureString(label + "i", boldFont).Width);
			boldFont.Dispose();
			
			if (layoutDetails.MinAttributeLabelWidth < minAttributeLabelWidth)
			{
				layoutDetails.MinAttributeLabelWidth = minAttributeLabelWidth;
			}
				
			foreach (QueryItem tmpQueryItem in this.queryItems)
			{
				tmpQueryItem.SetupLayoutDetails(layoutDetails, g);
			}
		}

		private void SetEnableDragItems()
		{
			foreach (QueryItem item in queryItems)
            {
                item.AdvancedControlEnabled = advancedControlEnabled;
            }
		}

		public void ApplyLayoutDetails(QueryControlLayoutDetails layoutDetails)
		{
			foreach (QueryItem tmpQueryItem in this.queryItems)
			{
				tmpQueryItem.ApplyLayoutDetails(layoutDetails);
			}
		}
		#endregion

		#region Support functions
		/// <summary>
		/// SetQueryItemProperties
		/// Sets the data source, position & event handling for a new query 
		/// control.
		/// </summary>
		private void SetQueryItemProperties(QueryItem thisItem)
		{
			thisItem.queryItemRemovedEvent += new QueryItem.queryItemRemoved(ItemRemoved);
			thisItem.performSearchEvent += new QueryItem.performSearchHandler(QueryItem_performSearch);
            thisItem.Changed += new EventHandler(thisItem_Changed);
			
			//Set up the drag/drop events
			SetupDragDropEventHandlers(thisItem);

			//Set the 'main' attribute properties
			thisItem.AttributeClass = AttributeClass;
			thisItem.AttributeName = AttributeName;
			thisItem.AttributeMessageIdentifier = AttributeMessageIdentifier;
			thisItem.AttributeDataType = AttributeDataType;
			thisItem.AttributeDataFormat = AttributeDataFormat;
			thisItem.AttributeInputType = AttributeInputType;
			thisItem.CaseSensitive = CaseSensitive;
			thisItem.OperatorList = OperatorList;
            thisItem.AvailableConstraints = AvailableConstraints;
			thisItem.FinderFavourites = FinderFavourites;

			//Set the index
			thisItem.Index = queryItems.Count;

			//Set the results list data
			thisItem.SortValues = SortValues;

            thisItem.DicomWarningLevel = dicomWarningLevel;

			if (queryItems.Count > 0)
			{
				thisItem.CopyLayoutDetails((QueryItem)(queryItems[0]));
			}
			thisItem.Initialize();

			//Set any values
			if (SelectedOperator != null)
			{
				thisItem.SelectedOperator = SelectedOperator;
			}

			//Make sure to use ReferenceEquals, DateTimeControl has overridden equals
			if (!ReferenceEquals(SelectedValue, null))
				thisItem.SelectedValue = SelectedValue;

			thisItem.SetDateMode();

			//Query Items after the first get named based upon index
			if (thisItem.Index > 0)
			{
				thisItem.SetControlNames(Index.ToString(CultureInfo.InvariantCulture) + thisItem.Index);

				//Set the name of the AddButton to be unique (can only add at last QueryItem)
				addButton.Name = thisItem.AttributeName + "_add_button" + (Index) + (thisItem.Index);
			}
			thisItem.SuspendLayout();
			thisItem.Top = topPos;
			thisItem.Left = 15;
            thisItem.Width = Width - addButton.Width;
			thisItem.ResumeLayout(false);
		}

        void thisItem_Changed(object sender, EventArgs e)
        {
            if (QueryItemChanged != null)
                QueryItemChanged(this, e);
        }

		private void SetupDragDropEventHandlers(Control item)
		{
			item.MouseDown += new MouseEventHandler(this.thisItem_MouseDown);
			item.MouseMove += new MouseEventHandler(this.thisItem_MouseMove);
			item.MouseUp += new MouseEventHandler(this.thisItem_MouseUp);
		}
		#endregion

		#region Query event handling
		/// <summary>
		/// thisQueryItem MouseDown event handler.
		/// Set the cursor & drag flag at this point.
		/// </summary>
		private void thisItem_MouseDown(object sender, MouseEventArgs e)
		{
			if (advancedControlEnabled)
			{
				Parent.SuspendLayout();

				isDragging = true;
				dragTop = Top;
				if (sender is QueryItem)
				{
					IsDraggingSplit = false;
				}
				else
				{
					IsDraggingSplit = true;
				}
			}
		}

		/// <summary>
		/// thisQueryItem - MouseMove event handler.
		/// If we are dragging, call applicable delegate
		/// to move Query Item
		/// </summary>
		private void thisItem_MouseMove(object sender, MouseEventArgs e)
		{
			if (advancedControlEnabled && isDragging) 
			{
				dragTop = Top + e.Y;
				if (MoveRequest != null) MoveRequest(this, dragTop);
			}
		}

		/// <summary>
		/// thisQueryItem - MouseUp event handler
		/// Indicate that drag is over, & call the 
		/// applicable delegate.
		/// </summary>
		private void thisItem_MouseUp(object sender, MouseEventArgs e)
		{
			if (advancedControlEnabled) 
			{
				isDragging = false;
                if (DropRequest != null)
                    DropRequest(this, dragTop);
                Parent.ResumeLayout();
			}
		}

		/// <summary>
		/// Add button event handler
		/// Increment our queryItems index and add on a new query item at the
		/// indicated position.
		/// </summary>
		private void addButton_Click(object sender, System.EventArgs e)
		{
			//Add a new query item
			QueryItem thisItem = AddSubItem();
			thisItem.SetDefaultSelections();
            
			//Fire our add event to handle resize
			if (QueryItemAddedEvent != null)
				QueryItemAddedEvent();

			//Set the focus to our query value
			thisItem.SetFocus();
		}

		/// <summary>
		/// ItemRemoved event handler
		/// While there is only one query item, fire a ControlRemovedEvent
		/// (causing the controller to either remove the query completely
		/// or remove the sample data).
		/// When there is more than 1 query item, remove the required
		/// query item and move all the controls up one item.
		/// </summary>
		private void ItemRemoved(int itemIndex)
		{
			if (queryItems.Count == 1)
			{
				//Remove this query control
                if (QueryItemRemovedEvent != null)
					QueryItemRemovedEvent(Index);
			}
			else
			{
				//Move contols up a position
				for (int index = queryItems.Count - 1; index >= itemIndex; index--)
				{
					QueryItem item = (QueryItem)queryItems[index];
					if (index > 0)
					{
						QueryItem prevItem = (QueryItem)queryItems[(index - 1)];
						item.Top = prevItem.Top;
						item.Index = prevItem.Index;
					}
				}
				queryItems.RemoveAt(itemIndex);

				if (QueryItemRemovedEvent != null)
				{
					QueryItemRemovedEvent(-1);
				}

				//Adjust the label if necessary
				if ((itemIndex == 0) && (queryItems.Count > 0))
				{
					QueryItem item = (QueryItem)queryItems[0];
					if (item != null)
					{
						item.SetAttributeLabel();
					}
				}
			}
		}

		/// <summary>
		/// Performs a search
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		private void QueryItem_performSearch(object sender, System.EventArgs e)
		{
			if (PerformSearchEvent != null)
				PerformSearchEvent(sender, e);
		}
		#endregion

		private class QueryItemByIndexSorter : IComparer
		{
			public int Compare(object x, object y)
			{
				QueryItem item1 = (QueryItem)x;
				QueryItem item2 = (QueryItem)y;

				if (item1.Index < item2.Index)
				{
					return -1;
				}
				else if (item1.Index > item2.Index)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Designer required Query_Layout function to
		/// correctly position child components as this
		/// control is resized. 
		/// </summary>
		private void Query_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			SuspendLayout();

			int top = 1;
			int height = 0;
			int width = 0;
			int tabIndex = 0;
			QueryItem lastItem = null;
			ArrayList items = new ArrayList();
			foreach (Control ctrl in this.Controls)
			{
				QueryItem item = ctrl as QueryItem;
				if (item != null)
				{
					items.Add(item);
				}
			}


			items.Sort(new QueryItemByIndexSorter());
			foreach (QueryItem item in items)
			{
				item.SuspendLayout();
				if (lastItem != null)
				{
					top = lastItem.Bottom + 5;
				}
				else
				{
					width = Width - addButton.Width - item.InnerControlHeight;
					height = item.InnerControlBuffer * 2 + item.InnerControlHeight + 3;
				}
                item.Bounds = new Rectangle(1, top, width, height);
				lastItem = item;

				item.TabIndex = tabIndex;
				tabIndex++;

				item.ResumeLayout();
			}

			if (lastItem != null)
			{
				addButton.Size = new Size(lastItem.InnerControlHeight, lastItem.InnerControlHeight);
				addButton.Location = new Point(lastItem.Right + 5, lastItem.Top + lastItem.InnerControlBuffer);
				addButton.TabIndex = tabIndex;
				tabIndex++;
				Height = lastItem.Bottom;
			}

			ResumeLayout();
		}
	}
}
