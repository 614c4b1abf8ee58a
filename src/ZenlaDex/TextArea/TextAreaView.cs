using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Reporting;

using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.TextAreaLayout;
using ZenlaDex.TextArea.Views;
using System.Reflection;
using ZenlaDex.Scripting;
using System.Text;
using ZenlaDex.Ris.Framework;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// View of the TextArea.
	/// </summary>
	public class TextAreaView : TextAreaBaseView, ITextAreaView
	{
		#region Private declarations
        
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.TextArea.TextAreaView");
		/// <summary>
		/// Gates every item of the context menu except the layout-independent ones; it starts true,
		/// so menus are offered until a caller sets it false.
		/// </summary>
		private bool _userHasConfigurationRights = true;
		
        /// <summary>
        /// Raised by the SplitterMoved handler shared by both splitters and read by
        /// LayoutHasChanged; it is only cleared when LayoutHasChanged is set to false.
        /// </summary>
        private bool _splitterMovedByUser;
        /// <summary>
        /// Key-image width carried between the post study view and the layout descriptor:
        /// ApplyLayout fills it from KeyImagesWidth, RecordLayout writes it back, and any nonzero
        /// value makes LayoutHasChanged report true.
        /// </summary>
        private int postStudyViewKeyImageAreaWidth;

        /// <summary>
        /// Typed copy of Model taken in Initialize and cleared in ShutDown; ApplyLayoutBehavior
        /// treats a null here as "no study shown".
        /// </summary>
        private TextAreaModel textAreaModel;

		/// <summary>
		/// Embedded child views keyed by their child view id. Hashtable returns null for a missing
		/// key, which UpdateViewSchema relies on to leave a pane empty, while Add throws on a
		/// duplicate key, so each id can be stored only once.
		/// </summary>
		private readonly Hashtable _childViewCollection = new Hashtable();
		private readonly TextAreaViewConfigHelper _viewConfigHelper = new TextAreaViewConfigHelper();

		private ViewSchemas _viewSchema;
        /// <summary>
        /// Canned layout currently in use; Six unless the constructor finds another stored
        /// preference or the layout dialog changes it.
        /// </summary>
        TextAreaLayouts selectedLayout = TextAreaLayouts.Six;

        /// <summary>
        /// Screen index read once at construction and used only to pick fonts for this view and its
        /// designer-created controls.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		#endregion

        public event TextAreaView.ShowAttachmentTabDelegate showAttachmentTabEvent;
		public event TextAreaView.ShowStudyCommentsTabDelegate showStudyComments;

        private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xPanderHighlights;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xPanderStudyList;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xPanderOrder;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xPanderStudy;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xPanderReport;
		private Panel _fadingPanelLeft;

		/// <summary>
		/// Use context whose stored layout is currently shown; layouts are saved back under this
		/// context, so it is switched only after saving.
		/// </summary>
		TaUseContexts _useContext;

		/// <summary>
		/// Current layout descriptor, filled by the model through GetLayoutDescr and handed to
		/// ApplyLayout; ShutDown compares a fresh recording against it to decide whether to store.
		/// </summary>
		TaLayoutDescr layoutDescr;
		/// <summary>
		/// The four content lists record which XPander CreateLayout assigned to which XPanderList,
		/// so AddXpanderContent can add them and the Clear methods can later remove exactly those;
		/// every one of the five panes lands in exactly one of them.
		/// </summary>
		readonly ArrayList leftContent = new ArrayList();
		readonly ArrayList rightContent = new ArrayList();
		readonly ArrayList topContent = new ArrayList();
		readonly ArrayList holderContent = new ArrayList();

        /// <summary>
        /// Full-size overlay for a maximized web tab control; hidden until MaximizeWebTabs shows it
        /// above everything else in the view.
        /// </summary>
        readonly Panel webTabPanel;

        public delegate void ExtraPanelEventHandler(System.Windows.Forms.UserControl extraPanel);

        public event PassDimensionEventHandler PassWidthOfKeyImages;
        public event EventHandler LayoutChanged;

        public TextAreaView()
        {
            InitializeComponent();

            // Reads the sticky layout preference as a string, defaulting to the name of layout Six
            // when nothing is stored.
            string t = UserPreferences.GetString("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                 "TextAreaCannedLayout",
                                                 false,
                                                 TextAreaLayouts.Six.ToString());
            // Maps the stored name back to the enum; a string matching no layout name leaves
            // selectedLayout at its initial value Six, e.g. "Three" gives Three, an unknown
            // "Seven" keeps Six.
            if (t == TextAreaLayouts.One.ToString())
                selectedLayout = TextAreaLayouts.One;
            else if (t == TextAreaLayouts.Two.ToString())
                selectedLayout = TextAreaLayouts.Two;
            else if (t == TextAreaLayouts.Three.ToString())
                selectedLayout = TextAreaLayouts.Three;
            else if (t == TextAreaLayouts.Four.ToString())
                selectedLayout = TextAreaLayouts.Four;
            else if (t == TextAreaLayouts.Five.ToString())
                selectedLayout = TextAreaLayouts.Five;
            else if (t == TextAreaLayouts.Six.ToString())
                selectedLayout = TextAreaLayouts.Six;

            // Created after InitializeComponent and added directly to the view's Controls, outside
            // _mainPanel, so when shown and brought to front it covers the whole view.
            webTabPanel = new Panel();
            webTabPanel.Dock = DockStyle.Fill;
            webTabPanel.Visible = false;
            Controls.Add(webTabPanel);

            // Registers this instance as the text area view in the view registry singleton, so
            // code holding the registry can reach it.
            ViewRegistry.Instance.TextAreaView = this;
        }

        public delegate void ShowAttachmentTabDelegate(String attachmentCategory, AttachmentSource attachmentSource);
        public delegate void ShowStudyCommentsTabDelegate();

        /// <summary>
        /// Shows the given tab control full size over the text area. The panel is emptied first so
        /// only one tab control is ever hosted, and pressing restore on the tab control raises
        /// restoreMaximizedWebTabPage through tabControl_RestorePressed.
        /// </summary>
        public void MaximizeWebTabs(Crownwood.Magic.Controls.TabControl tabControl)
        {
            webTabPanel.Controls.Clear();

            // Removing before adding keeps a single subscription when the same tab control is
            // maximized repeatedly; removing a handler that was never added does nothing.
            tabControl.RestorePressed -= tabControl_RestorePressed;
            tabControl.RestorePressed += tabControl_RestorePressed;

            webTabPanel.Controls.Add(tabControl);
            webTabPanel.BringToFront();
            webTabPanel.Visible = true;
        }

        /// <summary>
        /// Only hides the overlay; the tab control stays in webTabPanel until the next
        /// MaximizeWebTabs clears it.
        /// </summary>
        public void HideWebTab()
        {
            webTabPanel.Visible = false;
        }

        /// <summary>
        /// Takes each XPander recorded in topContent out of the top list and empties the record;
        /// the XPanders themselves are kept for reuse by the next AddXpanderContent.
        /// </summary>
        private void ClearXpanderListTop()
        {
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander in topContent)
            {
                _xPanderListTop.RemoveXPander(xpander);
            }
            topContent.Clear();
        }

        /// <summary>
        /// Undoes the nested arrangement AddXpanderContent builds when a top row exists: the left
        /// and right lists and the vertical splitter leave middlePanel, and middlePanel, the
        /// horizontal splitter and the top list leave _mainPanel. Setting middlePanel to null makes
        /// AddXpanderContent decide afresh whether a top row is needed.
        /// </summary>
        private void ClearMiddleContent()
        {
            if (middlePanel != null)
            {
                middlePanel.Controls.Remove(_xPanderListRight);
                middlePanel.Controls.Remove(_splitterVertical);
                middlePanel.Controls.Remove(_xPanderListLeft);
                _mainPanel.Controls.Remove(middlePanel);
                _mainPanel.Controls.Remove(_splitterHorizontal);
                _mainPanel.Controls.Remove(_xPanderListTop);
                middlePanel = null;
            }
        }


        private void ClearXpanderListLeft()
        {
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander in leftContent)
            {
                _xPanderListLeft.RemoveXPander(xpander);
            }
            leftContent.Clear();
        }

        private void ClearXpanderListRight()
        {
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander in rightContent)
            {
                _xPanderListRight.RemoveXPander(xpander);
            }
            rightContent.Clear();
        }

        private void ClearXpanderListHolder()
        {
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander in holderContent)
            {
                xPanderListHolder.RemoveXPander(xpander);
            }
            holderContent.Clear();
        }

        /// <summary>
        /// Shut down the view
        /// </summary>
        public override void ShutDown()
        {
            // The highlights pane exists only after Initialize, so a view that was never
            // initialized has no layout to record.
            if (xPanderHighlights != null)
            {
                TaLayoutDescr recordedLayout;
                recordedLayout = RecordLayout();
                // Stores only when no descriptor was loaded or the recorded one differs, so an
                // unchanged layout is not written again; both the layout and the visible-panel
                // settings are updated for the current use context.
                if (layoutDescr == null || !recordedLayout.HasEqualValuesAs(layoutDescr))
                {
                    ((TextAreaModel)Model).StoreLayoutDescr(recordedLayout, _useContext);
                    ((TextAreaModel) Model).UpdateVisiblePanelSettings(recordedLayout, _useContext);
                }
            }
            if (_xPanderListTop != null)
            {
                ClearXpanderListTop();
                _xPanderListTop.MouseUpInXPanderHeader -= this.OnMouseUpInXPanderHeader;
            }
            if (_xPanderListRight != null)
            {
                _xPanderListRight.MouseUpInXPanderHeader -= this.OnMouseUpInXPanderHeader;
                ClearXpanderListRight();
            }
            if (_xPanderListLeft != null)
            {
                _xPanderListLeft.MouseUpInXPanderHeader -= this.OnMouseUpInXPanderHeader;
                ClearXpanderListLeft();
            }
            if (xPanderListHolder != null)
            {
                ClearXpanderListHolder();
            }
            {
                // Undoes the mouse-up subscriptions that EmbedChildView added to every child
                // implementing IConfigurableView.
                IConfigurableView configurableView;
                foreach (object child in _childViewCollection.Values)
                {
                    if (child is IConfigurableView)
                    {
                        configurableView = (IConfigurableView)child;
                        configurableView.MouseUpInConfigurableView -= this.OnMouseUpInConfigurableView;
                    }
                }
            }
            // Dropping the references after the lists are emptied means later calls that test
            // these fields for null, such as RestoreXpanders, skip them.
            _xPanderListLeft = null;
            _splitterVertical = null;
            _xPanderListRight = null;
            _xPanderListTop = null;
            xPanderListHolder = null;
            _splitterHorizontal = null;
            textAreaModel = null;
			_childViewCollection.Clear();
            PassWidthOfKeyImages = null;
            showAttachmentTabEvent = null;
            restoreMaximizedWebTabPage = null;

			_fadingPanelLeft.Dispose();
			_fadingPanelLeft = null;
            if (xPanderHighlights != null)
            {
                xPanderHighlights.Dispose();
                xPanderHighlights = null;
            }
            if (xPanderStudyList != null)
            {
                xPanderStudyList.Dispose();
                xPanderStudyList = null;
            }
            if (xPanderOrder != null)
            {
                xPanderOrder.Dispose();
                xPanderOrder = null;
            }
            if (xPanderStudy != null)
            {
                xPanderStudy.Dispose();
                xPanderStudy = null;
            }
            if (xPanderReport != null)
            {
                xPanderReport.Dispose();
                xPanderReport = null;
            }

            // Detaches every remaining child control, including the overlay and main panel, before
            // the base shutdown runs.
            this.Controls.Clear();

            base.ShutDown();
        }

        /// <summary>
        /// Adjusts the xpander width for teh leftmost panel if basic width is bigger than the screen width
        /// </summary>
        private void AdjustSplitterToScreenSize()
        {
            int screenWidth = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].Bounds.Width;
            TextAreaModel model;
            if (layoutDescr.SplitterLeft > screenWidth)
            {
                layoutDescr.SplitterLeft = screenWidth - splitterLeftAdjust;
                model = Model as TextAreaModel;
                if (model != null)
                {
                    model.StoreLayoutDescr(layoutDescr, _useContext);
                }
            }
        }


        /// <summary>
        /// Loads the descriptor for the current use context, then rebuilds the content lists for
        /// the selected canned layout and applies the sizes. Without a TextAreaModel a default
        /// descriptor is used and the screen clamp is skipped.
        /// </summary>
        private void CreateLayout()
        {
            TextAreaModel model = Model as TextAreaModel;
            if (model != null)
            {
                _useContext = model.UseContext;
                // An unknown context on the model falls back to the task data's default, so a
                // descriptor is always looked up under a concrete context.
                if (_useContext == TaUseContexts.Unknown)
                {
                    _useContext = TaskData.GetDefaultUseContext();
                }
                model.GetLayoutDescr(_useContext, ref layoutDescr);
                AdjustSplitterToScreenSize();
                // The visibility flags read by the switch below are those left in layoutDescr
                // after this call.
                model.NormalizeLayoutDescrs(layoutDescr, selectedLayout);
            }
            else
                layoutDescr = new TaLayoutDescr();

            // Emptying all lists first means no XPander stays listed in its previous place when
            // the new assignment is built.
            ClearXpanderListTop();
            ClearMiddleContent();
            ClearXpanderListLeft();
            ClearXpanderListRight();
            ClearXpanderListHolder();
            
            // Top row, left list and right list per layout: One puts the study list on top,
            // highlights, order and study left, report right; Two puts the list on top, highlights
            // and study left, order and report right; Three puts the list on top, report left,
            // highlights, order and study right; Four has no top, order, study and highlights
            // left, list and report right; Five has no top, list and report left, order, study and
            // highlights right; Six has no top, highlights and list left, order, study and report
            // right.
            switch (selectedLayout)
            {
                case TextAreaLayouts.One:
                    {
                        if (layoutDescr.StudyListVisible)
                            topContent.Add(xPanderStudyList);
                        if (layoutDescr.StudyHighLightsVisible)
                            leftContent.Add(xPanderHighlights);
                        if (layoutDescr.PreStudyVisible)
                            leftContent.Add(xPanderOrder);
                        if (layoutDescr.StudyVisible)
                            leftContent.Add(xPanderStudy);
                        if (layoutDescr.PostStudyVisible)
                            rightContent.Add(xPanderReport);
                        break;
                    }
                case TextAreaLayouts.Two:
                {
                        if (layoutDescr.StudyListVisible)
                            topContent.Add(xPanderStudyList);
                        if (layoutDescr.StudyHighLightsVisible)
                            leftContent.Add(xPanderHighlights);
                        if (layoutDescr.StudyVisible)
                            leftContent.Add(xPanderStudy);
                        if (layoutDescr.PreStudyVisible)
                            rightContent.Add(xPanderOrder);
                        if (layoutDescr.PostStudyVisible)
                             rightContent.Add(xPanderReport);
                        break;
                }
                case TextAreaLayouts.Three:
                {
                        if (layoutDescr.StudyListVisible)
                            topContent.Add(xPanderStudyList);
                        if (layoutDescr.PostStudyVisible)
                            leftContent.Add(xPanderReport);
                        if (layoutDescr.StudyHighLightsVisible)
                            rightContent.Add(xPanderHighlights);
                        if (layoutDescr.PreStudyVisible)
                            rightContent.Add(xPanderOrder);
                        if (layoutDescr.StudyVisible)
                            rightContent.Add(xPanderStudy);
                        break;
                }
                case TextAreaLayouts.Four:
                    {
                        if (layoutDescr.PreStudyVisible)
                            leftContent.Add(xPanderOrder);
                        if (layoutDescr.StudyVisible)
                            leftContent.Add(xPanderStudy);
                        if (layoutDescr.StudyHighLightsVisible)
                            leftContent.Add(xPanderHighlights);
                        if (layoutDescr.StudyListVisible)
                            rightContent.Add(xPanderStudyList);
                        if (layoutDescr.PostStudyVisible)
                            rightContent.Add(xPanderReport);
                        break;
                    }
                case TextAreaLayouts.Five:
                    {
                        if (layoutDescr.StudyListVisible)
                            leftContent.Add(xPanderStudyList);
                        if (layoutDescr.PostStudyVisible)
                            leftContent.Add(xPanderReport);
                        if (layoutDescr.PreStudyVisible)
                            rightContent.Add(xPanderOrder);
                        if (layoutDescr.StudyVisible)
                            rightContent.Add(xPanderStudy);
                        if (layoutDescr.StudyHighLightsVisible)
                            rightContent.Add(xPanderHighlights);
                        break;
                    }
                case TextAreaLayouts.Six:
                    {
                        if (layoutDescr.StudyHighLightsVisible)
                            leftContent.Add(xPanderHighlights);
                        if (layoutDescr.StudyListVisible)
                            leftContent.Add(xPanderStudyList);
                        if (layoutDescr.PreStudyVisible)
                            rightContent.Add(xPanderOrder);
                        if (layoutDescr.StudyVisible)
                            rightContent.Add(xPanderStudy);
                        if (layoutDescr.PostStudyVisible)
                            rightContent.Add(xPanderReport);
                        break;
                    }
            }
            // Every pane whose visibility flag is false goes to the hidden holder, so each of the
            // five panes is in exactly one list whichever layout was chosen.
            if (!layoutDescr.StudyHighLightsVisible)
                holderContent.Add(xPanderHighlights);
            if (!layoutDescr.StudyListVisible)
                holderContent.Add(xPanderStudyList);
            if (!layoutDescr.PreStudyVisible)
                holderContent.Add(xPanderOrder);
            if (!layoutDescr.StudyVisible)
                holderContent.Add(xPanderStudy);
            if (!layoutDescr.PostStudyVisible)
                holderContent.Add(xPanderReport);

            // Sizes are applied here, before AddXpanderContent puts the panes into their lists.
            ApplyLayout(layoutDescr);
        }


        /// <summary>
		/// Initialize the view
		/// </summary>
        public override bool Initialize()
        {
            bool result = base.Initialize();

			textAreaModel = (TextAreaModel) Model;

            //Load colors and fonts.
	        this.BackColor = GuiColors.TextareaBackground; 
			this.ForeColor = GuiColors.TextareaText;
            this.Font = GuiFonts.NormalRegular(screenIndex);
            
            xPanderHighlights = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander();
            xPanderHighlights.Caption = LR.GetString("LR_STUDY_HIGHLIGHTS");
            xPanderStudyList = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander();
            xPanderStudyList.Caption = LR.GetString("LR_STUDY_LIST");
            xPanderOrder = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander();
            xPanderOrder.Caption = LR.GetString("LR_ORDER");
            xPanderStudy = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander();
            xPanderStudy.Caption = LR.GetString("LR_STUDY");
            xPanderReport = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander();
            xPanderReport.Caption = LR.GetString("LR_REPORT");

            CreateLayout();
            AddXpanderContent();
            
			// Container for the study list view: EmbedChildView adds that view to this panel, so
			// the study list can only be embedded after Initialize has created it.
			_fadingPanelLeft = new Panel();
			xPanderStudyList.ChildControl = _fadingPanelLeft;

			// Replaces the placeholder texts set in InitializeComponent with localized strings.
			_menuItemConfig.Text = LR.GetString("LR_CONFIGURE") + "...";
			_menuItemConfigLayout.Text = LR.GetString("LR_CONFIGURE_LAYOUT") + "...";
			_menuItemClose.Text = LR.GetString("LR_REMOVE_THIS_PANEL");
			_menuItemApplyConfig.Text = LR.GetString("LR_APPLY_CONFIGURATION");
			_menuItemCancelConfig.Text = LR.GetString("LR_CANCEL_CONFIGURATION");
            return result;
        }

        /// <summary>
        /// Puts the content lists into the XPanderLists and builds the control tree with layouting
        /// suspended and the view hidden. With a top row, the left and right lists go into a new
        /// middlePanel below the top list and horizontal splitter; without one they go straight
        /// into _mainPanel.
        /// </summary>
        private void AddXpanderContent()
        {
            Hide();
            _xPanderListTop.SuspendXPanderLayouting();
            _xPanderListTop.Dock = DockStyle.Top;

            // Only the first entry of topContent is used; the canned layouts put at most one pane,
            // the study list, on top.
            if (topContent.Count > 0)
            {

                Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander o;
                o = (topContent[0] as Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander); 
                if (o!=null)
                {
                    _xPanderListTop.AddXPander(o);
                    _xPanderListTop.Visible = true;
                    _splitterHorizontal.Visible = true;
                }

                middlePanel = new Panel();
                middlePanel.Dock = DockStyle.Fill;

                // Four pixels of top padding separate the middle row from the horizontal splitter
                // above it.
                middlePanel.DockPadding.Top = 4;
                _mainPanel.Controls.Add(middlePanel);
            }
            else
            {
                _xPanderListTop.Visible = false;
                _splitterHorizontal.Visible = false;
            }
            // The left list docks left with its stored width and the right list fills what remains
            // of the row.
            _xPanderListLeft.SuspendXPanderLayouting();
            _xPanderListLeft.Dock = DockStyle.Left;
            //add xpanders to left sizable container
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpan in leftContent)
            {
                _xPanderListLeft.AddXPander(xpan);
            }
            _xPanderListRight.SuspendXPanderLayouting();
            _xPanderListRight.Dock = DockStyle.Fill;
            //add xpanders to right sizable container
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpan in rightContent)
            {
                _xPanderListRight.AddXPander(xpan);
            }
            // The fill list is added first, then the splitter, then the left list: WinForms docks
            // the last added control first, so the left list takes its width and the right list
            // gets the remaining space. The same order is used for the top part of _mainPanel.
            if (middlePanel!=null)
            {
                middlePanel.Controls.Add(_xPanderListRight);
                middlePanel.Controls.Add(_splitterVertical);
                middlePanel.Controls.Add(_xPanderListLeft);
                _mainPanel.Controls.Add(middlePanel);
                _mainPanel.Controls.Add(_splitterHorizontal);
                _mainPanel.Controls.Add(_xPanderListTop);
            }
            else
            {
                //add xpander lists to the panel
                _mainPanel.Controls.Add(_xPanderListRight);
                _mainPanel.Controls.Add(_splitterVertical);
                _mainPanel.Controls.Add(_xPanderListLeft);
            }

            // Hidden panes are parked in the holder list, which is added to the view once and kept
            // invisible, so closed panes stay alive and can be shown again.
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpan in holderContent)
            {
                xPanderListHolder.AddXPander(xpan);
            }
            if (!Controls.Contains(xPanderListHolder))
            {
                xPanderListHolder.Visible = false;
                Controls.Add(xPanderListHolder);
            }

            // Layouting resumes only after all panes are in place; AdjustXPanderLists then removes
            // lists left empty before the view is shown again.
            _xPanderListTop.ResumeXPanderLayouting();
            _xPanderListLeft.ResumeXPanderLayouting();
            _xPanderListRight.ResumeXPanderLayouting();
            AdjustXPanderLists();
            Show();
        }

        /// <summary>
        /// Resumes layouting of the three lists and reapplies the stored layout for the task data's
        /// default use context, not the model's own context.
        /// </summary>
        public void InitializePhase2()
        {
            _xPanderListTop.ResumeXPanderLayouting();
            _xPanderListLeft.ResumeXPanderLayouting();
            _xPanderListRight.ResumeXPanderLayouting();

            TextAreaModel model = Model as TextAreaModel;
            if (model != null)
            {
                _useContext = TaskData.GetDefaultUseContext();
                model.GetLayoutDescr(_useContext, ref layoutDescr);
                ApplyLayout(layoutDescr);
            }
        }

        /// <summary>
		/// Free gui resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
            LayoutChanged = null;
            PassWidthOfKeyImages = null;
            showAttachmentTabEvent = null;
            showStudyComments = null;
            restoreMaximizedWebTabPage = null;

            base.Dispose( disposing );
		}

		/// <summary>
		/// Embed a child view
		/// </summary>
        public override bool EmbedChildView(string childViewId, Control childView)
        {
            bool result = true;

            switch (childViewId)
            {
                case c_childViewId_StudyList:
					_fadingPanelLeft.Controls.Add(childView);
					childView.Dock = DockStyle.Fill;

                    StudyListView studyListView = childView as StudyListView;
                    StudyListView = studyListView;
                    UpdateViewSchema();
                    break;
                case c_childViewId_Highlights:
					// Highlights is only stored; it reaches its pane the next time
					// UpdateViewSchema runs, which happens on any later embed that calls it or on
					// a ViewSchema change.
					_childViewCollection.Add(childViewId, childView);
                    childView.Dock = DockStyle.Fill;
                    break;
                case c_childViewId_PatientInfo:
					_patientInfoBarHolder.Controls.Add(childView);
					childView.Dock = DockStyle.Fill;
                    break;
                case c_childViewId_PreStudy:
                    _childViewCollection.Add(childViewId, childView);
                    // The hard cast throws InvalidCastException for any other control type; the
                    // extra-panel event lets the pre study view add panels to the order pane.
                    PreStudyView preStudyView = (PreStudyView)childView;
					preStudyView.ExtraPanelEvent += new ExtraPanelEventHandler(addPanelToOrderXpander);  
                    UpdateViewSchema();
                    break;
                case c_childViewId_Study:
                    _childViewCollection.Add(childViewId, childView);
                    UpdateViewSchema();
                    break;
                case c_childViewId_PostStudy:
                    _childViewCollection.Add(childViewId, childView);
					// Same for the post study view, whose extra panels go to the report pane.
					PostStudyView postStudyView = (PostStudyView)childView;
					postStudyView.ExtraPanelEvent += new ExtraPanelEventHandler(addPanelToReportXpander);  
                    UpdateViewSchema();
                    break;
                case c_childViewId_TeachFileHighlights:
                    _childViewCollection.Add(childViewId, childView);
                    UpdateViewSchema();
                    break;
                case c_childViewId_TeachFileDescription:
                    _childViewCollection.Add(childViewId, childView);
                    UpdateViewSchema();
                    break;
                case c_childViewId_TeachFileComments:
                    _childViewCollection.Add(childViewId, childView);
                    UpdateViewSchema();
                    break;
                case c_childViewId_KeyImages:
                    _childViewCollection.Add(childViewId, childView);
                    UpdateViewSchema();
                    break;
                case c_childViewId_KeyWordsDialog:
                    _childViewCollection.Add(childViewId, childView);
                    UpdateViewSchema();
                    break;
                default:
                    result = base.EmbedChildView(childViewId, childView);
                    break;
            }
			//hook mouseUp event of IConfigurableView child views.
			if (childView is IConfigurableView)
			{
				IConfigurableView configurableView;
				configurableView = (IConfigurableView)childView;
				configurableView.MouseUpInConfigurableView += new FormViewer.FvMouseUpEventHandler(this.OnMouseUpInConfigurableView);
			}
            return result;
        }

        /// <summary>
        /// Designer-style construction of the controls: the context menu with its five items in
        /// order configure, configure layout, apply, cancel, close; the patient info bar docked on
        /// top; the main panel with left list, vertical splitter and right list; plus top list,
        /// horizontal splitter and holder list. All three visible lists share the same header,
        /// closing, layout and drag handlers, and both splitters share splitter_SplitterMoved.
        /// </summary>
        private void InitializeComponent()
        {
			this._contextMenu = new System.Windows.Forms.ContextMenu();
			this._menuItemConfig = new System.Windows.Forms.MenuItem();
			this._menuItemConfigLayout = new System.Windows.Forms.MenuItem();
			this._menuItemClose = new System.Windows.Forms.MenuItem();
			this._menuItemApplyConfig = new System.Windows.Forms.MenuItem();
			this._menuItemCancelConfig = new System.Windows.Forms.MenuItem();
			this._patientInfoBarHolder = new System.Windows.Forms.Panel();
			this._mainPanel = new System.Windows.Forms.Panel();
			this._xPanderListRight = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList();
			this._splitterVertical = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperSplitter();
			this._splitterHorizontal = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperSplitter();
			this._xPanderListLeft = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList();
			this._xPanderListTop = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList();
			this.xPanderListHolder = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList();
			this._mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _contextMenu
			// 
			this._contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._menuItemConfig,
            this._menuItemConfigLayout,
            this._menuItemApplyConfig,
            this._menuItemCancelConfig,
            this._menuItemClose});
			// 
			// _menuItemConfig
			// 
			this._menuItemConfig.Index = 0;
			this._menuItemConfig.Text = "_menuItemConfig.Text";
			this._menuItemConfig.Click += new System.EventHandler(this.OnMenuItemConfigClicked);
			// 
			// _menuItemConfigLayout
			// 
			this._menuItemConfigLayout.Index = 1;
			this._menuItemConfigLayout.Text = "_menuItemConfigLayout";
			this._menuItemConfigLayout.Click += new System.EventHandler(this.OnMenuItemConfigLayoutClicked);
			// 
			// _menuItemApplyConfig
			// 
			this._menuItemApplyConfig.Index = 2;
			this._menuItemApplyConfig.Text = "_menuItemApplyConfig";
			this._menuItemApplyConfig.Click += new System.EventHandler(this.OnMenuItemApplyConfigClicked);
			// 
			// _menuItemCancelConfig
			// 
			this._menuItemCancelConfig.Index = 3;
			this._menuItemCancelConfig.Text = "_menuItemCancelConfig.Text";
			this._menuItemCancelConfig.Click += new System.EventHandler(this.OnMenuItemCancelConfigClicked);
			// 
			// _menuItemClose
			// 
			this._menuItemClose.Index = 4;
			this._menuItemClose.Text = "_menuItemClose";
			this._menuItemClose.Click += new System.EventHandler(this.OnMenuItemCloseClicked);
			// 
			// _patientInfoBarHolder
			// 
			this._patientInfoBarHolder.Dock = System.Windows.Forms.DockStyle.Top;
			this._patientInfoBarHolder.Location = new System.Drawing.Point(4, 4);
			this._patientInfoBarHolder.Name = "_patientInfoBarHolder";
			this._patientInfoBarHolder.Size = new System.Drawing.Size(808, 50);
			this._patientInfoBarHolder.TabIndex = 11;
			// 
			// _mainPanel
			// 
			this._mainPanel.BackColor = ZenlaDex.Framework.GuiColors.TextareaBackground;
			this._mainPanel.Controls.Add(this._xPanderListRight);
			this._mainPanel.Controls.Add(this._splitterVertical);
			this._mainPanel.Controls.Add(this._xPanderListLeft);
			this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainPanel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this._mainPanel.Location = new System.Drawing.Point(4, 36);
			this._mainPanel.Name = "_mainPanel";
			this._mainPanel.Size = new System.Drawing.Size(808, 432);
			this._mainPanel.TabIndex = 12;
			// 
			// _xPanderListRight
			// 
			this._xPanderListRight.BackColor = ZenlaDex.Framework.GuiColors.TextareaBackground;
			this._xPanderListRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this._xPanderListRight.DockPadding.All = 5;
			this._xPanderListRight.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this._xPanderListRight.Location = new System.Drawing.Point(350, 0);
			this._xPanderListRight.Name = "_xPanderListRight";
			this._xPanderListRight.Size = new System.Drawing.Size(458, 432);
			this._xPanderListRight.TabIndex = 11;
			this._xPanderListRight.MouseUpInXPanderHeader += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.MouseUpInXPanderHeaderEventHandler(this.OnMouseUpInXPanderHeader);
			this._xPanderListRight.xpanderClosing += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList.XpanderClosing(this.xpanderClosing);
			this._xPanderListRight.layoutXPanders += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList.LayoutXPanders(this.layoutXPanders);
			this._xPanderListRight.RequestDragAndDropData += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.RequestDragAndDropDataEventHandler(this.OnXPanderListRequestDragAndDropData);
			// 
			// _splitterVertical
			// 
			this._splitterVertical.BackColor = System.Drawing.Color.Black;
			this._splitterVertical.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this._splitterVertical.Location = new System.Drawing.Point(340, 0);
			this._splitterVertical.MinExtra = 0;
			this._splitterVertical.MinSize = 0;
			this._splitterVertical.Name = "_splitterVertical";
			this._splitterVertical.Size = new System.Drawing.Size(10, 432);
			this._splitterVertical.TabIndex = 10;
			this._splitterVertical.TabStop = false;
			this._splitterVertical.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// _splitterHorizontal
			// 
			this._splitterHorizontal.BackColor = System.Drawing.Color.Black;
			this._splitterHorizontal.Dock = System.Windows.Forms.DockStyle.Top;
			this._splitterHorizontal.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this._splitterHorizontal.Location = new System.Drawing.Point(0, 100);
			this._splitterHorizontal.MinExtra = 0;
			this._splitterHorizontal.MinSize = 0;
			this._splitterHorizontal.Name = "_splitterHorizontal";
			this._splitterHorizontal.Size = new System.Drawing.Size(350, 10);
			this._splitterHorizontal.TabIndex = 11;
			this._splitterHorizontal.TabStop = false;
			this._splitterHorizontal.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// _xPanderListLeft
			// 
			this._xPanderListLeft.BackColor = ZenlaDex.Framework.GuiColors.TextareaBackground;
			this._xPanderListLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this._xPanderListLeft.DockPadding.All = 5;
			this._xPanderListLeft.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this._xPanderListLeft.Location = new System.Drawing.Point(0, 0);
			this._xPanderListLeft.Name = "_xPanderListLeft";
			this._xPanderListLeft.Size = new System.Drawing.Size(340, 432);
			this._xPanderListLeft.TabIndex = 9;
			this._xPanderListLeft.MouseUpInXPanderHeader += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.MouseUpInXPanderHeaderEventHandler(this.OnMouseUpInXPanderHeader);
			this._xPanderListLeft.xpanderClosing += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList.XpanderClosing(this.xpanderClosing);
			this._xPanderListLeft.layoutXPanders += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList.LayoutXPanders(this.layoutXPanders);
			this._xPanderListLeft.RequestDragAndDropData += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.RequestDragAndDropDataEventHandler(this.OnXPanderListRequestDragAndDropData);
			// 
			// _xPanderListTop
			// 
			this._xPanderListTop.BackColor = ZenlaDex.Framework.GuiColors.TextareaBackground;
			this._xPanderListTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._xPanderListTop.DockPadding.Top = 4;
			this._xPanderListTop.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this._xPanderListTop.Location = new System.Drawing.Point(0, 0);
			this._xPanderListTop.Name = "_xPanderListTop";
			this._xPanderListTop.Size = new System.Drawing.Size(340, 100);
			this._xPanderListTop.TabIndex = 10;
			this._xPanderListTop.MouseUpInXPanderHeader += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.MouseUpInXPanderHeaderEventHandler(this.OnMouseUpInXPanderHeader);
			this._xPanderListTop.xpanderClosing += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList.XpanderClosing(this.xpanderClosing);
			this._xPanderListTop.layoutXPanders += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList.LayoutXPanders(this.layoutXPanders);
			this._xPanderListTop.RequestDragAndDropData += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.RequestDragAndDropDataEventHandler(this.OnXPanderListRequestDragAndDropData);
			// 
			// TextAreaView
			// 
			this.BackColor = ZenlaDex.Framework.GuiColors.TextareaBackground;
			this.Controls.Add(this._mainPanel);
			this.Controls.Add(this._patientInfoBarHolder);
			this.DockPadding.All = 4;
			this.Name = "TextAreaView";
			this.Size = new System.Drawing.Size(816, 488);
			this._mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        /// <summary>
		/// Viewschema for embedded views to specify the views that are to be shown. 
		/// </summary>
		public ViewSchemas ViewSchema
		{
			// Setting an equal value does nothing; a different value stores it and redistributes
			// the embedded child views to the panes.
			get
			{
				return _viewSchema;
			}
			set
			{
				if (_viewSchema != value)
				{
					_viewSchema = value;
					UpdateViewSchema();
				}
			}
		}

        /// <summary>
        /// Read by ShowContextMenu when it decides which menu items to show.
        /// </summary>
        public bool UserHasConfigurationRights
		{
			get
			{
				return _userHasConfigurationRights;
			}
			set
			{
				_userHasConfigurationRights = value;
			}
		}

        /// <summary>
        /// Write-only; setting a nonzero width makes LayoutHasChanged true, so the width is
        /// recorded with the layout.
        /// </summary>
        public int PostStudyViewKeyImageAreaWidth
        {
            set { postStudyViewKeyImageAreaWidth = value; }
        }



		#region Private methods.
		/// <summary>
		/// Places the child views that fit the schema into the four panes. A view not yet embedded
		/// gives null, and Suspend is then skipped for it when list and image display share a
		/// screen.
		/// </summary>
		private void UpdateViewSchema()
        {
            // The regular study schema puts back the subcaptions saved when the teaching file
            // schema last ran; before any teaching file run those fields are null, so the
            // subcaptions become null.
            switch (_viewSchema)
            {
                case ViewSchemas.RegularStudy:
                    ReplaceControlInXPander(xPanderHighlights, (Control) _childViewCollection[c_childViewId_Highlights]);
                    xPanderHighlights.Caption = LR.GetString("LR_STUDY_HIGHLIGHTS");
                    xPanderHighlights.SubCaption = this.highlightsSubCaption;
                    // When the list and image display share one screen, the pre study view is
                    // suspended before it is placed into its pane; a view not yet embedded is
                    // skipped.
                    if (ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen == ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen
                        && _childViewCollection[c_childViewId_PreStudy] != null)
                    {
                        ((PreStudyView)_childViewCollection[c_childViewId_PreStudy]).Suspend();
                    }
                    ReplaceControlInXPander(xPanderOrder, (Control) _childViewCollection[c_childViewId_PreStudy]);
                    xPanderOrder.Caption = LR.GetString("LR_ORDER");
                    xPanderOrder.SubCaption = this.rightTopSubCaption;
                    if (ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen == ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen
                        && _childViewCollection[c_childViewId_Study] != null)
                    {
                        ((StudyView) _childViewCollection[c_childViewId_Study]).Suspend();
                    }
                    ReplaceControlInXPander(xPanderStudy, (Control) _childViewCollection[c_childViewId_Study]);
                    xPanderStudy.Caption = LR.GetString("LR_STUDY");
                    xPanderStudy.SubCaption = this.rightMiddleSubCaption;

                    ReplaceControlInXPander(xPanderReport, (Control) _childViewCollection[c_childViewId_PostStudy]);
                    xPanderReport.Name = "xPanderReport";
                    xPanderReport.Caption = LR.GetString("LR_REPORT");
                    xPanderReport.SubCaption = "";

                    // Focus entering the report pane updates the protection form and maximizing it
                    // refreshes the embedded reporting view, through the handlers near the end of
                    // this class.
                    xPanderReport.Enter += XPanderReport_Enter;
                    xPanderReport.xpanderMaximized += this.ForceWordToRefresh;

                    // The key images view lives inside the post study view; since UpdateViewSchema
                    // runs after each embed, this nesting happens on whichever of the two views is
                    // embedded second.
                    TextAreaBaseView postStudyView = (TextAreaBaseView) _childViewCollection[c_childViewId_PostStudy];
                    if (postStudyView != null && _childViewCollection[c_childViewId_KeyImages] != null)
                        postStudyView.EmbedChildView(c_childViewId_KeyImages,
                                                     (Control) _childViewCollection[c_childViewId_KeyImages]);

                    break;
                // Teaching file schema: the order pane shows the description, the study pane the
                // comments and the report pane the post study view captioned as key images. The
                // current subcaptions are saved first so the regular schema can restore them, then
                // blanked.
                case ViewSchemas.TeachingFile:
                    ReplaceControlInXPander(xPanderHighlights, (Control) _childViewCollection[c_childViewId_TeachFileHighlights]);
                    xPanderHighlights.Caption = LR.GetString("LR_STUDY_HIGHLIGHTS");
                    this.highlightsSubCaption = xPanderHighlights.SubCaption;
                    xPanderHighlights.SubCaption = "";
                    ReplaceControlInXPander(xPanderOrder,(Control)  _childViewCollection[c_childViewId_TeachFileDescription]);
                    xPanderOrder.Caption = LR.GetString("LR_DESCRIPTION");
                    this.rightTopSubCaption = xPanderOrder.SubCaption;
                    xPanderOrder.SubCaption = "";
                    ReplaceControlInXPander(xPanderStudy, (Control) _childViewCollection[c_childViewId_TeachFileComments]);
                    xPanderStudy.Caption = LR.GetString("LR_COMMENTS");
                    this.rightMiddleSubCaption = xPanderStudy.SubCaption;
                    xPanderStudy.SubCaption = "";
                    ReplaceControlInXPander(xPanderReport, (Control) _childViewCollection[c_childViewId_PostStudy]);

                    TextAreaBaseView teachFilePostStudyView = (TextAreaBaseView)_childViewCollection[c_childViewId_PostStudy];
                    if (teachFilePostStudyView != null && _childViewCollection[c_childViewId_KeyImages] != null)
                        teachFilePostStudyView.EmbedChildView(c_childViewId_KeyImages,
                            (Control)_childViewCollection[c_childViewId_KeyImages]);

                    xPanderReport.Caption = LR.GetString("LR_KEY_IMAGES");
                    xPanderReport.SubCaption = "";
                    break;
                // Empty schema only detaches the child views from the four panes; the views stay
                // in the child collection and the study list pane is untouched.
                case ViewSchemas.Empty:
                    xPanderHighlights.ChildControl = null;
                    xPanderOrder.ChildControl = null;
                    xPanderStudy.ChildControl = null;
                    xPanderReport.ChildControl = null;
                    break;
                default:
                    // Any other schema value is logged and leaves the panes as they are.
                    log.ErrorFormat("{0}Unexpected value for viewSchema of {1}. Ignoring.", "UpdateViewSchema: ", _viewSchema);
                    break;
        	}
		}

		/// <summary>
		/// Sets the pane's child control; a null from a missing collection entry leaves the pane
		/// empty.
		/// </summary>
		private void ReplaceControlInXPander(Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpan, Control newControl)
		{
            xpan.ChildControl = newControl;
			
        }

        /// <summary>
        /// Listens for model changes before base attachment and for layout-setting requests after
        /// it.
        /// </summary>
        protected override void OnModelAttached()
		{
            ((TextAreaModel)Model).ModelChanged += new EventHandler(TextAreaView_ModelChanged);

			base.OnModelAttached();
            ((TextAreaModel)Model).ApplyLayoutSettings += new EventHandler(TextAreaView_ApplyLayoutSettings);
		}
        private void TextAreaView_ModelChanged(object sender, EventArgs e)
		{
			// Only acts while a view is in configuration mode; otherwise model changes are ignored
			// here.
			if (_viewConfigHelper.AViewIsBeingConfigured)
			{
				// Cancel configuring because data has been loaded.
				_viewConfigHelper.StopConfiguringView(false, true);
			}
		}

        /// <summary>
        /// Handles the model's request to apply layout settings. With study data loaded, a changed
        /// layout is first saved under the old use context, then the model's context is adopted and
        /// its layout applied. Without study data the context is derived from the PACS status of
        /// the shown study instead.
        /// </summary>
        private void TextAreaView_ApplyLayoutSettings(object sender, EventArgs e)
        {
            TextAreaModel model = (TextAreaModel)Model;
            if (model.StudyDataLoaded)
            {
                // Nothing is saved for an unknown or teaching file context, or when no user change
                // is recorded.
                if (_useContext != TaUseContexts.Unknown && 
                    _useContext != TaUseContexts.TeachingFile &&
                    LayoutHasChanged)
                {
                    TaLayoutDescr recordedLayout;
                    recordedLayout = RecordLayout();
                    // LayoutHasChanged is reset only when the recording actually differs from the
                    // loaded descriptor and was stored.
                    if (layoutDescr == null || !recordedLayout.HasEqualValuesAs(layoutDescr))
                    {
                        ((TextAreaModel)Model).StoreLayoutDescr(recordedLayout, _useContext);
                        ((TextAreaModel)Model).NormalizeLayoutDescrs(recordedLayout, selectedLayout);
                        LayoutHasChanged = false;
                    }
                }
                // The context switch happens after saving, so the previous layout was stored under
                // the context it was made in.
                _useContext = model.UseContext;
                model.GetLayoutDescr(_useContext, ref layoutDescr);
                ApplyLayout(layoutDescr);
            }
            else // do not mistake usecontext for teachingfiles
            {
                _useContext = LoadCurrentContextWhenStudyIsNotYetLoaded();
                model.GetLayoutDescr(_useContext, ref layoutDescr);
                ApplyLayout(layoutDescr);
            }
        }

        /// <summary>
        /// Derives a use context from the PACS status of the shown study. Example: status Reported
        /// gives PreliminaryReportedStudies, Approved gives ReportedStudies, Arrived gives
        /// PerformedStudies. With no study list, no matching study or no status specified, the
        /// result stays PerformedStudies.
        /// </summary>
        public TaUseContexts LoadCurrentContextWhenStudyIsNotYetLoaded()
        {
            // determine if the current study is prior, or performed, or preliminaryreported or final
          
            TextAreaModel model = (TextAreaModel)Model;
            TaUseContexts result = TaUseContexts.PerformedStudies;
            if (model.TaskDataContainer.ShownCurrentAndPriorStudies == null)
            {
                return result;
            }
            // The loop does not stop at a match, so if several listed items carry the shown study
            // uid, the last one with a specified status decides.
            foreach (StudyListItem item in model.TaskDataContainer.ShownCurrentAndPriorStudies)
            {
                if (item.StudyInfo.GlobalStudyId.StudyUid != null &&
                    model.TaskDataContainer.ShownStudyId != null &&
                    item.StudyInfo.GlobalStudyId.StudyUid == model.TaskDataContainer.ShownStudyId.IdText)
                {
                    if (item.StudyInfo.PacsStatusSpecified)
                    {
                        switch (item.StudyInfo.PacsStatus)
                        {
                            case PacsStudyStatus.ArrivedAndComplete:
                                result = TaUseContexts.PerformedStudies;
                                break;
                            case PacsStudyStatus.Arrived:
                            case PacsStudyStatus.PartialReadyForViewing:
                                result = TaUseContexts.PerformedStudies;
                                break;
                            case PacsStudyStatus.PartialPreliminaryReported:
                            case PacsStudyStatus.Reported:
                                result = TaUseContexts.PreliminaryReportedStudies;
                                break;
                            case PacsStudyStatus.PartialFinalReported:
                            case PacsStudyStatus.Approved:
                                result = TaUseContexts.ReportedStudies;
                                break;
                            default:
                                result = TaUseContexts.PerformedStudies;
                                break;
                        }

                    }
                }
            }
            return result;
        }

		/// <summary>
		/// Moves the mouse pointer to the top-left screen point of the pane named by the script
		/// location. A location not listed, or a pane not yet created, leaves the pointer where it
		/// is, since halfway starts as the current position.
		/// </summary>
		public void PositionCursor(ScriptCursorLocations location)
		{
			Point halfway = Cursor.Position;
			switch (location)
			{
				case ScriptCursorLocations.TextAreaHighlights:
					if (xPanderHighlights != null)
						halfway = LocationToScreen(xPanderHighlights);
					break;
				case ScriptCursorLocations.PreStudy:
					if (xPanderOrder != null)
						halfway = LocationToScreen(xPanderOrder);
					break;
				case ScriptCursorLocations.PostStudy:
					if (xPanderReport != null)
						halfway = LocationToScreen(xPanderReport);
					break;
				case ScriptCursorLocations.TextAreaStudy:
					if (xPanderStudy != null)
						halfway = LocationToScreen(xPanderStudy);
					break;
				case ScriptCursorLocations.TextAreaStudyList:
					if (xPanderStudyList != null)
						halfway = LocationToScreen(xPanderStudyList);
					break;
			}
			Cursor.Position = halfway;
		}

		/// <summary>
		/// Gives the screen position of the control's own client origin: PointToScreen maps
		/// Location as if it were in the control's client coordinates, and subtracting Location
		/// removes it again. Example: Location (10,20) with the client origin at screen (500,300)
		/// gives (510,320), minus (10,20), so (500,300).
		/// </summary>
		private Point LocationToScreen(Control control)
		{
			Point halfway = control.PointToScreen(control.Location);
			halfway.X -= control.Location.X;
			halfway.Y -= control.Location.Y;
			return halfway;
		}
		#endregion

		#region MouseUpEvent handling
		/// <summary>
		/// Right-clicks in a pane header show the context menu, but only when the pane has a
		/// visible child. The X coordinate is shifted by the child's Left, e.g. a click at X 120
		/// over a child at Left 5 becomes 115, and the menu is shown relative to the pane.
		/// </summary>
		private void OnMouseUpInXPanderHeader(XPanderList sender,MouseUpInXpHeaderEventArgs eventArgs)
		{
            int clickPositionX;
			
			if ((eventArgs.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				System.Windows.Forms.Control expandersChild;
				expandersChild = eventArgs.XPander.ChildControl;
				if (expandersChild != null && expandersChild.Visible)
				{
	                clickPositionX = eventArgs.X - expandersChild.Left;
					Point clickPosition = new Point(clickPositionX, eventArgs.Y);
					
                    ShowContextMenu(eventArgs.XPander, clickPosition);
				}
			}
		}
		/// <summary>
		/// Right-clicks inside a configurable view show the context menu at the click point
		/// converted into the sending view's coordinates; a sender that is not an IConfigurableView
		/// is logged but still handled.
		/// </summary>
		private void OnMouseUpInConfigurableView(object sender, FvMouseUpEventArgs eventArgs)
		{
			if ((eventArgs.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				if ((sender is IConfigurableView) == false)
				{
					log.ErrorFormat("{0}The event OnMouseUpInConfigurableView should only be sent by controls that implement IConfigurableView.", "OnMouseUpInConfigurableView: ");
				}
				Point displayPoint = GetPointRelativeToAncestor(eventArgs.ClickPosition, eventArgs.ControlThatCatchedTheClick, (Control) sender);
				ShowContextMenu(sender, displayPoint);
			}
		}
		/// <summary>
		/// Converts a point from a nested control's coordinates to an ancestor's by adding each
		/// control's Left and Top while walking up the parent chain. Example: (3,4) in a box at
		/// (10,20) inside a panel at (5,5) inside the ancestor gives (18,29). If a null parent is
		/// met first, the walk stops, is logged and pos is returned as it stands.
		/// </summary>
		protected Point GetPointRelativeToAncestor(Point pos, Control currentControl, Control ancestorControl)
		{
			Control parentCtrlOfCurrentCtrl;
            
			while (currentControl != ancestorControl)
			{
				parentCtrlOfCurrentCtrl = currentControl.Parent;
				if (parentCtrlOfCurrentCtrl == null)
				{
					log.ErrorFormat("{0}The parent of the current control is null, returning original point.", "GetPointRelativeToAncestor: ");
					return pos;
				}
				pos = new Point(pos.X + currentControl.Left, pos.Y + currentControl.Top);
				currentControl = parentCtrlOfCurrentCtrl;
			}
			return pos;
		}
		#endregion


		#region ContextMenu Handling
		/// <summary>
		/// Show the contextmenu of the view.
		/// </summary>
		private void ShowContextMenu(Object sender ,Point displayPoint)
		{
			IConfigurableView view;

            if (sender is Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)
            {
                view = ((Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)sender).ChildControl as IConfigurableView;
            }
            else
            {
                view = sender as IConfigurableView;
            }
			if (view == null)
			{
				_menuItemConfig.Visible = false;
				_menuItemConfigLayout.Visible = _userHasConfigurationRights;
				_menuItemClose.Visible = _userHasConfigurationRights & (TotalXPanderCount > 1);
				_menuItemApplyConfig.Visible = false;
				_menuItemCancelConfig.Visible = false;
			}
			else
			{
				bool isInConfigMode;
				isInConfigMode = view.ConfigMode;
				
				_menuItemConfig.Visible = _userHasConfigurationRights & !isInConfigMode;
				_menuItemConfigLayout.Visible = _userHasConfigurationRights & !isInConfigMode;
				_menuItemClose.Visible = _userHasConfigurationRights & !isInConfigMode & (TotalXPanderCount > 1);
				_menuItemApplyConfig.Visible  = _userHasConfigurationRights &  isInConfigMode;
				_menuItemCancelConfig.Visible = _userHasConfigurationRights &  isInConfigMode;
			}
            bool contextMenuIsVisible = false;

            // Stops at the first visible item; with no rights and no configurable view every item
            // is hidden and no menu is shown.
            for (int i = 0; i < _contextMenu.MenuItems.Count && !contextMenuIsVisible; i++)
            {
                contextMenuIsVisible |= _contextMenu.MenuItems[i].Visible;
            }

			if (contextMenuIsVisible)
			{
				if (view != null)
				{
					// Remembered for OnMenuItemConfigClicked, which starts configuring this view.
					_viewForWhichTheContextMenuIsShown = view;
				}
				Control control;
				control = sender as Control;
				if (control != null)
				{
					_contextMenu.Show(control, displayPoint);
				}
			}
		}

		/// <summary>
		/// Starts configuring the view remembered when the menu opened, under the current use
		/// context, with a wait cursor during the call; the reference is then released.
		/// </summary>
		private void OnMenuItemConfigClicked(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			_viewConfigHelper.StartConfiguringView(_viewForWhichTheContextMenuIsShown, ParentForm, _useContext);
			_viewForWhichTheContextMenuIsShown = null;
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Lets the user pick a canned layout. On OK the choice is stored as the sticky preference,
		/// all three lists are marked as user-resized so LayoutHasChanged reports true, all panes
		/// are marked visible, the model loads its defaults for the layout and the panes are
		/// rebuilt with painting frozen. Cancel changes nothing.
		/// </summary>
		private void OnMenuItemConfigLayoutClicked(object sender, EventArgs e)
		{  
            Cursor.Current = Cursors.WaitCursor;
            TextAreaLayoutDialog dlg = new TextAreaLayoutDialog();
            dlg.SelectedLayout = selectedLayout;
            BringToFront();
            dlg.ShowDialog(this);
            if (dlg.DialogResult == DialogResult.OK)
            {
                GuiUtilities.FreezePainting(this, true);
                selectedLayout = dlg.SelectedLayout;
				UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "TextAreaCannedLayout", selectedLayout.ToString(), false, false);

				_xPanderListLeft.UserChangedSize = true;
				_xPanderListRight.UserChangedSize = true;
				_xPanderListTop.UserChangedSize = true;

				// All visibility flags are raised before the rebuild, so panes closed under the
				// old layout are not marked hidden by this descriptor.
				layoutDescr.PostStudyVisible = true;
				layoutDescr.PreStudyVisible = true;
				layoutDescr.StudyHighLightsVisible = true;
				layoutDescr.StudyListVisible = true;
				layoutDescr.StudyVisible = true;		
			
				TextAreaModel model = Model as TextAreaModel;
				if (model != null)
				{
					model.LoadDefaultLayouts(selectedLayout);
				}
				CreateLayout();
				AddXpanderContent();
                GuiUtilities.FreezePainting(this, false);
            }
            dlg.Dispose();
			
			_viewForWhichTheContextMenuIsShown = null;
            Cursor.Current = Cursors.Default;
		}
        
		/// <summary>
		/// Apply and cancel both end configuration; they differ only in the second argument, true
		/// for apply and false for cancel.
		/// </summary>
		private void OnMenuItemApplyConfigClicked(object sender, EventArgs e)
		{
			_viewConfigHelper.StopConfiguringView(false, true);
			_viewForWhichTheContextMenuIsShown = null;
		}

		private void OnMenuItemCancelConfigClicked(object sender, EventArgs e)
		{
			_viewConfigHelper.StopConfiguringView(false, false);
			_viewForWhichTheContextMenuIsShown = null;
		}

		/// <summary>
		/// Closes the pane the menu was opened on; the item is only offered when more than one pane
		/// is visible, and sources other than panes are ignored.
		/// </summary>
		private void OnMenuItemCloseClicked(object sender, EventArgs e)
		{
            if (_contextMenu.SourceControl is Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)
            {
                Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander clickedXPander = _contextMenu.SourceControl as Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander;
                clickedXPander.Close ();
            }
		}

		private void splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
            _splitterMovedByUser = true;
		}

        /// <summary>
        /// Counts the panes in the top, left and right lists; parked panes in the holder are not
        /// included. Example: 2 left, 3 right, 0 top gives 5.
        /// </summary>
        private int TotalXPanderCount 
        {
            get 
            {
                int count = (_xPanderListLeft.XPanders.Count + _xPanderListRight.XPanders.Count + _xPanderListTop.XPanders.Count);
                return count;
            }
        }
		#endregion

		/// <summary>
		/// Set by EmbedChildView for the study list id; the as-cast leaves it null for any other
		/// control type.
		/// </summary>
		public StudyListView StudyListView { get; private set; }

        /// <summary>
        /// Called by the lists when a pane is closed: while more than one pane is visible the pane
        /// is parked in the hidden holder and true is returned; with a single pane left it returns
        /// false and nothing is parked.
        /// </summary>
        private bool xpanderClosing(Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander)
        {
            if (TotalXPanderCount > 1)
            {
                xPanderListHolder.AddXPander(xpander);
                return true;
            }
            return false;
        }

		/// <summary>
		/// Removes lists that hold no child controls and lets a neighbour take the space. With a
		/// top row: an empty top list goes with its splitter, an empty right list lets the left
		/// fill, an empty left list is removed, and if both are gone the top list fills the whole
		/// main panel. Without a top row, whichever of left or right remains fills the panel.
		/// </summary>
		private void AdjustXPanderLists()
		{
            if (middlePanel != null)
            {
                if (_mainPanel.Controls.Contains(_xPanderListTop))
                {
                    if (_xPanderListTop.Controls.Count == 0)
                    {
                        _mainPanel.Controls.Remove(_xPanderListTop);
                        _mainPanel.Controls.Remove(_splitterHorizontal);
                    }
                }
                if (_xPanderListRight.Controls.Count == 0)
                {
                    middlePanel.Controls.Remove(_splitterVertical);
                    middlePanel.Controls.Remove(_xPanderListRight);
                    _xPanderListLeft.Dock = DockStyle.Fill;
                }
                if (_xPanderListLeft.Controls.Count == 0)
                {
                    middlePanel.Controls.Remove(_splitterVertical);
                    middlePanel.Controls.Remove(_xPanderListLeft);
                }
                if (!middlePanel.Controls.Contains(_xPanderListRight) &&
                    !middlePanel.Controls.Contains(_xPanderListLeft))
                {
                    _mainPanel.Controls.Clear();
                    _xPanderListTop.Dock = DockStyle.Fill;
                    _mainPanel.Controls.Add(_xPanderListTop);
                }
            }
            else
            {
                if (_xPanderListRight.Controls.Count == 0)
                {
                    _mainPanel.Controls.Remove(_splitterVertical);
                    _mainPanel.Controls.Remove(_xPanderListRight);
                    _xPanderListLeft.Dock = DockStyle.Fill;
                }

                if (_xPanderListLeft.Controls.Count == 0)
                {
                    _mainPanel.Controls.Remove(_splitterVertical);
                    _mainPanel.Controls.Remove(_xPanderListLeft);
                    _xPanderListRight.Dock = DockStyle.Fill;
                }
            }

            
		}

        /// <summary>
        /// Dragging the order, study or report pane carries the shown study's info as drag data;
        /// dragging any other pane carries nothing.
        /// </summary>
        private void OnXPanderListRequestDragAndDropData(object sender, RequestDragAndDropDataEventArgs eventArgs)
		{
			if (eventArgs.DraggedXPander == xPanderOrder || eventArgs.DraggedXPander == xPanderStudy || eventArgs.DraggedXPander == xPanderReport)
			{
				eventArgs.DragAndDropData = textAreaModel.ShownStudyInfo;
			}
			else
			{
				eventArgs.DragAndDropData = null;
			}
		}

        /// <summary>
        /// The lists raise this after arranging their panes, so empty lists are pruned each time.
        /// </summary>
        void layoutXPanders()
        {
            AdjustXPanderLists();
        }

        #region extra panels

		/// <summary>
		/// Can be raised from a non-UI thread: the call is re-posted with BeginInvoke and returns
		/// at once, and the panel is added when the UI thread runs it.
		/// </summary>
		public void addPanelToReportXpander(UserControl extraPanel)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ExtraPanelEventHandler(addPanelToReportXpander), new object[] { extraPanel });
				return;
			}
			xPanderReport.AddExtraPanel(extraPanel);
		}


        /// <summary>
        /// Same marshalling as for the report pane, adding to the order pane.
        /// </summary>
        public void addPanelToOrderXpander(UserControl extraPanel)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ExtraPanelEventHandler(addPanelToOrderXpander), new object[] { extraPanel });
                return;
            }
            xPanderOrder.AddExtraPanel(extraPanel);
        }
        #endregion
        #region Layout component

        /// <summary>
        /// Only the right list's panes store their restore state; RecordLayout reads pane heights
        /// from that state.
        /// </summary>
        public void SaveXPandersPosition()
        {
            foreach (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander in _xPanderListRight.XPanders)
            {
                xpander.SetRestoreState();
            }
        }

        /// <summary>
        /// Restores each list that still has child controls; the top list is not restored here.
        /// </summary>
        public void RestoreXpanders()
        {
            if (_xPanderListRight != null &&
                _xPanderListRight.Controls.Count > 0)
            {
                _xPanderListRight.RestoreExpanders();
            }

            if (_xPanderListLeft != null &&
                _xPanderListLeft.Controls.Count > 0)
            {        
                _xPanderListLeft.RestoreExpanders();
            }
        }

        /// <summary>
        /// Accepts the names "Order", "Study" and "Report"; any other string does nothing.
        /// Maximizing the report also refreshes the embedded reporting view when one is registered.
        /// </summary>
        public void MaximizeXpander(string xpander)
        {
            switch (xpander)
            {
                case "Order":
                    {
                        xPanderOrder.Maximize();
                        break;
                    }
                case "Study":
                    {
                        xPanderStudy.Maximize();
                        break;
                    }
                case "Report":
                    {
                        xPanderReport.Maximize();
                        if (ViewRegistry.Instance.EmbeddedReportingView != null)
                        {
                            ViewRegistry.Instance.EmbeddedReportingView.ForceWordToRefresh();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Same names as MaximizeXpander; minimizing needs no refresh of the reporting view.
        /// </summary>
        public void MinimizeXpander(string xpander)
        {
            switch (xpander)
            {
                case "Order":
                    {
                        xPanderOrder.Minimize();
                        break;
                    }
                case "Study":
                    {
                        xPanderStudy.Minimize();
                        break;
                    }
                case "Report":
                    {
                        xPanderReport.Minimize();
                        break;
                    }
            }
        }

        /// <summary>
        /// ApplyLayoutBehavior runs first and may maximize a pane; only when it returns false are
        /// the stored splitter positions and pane heights applied. After the lists adjust, the
        /// resulting heights are copied back, so the descriptor holds what is actually shown, and
        /// the key-image width is passed on to listeners with a SetValue operation.
        /// </summary>
        void ApplyLayout(TaLayoutDescr layout)
        {
            if (!ApplyLayoutBehavior())
            {
                log.Info("ApplyLayout(): applying layout");
                _xPanderListTop.Height = layout.SplitterTop;
                _xPanderListLeft.Width = layout.SplitterLeft;

                xPanderStudyList.Height = layout.HeightStudyList;
                xPanderHighlights.Height = layout.HeightStudyHighLights;
                xPanderOrder.Height = layout.HeightPreStudy;
                xPanderStudy.Height = layout.HeightStudy;
                xPanderReport.Height = layout.HeightPostStudy;

                // The lists may change the heights just set, and the descriptor then takes the
                // changed values.
                _xPanderListLeft.AdjustXPanderHeights();
                _xPanderListRight.AdjustXPanderHeights();

                layout.HeightStudyList = xPanderStudyList.Height;
                layout.HeightStudyHighLights = xPanderHighlights.Height;
                layout.HeightPreStudy = xPanderOrder.Height;
                layout.HeightStudy = xPanderStudy.Height;
                layout.HeightPostStudy = xPanderReport.Height;

                postStudyViewKeyImageAreaWidth = layout.KeyImagesWidth;

                if (PassWidthOfKeyImages != null)
                {
                    PassDimensionEventArgs param = new PassDimensionEventArgs(PassDimensionEventArgs.Operations.SetValue);
                    param.Dimension = layout.KeyImagesWidth;
                    PassWidthOfKeyImages(this, param);
                }
            }
            else // not applying the layout, but restoring the expanders.
            {
                // When a pane was maximized or restored, the left list keeps its stored width and
                // heights only if it holds both the study list and the highlights, as in layout
                // Six with both visible.
                if (_xPanderListLeft.Contains(xPanderStudyList) && _xPanderListLeft.Contains(xPanderHighlights))
                {
                    _xPanderListLeft.Width = layout.SplitterLeft;
                    xPanderStudyList.Height = layout.HeightStudyList;
                    xPanderHighlights.Height = layout.HeightStudyHighLights;

                    _xPanderListLeft.AdjustXPanderHeights();
                    layout.HeightStudyList = xPanderStudyList.Height;
                    layout.HeightStudyHighLights = xPanderHighlights.Height;
                }
                // The study list on top keeps its height too (else a layout chosen then left it as high as before:
                // none, where the layout before had no top list).
                if (topContent.Contains(xPanderStudyList))
                    _xPanderListTop.Height = layout.SplitterTop;
            }
            // Both paths end by updating the protection form, if that controller exists, and
            // notifying LayoutChanged listeners.
            if (ControllerRegistry.Instance.TypedOrOnlineController != null)
            {
                ControllerRegistry.Instance.TypedOrOnlineController.ManageProtectionForm();
            }
            if (LayoutChanged != null)
            {
                LayoutChanged.Invoke(this, new EventArgs());
            }
            log.Info("ApplyLayout(): finished applying layout");
        }

        /// <summary>
        /// Returns true when it handled the panes itself by maximizing or restoring, so ApplyLayout
        /// skips the stored sizes, and false when the stored layout should be applied. It first
        /// looks at reporting state, then at whether the shown study has a report, a scanned
        /// request attachment or a Q and A attachment, and picks a pane from the behaviour options.
        /// </summary>
        bool ApplyLayoutBehavior()
        {
            // With no model or no shown study, only a new typed report state keeps the panes as
            // they are; otherwise the stored layout is applied.
            if (textAreaModel == null || textAreaModel.TaskDataContainer.ShownStudyInfo == null)
            {
                // The stored layout is applied (or the panes kept): a skip asked for the study shown before (its report
                // reloaded, then the study left, as by a send back's cycle) is spent, not left to the next study opened.
                XPanderSettings.Instance.MustResizePanes = true;
                // restore layout 
                if ((EmbeddedReportingContext.Instance).CurrentState is NewTypedReportState)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // determine if we have any text, and if the study has a prior report
  
            EmbeddedReportingModel reportModel = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
            // With a report model, an editable or new report state that is not a view of the
            // original or prior report restores the right list and keeps it. Otherwise a false
            // MustResizePanes skips this one application and re-arms the flag, so the next call is
            // handled normally.
            if (reportModel!=null)
            {
                
                var s = EmbeddedReportingContext.Instance.CurrentState; 
                if (s is INewOrEditable && !(s is AbstractViewOriginalReportTabOrPriorState))
                {
                    _xPanderListRight.RestoreExpanders();
                    return true;
                }
                
                if (!XPanderSettings.Instance.MustResizePanes)
                {
                    XPanderSettings.Instance.MustResizePanes = true;
                    return true;
                }
            }
            // Either a report record or a DICOM report counts as a report.
            bool hasReport = textAreaModel.TaskDataContainer.ShownReportInfo != null || 
                                textAreaModel.TaskDataContainer.ShownDicomReport != null;
            // The scan request and Q and A options only take effect when this query returns true.
            bool isFreeText = RisUtilities.Instance.QueryForDalmetroRis();
            AttachmentSource attachmentSource=AttachmentSource.Order;
            bool isScanRequest = false;
            bool hasQanda = false;
            String scanRequestTitle = "";
            String studyScanRequestTitle = "";
            // Order attachments of type "I", compared case-insensitively, mark a scan request. The
            // title is the category of the last such attachment unless one has category
            // "SCANNEDREQUEST", which stops the loop. Example: categories "A", "SCANNEDREQUEST",
            // "B" give "SCANNEDREQUEST"; "A", "B" give "B".
            if (textAreaModel.TaskDataContainer != null)
            {
                if (textAreaModel.TaskDataContainer.ShownOrderInfo != null)
                {
                    Attachment[] attachments = textAreaModel.TaskDataContainer.ShownOrderInfo.GenericAttachments;
                    if (attachments != null)
                    {
                        foreach (Attachment att in attachments)
                        {
                            if (String.Compare(att.AttachmentType, "I", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                isScanRequest = true;
                                attachmentSource = AttachmentSource.Order;
                                scanRequestTitle = att.AttachmentCategory;
                                if (att.AttachmentCategory == "SCANNEDREQUEST")
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                // In study attachments a Q and A category sets hasQanda, and is checked first so
                // it is never taken as a scan request. An image-type study attachment counts only
                // when the order had none; then the source becomes Study and the first such
                // category is the title.
                if (textAreaModel.TaskDataContainer.ShownStudyInfo != null)
                {
                    Attachment[] attachments = textAreaModel.TaskDataContainer.ShownStudyInfo.GenericAttachments;
                    if (attachments != null)
                    {
                        foreach (Attachment att in attachments)
                        {
                            if (att.AttachmentCategory == AttachmentCategory.QNA.ToString())
                            {
                                hasQanda = true;
                            }
                            else if (!isScanRequest && String.Compare(att.AttachmentType, "I", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                isScanRequest = true;
                                attachmentSource = AttachmentSource.Study;
                                studyScanRequestTitle = att.AttachmentCategory;
                            }
                        }
                    }
                }
            }
            // Study with a report: scan request and Q and A options need free text; order, study
            // or nothing act directly; any remaining case maximizes the report. Example: option
            // MaximizeScanRequest without free text matches none of the specific branches and ends
            // in the report branch.
            if (hasReport)
            {
                // when the study has a report
                if (textAreaModel.StudyHasReport == BehaviorConfiguration.StudyHasReportOptions.MaximizeScanRequest && isFreeText)    // has report and scanrequest, priority scanrequest
                {
                    if (isScanRequest)
                    {                                                               // has scanrequest
                        // In this branch the attachment tab is shown and a pane maximized only
                        // when someone subscribes to showAttachmentTabEvent.
                        if (showAttachmentTabEvent != null)
                        {
                            if (attachmentSource == AttachmentSource.Order)
                            {
                                showAttachmentTabEvent(scanRequestTitle, attachmentSource );
                                xPanderOrder.Maximize();
                            }
                            else if (attachmentSource == AttachmentSource.Study)
                            {
                                showAttachmentTabEvent(studyScanRequestTitle, attachmentSource);
                                xPanderStudy.Maximize();
                            }
                        }
                    }
                    else
                    {
                        // Fallback when there is no scan request: maximize order or study, or
                        // return false to apply the stored layout. Any other NoScanOrQA value
                        // maximizes nothing yet still reaches the final return true.
                        switch (textAreaModel.NoScanOrQA)						// has report, no scanrequest: qanda -> order -> study
                        {
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeOrder:
                                xPanderOrder.Maximize();
                                break;
                            case BehaviorConfiguration.NoScanOrQandAOptions.DisplayNothing:
                                return false;
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeStudy:
                                xPanderStudy.Maximize();
                                break;
                        }
                    }
                }
                else if (textAreaModel.StudyHasReport == BehaviorConfiguration.StudyHasReportOptions.MaximizeQandA && isFreeText)      // has report, has qanda, has priority qanda
                {				// has report and has qanda, but qanda has priority                       
                    if (hasQanda)
                    {                                                               // has qanda
                        showAttachmentTabEvent(AttachmentCategory.QNA.ToString(), attachmentSource);
                        xPanderStudy.Maximize();
                    }
                    else
                    {
                        switch (textAreaModel.NoScanOrQA)						// has report, no qanda, priority qanda, no qanda: scanrequest -> order -> study
                        {
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeOrder:
                                xPanderOrder.Maximize();
                                break;
                            case BehaviorConfiguration.NoScanOrQandAOptions.DisplayNothing:
                                return false;
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeStudy:
                                xPanderStudy.Maximize();
                                break;
                        }
                    }
                }
                else if (textAreaModel.StudyHasReport == BehaviorConfiguration.StudyHasReportOptions.MaximizeOrder)      // has report and priority Order
                {
                    xPanderOrder.Maximize();
                }
                else if (textAreaModel.StudyHasReport == BehaviorConfiguration.StudyHasReportOptions.MaximizeStudy)      // has report and priority Study
                {
                    xPanderStudy.Maximize();
                }
                else if (textAreaModel.StudyHasReport ==BehaviorConfiguration.StudyHasReportOptions.DisplayNothing)      // has report, display nothing
                {
                    return false;
                }
                else
                {
                    // The report pane is maximized and the reporting view refreshed only when it
                    // is not already maximized.
                    if (xPanderReport.State != Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderState.Maximized)
                    {
                        xPanderReport.Maximize();
                        if (ViewRegistry.Instance.EmbeddedReportingView != null)
                        {
                            ViewRegistry.Instance.EmbeddedReportingView.ForceWordToRefresh();
                        }
                    }
                }
            }
            else
            {
                // when the study has no report
                if (textAreaModel.StudyHasNoReport == BehaviorConfiguration.StudyHasNoReportOptions.MaximizeScanRequest && isFreeText) // no report, qanda -> order -> study
                {
                    if (isScanRequest )
                    {                                                               // has scanrequest && scanrequest has priority
                        if (attachmentSource == AttachmentSource.Order)
                        {
                            showAttachmentTabEvent(scanRequestTitle, attachmentSource);
                            xPanderOrder.Maximize();
                        }
                        else if (attachmentSource == AttachmentSource.Study)
                        {
                            showAttachmentTabEvent(studyScanRequestTitle, attachmentSource);
                            xPanderStudy.Maximize();
                        }
                    }
                    else
                    {
                        switch (textAreaModel.NoScanOrQA)						// no report, no scanrequest: qanda -> order -> study
                        {
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeOrder:
                                xPanderOrder.Maximize();
                                break;
                            case BehaviorConfiguration.NoScanOrQandAOptions.DisplayNothing:
                                return false;
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeStudy:
                                xPanderStudy.Maximize();
                                break;
                        }
                    }
                }
                else if (textAreaModel.StudyHasNoReport == BehaviorConfiguration.StudyHasNoReportOptions.MaximizeQandA && isFreeText)  // no report, ScanOrQandA == 2
                {
                    if (hasQanda)
                    {															// has qanda && qanda has priority
                        showAttachmentTabEvent(AttachmentCategory.QNA.ToString(), attachmentSource );
                        xPanderStudy.Maximize();
                    }
                    else
                    {
                        log.Info(MethodBase.GetCurrentMethod().Name + textAreaModel.NoScanOrQA);
                        switch (textAreaModel.NoScanOrQA)						// no report, no qanda: scanrequest -> order -> study
                        {
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeOrder:
                                xPanderOrder.Maximize();
                                break;
                            case BehaviorConfiguration.NoScanOrQandAOptions.DisplayNothing:
                                return false;
                            case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeStudy:
                                xPanderStudy.Maximize();
                                break;
                        }
                    }
                }
                else if (textAreaModel.StudyHasNoReport == BehaviorConfiguration.StudyHasNoReportOptions.MaximizeOrder)  // no report, order has priority
                {
                    xPanderOrder.Maximize();
                }
                else if (textAreaModel.StudyHasNoReport == BehaviorConfiguration.StudyHasNoReportOptions.MaximizeStudy)  // no report, study has priority
                {
                    xPanderStudy.Maximize();
                }
                else if (textAreaModel.StudyHasNoReport == BehaviorConfiguration.StudyHasNoReportOptions.DisplayNothing)  // no report, nothing
                {
                    return false;
                }
                else if (textAreaModel.StudyHasNoReport == BehaviorConfiguration.StudyHasNoReportOptions.MaximizeReport && isFreeText)  // no report, report
                {
                    // For a teaching file the report option only restores the lists.
                    if (_viewSchema != ViewSchemas.TeachingFile)
                    {
                        if (textAreaModel.StudyHasStudyComments)
                        {
                            if (showStudyComments != null)
                            {
                                showStudyComments();
                            }
                            xPanderReport.Maximize();
                            if (ViewRegistry.Instance.EmbeddedReportingView != null)
                            {
                                ViewRegistry.Instance.EmbeddedReportingView.ForceWordToRefresh();
                            }
                        }
                        else if (isScanRequest)    // qa, scanrequest priority
                        {
                            if (attachmentSource == AttachmentSource.Order)
                            {
                                showAttachmentTabEvent(scanRequestTitle, attachmentSource);
                                xPanderOrder.Maximize();
                            }
                            else if (attachmentSource == AttachmentSource.Study)
                            {
                                showAttachmentTabEvent(studyScanRequestTitle, attachmentSource);
                                xPanderStudy.Maximize();
                            }
                        }
                        else
                        {
                            switch (textAreaModel.NoScanOrQA)
                            {
                                case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeOrder:
                                    xPanderOrder.Maximize();
                                    break;
                                case BehaviorConfiguration.NoScanOrQandAOptions.DisplayNothing:
                                    return false;
                                case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeStudy:
                                    xPanderStudy.Maximize();
                                    break;
                            }
                        }
                    }
                    else
                    {
                        RestoreXpanders();
                    }
                }
                else
                {
                    // Any other option: with free text a scan request shows the order-side title
                    // and maximizes the order pane, otherwise the NoScanOrQA fallback applies;
                    // without free text the stored layout is applied. Example: MaximizeReport
                    // without free text lands here and returns false.
                    if (isFreeText)
                    {
                        if (isScanRequest)    // qa, scanrequest priority
                        {
                            showAttachmentTabEvent(scanRequestTitle, attachmentSource);
                            xPanderOrder.Maximize();
                        }
                        else
                        {
                            switch (textAreaModel.NoScanOrQA)
                            {
                                case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeOrder:
                                    xPanderOrder.Maximize();
                                    break;
                                case BehaviorConfiguration.NoScanOrQandAOptions.DisplayNothing:
                                    return false;
                                case BehaviorConfiguration.NoScanOrQandAOptions.MaximizeStudy:
                                    xPanderStudy.Maximize();
                                    break;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // Reached after a pane was maximized or restored, or after a fallback value that
            // matched no case, so ApplyLayout does not apply stored sizes.
            return true;
        }


        /// <summary>
        /// Builds a descriptor from the live controls: splitter positions from the actual list
        /// sizes, pane heights from each pane's restore state rather than its current height, the
        /// remembered key-image width, and visibility as "not parked in the holder".
        /// </summary>
        TaLayoutDescr RecordLayout()
        {
            // closing down the textarea will save the current layout
            TaLayoutDescr currentLayout = new TaLayoutDescr();
            currentLayout.SplitterLeft = _xPanderListLeft.Width;
            currentLayout.SplitterTop = _xPanderListTop.Height;
            currentLayout.HeightStudyHighLights = xPanderHighlights.restoreState.Height;
            currentLayout.HeightStudyList = xPanderStudyList.restoreState.Height;
            currentLayout.HeightPreStudy = xPanderOrder.restoreState.Height;
            currentLayout.HeightStudy = xPanderStudy.restoreState.Height;
            currentLayout.HeightPostStudy = xPanderReport.restoreState.Height;
            currentLayout.KeyImagesWidth = postStudyViewKeyImageAreaWidth;
            currentLayout.StudyHighLightsVisible = !xPanderListHolder.Contains(xPanderHighlights);
            currentLayout.StudyListVisible = !xPanderListHolder.Contains(xPanderStudyList);
            currentLayout.PreStudyVisible = !xPanderListHolder.Contains(xPanderOrder);
            currentLayout.StudyVisible = !xPanderListHolder.Contains(xPanderStudy);
            currentLayout.PostStudyVisible = !xPanderListHolder.Contains(xPanderReport);
            return currentLayout;
        }

		/// <summary>
		/// True when any splitter was dragged, any list was resized by the user or a key-image
		/// width is set, e.g. only a width of 240 set still gives true. Setting false clears all of
		/// these; setting true has no effect.
		/// </summary>
		public bool LayoutHasChanged
		{
			get
			{
				return _splitterMovedByUser 
					|| _xPanderListLeft.UserChangedSize
					|| _xPanderListRight.UserChangedSize
					|| _xPanderListTop.UserChangedSize
                    || postStudyViewKeyImageAreaWidth != 0;
			}
			set
			{
				if (!value)
				{
					_xPanderListLeft.UserChangedSize = false;
					_xPanderListRight.UserChangedSize = false;
                    _xPanderListTop.UserChangedSize = false;
					_splitterMovedByUser = false;
                    postStudyViewKeyImageAreaWidth = 0;

				}
			}
		}

        #endregion

        /// <summary>
        /// Entering the report pane updates the protection form, when that controller exists.
        /// </summary>
        private void XPanderReport_Enter(object sender, EventArgs e)
        {
            if (ControllerRegistry.Instance.TypedOrOnlineController != null)
            {
                ControllerRegistry.Instance.TypedOrOnlineController.ManageProtectionForm();
            }
        }

        /// <summary>
        /// Handler for the report pane's maximized event; refreshes the embedded reporting view
        /// when one is registered.
        /// </summary>
        private void ForceWordToRefresh(Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander)
        {
            if (ViewRegistry.Instance.EmbeddedReportingView != null)
            {
                ViewRegistry.Instance.EmbeddedReportingView.ForceWordToRefresh();
            }
        }

		/// <summary>
		/// Re-raises the web tab control's restore press as restoreMaximizedWebTabPage, with this
		/// view as sender.
		/// </summary>
		void tabControl_RestorePressed(object sender, EventArgs e)
		{
			if (restoreMaximizedWebTabPage != null)
				restoreMaximizedWebTabPage(this);
		}

        public delegate void RestoreMaximizedWebTabPage(object sender);
        public event RestoreMaximizedWebTabPage restoreMaximizedWebTabPage;

        /// <summary>
        ///   When you add controls to a form, those controls are automatically added to the components
        ///   collection. When you use a container control (for example a Panel or a GroupBox), child controls
        ///   are added to components within the InitializeComponent method. YOU SHOULD NOT CHANGE OR REMOVE
        ///   THE FIELD BELOW.
        /// </summary>
		private readonly System.ComponentModel.Container components = null;
		
		private ContextMenu _contextMenu;
		private System.Windows.Forms.MenuItem _menuItemConfig;
        private System.Windows.Forms.MenuItem _menuItemConfigLayout;
		private System.Windows.Forms.MenuItem _menuItemClose;
		private System.Windows.Forms.MenuItem _menuItemApplyConfig;
		private System.Windows.Forms.MenuItem _menuItemCancelConfig;
		/// <summary>
		/// Set by ShowContextMenu when the target is a configurable view and consumed by the
		/// configure item; the configure, layout, apply and cancel handlers all clear it.
		/// </summary>
		private IConfigurableView _viewForWhichTheContextMenuIsShown = null; 
		private Panel _patientInfoBarHolder;
		private Panel _mainPanel;
		private CooperSplitter _splitterHorizontal;
		/// <summary>
		/// Non-null exactly while a top row is in use: AddXpanderContent creates it when topContent
		/// has an entry, and ClearMiddleContent sets it back to null.
		/// </summary>
		private Panel middlePanel = null; // only created if visible at startup
		private XPanderList _xPanderListLeft;
		private CooperSplitter _splitterVertical;
		private XPanderList _xPanderListRight;
		private XPanderList _xPanderListTop;
		/// <summary>
		/// Invisible list that keeps closed or hidden panes; RecordLayout treats membership here as
		/// "not visible".
		/// </summary>
		private XPanderList xPanderListHolder;
		/// <summary>
		/// Subcaptions saved when the teaching file schema blanks them, and restored by the regular
		/// study schema.
		/// </summary>
		private string highlightsSubCaption;
        private string rightTopSubCaption;
        private string rightMiddleSubCaption;
        #region constants
        public const string ViewId = "TextArea";
		/// <summary>
		/// Child view ids recognised by EmbedChildView; apart from the study list and patient info
		/// ids, they are also the keys of the child view collection.
		/// </summary>
		private const string c_childViewId_StudyList = "StudyList";
		private const string c_childViewId_Highlights = "Highlights";
		private const string c_childViewId_PatientInfo = "PatientInfo";
		private const string c_childViewId_PreStudy = "PreStudy";
		private const string c_childViewId_Study = "Study";
		private const string c_childViewId_PostStudy = "PostStudy";
        internal const string c_childViewId_TeachFileHighlights = "TeachFileHighlights";
        internal const string c_childViewId_TeachFileDescription = "TeachFileDescription";
        internal const string c_childViewId_TeachFileComments = "TeachFileComments";
        internal const string c_childViewId_KeyImages = "KeyImages";
        internal const string c_childViewId_KeyWordsDialog = "KeyWordsDialog";
        /// <summary>
        /// Subtracted from the screen width when AdjustSplitterToScreenSize clamps an oversized
        /// left list width, e.g. 1280 - 50 = 1230.
        /// </summary>
        private const int splitterLeftAdjust = 50;
        #endregion
	}
}
