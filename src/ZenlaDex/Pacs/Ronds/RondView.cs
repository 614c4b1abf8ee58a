using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.AtAGlance;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.Ronds
{
    /// <summary>
    /// Summary description for RondView.
    /// </summary>
    public class RondView : ZenlaDex.Framework.BaseComponentView
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly System.ComponentModel.Container components = null;
        /// <summary>
        /// Subscribers for import, export and export-all, raised from the right-click menus and set
        /// to null in Dispose.
        /// </summary>
        private ZenlaDex.WorkListSelector.ImportWorklistHandler onImportWorklist;
        private ZenlaDex.WorkListSelector.ExportWorklistHandler onExportWorklist;
        private ZenlaDex.WorkListSelector.ExportAllWorklistsHandler onExportAllWorklists;      

        #region User Interface

        #region Buttons and Labels

        /// <summary>
        /// Raised by each of the four arrow buttons after RebuildView, with the new first day of
        /// the strip; picking a date in the calendar does not raise it.
        /// </summary>
        public delegate void CurrentDateChanged( object sender, DateTime newDate );
        private CurrentDateChanged onCurrentDateChanged;
        public event CurrentDateChanged currentDateChanged
        {
            add { onCurrentDateChanged = (CurrentDateChanged) Delegate.Combine(onCurrentDateChanged, value); }
            remove { onCurrentDateChanged = (CurrentDateChanged) Delegate.Remove( onCurrentDateChanged, value ); }
        }

        /// <summary>
        /// Raised with mode "EDIT" from the Edit menu item and "DELETE" from the delete item,
        /// passing the work list behind the right-clicked button.
        /// </summary>
        public delegate void EditOrDeleteScheduledWorkListHandler( ScheduledWorkListMetaData editworklist, string mode);
        private EditOrDeleteScheduledWorkListHandler onEditOrDeleteScheduledWorkListHandler;
        public event EditOrDeleteScheduledWorkListHandler EditOrDeleteScheduledWorkListEvent
        {
            add { onEditOrDeleteScheduledWorkListHandler = (EditOrDeleteScheduledWorkListHandler)Delegate.Combine(onEditOrDeleteScheduledWorkListHandler, value); }
            remove { onEditOrDeleteScheduledWorkListHandler = (EditOrDeleteScheduledWorkListHandler)Delegate.Remove(onEditOrDeleteScheduledWorkListHandler, value); }
        }

        /// <summary>
        /// Raised by the Duplicate menu item with the clicked menu item as sender and the
        /// right-clicked work list's caption and metadata.
        /// </summary>
        public delegate void DuplicateScheduledWorkListHandler( object sender, string worklistCaption, WorkListMetaData worklist);
        private DuplicateScheduledWorkListHandler onDuplicateScheduledWorkListHandler;
        public event DuplicateScheduledWorkListHandler DuplicateScheduledWorkListEvent
        {
            add { onDuplicateScheduledWorkListHandler = (DuplicateScheduledWorkListHandler)Delegate.Combine(onDuplicateScheduledWorkListHandler, value); }
            remove { onDuplicateScheduledWorkListHandler = (DuplicateScheduledWorkListHandler)Delegate.Remove(onDuplicateScheduledWorkListHandler, value); }
        }

        /// <summary>
        /// Raised with String.Empty as its argument when Import is chosen from the menu of the
        /// empty panel.
        /// </summary>
        public event ZenlaDex.WorkListSelector.ImportWorklistHandler OnImportWorklist
        {
            add { onImportWorklist = (ZenlaDex.WorkListSelector.ImportWorklistHandler)Delegate.Combine(onImportWorklist, value); }
            remove { onImportWorklist = (ZenlaDex.WorkListSelector.ImportWorklistHandler)Delegate.Remove(onImportWorklist, value); }
        }

        /// <summary>
        /// Raised for one non-RIS work list, carrying WorkListTypes.Scheduled, its ListRef and its
        /// first group.
        /// </summary>
        public event ZenlaDex.WorkListSelector.ExportWorklistHandler OnExportWorklist
        {
            add { onExportWorklist = (ZenlaDex.WorkListSelector.ExportWorklistHandler)Delegate.Combine(onExportWorklist, value); }
            remove { onExportWorklist = (ZenlaDex.WorkListSelector.ExportWorklistHandler)Delegate.Remove(onExportWorklist, value); }
        }

        /// <summary>
        /// Raised with every non-RIS entry of scheduledWorkLists.
        /// </summary>
        public event ZenlaDex.WorkListSelector.ExportAllWorklistsHandler OnExportAllWorklists
        {
            add { onExportAllWorklists = (ZenlaDex.WorkListSelector.ExportAllWorklistsHandler)Delegate.Combine(onExportAllWorklists, value); }
            remove { onExportAllWorklists = (ZenlaDex.WorkListSelector.ExportAllWorklistsHandler)Delegate.Remove(onExportAllWorklists, value); }
        }

        /// <summary>
        /// Scrolling surface that holds the day labels and every work list button and draws the
        /// grid lines; the holiday labels, navigation buttons, date button and calendar sit on the
        /// view itself.
        /// </summary>
        private ScrollingPanel panel;
        private System.Windows.Forms.Label daySixLabel;
        private System.Windows.Forms.Label dayFiveLabel;
        private System.Windows.Forms.Label dayFourLabel;
        private System.Windows.Forms.Label dayThreeLabel;
        private System.Windows.Forms.Label dayTwoLabel;
        private System.Windows.Forms.Label dayOneLabel;
        private System.Windows.Forms.Label daySevenLabel;

        /// <summary>
        /// The arrow buttons move the strip by one day or by seven days; the layout lines them up
        /// right to left from dateButton in the bottom-right corner.
        /// </summary>
        private System.Windows.Forms.Button moveLeftDayButton;
        private System.Windows.Forms.Button moveRightDayButton;
        private System.Windows.Forms.Button moveLeftWeekButton;
        private System.Windows.Forms.Button moveRightWeekButton;
        private System.Windows.Forms.Button dateButton;
        /// <summary>
        /// Created hidden in Initialize and shown above and to the left of dateButton by
        /// dateButton_Click.
        /// </summary>
        private System.Windows.Forms.MonthCalendar calendar;

        /// <summary>
        /// Width in pixels of one day column, recomputed by CalculateDayWidth from the panel width
        /// before layout and before painting.
        /// </summary>
        private int dayWidth;
        /// <summary>
        /// One per column in screen order: column one is currentDay and column seven is currentDay
        /// plus six days. RebuildView replaces all seven each time and ShutDown sets them to null.
        /// </summary>
        private RondDay rondDayOne;
        private RondDay rondDayTwo;
        private RondDay rondDayThree;
        private RondDay rondDayFour;
        private RondDay rondDayFive;
        private RondDay rondDaySix;
        private RondDay rondDaySeven;

        /// <summary>
        /// Date of the leftmost column; the arrow buttons, the calendar and StartDate move it.
        /// </summary>
        private DateTime currentDay = DateTime.Now;

        /// <summary>
        /// Holds every button created by PopulateAvailableWorkLists for the shown week, checked or
        /// not; it is the lookup that stops the same work list getting two buttons on one day.
        /// </summary>
        private readonly ArrayList selectedWorkListButtons = new ArrayList( );

        /// <summary>
        /// Shared by all buttons for their work list comments; disposed in ShutDown.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Detaches and disposes every button of one column, then empties the column's list only
        /// after the loop so the foreach never sees it change. Unhooking a handler that was never
        /// added, such as the drag handlers for a user without the reorder permission, does
        /// nothing.
        /// </summary>
        private void ClearButtonsFromRondDay( RondDay whichDay )
        {
            foreach ( RondCheckBox button in whichDay.Buttons )
            {
                selectedWorkListButtons.Remove( button );
                
                panel.Controls.Remove( button );
                button.Click -= new System.EventHandler(this.worklist_Click);
                
                button.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.worklist_MouseUp);
                button.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.worklist_MouseMove);
                button.DragDrop -= new System.Windows.Forms.DragEventHandler(this.worklist_DragDrop);
                button.DragEnter -= new System.Windows.Forms.DragEventHandler(this.worklist_DragEnter);
                button.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.worklist_MouseDown);

                button.Dispose( );
            }
            whichDay.Buttons.Clear();
        }

        #endregion

        #region Dragging and Dropping

        /// <summary>
        /// The button being dragged; it starts as a new button that belongs to no column, so
        /// GetRondDay returns null for it until worklist_MouseMove starts a drag.
        /// </summary>
        private RondCheckBox draggingButton = new RondCheckBox( );
        /// <summary>
        /// Left-button press point in the pressed button's own coordinates, compared with later
        /// MouseMove points to tell a click from a drag.
        /// </summary>
        private Point mouseDownPosition = new Point ( 0, 0 );

        /// <summary>
        /// While true, panel_Paint draws the insertion line; leftEdge and rightEdge are the x range
        /// of the dragged button, used both for that line and to refuse drops outside its column.
        /// </summary>
        private bool isDraggingWorklist;
        private int leftEdge;
        private int rightEdge;

        #endregion

        #endregion

        #region Properties

        private ArrayList scheduledWorkListColumns = new ArrayList ( );
        public ArrayList ScheduledWorkListColumns
        {
            set { scheduledWorkListColumns = value; }
            get { return scheduledWorkListColumns; }
        }

        /// <summary>
        /// Set at the end of Initialize; before that, StartDate, SelectedGroups and the calendar
        /// only store values because the day columns do not exist yet.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Groups whose work lists get buttons; a work list is shown when any of its WorkListGroups
        /// equals one of these strings.
        /// </summary>
        public ArrayList SelectedGroups
        {
            set
            {
                selectedGroups = value;
                if ( loaded )
                {
                    RebuildView( );
                }
            }
        }

        private ArrayList selectedGroups = new  ArrayList ( );
        /// <summary>
        /// Work lists to place in the strip. Their order is the top-to-bottom order of the buttons
        /// in every column, and drag and drop rewrites it. Setting it does not redraw; UpdateView
        /// does.
        /// </summary>
        private List<ScheduledWorkListMetaData> scheduledWorkLists = new List<ScheduledWorkListMetaData>( );
        public List<ScheduledWorkListMetaData> ScheduledWorkLists
        {
            set
            {
                scheduledWorkLists = value; 
            }
        }

        /// <summary>
        /// Instances that already hold the tagged study; in tagging mode their buttons start
        /// checked, and unchecking one queues it in ScheduledWorkListsForRemovingStudy.
        /// </summary>
        private List<WorkListMetaData> scheduledWorkListsContainSelectedStudy = new List<WorkListMetaData>();
        public List<WorkListMetaData> ScheduledWorkListsContainSelectedStudy
        {
            set
            {
                scheduledWorkListsContainSelectedStudy = value; 
            }
        }

        /// <summary>
        /// Result of tagging mode: instances the study should be taken out of.
        /// </summary>
        private readonly ArrayList scheduledWorkListsForRemovingStudy = new ArrayList();
        public ArrayList ScheduledWorkListsForRemovingStudy
        {
            get { return scheduledWorkListsForRemovingStudy; }
        }

        /// <summary>
        /// Instances the user has checked in selection mode; entries passed in are matched to
        /// buttons by SelectWorkLists and may have their ScheduledWorkListDetails filled in there.
        /// </summary>
        private List<WorkListMetaData> selectedScheduledWorkLists = new List<WorkListMetaData>( ); 
        public List<WorkListMetaData> SelectedScheduledWorkLists
        {
            get { return selectedScheduledWorkLists; }
            set { selectedScheduledWorkLists = value; }
        }

        /// <summary>
        /// Result of tagging mode: new instances the study should be added to, each built by
        /// CreateWorklistMetaDataItem.
        /// </summary>
        private readonly List<WorkListMetaData> taggedWorkLists = new List<WorkListMetaData>();
        public List<WorkListMetaData> TaggedWorkLists
        {
            get { return taggedWorkLists; }
        }

        /// <summary>
        /// Chooses what a click changes and which list pre-checks the buttons; Initialize and
        /// RebuildView read it, so it must be set before Initialize.
        /// </summary>
        private bool tagging;
        public bool Tagging
        {
            set { tagging = value; }
        }

        /// <summary>
        /// Moves both startDate and currentDay; Initialize only falls back to the current time when
        /// this was never set.
        /// </summary>
        private DateTime startDate;
        public DateTime StartDate
        {
            set 
            { 
                startDate = value;
                currentDay = startDate;
                if ( loaded )
                {
                    RebuildView( );
                }
            }
        }

        /// <summary>
        /// Show the holiday name under the matching day label and are hidden on ordinary days.
        /// </summary>
        private System.Windows.Forms.Label holidayOneLabel;
        private System.Windows.Forms.Label holidayTwoLabel;
        private System.Windows.Forms.Label holidayThreeLabel;
        private System.Windows.Forms.Label holidayFourLabel;
        private System.Windows.Forms.Label holidayFiveLabel;
        private System.Windows.Forms.Label holidaySixLabel;
        private System.Windows.Forms.Label holidaySevenLabel;

        /// <summary>
        /// HolidayStruct entries searched by GetHolidayInfo; a column whose date matches one shows
        /// a holiday label and gets no buttons for repeating work lists.
        /// </summary>
        private ArrayList holidays = new ArrayList ( );
        public ArrayList Holidays
        {
            set { holidays = value; }
        }

        /// <summary>
        /// Work list behind the last right-clicked button, read by the menu handlers; Edit and
        /// Delete set it back to null after raising their event.
        /// </summary>
        private ScheduledWorkListMetaData scheduledWorklistToEdit;

        /// <summary>
        /// The one context menu kept alive at a time, replaced by NewContextMenu and disposed in
        /// Dispose.
        /// </summary>
        private ContextMenu activeContextMenu;

        #endregion

        public RondView()
        {
            InitializeComponent();

            // Double buffering and a full repaint on resize let the grid lines be redrawn in one
            // pass whenever the view changes size.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

        }

        #region Initialization

        /// <summary>
        /// Must run once after the properties are set: it builds the date button, calendar and day
        /// columns, hooks the panel events, rebuilds the strip and only then sets loaded, so
        /// property setters called before it never try to rebuild.
        /// </summary>
        public override bool Initialize()
        {
            log.Debug("Initialize: setting up rond view");
            Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);

            panel.BackColor = GuiColors.PopupDialogBackColor;
            BackColor = GuiColors.PopupDialogBackColor;
            Dock = DockStyle.Fill;

            moveLeftDayButton.TabStop = false;
            moveLeftWeekButton.TabStop = false;
            moveRightDayButton.TabStop = false;
            moveRightWeekButton.TabStop = false;

            // Created here rather than in InitializeComponent; its image, like the arrow images
            // below, is disposed in Dispose.
            dateButton = new Button
            {
                Name = "dateButton",
                ForeColor = GuiColors.ButtonForeColor,
                BackColor = GuiColors.ButtonBackColor,
                TabStop = false,
                Image = ImpaxGraphics.GetBitmap("bmp_calendar.bmp", Color.Cyan)
            };
            dateButton.Click += new System.EventHandler(dateButton_Click);
            Controls.Add(dateButton);
            GuiUtilities.SizeButton(this, dateButton);

            // Allows one selected day only; it starts hidden and dateButton toggles it.
            calendar = new MonthCalendar
            {
                MaxSelectionCount = 1,
                ShowTodayCircle = true,
                ShowToday = false,
                Visible = false,
                BackColor = GuiColors.PopupDialogBackColor,
                TitleBackColor = GuiColors.PopupDialogBackColor,
                TitleForeColor = GuiColors.LabelForeColor,
                ForeColor = GuiColors.LabelForeColor,
                TrailingForeColor = GuiColors.GridForeColor
            };
            calendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(calendar_DateSelected);
            Controls.Add(calendar);

            // Empty columns so the first RebuildView has something to clear; RebuildView then
            // replaces them.
            rondDayOne = new RondDay();
            rondDayTwo = new RondDay();
            rondDayThree = new RondDay();
            rondDayFour = new RondDay();
            rondDayFive = new RondDay();
            rondDaySix = new RondDay();
            rondDaySeven = new RondDay();

            toolTip = new ToolTip();

            dayOneLabel.ForeColor = GuiColors.LabelForeColor;
            dayOneLabel.BackColor = Color.Transparent;
            dayTwoLabel.ForeColor = GuiColors.LabelForeColor;
            dayTwoLabel.BackColor = Color.Transparent;
            dayThreeLabel.ForeColor = GuiColors.LabelForeColor;
            dayThreeLabel.BackColor = Color.Transparent;
            dayFourLabel.ForeColor = GuiColors.LabelForeColor;
            dayFourLabel.BackColor = Color.Transparent;
            dayFiveLabel.ForeColor = GuiColors.LabelForeColor;
            dayFiveLabel.BackColor = Color.Transparent;
            daySixLabel.ForeColor = GuiColors.LabelForeColor;
            daySixLabel.BackColor = Color.Transparent;
            daySevenLabel.ForeColor = GuiColors.LabelForeColor;
            daySevenLabel.BackColor = Color.Transparent;

            holidayOneLabel.ForeColor = GuiColors.LabelForeColor;
            holidayOneLabel.BackColor = Color.Transparent;
            holidayTwoLabel.ForeColor = GuiColors.LabelForeColor;
            holidayTwoLabel.BackColor = Color.Transparent;
            holidayThreeLabel.ForeColor = GuiColors.LabelForeColor;
            holidayThreeLabel.BackColor = Color.Transparent;
            holidayFourLabel.ForeColor = GuiColors.LabelForeColor;
            holidayFourLabel.BackColor = Color.Transparent;
            holidayFiveLabel.ForeColor = GuiColors.LabelForeColor;
            holidayFiveLabel.BackColor = Color.Transparent;
            holidaySixLabel.ForeColor = GuiColors.LabelForeColor;
            holidaySixLabel.BackColor = Color.Transparent;
            holidaySevenLabel.ForeColor = GuiColors.LabelForeColor;
            holidaySevenLabel.BackColor = Color.Transparent;

            panel.TabStop = false;
            panel.Paint += new System.Windows.Forms.PaintEventHandler(panel_Paint);
            panel.AutoScroll = true;
            panel.MouseUp += panel_MouseUp;

            // Without the reorder permission the panel accepts no drops and CreateACheckBox leaves
            // out the drag handlers, so no reordering can start.
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REORDER"))
            {
                // DRAG and DROP functuaniltliy
                panel.AllowDrop = true;
                panel.DragDrop += new System.Windows.Forms.DragEventHandler(this.panel_DragDrop);
                panel.DragEnter += new System.Windows.Forms.DragEventHandler(this.panel_DragEnter);
                panel.DragOver += new System.Windows.Forms.DragEventHandler(this.panel_DragOver);
                panel.DragLeave += new System.EventHandler(this.panel_DragLeave);
            }

            // currentDay already starts at the current time from its initializer; this resets it
            // when no StartDate was given and keeps the StartDate value otherwise.
            if (startDate == default(DateTime))
            {
                currentDay = DateTime.Now;
            }

            moveLeftDayButton.TabStop = false;
            moveRightDayButton.TabStop = false;
            moveLeftWeekButton.TabStop = false;
            moveRightWeekButton.TabStop = false;

            // Each arrow button is sized to its image plus one pixel on every side.
            moveLeftDayButton.Image = ImpaxGraphics.GetBitmap("BMP_cyclecontrol-prev.bmp", Color.Cyan);
            moveLeftDayButton.Width = moveLeftDayButton.Image.Width + 2;
            moveLeftDayButton.Height = moveLeftDayButton.Image.Height + 2;
            moveLeftDayButton.BackColor = GuiColors.ButtonBackColor;
            moveLeftDayButton.ForeColor = GuiColors.ButtonForeColor;
            moveRightDayButton.Image = ImpaxGraphics.GetBitmap("BMP_cyclecontrol-next.bmp", Color.Cyan);
            moveRightDayButton.Width = moveRightDayButton.Image.Width + 2;
            moveRightDayButton.Height = moveRightDayButton.Image.Height + 2;
            moveRightDayButton.BackColor = GuiColors.ButtonBackColor;
            moveRightDayButton.ForeColor = GuiColors.ButtonForeColor;

            moveLeftWeekButton.Image = ImpaxGraphics.GetBitmap("BMP_frameadvance-prev.bmp", Color.Cyan);
            moveLeftWeekButton.Width = moveLeftWeekButton.Image.Width + 2;
            moveLeftWeekButton.Height = moveLeftWeekButton.Image.Height + 2;
            moveLeftWeekButton.BackColor = GuiColors.ButtonBackColor;
            moveLeftWeekButton.ForeColor = GuiColors.ButtonForeColor;
            moveRightWeekButton.Image = ImpaxGraphics.GetBitmap("BMP_frameadvance-next.bmp", Color.Cyan);
            moveRightWeekButton.Width = moveLeftWeekButton.Image.Width + 2;
            moveRightWeekButton.Height = moveLeftWeekButton.Image.Height + 2;
            moveRightWeekButton.BackColor = GuiColors.ButtonBackColor;
            moveRightWeekButton.ForeColor = GuiColors.ButtonForeColor;
            // Hooked only now, after dateButton and the calendar exist, because RondView_Layout
            // positions both.
            this.Layout += new LayoutEventHandler(this.RondView_Layout);

            // RebuildView already checks buttons for the current mode; the second pass below
            // changes nothing for buttons it finds checked, because SelectCheckBox stops at a
            // checked match.
            CalculateDayWidth();
            RebuildView();

            if (tagging)
            {
                HighlightWorkListsContainSelectedStudy();
            }
            else
            {
                SelectWorkLists();
            }

            loaded = true;

            return true;
        }

        /// <summary>
        /// Right-clicking the empty panel offers only Import, and only to users who may both create
        /// and edit scheduled work lists.
        /// </summary>
        private void panel_MouseUp(object sender, MouseEventArgs e)
        {
            if ( e.Button == MouseButtons.Right && 
                LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE") 
                && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.EDIT"))
            {
                var contextMenu = NewContextMenu();

                var itemOpen = new MenuItem(LR.GetString("LR_IMPORT")+"...", menuItemOpen_Click);
                contextMenu.MenuItems.Add(itemOpen);

                contextMenu.Show(panel, panel.PointToClient(Cursor.Position));
            }
        }

        private void menuItemOpen_Click(object sender, EventArgs args)
        {
            if (onImportWorklist != null)
            {
                onImportWorklist(this, String.Empty);
            }
        }

        /// <summary>
        /// Disposes the previously shown menu and returns a new one that is kept until the next
        /// menu is created or the view is disposed.
        /// </summary>
        private ContextMenu NewContextMenu()
        {
            if (activeContextMenu != null)
            {
                activeContextMenu.Dispose();
            }
            activeContextMenu = new ContextMenu();
            return activeContextMenu;
        }
        #endregion

        #region Painting and Sizing Methods

        /// <summary>
        /// Dates the seven columns from currentDay onward, labels each as "ddd dd MMM" in the
        /// current culture, stores (int)DayOfWeek as DayNumber, 0 for Sunday to 6 for Saturday, and
        /// shows the holiday name when GetHolidayInfo finds one. When currentDay is a Wednesday the
        /// columns carry DayNumber 3, 4, 5, 6, 0, 1, 2. It must run before
        /// PopulateAvailableWorkLists, which places buttons by these dates, day numbers and holiday
        /// flags.
        /// </summary>
        private void PopulateDayLabels()
        {
            dayOneLabel.Text = currentDay.ToString("ddd dd MMM");
            rondDayOne.Date = currentDay;
            rondDayOne.DayNumber = (int) rondDayOne.Date.DayOfWeek;
            GetHolidayInfo(ref rondDayOne);
            if (rondDayOne.IsHoliday)
            {
                holidayOneLabel.Text = rondDayOne.HolidayInfo.holidayName;
                holidayOneLabel.Visible = true;
            }
            else
            {
                holidayOneLabel.Visible = false;
            }

            dayTwoLabel.Text = currentDay.AddDays(1).ToString("ddd dd MMM");
            rondDayTwo.Date = currentDay.AddDays(1);
            rondDayTwo.DayNumber = (int) rondDayTwo.Date.DayOfWeek;
            GetHolidayInfo(ref rondDayTwo);
            if (rondDayTwo.IsHoliday)
            {
                holidayTwoLabel.Text = rondDayTwo.HolidayInfo.holidayName;
                holidayTwoLabel.Visible = true;
            }
            else
            { 
                holidayTwoLabel.Visible = false;
            }

            dayThreeLabel.Text = currentDay.AddDays(2).ToString("ddd dd MMM");
            rondDayThree.Date = currentDay.AddDays(2);
            rondDayThree.DayNumber = (int) rondDayThree.Date.DayOfWeek;
            GetHolidayInfo(ref rondDayThree);
            if (rondDayThree.IsHoliday)
            {
                holidayThreeLabel.Text = rondDayThree.HolidayInfo.holidayName;
                holidayThreeLabel.Visible = true;
            }
            else
            {
                holidayThreeLabel.Visible = false;
            }

            dayFourLabel.Text = currentDay.AddDays(3).ToString("ddd dd MMM");
            rondDayFour.Date = currentDay.AddDays(3);
            rondDayFour.DayNumber = (int) rondDayFour.Date.DayOfWeek;
            GetHolidayInfo(ref rondDayFour);
            if (rondDayFour.IsHoliday)
            {
                holidayFourLabel.Text = rondDayFour.HolidayInfo.holidayName;
                holidayFourLabel.Visible = true;
            }
            else
            {
                holidayFourLabel.Visible = false;
            }

            dayFiveLabel.Text = currentDay.AddDays(4).ToString("ddd dd MMM");
            rondDayFive.Date = currentDay.AddDays(4);
            rondDayFive.DayNumber = (int) rondDayFive.Date.DayOfWeek;
            GetHolidayInfo(ref rondDayFive);
            if (rondDayFive.IsHoliday)
            {
                holidayFiveLabel.Text = rondDayFive.HolidayInfo.holidayName;
                holidayFiveLabel.Visible = true;
            }
            else
            {
                holidayFiveLabel.Visible = false;
            }

            daySixLabel.Text = currentDay.AddDays( 5 ).ToString( "ddd dd MMM" );
            rondDaySix.Date = currentDay.AddDays(5);
            rondDaySix.DayNumber = (int) rondDaySix.Date.DayOfWeek;
            GetHolidayInfo(ref rondDaySix);
            if (rondDaySix.IsHoliday)
            {
                holidaySixLabel.Text = rondDaySix.HolidayInfo.holidayName;
                holidaySixLabel.Visible = true;
            }
            else
            {
                holidaySixLabel.Visible = false;
            }

            daySevenLabel.Text = currentDay.AddDays(6).ToString("ddd dd MMM");
            rondDaySeven.Date = currentDay.AddDays(6);
            rondDaySeven.DayNumber = (int) rondDaySeven.Date.DayOfWeek;
            GetHolidayInfo(ref rondDaySeven);
            if (rondDaySeven.IsHoliday)
            {
                holidaySevenLabel.Text = rondDaySeven.HolidayInfo.holidayName;
                holidaySevenLabel.Visible = true;
            }
            else
            {
                holidaySevenLabel.Visible = false;
            }
        }

        /// <summary>
        /// Creates at most one button per work list per column, walking scheduledWorkLists in order
        /// so each column stacks its buttons in list order. Repeating work lists are placed through
        /// each weekday in WorkListRepeat and skipped on holiday columns; one-off work lists go
        /// only on the column whose date equals WorkListDate, holiday or not. A work list is shown
        /// only if one of its groups equals one of selectedGroups, and nothing is shown when
        /// selectedGroups is null.
        /// </summary>
        private void PopulateAvailableWorkLists()
        {
            foreach (var worklist in scheduledWorkLists)
            {
                if (worklist.WorkListRepeat != null)
                {
                    foreach ( int day in worklist.WorkListRepeat )
                    {
                        // WhichDayIsThis prefers the column matching WorkListDate, so when that
                        // date is inside the strip every weekday in the repeat list resolves to
                        // that one column, and the duplicate check below keeps a single button
                        // there.
                        RondDay thisDay = WhichDayIsThis( worklist, day );
                        if (thisDay == null || thisDay.IsHoliday || selectedGroups == null)
                        {
                            continue;
                        }

                        // Every selected group is tried; a match in any one is enough, and later
                        // matches find the existing button and stop.
                        foreach ( string group in selectedGroups )
                        {
                            foreach ( string workListGroup in worklist.WorkListGroups )
                            {
                                if ( workListGroup == group )
                                {
                                    bool activeOrAlreadyAdded = false;
                                    foreach( RondCheckBox rondCheckBox in selectedWorkListButtons )
                                    {
                                        //Check if the checkbox references the same WorkList
                                        ScheduledWorkListMetaData swlmd = rondCheckBox.Tag as ScheduledWorkListMetaData;
                                        // A repeating work list counts as already shown when a
                                        // button with the same ListRef exists for this date.
                                        if( swlmd != null && swlmd.ListRef == worklist.ListRef && rondCheckBox.InstanceDate == thisDay.Date )
                                        {
                                            activeOrAlreadyAdded = true;
                                            break;
                                        }
                                    }

                                    if ( activeOrAlreadyAdded )
                                    {
                                        // if there is already a button and it's activated, break this foreach loop
                                        // leaving the other deactivated button or new button generation to be
                                        // performed by other groups. 
                                        break;    
                                    }

                                    // The button's group is the work list's first group, which
                                    // need not be the group that matched.
                                    RondCheckBox button = CreateACheckBox(worklist, thisDay.Date);
                                    thisDay.Buttons.Add(button);
                                    selectedWorkListButtons.Add( button );

                                    // Leaves the inner group loop only; the outer loop goes on,
                                    // but its next match meets the duplicate check.
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // -1 equals no DayNumber, so only a WorkListDate inside the strip yields a
                    // column.
                    var thisDay = WhichDayIsThis(worklist, -1);
                    if (thisDay == null || selectedGroups == null)
                    {
                        continue;
                    }

                    foreach (string group in selectedGroups)
                    {
                        foreach (string workListGroup in worklist.WorkListGroups)
                        {
                            if (workListGroup == group)
                            {
                                bool activeOrAlreadyAdded = false;
                                foreach (RondCheckBox rondCheckBox in selectedWorkListButtons)
                                {
                                    // One-off work lists are matched by name rather than ListRef,
                                    // so a second one-off list with the same name on the same date
                                    // gets no button of its own.
                                    if (rondCheckBox.WorkListName == worklist.WorkListName && rondCheckBox.InstanceDate == thisDay.Date)
                                    {
                                        activeOrAlreadyAdded = true;
                                        break;
                                    }
                                }

                                if (activeOrAlreadyAdded)
                                {
                                    // if there is already a button and it's activated, break this foreach loop
                                    // leaving the other deactivated button or new button generation to be
                                    // performed by other groups. 
                                    break;
                                }

                                RondCheckBox button = CreateACheckBox(worklist, thisDay.Date);
                                thisDay.Buttons.Add(button);
                                selectedWorkListButtons.Add(button);
                                break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Tears down the tooltip and all buttons and sets every column to null; after this
        /// RebuildView and the other methods that walk the columns would meet null columns.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown: shutting down rond view");
            SuspendLayout();

            if ( toolTip != null )
            {
                toolTip.Dispose();
                toolTip = null;
            }
            if ( rondDayOne != null )
            {
                ClearButtonsFromRondDay( rondDayOne );
                rondDayOne = null;
            }
            if ( rondDayTwo != null )
            {
                ClearButtonsFromRondDay( rondDayTwo );
                rondDayTwo = null;
            }
            if ( rondDayThree != null )
            {
                ClearButtonsFromRondDay( rondDayThree );
                rondDayThree = null;
            }
            if ( rondDayFour != null )
            {
                ClearButtonsFromRondDay( rondDayFour );
                rondDayFour = null;
            }
            if ( rondDayFive != null )
            {
                ClearButtonsFromRondDay( rondDayFive );
                rondDayFive = null;
            }
            if ( rondDaySix != null )
            {
                ClearButtonsFromRondDay( rondDaySix );
                rondDaySix = null;
            }
            if ( rondDaySeven != null )
            {
                ClearButtonsFromRondDay( rondDaySeven );
                rondDaySeven = null;
            }
            if ( selectedWorkListButtons != null )
            {
                selectedWorkListButtons.Clear( );
            }
        }

        /// <summary>
        /// Unhooks the panel drag handlers and arrow button clicks, lets the base class dispose the
        /// child controls, then disposes the images set on the arrow and date buttons in Initialize
        /// and the last context menu.
        /// </summary>
        protected override void Dispose ( bool disposing )
        {
            panel.DragDrop -= new System.Windows.Forms.DragEventHandler(this.panel_DragDrop);
            panel.DragEnter -= new System.Windows.Forms.DragEventHandler(this.panel_DragEnter);
            panel.DragOver -= new System.Windows.Forms.DragEventHandler(this.panel_DragOver);
            panel.DragLeave -= new System.EventHandler(this.panel_DragLeave);
            moveLeftDayButton.Click -= new System.EventHandler(this.moveLeftDayButton_Click);
            moveRightDayButton.Click -= new System.EventHandler(this.moveRightDayButton_Click);
            moveLeftWeekButton.Click -= new System.EventHandler(this.moveLeftWeekButton_Click);
            moveRightWeekButton.Click -= new System.EventHandler(this.moveRightWeekButton_Click);

            base.Dispose ( disposing );
            moveRightWeekButton.Image.Dispose();
            moveLeftWeekButton.Image.Dispose();
            moveRightDayButton.Image.Dispose();
            moveLeftDayButton.Image.Dispose();
            dateButton.Image.Dispose();

            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                if (activeContextMenu != null)
                {
                    activeContextMenu.Dispose();
                    activeContextMenu = null;
                }
            }

            // Clearing every event field leaves this view holding no references to its
            // subscribers.
            onExportWorklist = null;
            onExportAllWorklists = null;
            onImportWorklist = null;
            onCurrentDateChanged = null;
            onEditOrDeleteScheduledWorkListHandler = null;
            onDuplicateScheduledWorkListHandler = null;
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support. Do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            moveLeftDayButton = new System.Windows.Forms.Button();
            moveRightDayButton = new System.Windows.Forms.Button();
            moveLeftWeekButton = new System.Windows.Forms.Button();
            moveRightWeekButton = new System.Windows.Forms.Button();
            panel = new ZenlaDex.Framework.ScrollingPanel();
            daySixLabel = new System.Windows.Forms.Label();
            dayFiveLabel = new System.Windows.Forms.Label();
            dayFourLabel = new System.Windows.Forms.Label();
            dayThreeLabel = new System.Windows.Forms.Label();
            dayTwoLabel = new System.Windows.Forms.Label();
            dayOneLabel = new System.Windows.Forms.Label();
            daySevenLabel = new System.Windows.Forms.Label();
            holidayOneLabel = new System.Windows.Forms.Label();
            holidayTwoLabel = new System.Windows.Forms.Label();
            holidayThreeLabel = new System.Windows.Forms.Label();
            holidayFourLabel = new System.Windows.Forms.Label();
            holidayFiveLabel = new System.Windows.Forms.Label();
            holidaySixLabel = new System.Windows.Forms.Label();
            holidaySevenLabel = new System.Windows.Forms.Label();
            panel.SuspendLayout();
            SuspendLayout();
            // 
            // moveLeftDayButton
            // 
            moveLeftDayButton.Location = new System.Drawing.Point(468, 136);
            moveLeftDayButton.Name = "moveLeftDayButton";
            moveLeftDayButton.Size = new System.Drawing.Size(24, 20);
            moveLeftDayButton.TabIndex = 2;
            moveLeftDayButton.Click += new System.EventHandler(this.moveLeftDayButton_Click);
            // 
            // moveRightDayButton
            // 
            moveRightDayButton.Location = new System.Drawing.Point(496, 136);
            moveRightDayButton.Name = "moveRightDayButton";
            moveRightDayButton.Size = new System.Drawing.Size(20, 20);
            moveRightDayButton.TabIndex = 3;
            moveRightDayButton.Click += new System.EventHandler(this.moveRightDayButton_Click);
            // 
            // moveLeftWeekButton
            // 
            moveLeftWeekButton.Location = new System.Drawing.Point(440, 136);
            moveLeftWeekButton.Name = "moveLeftWeekButton";
            moveLeftWeekButton.Size = new System.Drawing.Size(24, 20);
            moveLeftWeekButton.TabIndex = 1;
            moveLeftWeekButton.Click += new System.EventHandler(this.moveLeftWeekButton_Click);
            // 
            // moveRightWeekButton
            // 
            moveRightWeekButton.Location = new System.Drawing.Point(520, 136);
            moveRightWeekButton.Name = "moveRightWeekButton";
            moveRightWeekButton.Size = new System.Drawing.Size(24, 20);
            moveRightWeekButton.TabIndex = 4;
            moveRightWeekButton.Click += new System.EventHandler(this.moveRightWeekButton_Click);
            // 
            // panel
            // 
            panel.Controls.Add(daySixLabel);
            panel.Controls.Add(dayFiveLabel);
            panel.Controls.Add(dayFourLabel);
            panel.Controls.Add(dayThreeLabel);
            panel.Controls.Add(dayTwoLabel);
            panel.Controls.Add(dayOneLabel);
            panel.Controls.Add(daySevenLabel);
            panel.Location = new System.Drawing.Point(12, 12);
            panel.Name = "panel";
            panel.Size = new System.Drawing.Size(556, 108);
            panel.TabIndex = 0;
            // 
            // daySixLabel
            // 
            daySixLabel.AutoSize = true;
            daySixLabel.Location = new System.Drawing.Point(350, 62);
            daySixLabel.Name = "daySixLabel";
            daySixLabel.Size = new System.Drawing.Size(81, 21);
            daySixLabel.TabIndex = 15;
            daySixLabel.Text = "daySixLabel";
            // 
            // dayFiveLabel
            // 
            dayFiveLabel.AutoSize = true;
            dayFiveLabel.Location = new System.Drawing.Point(290, 22);
            dayFiveLabel.Name = "dayFiveLabel";
            dayFiveLabel.Size = new System.Drawing.Size(88, 21);
            dayFiveLabel.TabIndex = 14;
            dayFiveLabel.Text = "dayFiveLabel";
            // 
            // dayFourLabel
            // 
            dayFourLabel.AutoSize = true;
            dayFourLabel.Location = new System.Drawing.Point(198, 66);
            dayFourLabel.Name = "dayFourLabel";
            dayFourLabel.Size = new System.Drawing.Size(91, 21);
            dayFourLabel.TabIndex = 13;
            dayFourLabel.Text = "dayFourLabel";
            // 
            // dayThreeLabel
            // 
            dayThreeLabel.AutoSize = true;
            dayThreeLabel.Location = new System.Drawing.Point(138, 26);
            dayThreeLabel.Name = "dayThreeLabel";
            dayThreeLabel.TabIndex = 12;
            dayThreeLabel.Text = "dayThreeLabel";
            // 
            // dayTwoLabel
            // 
            dayTwoLabel.AutoSize = true;
            dayTwoLabel.Location = new System.Drawing.Point(54, 66);
            dayTwoLabel.Name = "dayTwoLabel";
            dayTwoLabel.Size = new System.Drawing.Size(90, 21);
            dayTwoLabel.TabIndex = 11;
            dayTwoLabel.Text = "dayTwoLabel";
            // 
            // dayOneLabel
            // 
            dayOneLabel.AutoSize = true;
            dayOneLabel.Location = new System.Drawing.Point(10, 26);
            dayOneLabel.Name = "dayOneLabel";
            dayOneLabel.Size = new System.Drawing.Size(89, 21);
            dayOneLabel.TabIndex = 10;
            dayOneLabel.Text = "dayOneLabel";
            // 
            // daySevenLabel
            // 
            daySevenLabel.AutoSize = true;
            daySevenLabel.Location = new System.Drawing.Point(434, 30);
            daySevenLabel.Name = "daySevenLabel";
            daySevenLabel.Size = new System.Drawing.Size(101, 21);
            daySevenLabel.TabIndex = 9;
            daySevenLabel.Text = "daySevenLabel";
            // 
            // holidayOneLabel
            // 
            holidayOneLabel.BackColor = System.Drawing.SystemColors.Control;
            holidayOneLabel.Location = new System.Drawing.Point(304, 84);
            holidayOneLabel.Name = "holidayOneLabel";
            holidayOneLabel.TabIndex = 5;
            holidayOneLabel.Text = "holidayOneLabel";
            holidayOneLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            holidayOneLabel.Visible = false;
            // 
            // holidayTwoLabel
            // 
            holidayTwoLabel.Location = new System.Drawing.Point(240, 77);
            holidayTwoLabel.Name = "holidayTwoLabel";
            holidayTwoLabel.TabIndex = 6;
            holidayTwoLabel.Text = "holidayTwoLabel";
            holidayTwoLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            holidayTwoLabel.Visible = false;
            // 
            // holidayThreeLabel
            // 
            holidayThreeLabel.Location = new System.Drawing.Point(244, 81);
            holidayThreeLabel.Name = "holidayThreeLabel";
            holidayThreeLabel.TabIndex = 7;
            holidayThreeLabel.Text = "holidayThreeLabel";
            holidayThreeLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            holidayThreeLabel.Visible = false;
            // 
            // holidayFourLabel
            // 
            holidayFourLabel.Location = new System.Drawing.Point(248, 85);
            holidayFourLabel.Name = "holidayFourLabel";
            holidayFourLabel.TabIndex = 8;
            holidayFourLabel.Text = "holidayFourLabel";
            holidayFourLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            holidayFourLabel.Visible = false;
            // 
            // holidayFiveLabel
            // 
            holidayFiveLabel.Location = new System.Drawing.Point(252, 89);
            holidayFiveLabel.Name = "holidayFiveLabel";
            holidayFiveLabel.TabIndex = 9;
            holidayFiveLabel.Text = "holidayFiveLabel";
            holidayFiveLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            holidayFiveLabel.Visible = false;
            // 
            // holidaySixLabel
            // 
            holidaySixLabel.Location = new System.Drawing.Point(256, 93);
            holidaySixLabel.Name = "holidaySixLabel";
            holidaySixLabel.TabIndex = 10;
            holidaySixLabel.Text = "holidaySixLabel";
            holidaySixLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            holidaySixLabel.Visible = false;
            // 
            // holidaySevenLabel
            // 
            holidaySevenLabel.Location = new System.Drawing.Point(260, 97);
            holidaySevenLabel.Name = "holidaySevenLabel";
            holidaySevenLabel.TabIndex = 11;
            holidaySevenLabel.Text = "holidaySevenLabel";
            holidaySevenLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            holidaySevenLabel.Visible = false;
            // 
            // RondView
            // 
            AutoScroll = true;
            Controls.Add(holidaySevenLabel);
            Controls.Add(holidaySixLabel);
            Controls.Add(holidayFiveLabel);
            Controls.Add(holidayFourLabel);
            Controls.Add(holidayThreeLabel);
            Controls.Add(holidayTwoLabel);
            Controls.Add(holidayOneLabel);
            Controls.Add(panel);
            Controls.Add(moveRightDayButton);
            Controls.Add(moveLeftDayButton);
            Controls.Add(moveRightWeekButton);
            Controls.Add(moveLeftWeekButton);
            Name = "RondView";
            Size = new System.Drawing.Size(580, 176);
            panel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Methods to draw the view

        /// <summary>
        /// Draws the grid on every repaint: a line just under the day labels and six vertical
        /// separators at multiples of dayWidth, at 80, 160, ..., 480 for a dayWidth of 80. During a
        /// drag it adds a 3-pixel line across the dragged button's column at the cursor height to
        /// show where the work list will land; the drag handlers call Refresh on each move so the
        /// line follows the mouse.
        /// </summary>
        private void panel_Paint(object sender, PaintEventArgs e)
        {
            // Recomputed here so the separators match the panel's current width.
            CalculateDayWidth();
            // Line under day label
            using (var pen = new Pen(GuiColors.FrameForeColor, 1f))
            {
                int y = dayOneLabel.Top + dayOneLabel.Height + 2;
                e.Graphics.DrawLine( pen, new Point( 5, y ), new Point( panel.Width - 5, y ) );

                // Vertical Separators
                for ( int j = 1; j < 7; j++ )
                {
                    int x = dayWidth * j;
                    e.Graphics.DrawLine( pen, new Point( x, dayOneLabel.Top ), new Point( x, panel.Height -5 ) );
                }
            }
            // The permission is checked again so the insertion line never shows for a user who
            // cannot reorder.
            if ( isDraggingWorklist && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REORDER"))
            {
                using (var pen = new Pen(GuiColors.LightLine, 3f))
                {
                    Point clientPos = panel.PointToClient( Cursor.Position );

                    e.Graphics.DrawLine( pen, new Point( leftEdge, clientPos.Y ), new Point( rightEdge, clientPos.Y ) );
                }
            }
        }

        /// <summary>
        /// Resizing the view
        /// </summary>
        private void RondView_Layout(object sender, LayoutEventArgs e)
        {
            // Scrolling back to the top first makes the locations set below absolute panel
            // coordinates rather than offsets from the current scroll position. The panel then
            // fills the width and all the height except the row of navigation buttons: a 580 by
            // 176 view with 22-pixel buttons gives a 580 by 154 panel.
            panel.AutoScrollPosition = new Point( 0, 0 );
            SuspendLayout();

            panel.Location = new Point( 0, 0 );
            panel.Size = new Size( ClientSize.Width, ClientSize.Height - moveRightWeekButton.Height - panel.Top );
            CalculateDayWidth();

            // Column i spans dayWidth * i to dayWidth * (i + 1). The day label is centred in it at
            // y 15, with the offset clamped to 0 when the label is wider than the column: for
            // dayWidth 80 a 60-pixel label sits 10 pixels in and a 90-pixel one at the column
            // edge. The holiday label goes 10 pixels in and one label height below the day label,
            // and the column's buttons start 5 pixels in.
            for ( int i = 0; i < 7; i++ )
            {
                int startOfDay = dayWidth * i;
                int endOfDay = dayWidth * (i + 1);
                switch ( i )
                {
                    case 0:
                    {
                        int oneX = ( endOfDay - startOfDay - dayOneLabel.Width ) / 2;
                        if ( oneX < 0 )
                        {
                            oneX = 0;
                        }
                        dayOneLabel.Location = new Point( startOfDay + oneX, 15 );
                        holidayOneLabel.Location = new Point( startOfDay + 10, dayOneLabel.Bottom + dayOneLabel.Height );
                        GuiUtilities.AutoGrowLabel( holidayOneLabel, dayOneLabel.Height, dayWidth );
                        // Column one uses 5 directly, the same value startOfDay + 5 gives for
                        // startOfDay 0.
                        rondDayOne.Left = 5;
                        break;
                    }
                    case 1:
                    {
                        int twoX = ( endOfDay - startOfDay - dayTwoLabel.Width ) / 2;
                        if ( twoX < 0 )
                        {
                            twoX = 0;
                        }
                        dayTwoLabel.Location = new Point( startOfDay + twoX, 15 );
                        holidayTwoLabel.Location = new Point( startOfDay + 10, dayTwoLabel.Bottom + dayTwoLabel.Height );
                        GuiUtilities.AutoGrowLabel( holidayTwoLabel, dayOneLabel.Height, dayWidth );
                        rondDayTwo.Left = startOfDay + 5;
                        break;
                    }
                    case 2:
                    {
                        int threeX = ( endOfDay - startOfDay - dayThreeLabel.Width ) / 2;
                        if ( threeX < 0 )
                        {
                            threeX = 0;
                        }
                        dayThreeLabel.Location = new Point( startOfDay + threeX, 15 );
                        holidayThreeLabel.Location = new Point( startOfDay + 10, dayThreeLabel.Bottom + dayThreeLabel.Height );
                        GuiUtilities.AutoGrowLabel( holidayThreeLabel, dayOneLabel.Height, dayWidth );
                        rondDayThree.Left = startOfDay + 5;
                        break;
                    }
                    case 3:
                    {
                        int fourX = ( endOfDay - startOfDay - dayFourLabel.Width ) / 2;
                        if ( fourX < 0 )
                        {
                            fourX = 0;
                        }
                        dayFourLabel.Location = new Point( startOfDay + fourX, 15 );
                        holidayFourLabel.Location = new Point( startOfDay + 10, dayFourLabel.Bottom + dayFourLabel.Height );
                        GuiUtilities.AutoGrowLabel( holidayFourLabel, dayOneLabel.Height, dayWidth );
                        rondDayFour.Left = startOfDay + 5;
                        break;
                    }
                    case 4:
                    {
                        int fiveX = ( endOfDay - startOfDay - dayFiveLabel.Width ) / 2;
                        if ( fiveX < 0 )
                        {
                            fiveX = 0;
                        }
                        dayFiveLabel.Location = new Point( startOfDay + fiveX, 15 );
                        holidayFiveLabel.Location = new Point( startOfDay + 10, dayFiveLabel.Bottom + dayFiveLabel.Height );
                        GuiUtilities.AutoGrowLabel( holidayFiveLabel, dayOneLabel.Height, dayWidth );
                        rondDayFive.Left = startOfDay + 5;
                        break;
                    }
                    case 5:
                    {
                        int sixX = ( endOfDay - startOfDay - daySixLabel.Width ) / 2;
                        if ( sixX < 0 )
                        {
                            sixX = 0;
                        }
                        daySixLabel.Location = new Point( startOfDay + sixX, 15 );
                        holidaySixLabel.Location = new Point( startOfDay + 10, daySixLabel.Bottom + daySixLabel.Height );
                        GuiUtilities.AutoGrowLabel( holidaySixLabel, dayOneLabel.Height, dayWidth );
                        rondDaySix.Left = startOfDay + 5;
                        break;
                    }
                    case 6:
                    {
                        int sevenX = ( endOfDay - startOfDay - daySevenLabel.Width ) / 2;
                        if ( sevenX < 0 )
                        {
                            sevenX = 0;
                        }
                        daySevenLabel.Location = new Point( startOfDay + sevenX, 15 );
                        holidaySevenLabel.Location = new Point( startOfDay + 10, daySevenLabel.Bottom + daySevenLabel.Height );
                        GuiUtilities.AutoGrowLabel( holidaySevenLabel, dayOneLabel.Height, dayWidth );
                        rondDaySeven.Left = startOfDay + 5;
                        break;
                    }
                }
            }

            // The date button takes the bottom-right corner and the four arrow buttons are chained
            // leftwards from it: next week, next day, previous day, previous week.
            dateButton.Location = new Point( ClientSize.Width - dateButton.Width - 1, ClientSize.Height - dateButton.Height );
            moveRightWeekButton.Location = new Point( dateButton.Left - moveRightWeekButton.Width, dateButton.Top );
            moveRightDayButton.Location = new Point( moveRightWeekButton.Left - moveRightDayButton.Width, moveRightWeekButton.Top );
            moveLeftDayButton.Location = new Point( moveRightDayButton.Left - moveLeftDayButton.Width, moveRightWeekButton.Top );
            moveLeftWeekButton.Location = new Point( moveLeftDayButton.Left - moveLeftWeekButton.Width, moveRightWeekButton.Top );

            // The calendar goes just above and to the left of the date button.
            calendar.Location = new Point( dateButton.Left - calendar.Width - 2, dateButton.Top - calendar.Height - 2 );

            // Buttons are placed only after every column has its new Left value.
            SizeAndMoveWorkListButtons();
            Invalidate();


            ResumeLayout();
        }

        /// <summary>
        /// Stacks one column's buttons downwards from top with 10 pixels between them, each
        /// dayWidth - 10 wide and tall enough for its wrapped text. A button narrower than 5 pixels
        /// keeps its height and stays hidden, since buttons are created invisible and only made
        /// visible here.
        /// </summary>
        private void SizeButtonsForRondDay( RondDay whichDay, int top )
        {
            foreach ( System.Windows.Forms.CheckBox button in whichDay.Buttons )
            {
                button.Location = new Point( whichDay.Left, top );
                button.Width = dayWidth - 10;

                if ( button.Width >= 5 )  // showing buttons
                {
                    bool widthLessThanLabel = true;

                    int buttonHeight;
                    // Text width plus 20 is taken as the width needed, and one more line is added
                    // each time a full button width is taken off it. With a text height of 15
                    // (line height 17), a text width of 130 and a button width of 70, the widths
                    // 150, 80 and 10 give three lines, so the height is 3 * 17 + 10 * 3 = 81 and
                    // the next button starts 91 pixels lower.
                    using ( Graphics g = CreateGraphics() )
                    {
                        buttonHeight = Convert.ToInt32( g.MeasureString( button.Text, Font ).Height ) + 2;
                        int labelWidth = Convert.ToInt32( g.MeasureString( button.Text, Font ).Width ) + 20;

                        int buttonWidth = button.Width;
                        int nBtnHeight = buttonHeight;
                        int lines = 1;
                        do
                        {
                            if ( labelWidth > buttonWidth )
                            {
                                nBtnHeight = nBtnHeight + buttonHeight;
                                labelWidth = labelWidth - buttonWidth;
                                lines++;
                            }
                            else
                            {
                                widthLessThanLabel = false;
                            }
                        } while ( widthLessThanLabel );

                        button.Height = nBtnHeight + 10 * lines;
                        top = button.Top + button.Height + 10;
                        button.Visible = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Every column starts its stack at the same height, 10 pixels below the day labels.
        /// </summary>
        private void SizeAndMoveWorkListButtons()
        {
            int bottom = dayOneLabel.Top + dayOneLabel.Height + 10;
            int top = bottom;

            for ( int i = 0; i < 7; i++ )
            {
                switch ( i )
                {
                    case 0:
                    {
                        SizeButtonsForRondDay( rondDayOne, top );
                        top = bottom;
                        break;
                    }
                    case 1:
                    {
                        SizeButtonsForRondDay( rondDayTwo, top );
                        top = bottom;
                        break;
                    }
                    case 2:
                    {
                        SizeButtonsForRondDay( rondDayThree, top );
                        top = bottom;
                        break;
                    }
                    case 3:
                    {
                        SizeButtonsForRondDay( rondDayFour, top );
                        top = bottom;
                        break;
                    }
                    case 4:
                    {
                        SizeButtonsForRondDay( rondDayFive, top );
                        top = bottom;
                        break;
                    }
                    case 5:
                    {
                        SizeButtonsForRondDay( rondDaySix, top );
                        top = bottom;
                        break;
                    }
                    case 6:
                    {
                        SizeButtonsForRondDay( rondDaySeven, top );
                        top = bottom;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the strip from scratch: removes and disposes every button, creates seven empty
        /// RondDay objects, dates and labels them, creates buttons for the visible work lists,
        /// checks the ones held by the current mode's list and lays everything out. The order
        /// matters, because buttons need dated columns and checking needs the buttons. Any
        /// exception is logged through ExceptionLogger and the view keeps whatever state it had
        /// reached.
        /// </summary>
        private void RebuildView()
        {
            try
            {
                // Start from the beginning
                SuspendLayout();

                ClearButtonsFromRondDay( rondDayOne );
                ClearButtonsFromRondDay( rondDayTwo );
                ClearButtonsFromRondDay( rondDayThree );
                ClearButtonsFromRondDay( rondDayFour );
                ClearButtonsFromRondDay( rondDayFive );
                ClearButtonsFromRondDay( rondDaySix );
                ClearButtonsFromRondDay( rondDaySeven );

                rondDayOne = null;
                rondDayOne = new RondDay();

                rondDayTwo = null;
                rondDayTwo = new RondDay();

                rondDayThree = null;
                rondDayThree = new RondDay();

                rondDayFour = null;
                rondDayFour = new RondDay();

                rondDayFive = null;
                rondDayFive = new RondDay();

                rondDaySix = null;
                rondDaySix = new RondDay();

                rondDaySeven = null;
                rondDaySeven = new RondDay();

                selectedWorkListButtons.Clear( );

                PopulateDayLabels();
                PopulateAvailableWorkLists();
                if (tagging)
                {
                    HighlightWorkListsContainSelectedStudy();
                }
                else
                {
                    SelectWorkLists();
                }
                PerformLayout();

                ResumeLayout();

            }
            catch (Exception e)
            {
                ExceptionLogger.LogException( e, "could not rebuild view: ", true );
            }
        }
        
        /// <summary>
        /// Keeps 20 pixels of the panel width out of the seven columns and drops the remainder: a
        /// 580-pixel panel gives (580 - 20) / 7 = 80, and a 585-pixel one also gives 80.
        /// </summary>
        private void CalculateDayWidth()
        {
            dayWidth = ( panel.Width - 20 ) / 7;
        }

        /// <summary>
        /// Finds the column a work list belongs on: first the column whose date equals
        /// WorkListDate, and only when none does, the column whose DayNumber equals
        /// dayWeAreLookingFor, provided that weekday is in WorkListRepeat. Returns null when
        /// neither applies, so the work list gets no button. With dayWeAreLookingFor -1 only the
        /// date test can succeed.
        /// </summary>
        private RondDay WhichDayIsThis(ScheduledWorkListMetaData workList, int dayWeAreLookingFor)
        {
            RondDay theDay = null;

            if (Utilities.CompareDays(workList.WorkListDate, rondDayOne.Date))
            {
                theDay = rondDayOne;
            }
            if (Utilities.CompareDays(workList.WorkListDate, rondDayTwo.Date))
            {
                theDay = rondDayTwo;
            }
            if (Utilities.CompareDays(workList.WorkListDate, rondDayThree.Date))
            {
                theDay = rondDayThree;
            }
            if (Utilities.CompareDays(workList.WorkListDate, rondDayFour.Date))
            {
                theDay = rondDayFour;
            }
            if (Utilities.CompareDays(workList.WorkListDate, rondDayFive.Date))
            {
                theDay = rondDayFive;
            }
            if (Utilities.CompareDays(workList.WorkListDate, rondDaySix.Date))
            {
                theDay = rondDaySix;
            }
            if (Utilities.CompareDays(workList.WorkListDate, rondDaySeven.Date))
            {
                theDay = rondDaySeven;
            }

            if (theDay == null && workList.WorkListRepeat != null)
            {
                foreach (int repeatWeekday in workList.WorkListRepeat)
                {
                    if (repeatWeekday == dayWeAreLookingFor)
                    {
                        // ok, we really are looking for it!
                        if (repeatWeekday == rondDayOne.DayNumber)
                        {
                            theDay = rondDayOne;
                            break;
                        }
                        if (repeatWeekday == rondDayTwo.DayNumber)
                        {
                            theDay = rondDayTwo;
                            break;
                        }
                        if (repeatWeekday == rondDayThree.DayNumber)
                        {
                            theDay = rondDayThree;
                            break;
                        }
                        if (repeatWeekday == rondDayFour.DayNumber)
                        {
                            theDay = rondDayFour;
                            break;
                        }
                        if (repeatWeekday == rondDayFive.DayNumber)
                        {
                            theDay = rondDayFive;
                            break;
                        }
                        if (repeatWeekday == rondDaySix.DayNumber)
                        {
                            theDay = rondDaySix;
                            break;
                        }
                        if (repeatWeekday == rondDaySeven.DayNumber)
                        {
                            theDay = rondDaySeven;
                            break;
                        }
                    }
                }
            }

            return theDay;
        }

        #endregion

        #region Mouse Clicking & Button Processing

        /// <summary>
        /// Creates the check box button that shows a work list instance on the given day.
        /// </summary>
        /// <param name="workList">The work list the button stands for.</param>
        /// <param name="instanceDate">The date of this instance of the work list.</param>
        private RondCheckBox CreateACheckBox( WorkListMetaData workList, DateTime instanceDate )
        {
            log.Debug("CreateACheckBox: creating button: " + workList.WorkListName);
            // Buttons start hidden; SizeButtonsForRondDay shows them once they are sized. Tag
            // holds the work list itself, which the click, drag and menu handlers read back.
            var button = new RondCheckBox
            {
                Visible = false,
                Group = workList.WorkListGroups.Count > 0 ? workList.WorkListGroups[0].ToString() : "",
                InstanceDate = instanceDate,
                WorkListName = workList.WorkListName,
                TabStop = false,
                BackColor = GuiColors.ButtonBackColor,
                ForeColor = GuiColors.ButtonForeColor,
                Appearance = Appearance.Button,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = workList.WorkListName,
                Name = workList.WorkListName + "-" + instanceDate.DayOfWeek,
                Width = dayWidth - 10,
                Tag = workList
            };
            //When AAG is disabled AAG tooltip will not be populated
            try
            {
                // A failure to fetch the comment is only logged, so the button is still created,
                // without a tooltip.
                toolTip.SetToolTip(button, AtAGlanceRondListController.GetScheduledWorkListComment(workList));
            }
            catch(Exception exc)
            {
                log.Error("CreateACheckBox: could not set tooltip", exc);
            }

            // Drag handlers are hooked only for users allowed to reorder; click and right-click
            // handlers are hooked for every user.
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REORDER"))
            {
                button.AllowDrop = true;
                button.MouseMove += new System.Windows.Forms.MouseEventHandler(this.worklist_MouseMove);
                button.DragDrop += new System.Windows.Forms.DragEventHandler(this.worklist_DragDrop);
                button.DragEnter += new System.Windows.Forms.DragEventHandler(this.worklist_DragEnter);
            }
            //Always allow to select worklist in two ways: click or context menu
            {
                button.Click += new System.EventHandler(this.worklist_Click);
                button.MouseUp += new System.Windows.Forms.MouseEventHandler(this.worklist_MouseUp);
                button.MouseDown += new System.Windows.Forms.MouseEventHandler(this.worklist_MouseDown);
            }

            button.BringToFront( );
            // Adding the button to the panel makes it scroll with the columns;
            // ClearButtonsFromRondDay takes it off again.
            panel.Controls.Add( button );

            return button;
        }

        /// <summary>
        /// CheckBox flips Checked before raising Click, so Checked here is the new state. The
        /// colours are swapped as a second checked cue, then the change goes to the selection list
        /// or, in tagging mode, to the study lists.
        /// </summary>
        private void worklist_Click(object sender, EventArgs e)
        {
            RondCheckBox button = (RondCheckBox)sender;
            
            ToggleButtonColour( button );

            //Do different things dependent of the view mode
            if (tagging)
            {
                if (button.Checked)
                {
                    AddStudyToWorklist(button);
                }
                else
                {
                    RemoveStudyFromWorklist(button);
                }
            }
            else
            {
                if (button.Checked)
                {
                    ActivateWorklist(button);
                }
                else
                {
                    DeactivateWorklist(button);
                }
            }
        }
        
        /// <summary>
        /// Builds a new entry describing this button's instance and appends it to
        /// SelectedScheduledWorkLists.
        /// </summary>
        private void ActivateWorklist(RondCheckBox button)
        {
            //Button checked as selected, we need to add a worklist to selected worklists
            var worklistToAdd = CreateWorklistMetaDataItem(button);
            log.DebugFormat("{0}activate worklist: {1}, date: {2}", "ActivateWorklist: ", worklistToAdd.WorkListName, worklistToAdd.ThisInstanceDate);
            selectedScheduledWorkLists.Add(worklistToAdd);
        }

        /// <summary>
        /// Removes the first selected entry whose schedule reference and instance date match the
        /// button; breaking right after Remove keeps the foreach from stepping on through the
        /// changed list. Entries without ScheduledWorkListDetails never match.
        /// </summary>
        private void DeactivateWorklist(RondCheckBox button)
        { 
            //Button unchecked as selected, we need to remove a worklist from selected worklists
            foreach (var scheduleWorksList in selectedScheduledWorkLists)
            {
                if (IsWorklistForThisButton(scheduleWorksList, button))
                {
                    log.DebugFormat("{0}deactivate worklist: {1}, date: {2}", "DeactivateWorklist: ", scheduleWorksList.WorkListName, scheduleWorksList.ThisInstanceDate);
                    selectedScheduledWorkLists.Remove(scheduleWorksList);
                    break;
                }
            }
        }

        /// <summary>
        /// Checking a button in tagging mode either takes back a pending removal, when this
        /// instance is queued in scheduledWorkListsForRemovingStudy because it held the study and
        /// was unchecked earlier, or queues a new addition in taggedWorkLists. The return right
        /// after Remove ends the loop before the changed list is enumerated again.
        /// </summary>
        private void AddStudyToWorklist(RondCheckBox button)
        { 
            //Check if the study was already removed from the worklist
            foreach(WorkListMetaData removedScheduleWorkList in scheduledWorkListsForRemovingStudy)
            {
                if(IsWorklistForThisButton(removedScheduleWorkList, button))
                {
                    log.DebugFormat("{0}cancel adding the study to worklist: {1}, date: {2}", "AddStudyToWorklist: ", removedScheduleWorkList.WorkListName, removedScheduleWorkList.ThisInstanceDate);
                    scheduledWorkListsForRemovingStudy.Remove(removedScheduleWorkList);
                    return;
                }               
            }

            // Button checked as worklist with tagged study, we need to add the worklist to tagged worklists
            var workListToAdd = CreateWorklistMetaDataItem(button);
            log.DebugFormat("{0}add study to worklist: {1}, date: {2}", "AddStudyToWorklist: ", workListToAdd.WorkListName, workListToAdd.ThisInstanceDate);
            taggedWorkLists.Add(workListToAdd);
            return;
        }

        /// <summary>
        /// Unchecking reverses the previous step: an instance that already held the study is queued
        /// once for removal, and otherwise a pending addition for this instance is taken back out
        /// of taggedWorkLists. When the instance is already queued for removal the first loop goes
        /// on and the tagged list is searched as well.
        /// </summary>
        private void RemoveStudyFromWorklist(RondCheckBox button)
        { 
            //Button unchecked as the worklist with the tagged study, we need to add a worklist to list of worklists for removing
            foreach (var worklist in scheduledWorkListsContainSelectedStudy)
            {
                if (IsWorklistForThisButton(worklist, button))
                {
                    log.DebugFormat("{0}remove study from worklist: {1}, date: {2}", "RemoveStudyFromWorklist: ", worklist.WorkListName, worklist.ThisInstanceDate);
                    if (!scheduledWorkListsForRemovingStudy.Contains(worklist))
                    {
                        scheduledWorkListsForRemovingStudy.Add(worklist);
                        return;
                    }
                }
            }
            //Check the worklists in tagged worklists
            foreach (var worklist in taggedWorkLists)
            {
                if (IsWorklistForThisButton(worklist, button))
                {
                    log.DebugFormat("{0}cancel adding study to worklist: {1}, date: {2}", "RemoveStudyFromWorklist: ", worklist.WorkListName, worklist.ThisInstanceDate);
                    taggedWorkLists.Remove(worklist);
                    break;
                }
            }
        }

        /// <summary>
        /// Swapped colours mark the checked state; a second swap restores the original colours, so
        /// successive clicks alternate between them.
        /// </summary>
        private static void ToggleButtonColour( RondCheckBox button )
        {
            Color temp = button.ForeColor;
            button.ForeColor = button.BackColor;
            button.BackColor = temp;
        }

        /// <summary>
        /// Turns the button's Tag into a one-instance work list entry. ListRef is read from the
        /// first entry of ScheduledWorkListDetails.ScheduledList, so the Tag must have details with
        /// at least one scheduled list. The caption joins name, group and short date: name Chest
        /// and group CT give "Chest - CT - " followed by the instance date in the culture's short
        /// date form, and the same text becomes ThisInstanceName.
        /// </summary>
        private static WorkListMetaData CreateWorklistMetaDataItem(RondCheckBox button)
        {
            ScheduledWorkListMetaData scheduledWorkListMetaData = (ScheduledWorkListMetaData) button.Tag;
            var workListMetaData = new WorkListMetaData
            {
                WorkListName = scheduledWorkListMetaData.WorkListName,
                WorkListActive = true,
                WorkListCanBeTagged = scheduledWorkListMetaData.WorkListCanBeTagged,
                ScheduledWorkListDetails = scheduledWorkListMetaData.ScheduledWorkListDetails,
                ListRef = scheduledWorkListMetaData.ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef,
                WorkListCaption = button.WorkListName + " - " + button.Group + " - " + button.InstanceDate.ToShortDateString(),
                WorkListColumns = scheduledWorkListMetaData.WorkListColumns,
                WorkListGroups = scheduledWorkListMetaData.WorkListGroups,
                ThisInstanceDate = button.InstanceDate,
                ThisInstanceGroup = button.Group,
                WorkListType = scheduledWorkListMetaData.WorkListType
            };
            workListMetaData.ThisInstanceName = workListMetaData.WorkListCaption;
            
            return workListMetaData;
        }

        /// <summary>
        /// Matches an entry to a button when the first scheduled list reference of each is the same
        /// and Utilities.CompareDays accepts the entry's instance date against the button's; an
        /// entry without ScheduledWorkListDetails never matches.
        /// </summary>
        private static bool IsWorklistForThisButton(WorkListMetaData worklist, RondCheckBox button)
        {
            return (worklist.ScheduledWorkListDetails != null &&
                 worklist.ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef == ((ScheduledWorkListMetaData)button.Tag).ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef &&
                 Utilities.CompareDays(worklist.ThisInstanceDate, button.InstanceDate));
        }

        #endregion

        /// <summary>
        /// Right-clicking a button remembers its work list and builds a menu from the user's
        /// permissions: Edit, Duplicate and, when the Tag is a scheduled work list, Delete, Export
        /// for a non-RIS list, and Export All when any work list in scheduledWorkLists is not RIS,
        /// even if the clicked one is. The menu is shown only if at least one item was added.
        /// </summary>
        private void worklist_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var sourceButton = sender as RondCheckBox;
                if (sourceButton == null)
                    return;
                scheduledWorklistToEdit = sourceButton.Tag as ScheduledWorkListMetaData;

                var contextMenu = NewContextMenu();

                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.EDIT"))
                {
                    var itemEdit = new MenuItem(LR.GetString("LR_EDIT"), editMenu_Click);
                    contextMenu.MenuItems.Add(itemEdit);
                }

                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE")
                            && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.EDIT"))
                {
                    var itemDuplicate = new MenuItem(LR.GetString("LR_DUPLICATE"), duplicateMenu_Click);
                    contextMenu.MenuItems.Add(itemDuplicate);
                }

                if (scheduledWorklistToEdit != null)
                {
                    if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.DELETE"))
                    {
                        var itemDelete = new MenuItem(LR.GetString("LR_DELTE_ALL_INSTANCES_OF_BLAH", scheduledWorklistToEdit.WorkListName), deleteMenu_Click);
                        contextMenu.MenuItems.Add(itemDelete);
                    }

                    if (!scheduledWorklistToEdit.WorkListType.IsRis())
                    {
                        var itemExport = new MenuItem(LR.GetString("LR_EXPORT_ALL_INSTANCES_OF_BLAH", scheduledWorklistToEdit.WorkListName) + "...", exportMenu_Click);
                        // The separator is added only together with Export, so it always sits
                        // directly above it.
                        contextMenu.MenuItems.Add("-");
                        contextMenu.MenuItems.Add(itemExport);
                    }

                    if (scheduledWorkLists.Any(item => !item.WorkListType.IsRis()))
                    {
                        MenuItem itemExportAll = new MenuItem(LR.GetString("LR_EXPORT_ALL_WORKLISTS") + "...", exportAllMenu_Click);
                        contextMenu.MenuItems.Add(itemExportAll);
                    }
                }

                if (contextMenu.MenuItems.Count > 0)
                {
                    contextMenu.Show(this, PointToClient(Cursor.Position));
                }

            }
        }

        /// <summary>
        /// Exports the right-clicked work list under its first group, read as a string.
        /// </summary>
        private void exportMenu_Click(object sender, EventArgs e)
        {
            if (onExportWorklist != null)
            {
                string strGroup = scheduledWorklistToEdit.WorkListGroups[0] as string;
                onExportWorklist(this, new ZenlaDex.WorkListSelector.ExportWorklistEventArgs(WorkListTypes.Scheduled, scheduledWorklistToEdit.ListRef, strGroup));
            }
        }

        /// <summary>
        /// Only non-RIS entries are passed, the same test that offered the menu item.
        /// </summary>
        private void exportAllMenu_Click(object sender, EventArgs e)
        {
            if (onExportAllWorklists != null)
            {
                var worklistsToExport = scheduledWorkLists.FindAll(item => !item.WorkListType.IsRis());
                onExportAllWorklists(this, worklistsToExport);
            }
        }

        #region Handling Dragging Button

        /// <summary>
        /// Splits the column into the gaps around its buttons and returns the index of the gap
        /// under the cursor: 0 is above the first button, k lies between buttons k - 1 and k, and
        /// Count is below the last; -1 means the cursor is on a button, outside every gap, or the
        /// column has no buttons. Every gap takes the x range of the first button. For buttons
        /// spanning y 30 to 70 and 80 to 120 in a 200-pixel panel the gaps are 0 to 30, 70 to 80
        /// and 120 to 200, so a cursor at y 75 gives 1.
        /// </summary>
        private int GetDroppedPosition(RondDay rondDay)
        {
            int position = -1;
            Point mousePositionOnPanel = panel.PointToClient(Cursor.Position);
            ArrayList listRectangles = new ArrayList();
            Rectangle rect;

            int locationX = 0;
            int width = 0;
            if (rondDay.Buttons.Count > 0)
            {
                if (rondDay.Buttons[0] is RondCheckBox firstButton)
                {
                    locationX = firstButton.Location.X;
                    width = firstButton.Width;
                    rect = new Rectangle(locationX, 0, width, firstButton.Location.Y);
                    listRectangles.Add(rect);
                }
            }

            for (int i = 0; i < rondDay.Buttons.Count - 1; i++)
            {
                if (rondDay.Buttons[i] is RondCheckBox button && rondDay.Buttons[i + 1] is RondCheckBox nextButton)
                {
                    rect = new Rectangle(locationX, button.Location.Y + button.Height, width, nextButton.Location.Y - button.Location.Y - button.Height);
                    listRectangles.Add(rect);
                }
            }

            if (rondDay.Buttons.Count > 0)
            {
                if (rondDay.Buttons[rondDay.Buttons.Count - 1] is RondCheckBox lastButton)
                {
                    if (panel.Height > lastButton.Location.Y + lastButton.Height)
                    {
                        rect = new Rectangle(locationX, lastButton.Location.Y + lastButton.Height, width, panel.Height - lastButton.Location.Y - lastButton.Height);
                        listRectangles.Add(rect);
                    }
                }
            }

            for (int i = 0; i < listRectangles.Count; i++)
            {
                rect = (Rectangle)listRectangles[i];
                if(rect.Contains(mousePositionOnPanel))
                {
                    position = i;
                    break;
                }
            }

            return position;
        }

        /// <summary>
        /// Reorders scheduledWorkLists so the dragged work list comes just before the button below
        /// the chosen gap, or just after the last button for the bottom gap, then rebuilds; because
        /// every column stacks buttons in list order, the move shows in each column where the work
        /// list appears. Any drop that is not a Move carrying a scheduled work list only repaints.
        /// </summary>
        private void panel_DragDrop(object sender, DragEventArgs e)
        {
            isDraggingWorklist = false;

            // Only a Move carries a dragged work list; any other drop is ignored.
            ScheduledWorkListMetaData itemBeingDragged = null;
            if (e.Effect == DragDropEffects.Move)
            {
                itemBeingDragged = e.Data.GetData(typeof(ScheduledWorkListMetaData)) as ScheduledWorkListMetaData;
            }
            if (itemBeingDragged == null)
            {
                Refresh();
                return;
            }

            RondDay rondDay = GetRondDay(draggingButton);
            if (rondDay == null)
            {
                Refresh();
                return;
            }
            // Gap draggingPos lies just above the dragged button and gap draggingPos + 1 just
            // below it, so either one means no move.
            int draggingPos = rondDay.Buttons.IndexOf(draggingButton);            
            int droppedPos = GetDroppedPosition(rondDay);
            //If user drag the button to the position behind of itself, don't do anything 
            if (draggingPos == droppedPos || draggingPos == droppedPos - 1)
            {
                Refresh();
                return;
            }

            if (droppedPos == -1)
            {
                log.Error("panel_DragDrop: fail to get the dragged position");
                Refresh();
                return;
            }

            // The bottom gap has no button under it, so the last button becomes the anchor and the
            // item goes after it.
            bool isAddingLast = false;
            if (droppedPos > rondDay.Buttons.Count - 1)
            {
                isAddingLast = true;
                droppedPos = rondDay.Buttons.Count - 1;
            }

            RondCheckBox button = rondDay.Buttons[droppedPos] as RondCheckBox;
            // If the anchor button carries no scheduled work list, this new empty entry is not in
            // scheduledWorkLists and the index check below ends the drop.
            ScheduledWorkListMetaData scheduledWorkListMetaData = new ScheduledWorkListMetaData();
            if (button != null)
            {
                scheduledWorkListMetaData = button.Tag as ScheduledWorkListMetaData;
            }
            
            int indexOfScheduledWorkListMetaData = scheduledWorkLists.IndexOf(scheduledWorkListMetaData);
            if (indexOfScheduledWorkListMetaData == -1)
            {
                log.Error("panel_DragDrop: fail to get the index of the scheduled worklist");
                Refresh();
                return;
            }

            int insertPos;
            if (isAddingLast)
            {
                insertPos = indexOfScheduledWorkListMetaData + 1;
            }
            else
            {
                insertPos = indexOfScheduledWorkListMetaData;
            }

            // Insert first, then delete the older copy: the search skips insertPos, so the entry
            // removed is the one at the old place. With [A, B, C] in one column, dragging C above
            // A inserts at 0 giving [C, A, B, C] and removes index 3 giving [C, A, B]; dragging A
            // below C inserts at 3 giving [A, B, C, A] and removes index 0 giving [B, C, A].
            scheduledWorkLists.Insert(insertPos, itemBeingDragged);            

            int remainPos = -1;
            for (int i = 0; i < scheduledWorkLists.Count; i++)
            {
                ScheduledWorkListMetaData sch = scheduledWorkLists[i];
                if (sch != null && sch == itemBeingDragged && i != insertPos)
                {
                    remainPos = i;
                    break;
                }
            }

            if (remainPos > -1)
            {
                scheduledWorkLists.RemoveAt(remainPos);
            }

            RebuildView();
        }

        /// <summary>
        /// Accepts whatever effect the source offers and turns the insertion line on.
        /// </summary>
        private void panel_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
            isDraggingWorklist = true;
            log.Debug("panel_DragEnter: panel DragEnter event");
            Refresh();
        }

        /// <summary>
        /// Drag coordinates are screen coordinates, hence the conversion. Only points inside the
        /// dragged button's x range are accepted, which keeps reordering within its own column;
        /// anywhere else the drop is refused and the insertion line hidden.
        /// </summary>
        private void panel_DragOver(object sender, DragEventArgs e)
        {
            Point dropPosition = new Point(e.X, e.Y);
            Point pointOnPanel = panel.PointToClient(dropPosition);
            
            if (pointOnPanel.X < leftEdge || pointOnPanel.X > rightEdge)
            {
                e.Effect = DragDropEffects.None;
                isDraggingWorklist = false;
            }
            else
            {
                e.Effect = e.AllowedEffect;
                isDraggingWorklist = true;
            }
            Refresh();
        }

        private void panel_DragLeave(object sender, EventArgs e)
        {
            // Stops the insertion line from being drawn on later repaints.
            isDraggingWorklist = false;
            log.Debug("PanelDragLeave: panel DragLeave event");
        }

        /// <summary>
        /// Finds the column whose button list holds the given button, checking left to right; logs
        /// and returns null when none does, as for the initial draggingButton before any drag.
        /// </summary>
        private RondDay GetRondDay(RondCheckBox cb)
        {
            RondDay rondDay = null;
            if (rondDayOne.Buttons.Contains(cb))
            {
                rondDay = rondDayOne;
            }
            else if (rondDayTwo.Buttons.Contains(cb))
            {
                rondDay = rondDayTwo;
            }
            else if (rondDayThree.Buttons.Contains(cb))
            {
                rondDay = rondDayThree;
            }
            else if (rondDayFour.Buttons.Contains(cb))
            {
                rondDay = rondDayFour;
            }
            else if (rondDayFive.Buttons.Contains(cb))
            {
                rondDay = rondDayFive;
            }
            else if (rondDaySix.Buttons.Contains(cb))
            {
                rondDay = rondDaySix;
            }
            else if (rondDaySeven.Buttons.Contains(cb))
            {
                rondDay = rondDaySeven;
            }
            if(rondDay == null)
            {
                log.Error("GetRondDay: fail to get RondDay");
            }

            return rondDay;
        }

        private void worklist_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button's press point is kept, since only a left-button move can start
            // a drag.
            if (e.Button == MouseButtons.Left)
            {
                mouseDownPosition.X = e.X;
                mouseDownPosition.Y = e.Y;
            }
        }

        /// <summary>
        /// Starts a Move drag carrying the button's work list once, with the left button held, the
        /// mouse has gone at least a full button width or height from the press point; smaller
        /// moves count as part of a click. For a 70 by 40 button, moving 20 right and 10 down does
        /// nothing while 80 right starts the drag. DoDragDrop returns only when the drag ends, so
        /// the Refresh after it paints the final state.
        /// </summary>
        private void worklist_MouseMove(object sender, MouseEventArgs e)
        {
            bool doDrag = (e.Button == MouseButtons.Left);
            var checkBox = sender as RondCheckBox;
            if (doDrag && checkBox != null)
            {
                //Avoid draggering button when click the button
                if (Math.Abs(e.X - mouseDownPosition.X) < checkBox.Width && Math.Abs(e.Y - mouseDownPosition.Y) < checkBox.Height)
                    return;
                // The column's x range is recorded for the insertion line and for the bounds check
                // in panel_DragOver.
                leftEdge = checkBox.Location.X;
                rightEdge = checkBox.Location.X + checkBox.Width;
                isDraggingWorklist = true;
                draggingButton = checkBox;
                log.Debug("worklist_MouseMove: start dragging");
                panel.DoDragDrop(checkBox.Tag, DragDropEffects.Move);
                Refresh();
            }
        }

        private void worklist_DragDrop( object sender, DragEventArgs e)
        {
            // worklist_DragEnter refuses drops onto buttons, so this only clears the insertion
            // line.
            isDraggingWorklist = false;
            Refresh();
        }

        /// <summary>
        /// Hovering over any button refuses the drop, so a work list can only land in a gap between
        /// buttons.
        /// </summary>
        private void worklist_DragEnter( object sender, DragEventArgs e)
        {
            if (sender is RondCheckBox)
            {
                e.Effect = DragDropEffects.None;
                isDraggingWorklist = false;
            }
            Refresh();
        }
        #endregion

        #region Editing and Duplicate (creating) Scheduled Worlists

        private void editMenu_Click(object sender, EventArgs e)
        {
            if (onEditOrDeleteScheduledWorkListHandler != null)
            {
                onEditOrDeleteScheduledWorkListHandler(scheduledWorklistToEdit, "EDIT");
            }
            // Clearing the remembered work list after the event means each Edit or Delete acts on
            // the work list of its own right-click.
            scheduledWorklistToEdit = null;
        }

        private void duplicateMenu_Click( object sender, EventArgs e )
        {
            if ( onDuplicateScheduledWorkListHandler != null )
            {
                // Unlike Edit and Delete, this leaves scheduledWorklistToEdit set.
                onDuplicateScheduledWorkListHandler( sender, scheduledWorklistToEdit.WorkListCaption, scheduledWorklistToEdit );
            }
        }

        private void deleteMenu_Click(object sender, EventArgs e)
        {
            if (onEditOrDeleteScheduledWorkListHandler != null)
            {
                onEditOrDeleteScheduledWorkListHandler(scheduledWorklistToEdit, "DELETE");
            }
            scheduledWorklistToEdit = null;
        }
        #endregion

        #region Highlight and Select (check) available Work Lists
        /// <summary>
        /// Pre-checks the buttons of instances that already hold the tagged study; does nothing
        /// outside tagging mode.
        /// </summary>
        private void HighlightWorkListsContainSelectedStudy()
        {
            log.Debug("HighlightWorkListsContainSelectedStudy: highlighting and checking selected ronds");
            if (scheduledWorkListsContainSelectedStudy == null || !tagging)
                return;

            SelectCheckBoxForWorkLists(scheduledWorkListsContainSelectedStudy);
        }

        /// <summary>
        /// Pre-checks the buttons of the user's selected instances; does nothing in tagging mode,
        /// so only one of the two lists drives the checks at a time.
        /// </summary>
        private void SelectWorkLists()
        {
            log.Debug("SelectWorkLists: selecting active ronds");
            if (selectedScheduledWorkLists == null || tagging)
                return;

            SelectCheckBoxForWorkLists(selectedScheduledWorkLists);
        }

        /// <summary>
        /// Checks the button of each active entry in the columns whose date matches the entry's
        /// ThisInstanceDate; inactive entries are skipped. Before matching, the entry's
        /// ScheduledWorkListDetails is overwritten with those of the scheduledWorkLists item
        /// sharing its ScheduledListRef, which changes the caller's objects and lets
        /// IsWorklistForThisButton recognise them on later clicks.
        /// </summary>
        private void SelectCheckBoxForWorkLists( IEnumerable<WorkListMetaData> workLists )
        {
            foreach (WorkListMetaData scheduledWorkList in workLists)
            {
                if (scheduledWorkList.WorkListActive)
                {
                    //original checked worklists won't contain details
                    foreach (var wl in scheduledWorkLists)
                    {
                        // Each item in scheduledWorkLists needs details with at least one
                        // scheduled list, since the first one is read without a check.
                        if (wl.ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef == scheduledWorkList.ScheduledListRef)
                        {
                            scheduledWorkList.ScheduledWorkListDetails = wl.ScheduledWorkListDetails;
                            break;
                        }
                    }

                    if (Utilities.CompareDays(rondDayOne.Date, scheduledWorkList.ThisInstanceDate))
                    {
                        SelectCheckBox(rondDayOne.Buttons, scheduledWorkList);
                    }
                    if (Utilities.CompareDays(rondDayTwo.Date, scheduledWorkList.ThisInstanceDate))
                    {
                        SelectCheckBox(rondDayTwo.Buttons, scheduledWorkList);
                    }
                    if (Utilities.CompareDays(rondDayThree.Date, scheduledWorkList.ThisInstanceDate))
                    {
                        SelectCheckBox(rondDayThree.Buttons, scheduledWorkList);
                    }
                    if (Utilities.CompareDays(rondDayFour.Date, scheduledWorkList.ThisInstanceDate))
                    {
                        SelectCheckBox(rondDayFour.Buttons, scheduledWorkList);
                    }
                    if (Utilities.CompareDays(rondDayFive.Date, scheduledWorkList.ThisInstanceDate))
                    {
                        SelectCheckBox(rondDayFive.Buttons, scheduledWorkList);
                    }
                    if (Utilities.CompareDays(rondDaySix.Date, scheduledWorkList.ThisInstanceDate))
                    {
                        SelectCheckBox(rondDaySix.Buttons, scheduledWorkList);
                    }
                    if (Utilities.CompareDays(rondDaySeven.Date, scheduledWorkList.ThisInstanceDate))
                    {
                        SelectCheckBox(rondDaySeven.Buttons, scheduledWorkList);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the first button whose first scheduled list reference equals the entry's and
        /// swaps its colours as a click would. A button already checked is left alone, so repeated
        /// calls never swap its colours back. Setting Checked raises no Click, so the selection and
        /// tagging lists stay unchanged.
        /// </summary>
        private static void SelectCheckBox(ArrayList listOfButtons, WorkListMetaData workList)
        {
            foreach ( RondCheckBox rondCheckBox in listOfButtons )
            {
                var scheduledWorkListMetaData = rondCheckBox.Tag as ScheduledWorkListMetaData;
                if(scheduledWorkListMetaData != null && workList.ScheduledWorkListDetails != null &&
                    workList.ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef == scheduledWorkListMetaData.ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef)
                {
                    if (rondCheckBox.Checked)
                        break;
                    rondCheckBox.Checked = true;
                    Color temp = rondCheckBox.ForeColor;
                    rondCheckBox.ForeColor = rondCheckBox.BackColor;
                    rondCheckBox.BackColor = temp;
                    break;
                }
            }
        }
        #endregion

        #region MoveLeft and MoveRight by day and by week

        /// <summary>
        /// Shifts the strip one day back, rebuilds it, moves the calendar's selection to match and
        /// tells subscribers the new first day; the wait cursor covers the rebuild.
        /// </summary>
        private void moveLeftDayButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            log.Debug("moveLeftDayButton_Click: scrolling back one day");
            // Move back one day and rebuild 
            currentDay = currentDay.AddDays(-1);
            RebuildView();
            calendar.SetDate( currentDay );
            if (onCurrentDateChanged != null)
            {
                onCurrentDateChanged( this, currentDay );
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Same steps as moveLeftDayButton_Click, one day forward.
        /// </summary>
        private void moveRightDayButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            log.Debug("moveRightDayButton_Click: scrolling forward one day");
            // Move forward one day and rebuild 
            currentDay = currentDay.AddDays(1);
            RebuildView();
            calendar.SetDate( currentDay );
            if (onCurrentDateChanged != null)
            {
                onCurrentDateChanged( this, currentDay );
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Same steps, seven days back, so each column keeps showing the same weekday.
        /// </summary>
        private void moveLeftWeekButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            log.Debug("moveLeftWeekButton_Click: scrolling back one week");
            // Move back one week and rebuild 
            currentDay = currentDay.AddDays(-7);
            RebuildView();
            calendar.SetDate( currentDay );
            if (onCurrentDateChanged != null)
            {
                onCurrentDateChanged( this, currentDay );
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Same steps, seven days forward.
        /// </summary>
        private void moveRightWeekButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            log.Debug("moveRightWeekButton_Click: scrolling forward one week");
            // Move forward one week and rebuild
            currentDay = currentDay.AddDays(7);
            RebuildView();
            calendar.SetDate( currentDay );
            if (onCurrentDateChanged != null)
            {
                onCurrentDateChanged( this, currentDay );
            }
            Cursor = Cursors.Default;
        }

        #endregion

        #region Calendar and Date Button

        /// <summary>
        /// Moves the calendar onto the parent form so it is no longer clipped to this view, toggles
        /// it, and places it above and left of the date button by going from view coordinates
        /// through screen coordinates to form coordinates.
        /// </summary>
        private void dateButton_Click(object sender, System.EventArgs e)
        {
            log.Debug("dateButton_Click: toggling calendar on/off");
            calendar.Parent = ParentForm;
            calendar.Visible = !calendar.Visible;
            Point locationOnScreen = PointToScreen(new Point( dateButton.Left - calendar.Width - 2, dateButton.Top - calendar.Height - 2 ));
            calendar.Location = ParentForm.PointToClient(locationOnScreen);
            calendar.BringToFront();
        }

        /// <summary>
        /// The picked day becomes the first column; unlike the arrow buttons this raises no
        /// currentDateChanged event, and before Initialize it only stores the date.
        /// </summary>
        private void calendar_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
        {
            log.Debug("calendar_DateSelected: user selected date: " + e.Start);
            this.calendar.Visible = false;
            currentDay = e.Start;
            if ( loaded )
            {
                RebuildView();
            }
        }

        #endregion

        #region Holidays

        /// <summary>
        /// Marks the column as a holiday with the first HolidayStruct whose date
        /// Utilities.CompareDays matches; it never clears the flag and relies on RebuildView
        /// handing PopulateDayLabels fresh RondDay objects.
        /// </summary>
        private void GetHolidayInfo(ref RondDay rondDay)
        {
            foreach (HolidayStruct holiday in holidays)
            {
                if (Utilities.CompareDays(holiday.holidayDate, rondDay.Date))
                {
                    rondDay.IsHoliday = true;
                    rondDay.HolidayInfo = holiday;
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the strip on demand, for example after ScheduledWorkLists is replaced, since
        /// that setter does not rebuild.
        /// </summary>
        internal void UpdateView()
        {
            RebuildView();
        }
    }
}
