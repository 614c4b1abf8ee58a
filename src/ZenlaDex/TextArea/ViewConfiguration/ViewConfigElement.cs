/*
 * Draws one custom row of a view configuration list. A row is either a group root with a folder
 * image, or an item with a selection check box, an optional highlight check box and a framed text,
 * joined to its neighbours by tree lines. Checked is not set from outside; it is recomputed from
 * the list of bound control IDs whenever this class changes that list, and it is true when the
 * list has at least one entry. Clicks and drags do not edit the list directly: they raise
 * ViewConfigElementManipulated with a ViewConfigActionArgs, and add or remove requests take effect
 * only if a subscriber exists and leaves CancelOperation false. Row height is measured from the
 * font, the folder bitmap and the check box size, then cached in static fields shared by every
 * instance.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

namespace ZenlaDex.TextArea.ViewConfiguration
{
	/// <summary>
	/// ViewConfigElement (user control)
	/// </summary>
    public class ViewConfigElement : UserControl
	{
        #region defines
        /// <summary>
        /// The folder bitmap drawn on group rows; its height also counts toward the shared row
        /// height.
        /// </summary>
        const string c_folderImageName		= "BMP_folder_open.bmp";
        const int    c_topMargin            = 1;
        /// <summary>
        /// Side length in pixels of both check boxes; it is also a lower bound on the row height.
        /// </summary>
        const int    c_checkBoxDimension    = 14;
        #endregion

        #region assembly fields
        System.ComponentModel.Container components = null;

		bool									_isGroup                    = false;
		bool									_drawTopLineConnection		= false;
		bool									_drawBottomLineConnection	= false;
		bool									_checked					= false;
        /// <summary>
        /// IDs of the view controls bound to this element. This class only clears and refills this
        /// instance and never replaces it, so Checked can be derived from its count.
        /// </summary>
        StringCollection                        _controlsWithThisBinding	= new StringCollection();
        bool                                    _enableHighlightCheckbox    = false;
        bool                                    _highlighted                = false;
        DataBindingInfo                         _dataBindingInfo            = null;
        VisualisationInfo                       _visInfo                    = null;
        /// <summary>
        /// Static fields, so one measured height serves all elements. The 30 is used only until the
        /// first measurement.
        /// </summary>
        private static bool                     _preferedHeightInitialised  = false;
        private static int                      _preferedHeight             = 30;
        #endregion

        public ViewConfigElement()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Turns on full custom painting with double buffering, and repaints on resize because
			// every drawing position depends on Height.
			SetStyle(ControlStyles.UserPaint | 
                     ControlStyles.ResizeRedraw | 
					 ControlStyles.AllPaintingInWmPaint | 
					 ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
        }

        /// <summary>
        /// Chains to the default constructor for painting setup, then stores the row's role, its
        /// connector lines, its data and its visual information.
        /// </summary>
        public ViewConfigElement(bool isGroup, bool connectedItemsAbove, bool connectedItemsBelow, 
            DataBindingInfo dataInfo, VisualisationInfo vis, bool enableHighlightCheckbox) : this()
        {   
			_isGroup					= isGroup;
			_drawTopLineConnection		= connectedItemsAbove;
			_drawBottomLineConnection	= connectedItemsBelow;
            _dataBindingInfo            = dataInfo;
            _visInfo                    = vis;
            _enableHighlightCheckbox    = enableHighlightCheckbox;
        }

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
		}

		private void InitializeComponent()
		{
			// 
			// ViewConfigElement
			// 
			this.Name = "ViewConfigElement";
			this.Size = new System.Drawing.Size(320, 32);

        }

		/// <summary>
		/// This marks that the element is the root of a user defined group.
		/// </summary>
		public bool IsGroup 
		{
			get { return _isGroup; }
			set 
			{ 
				_isGroup = value; 
				// Repaints because group rows and item rows are drawn differently.
				Invalidate();
			}
		}

		/// <summary>
		/// Shows if this item controls the respective field in the current view.
		/// </summary>
		public bool Checked 
		{
			get { return _checked; }
		}

		/// <summary>
		/// Marks that there are other items connected to the current one.
		/// This is the line above the current item.
		/// </summary>
		public bool ConnectedItemsAbove 
		{ 
			get { return _drawTopLineConnection; } 
			set 
			{ 
				_drawTopLineConnection = value; 
				Invalidate();
			} 
		}

		/// <summary>
		/// Marks that there are other items connected to the current one.
		/// This is the line below the current item.
		/// </summary>
		public bool ConnectedItemsBelow 
		{ 
			get { return _drawBottomLineConnection; } 
			set 
			{ 
				_drawBottomLineConnection = value; 
				Invalidate();
			} 
		}


        bool _isSelected = false;
        /// <summary>
        /// Selecting the row saves the current back and fore colours and swaps them. Deselecting
        /// sets both to Color.Empty, so the control goes back to inheriting its parent's colours;
        /// the saved values are not reapplied.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    if (_isSelected)
                    {
                        _defaultBackColor = this.BackColor;
                        _defaultForeColor = this.ForeColor;
                        this.ForeColor = _defaultBackColor;
                        this.BackColor = _defaultForeColor;
                    }
                    else
                    {
                        this.ForeColor = Color.Empty;
                        this.BackColor = Color.Empty;
                    }
                    this.Invalidate();
                }
            }
        }

        public DataBindingInfo DataInfo 
        {
            get { return _dataBindingInfo; }
            set { _dataBindingInfo = value; }
        }

        public VisualisationInfo VisInfo 
        {
            get { return _visInfo; }
            set { _visInfo = value; }
        }

		/// <summary>
		/// The binding name(s) that this element controls.
		/// </summary>
        public StringCollection ControlsWithThisBinding
		{
			get { return _controlsWithThisBinding; }
            // Copies the given IDs into the existing collection instead of keeping the caller's
            // instance, so later changes to the argument do not affect this element. A null or
            // empty value just clears the list, which unchecks the row.
            set
            {
                _controlsWithThisBinding.Clear();
                if (value != null && value.Count > 0)
                {
                    string[] array = new string[value.Count];
                    value.CopyTo(array, 0);
                    _controlsWithThisBinding.AddRange(array);
                }
                OnControlsWithThisBindingChanged();
            }
		}

        /// <summary>
        /// Request to add or remove of the ViewConfigElement's control in the view definition.
        /// </summary>
        /// <param name="controlID"></param>
        /// <param name="operation"></param>
        public void ControlManipulatedInView(string controlID, Operations operation)
        {
            // Updates the bound IDs for the owner without raising ViewConfigElementManipulated,
            // unlike the mouse paths. Highlight and select operations fall to the default branch
            // and are ignored.
            switch (operation)
            {
                case Operations.add:
                    {
                        // StringCollection accepts duplicate IDs, and Remove below deletes only
                        // the first matching ID.
                        _controlsWithThisBinding.Add(controlID);
                        OnControlsWithThisBindingChanged();
                    }
                    break;
                case Operations.remove:
                    _controlsWithThisBinding.Remove(controlID);
                    OnControlsWithThisBindingChanged();
                    break;
                default:
                    break;
            }
        }

        Rectangle HighlightCheckBoxRectangle
        {
            get
            {
                // Placed to the right of the selection box at x = 4 + 20 + 14 = 38, at the same
                // height, which leaves a 20 px gap after the selection box's right edge at 18.
                return new Rectangle(SelectionCheckBoxRectangle.X + 20 + c_checkBoxDimension, Height / 2 - 7, c_checkBoxDimension, c_checkBoxDimension);
            }
        }

        Rectangle SelectionCheckBoxRectangle
        {
            get
            {
                // A 14x14 box at x=4, centred vertically. With Height 20 the top is 20/2 - 7 = 3,
                // so the box covers rows 3 to 16.
                return new Rectangle(4, Height / 2 - 7, c_checkBoxDimension, c_checkBoxDimension);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            base.OnPaint(e);
            // Vertical middle of the row, shared by the tree lines, the icon and the text.
            int height = Height / 2;
            if (!_isGroup)
            {
                DrawSelectionCheckBox(g);
                DrawHighlightCheckbox(g);
            }
            // Column of the vertical tree line, which is also where the folder icon is centred.
            int x = 64;
            int y = height;

            int xPos = 0;
            using (Pen p = new Pen(CooperColors.Grey3, 1.0f))
            {
                // The bottom connector runs from the middle to the last pixel row and can appear
                // on groups; the top connector is never drawn for a group.
                if (_drawBottomLineConnection)
                {
                    g.DrawLine(p, x, y, x, Height - 1);
                }
                if (_drawTopLineConnection && !_isGroup)
                {
                    g.DrawLine(p, x, y, x, 0);
                }
                if (_isGroup)
                {
                    Image img = ImpaxGraphics.GetBitmap(c_folderImageName, Color.Cyan);
                    g.DrawImageUnscaled(img, x - img.Width / 2, y - img.Height / 2);
                    // Text starts at 79 after the folder icon on group rows, or at 90 after the
                    // horizontal stub that ends at 88 on item rows.
                    xPos = 79;
                }
                else
                {
                    g.DrawLine(p, x, y, 88, y);
                    xPos = 90;
                }
            }

            if (!_isGroup)
            {
                // Item rows get a frame from the text start to the right edge. A checked row is
                // filled white when selected, grey otherwise, and drawn inset; an unchecked row is
                // drawn outset.
                Rectangle theFrame = new Rectangle(xPos, 0, Width - xPos, Height);
                if (_checked)
                {
                    SolidBrush wr = null;
                    if (IsSelected)
                    {
                        wr = new SolidBrush(CooperColors.White);
                    }
                    else
                    {
                        wr = new SolidBrush(CooperColors.Grey2);
                    }
                    using (wr)
                    {
                        g.FillRectangle(wr, theFrame);
                    }
                    CooperControlPaint.DrawBorder3D(g, theFrame, CooperControlPaint.EBorderType.Inset, this.ForeColor);
                }
                else
                {
                    CooperControlPaint.DrawBorder3D(g, theFrame, CooperControlPaint.EBorderType.Outset, this.BackColor);
                }
                // Adds 4 px of padding between the frame edge and the text.
                xPos += 4;
            }            
            if (this.Text.Length > 0)
            {
                SizeF sz = g.MeasureString("|M", Font);
                // Centres the text on the row middle using the height of "|M". For example, a
                // middle of 10 and a measured height of 15.2 give y = 10 - ceil(7.6) = 2.
                int yPosL = height - Convert.ToInt32(Math.Ceiling(sz.Height / 2.0f));
                using (SolidBrush brText = new SolidBrush(ForeColor))
                {
                    g.DrawString(this.Text, this.Font, brText, xPos, yPosL);
                }
            }
        }

        private void DrawHighlightCheckbox(Graphics gr)
        {
            if (!_enableHighlightCheckbox)
            {
                //if highlight checkbox is disabled we should not draw it..
                return;
            }
            Rectangle r = HighlightCheckBoxRectangle;
            // The highlight box is dark only while the row is checked; its cross follows
            // _highlighted on its own.
            using (SolidBrush bgBrush = new SolidBrush(_checked ? CooperColors.Grey4 : CooperColors.Grey1))
            {
                gr.FillRectangle(bgBrush, r);
            }
            CooperControlPaint.DrawBorder3D(gr, r, CooperControlPaint.EBorderType.Inset, _checked ? this.BackColor : CooperColors.Grey2);
            // The cross centre sits one pixel up and left of the box middle. For a box at
            // (38,3,14,14) this gives (38+7-1, 3+7-1) = (44,9).
            int x = r.Left + (r.Width / 2) - 1;
            int y = r.Top + (r.Height / 2) - 1;
            int hw = 3;
            if (_highlighted)
            {
                using (Pen gp = new Pen(CooperColors.Black, 1.0f))
                {
                    // Two pairs of diagonals, each pair offset by one pixel, form a 2 px wide X
                    // that reaches 3 px out from the centre.
                    gr.DrawLine(gp, x - hw, y - hw, x + hw, y + hw);
                    gr.DrawLine(gp, x - hw + 1, y - hw, x + hw + 1, y + hw);
                    gr.DrawLine(gp, x - hw, y + hw, x + hw, y - hw);
                    gr.DrawLine(gp, x - hw + 1, y + hw, x + hw + 1, y - hw);
                }
            }
        }

        private void DrawSelectionCheckBox(Graphics gr)
        {
            Rectangle r = SelectionCheckBoxRectangle;
            // The selection box is always dark; the cross appears only when the row is checked.
            using (SolidBrush bgBrush = new SolidBrush(CooperColors.Grey4))
            {
                gr.FillRectangle(bgBrush, r);
            }
            CooperControlPaint.DrawBorder3D(gr, r, CooperControlPaint.EBorderType.Inset, this.BackColor);
            int x = r.Left + (r.Width / 2) - 1;
            int y = r.Top + (r.Height / 2) - 1;
            int hw = 3;
            if (_checked)
            {
                using (Pen gp = new Pen(CooperColors.Black, 1.0f))
                {
                    gr.DrawLine(gp, x - hw, y - hw, x + hw, y + hw);
                    gr.DrawLine(gp, x - hw + 1, y - hw, x + hw + 1, y + hw);
                    gr.DrawLine(gp, x - hw, y + hw, x + hw, y - hw);
                    gr.DrawLine(gp, x - hw + 1, y + hw, x + hw + 1, y - hw);
                }
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
             // Re-measures the shared static height but resizes only this element; other elements
             // pick it up when their parent changes.
             InitPreferedHeight();
             this.Height = PreferedHeight;
        }

        private
            int PreferedHeight
        {
            get
            {
                // Measures lazily on first use, because measuring needs a window handle.
                if (!_preferedHeightInitialised)
                {
                    InitPreferedHeight();
                }
                return _preferedHeight;
            }
        }

        /// <summary>
        /// The single backing delegate behind the public event. The Request methods invoke it
        /// directly, and for add and remove they treat a missing subscriber as a cancel.
        /// </summary>
        ViewConfigActionEventHandler changed;
        public event ViewConfigActionEventHandler ViewConfigElementManipulated
        {
            add { changed += value; }
            remove { changed -= value; }
        }


        public bool Highlighted
        {
            get { return _highlighted; }
            set
            {
                _highlighted = value;
                // Stores the flag under "HIGHLIGHT" in VisInfo's properties, overwriting an
                // existing non-null entry or adding one, so VisInfo must be set first. Unlike a
                // click on the highlight box, this neither repaints nor raises an event.
                if (VisInfo.ControlProperties["HIGHLIGHT"] != null)
                {
                    VisInfo.ControlProperties["HIGHLIGHT"] = _highlighted;
                }
                else
                {
                    VisInfo.ControlProperties.Add("HIGHLIGHT", _highlighted);
                }
            }
        }

        private void InitPreferedHeight()
        {
                // Reading Handle creates the window handle if needed. For example, text measuring
                // 15.2 rounds to 16, and with an 18 px bitmap and the 14 px box the result is 18 +
                // 2 = 20.
                using (Graphics gr = Graphics.FromHwnd(Handle))
                {
                    Image img = ImpaxGraphics.GetBitmap(c_folderImageName, Color.Cyan);
                    SizeF sz = gr.MeasureString("|M", Font);
                    int imageHeight = Convert.ToInt32(Math.Ceiling(sz.Height));
                    imageHeight = Math.Max(imageHeight, img.Height);
                    imageHeight = Math.Max(imageHeight, c_checkBoxDimension);
                    _preferedHeight = imageHeight + 2;
                    _preferedHeightInitialised = true;
                }
            
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // Applies the measured height as soon as the row is placed in a container.
            if (this.Parent != null)
            {
                Height = PreferedHeight;
            }
            base.OnParentChanged(e);
        }

        void OnControlsWithThisBindingChanged()
        {
            // Any bound ID makes the row checked; an empty list unchecks it.
            if (_controlsWithThisBinding == null || _controlsWithThisBinding.Count == 0)
            {
                SetChecked(false);
            }
            else
            {
                SetChecked(true);
            }
        }

        void SetChecked(bool value)
        {
            // Repaints only when the state really changes.
            if (value != _checked)
            {
                _checked = value;
                Invalidate();
            }
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Pressing on an item row, including on its check boxes, asks subscribers to select
            // the first bound control. Groups and unbound rows send nothing.
            if (!_isGroup)
            {
                string controlId = null;
                if (ControlsWithThisBinding.Count > 0)
                {
                    controlId = ControlsWithThisBinding[0];
                }
                if (controlId != null)
                {
                    RequestToSelectAControl(controlId);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Rectangle r = SelectionCheckBoxRectangle;
            // A click on the selection box requests removal of every bound ID when checked, or an
            // add with no location when unchecked. The loop runs backwards because each granted
            // removal shortens the list.
            if (r.Contains(e.X, e.Y))
            {
                if (Checked)
                {
                    for (int i = _controlsWithThisBinding.Count - 1; i >= 0; i--)
                    {
                        string ctrlID = _controlsWithThisBinding[i];
                        RequestToRemoveAControl(ctrlID);
                    }
                }
                else
                {
                    RequestToAddAControl(null);
                }
            }
            // Counts only on a checked row with the highlight box enabled. It flips the flag,
            // repaints, and sends one highlight request per bound ID; the change cannot be
            // cancelled.
            if (_checked && _enableHighlightCheckbox)
            {
                if (HighlightCheckBoxRectangle.Contains(e.X, e.Y))
                {
                    _highlighted = !_highlighted;
                    Invalidate(true);
                    for (int i = _controlsWithThisBinding.Count - 1; i >= 0; i--)
                    {
                        string ctrlId = _controlsWithThisBinding[i];
                        RequestToChangeHighlight(ctrlId);
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Dragging with the left button anywhere except the selection box starts a copy drag.
            // With no left button held, the cursor is Arrow over the box and Hand elsewhere.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (!_isGroup)
                {
                    Rectangle r = SelectionCheckBoxRectangle;
                    if (r.Contains(e.X, e.Y) == false)
                    {
                        this.DoDragDrop(GetDragDropData(), DragDropEffects.Copy);
                    }
                }
            }
            else
            {
                if (SelectionCheckBoxRectangle.Contains(e.X, e.Y))
                {
                    this.Cursor = Cursors.Arrow;
                }
                else
                {
                    this.Cursor = Cursors.Hand;
                }
            }
        }

        object GetDragDropData()
        {
            // The drag data carries a callback into this element rather than the element itself;
            // invoking the callback requests an add at the dropped column and index.
            return new DragDropInfoEventArgs() { DragDropCallBack = new DragDropInfoCallback(this.OnControlDropped) };
        }

        void OnControlDropped(object sender, DragDropInfoEventArgs dragdropInfo)
        {
            LocationInfo loc = new LocationInfo(dragdropInfo.ColumnId, dragdropInfo.NewIndex);
            RequestToAddAControl(loc);
        }

        private void RequestToChangeHighlight(string controlId)
        {
            if (VisInfo.ControlProperties["HIGHLIGHT"] != null)
            {
                VisInfo.ControlProperties["HIGHLIGHT"] = _highlighted;
            }
            else
            {
                VisInfo.ControlProperties.Add("HIGHLIGHT", _highlighted);
            }
            
            // The flag is stored before the event is raised, so subscribers see the new value in
            // VisInfo. ControlID says which bound control it applies to.
            ViewConfigActionArgs cmef = new ViewConfigActionArgs(Operations.highlight, this.DataInfo, null, VisInfo);
            cmef.ControlID = controlId;

            if (changed != null)
            {
                changed(this, cmef);
            }
        }

        private void RequestToAddAControl(LocationInfo loc)
        {
            // Subscribers supply the new ControlID; with no subscriber the add is cancelled. A
            // null location comes from the check box path, and a set location comes from a drop.
            ViewConfigActionArgs cmef = new ViewConfigActionArgs(Operations.add, this.DataInfo, loc, VisInfo);


            if (changed != null)
            {
                changed(this, cmef);
            }
            else
            {
                cmef.CancelOperation = true;
            }
            if (cmef.CancelOperation)
            {
                return;
            }
            string controlID = cmef.ControlID;
            this.ControlsWithThisBinding.Add(controlID);
            OnControlsWithThisBindingChanged();
        }

        private void RequestToRemoveAControl(string controlID)
        {
            // Only the ID is sent. The element drops the ID only if a subscriber exists and does
            // not cancel.
            ViewConfigActionArgs cmef = new ViewConfigActionArgs(Operations.remove, controlID);
            if (changed != null)
            {
                changed(this, cmef);
            }
            else
            {
                cmef.CancelOperation = true;
            }
            if (cmef.CancelOperation)
            {
                return;
            }
            this.ControlsWithThisBinding.Remove(controlID);
            OnControlsWithThisBindingChanged();
        }

        private Color _defaultBackColor;
        private Color _defaultForeColor;
        private void RequestToSelectAControl(string controlId)
        {
            // Purely a notification: the event args are not read back, and nothing changes here.
            ViewConfigActionArgs cmef = new ViewConfigActionArgs(Operations.select, controlId);
            if (changed != null)
            {
                changed(this, cmef);
            }
        }
	}
}
