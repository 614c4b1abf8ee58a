/*
 * A search panel that builds a grid of criterion controls from a saved column list, joins their
 * constraints into one AND-ed string, and raises queryEvent, or LocalCDQueryEvent for a CD
 * location, against the location last passed to searchLocationsChanged. Initialize must run after
 * construction: it wires the buttons, fills the enumerated combos, resets every criterion and
 * applies stored preferences. The host gets QueryComplete after a query to re-enable the search
 * button. A right-click opens a configuring mode in which criteria are dragged in from a column
 * selector, reordered or dragged out. CreateControls, FinderView_Layout and SaveLayout then
 * rebuild, reposition and persist the list, and the layout pass also rebuilds the slot rectangles
 * that drag hit-testing reads.
 */
using System;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using ZenlaDex.Framework;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Instrumentation;
using ZenlaDex.WorkList;
using ZenlaDex.DateChooserGui;
using ZenlaDex.Licensing.Data;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.ColumnSelector;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.User.Data;
using ZenlaDex.SearchLocations;

using log4net;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using System.Linq;
using ColumnSelectorForm = ZenlaDex.WorkList.ColumnSelectorForm;

namespace ZenlaDex.SimpleFinder
{
  public partial class FinderView : BaseComponentView
  {
    private static readonly ILog log = LogManager.GetLogger("ZenlaDex.SimpleFinder.FinderView");

    /// <summary>
    /// User preference section shared by every stored finder setting in this class:
    /// AddToLastSearch, DateUnits, DateValue and SimpleFinderCriteria all live under this one key.
    /// </summary>
    private const string FinderPreferencesSection = "zenlaDex-PreferencesImpaxListAreaSticky";

    private CustomToolTip toolTip;
    /// <summary>
    /// Handed unchanged to ModalityControl when the modality criterion is first created; nothing
    /// else here reads it.
    /// </summary>
    private System.Collections.ArrayList allowedModalities;
    /// <summary>
    /// Number of available search locations plus two, set by searchLocationsUpdated;
    /// FinderView_Layout uses it to size the drop-down location canvas, so it stays 0 until the
    /// first update arrives.
    /// </summary>
    private int searchLocationsCount;
    /// <summary>
    /// Last selection passed to searchLocationsChanged; RefreshQuery does nothing at all while this
    /// is null, so no search can start before a location is chosen.
    /// </summary>
    private SearchLocationInfo searchLocationInfo;


    /// <summary>
    /// In every raise in this class emergency_reason is null and waitForCompletion is false;
    /// clearResults is the inverse of the add-to-last-search box, and a null location means the
    /// query goes to the default target.
    /// </summary>
    public delegate void QueryEvent(object sender, string criteria, bool clearResults, string emergency_reason, bool waitForCompletion, GlobalAeId location);
    public delegate void QueryCompleteDelegate();
    public delegate void RefreshQueryDelegate();
    public delegate void LocalCDQueryHandler(string CdDriveLocation, bool clearResults);
    public delegate void ResetSearchCriteriaDelegate();
    public delegate void SimpleFinderQueryCDHandler(bool queryCD);
    public delegate void UpdateResultsMessage(string msg);
    public delegate void SearchLocationsChanged(SearchLocationInfo results);
    public delegate void SearchLocationsUpdated(System.Collections.ArrayList availableSearchLocations, SearchLocationInfo info);

    public delegate void CustomizingFinderCriteria(object sender, bool inProgress);

    public event QueryEvent queryEvent;
    public event LocalCDQueryHandler LocalCDQueryEvent;
    public event SimpleFinderQueryCDHandler SimpleFinderQueryCDEvent;
    public event UpdateResultsMessage updateResultsMessage;
    public event CustomizingFinderCriteria customizingFinderCriteria;

    /// <summary>
    /// Criteria per row in the search grid, fixed at construction from the UI language;
    /// FinderView_Layout divides the container width by it and wraps to a new row at each multiple.
    /// </summary>
    private int numberOfColumns;
    /// <summary>
    /// Set by RefreshQuery to true when any selected location is not a system location; it keeps
    /// its last value across CD queries and the early returns.
    /// </summary>
    private bool containsRemoteQuery;

    /// <summary>
    /// Set from outside through ConfiguringColumns; while true, the right-click configure menu is
    /// not offered.
    /// </summary>
    private bool configuringColumns;

    /// <summary>
    /// These four remember which favourites combo is being edited, so editFavControl_Closed can
    /// refill that combo with the right attribute and "any" text after the dialog closes.
    /// </summary>
    private ComboBox favouriteCombo;
    private string favouriteClass;
    private string favouriteName;
    private string favouriteAnyValue;
    private bool locationsDroppedDown;
    /// <summary>
    /// Cursor position in searchContainer client coordinates during the last DragOver, used to
    /// hit-test slots.
    /// </summary>
    private Point dragCursor;
    /// <summary>
    /// Thin blue marker shown at the insertion point while a criterion is dragged over the
    /// container; it is added to searchContainer in the constructor and hidden by
    /// HideDragIndicators.
    /// </summary>
    private Button dropButton;
    /// <summary>
    /// Column index where a dropped criterion will be inserted; -1 marks that the last DragOver hit
    /// no slot, before the fallback assigns one.
    /// </summary>
    private int dropOrdinal;
    /// <summary>
    /// Control being dragged; its location and size are copied so searchContainer_Paint can outline
    /// the original spot while the drag lasts.
    /// </summary>
    private DraggableControl draggingControl;
    private Point draggingControlLocation;
    private Size draggingControlSize;
    /// <summary>
    /// Criterion controls in display order, rebuilt by CreateControls from finderControls; layout,
    /// reset, constraint building and disposal all walk this list.
    /// </summary>
    private ArrayList controlsCreated;
    private int controlWidth;
    /// <summary>
    /// Lower bound for a criterion's width; narrow windows keep this width and the grid overflows
    /// rather than shrinking further.
    /// </summary>
    private int controlWidthMin;
    private FinderCustomizeController columnSelectorController;
    private ColumnSelectorForm selectorForm;
    /// <summary>
    /// One Slot per criterion with its grid rectangle and ordinal, rebuilt on each layout pass;
    /// searchContainer_DragOver hit-tests against it.
    /// </summary>
    private ArrayList slots;
    /// <summary>
    /// Holds the ordered criterion list as WorkListDataColumn items; its Mapping values
    /// ("class.name") drive CreateControls and are what SaveLayout persists.
    /// </summary>
    private WorkListMetaData finderControls;
    /// <summary>
    /// True while the column selector form is open; DragOver refuses drops when false, and each
    /// criterion control is told the same value.
    /// </summary>
    private bool configuring;
    private List<AttributeStruct> availableAttributes;
    /// <summary>
    /// Units last used in the date chooser; reloaded from preferences each time a chooser opens and
    /// written back after OK.
    /// </summary>
    private DateUnit lastSelectedUnits = DateUnit.Days;

    /// <summary>
    /// Reports whether the most recent non-CD RefreshQuery included a non-system location.
    /// </summary>
    public bool ContainsRemoteQuery
    {
      get { return containsRemoteQuery; }
    }

    public bool ConfiguringColumns
    {
      set { configuringColumns = value; }
    }

    public FinderView(System.Collections.ArrayList allowedModalities, List<AttributeStruct> availableAttributes)
    {
      // The UI culture's two-letter language decides how many criteria fit per row, presumably
      // because labels vary in length; this must run before InitializeComponent triggers any
      // layout.
      string twoLetterName = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

      numberOfColumns = CalculateNumberOfColumnsForLanguage(twoLetterName);     
      this.allowedModalities = allowedModalities;
      this.availableAttributes = availableAttributes;
      // Must be set before the first layout pass, which clamps every criterion width to at least
      // this value.
      controlWidthMin = 95;
      InitializeComponent();

      // The tooltip must exist before CreateControls, which attaches balloon hints to each new
      // criterion.
      toolTip = new CustomToolTip(ToolTipType.Normal);
      toolTip.AutoPop = 32;
      toolTip.Initial = 1000;

      // Stored criteria, or the thirteen defaults when nothing usable is stored, become the column
      // list that CreateControls turns into controls.
      ArrayList searchCriteria = LoadUserCriteria();

      finderControls = new WorkListMetaData();
      finderControls.WorkListColumns = searchCriteria;

      // Runs after InitializeComponent so searchContainer exists to receive the controls.
      CreateControls();

      // The drop marker is created after the criteria so it is added to the container last;
      // DragOver also calls BringToFront on it whenever it is shown.
      dropButton = new Button();
      dropButton.Text = "";
      dropButton.BackColor = System.Drawing.Color.Blue;
      dropButton.Visible = false;

      searchContainer.Controls.Add(dropButton);

      searchButton.Text = LR.GetString("LR_SEARCH");
      searchButton.BackColor = GuiColors.ButtonBackColor;
      searchButton.ForeColor = GuiColors.ButtonForeColor;
      // Button text is set before SizeButton so the size fits the translated caption.
      GuiUtilities.SizeButton(this, searchButton);

      resetButton.Text = LR.GetString("LR_RESET");
      resetButton.BackColor = GuiColors.ButtonBackColor;
      resetButton.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, resetButton);

      addToSearchResultsCheck.ForeColor = GuiColors.WorklistEditControlsForeColor;
      addToSearchResultsCheck.Text = LR.GetString("LR_ADD_TO_LAST_SEARCH");
      addToSearchResultsCheck.AutoSize = true;

      // Lets column-selector items be dropped onto the criteria area; DragOver still rejects them
      // unless configuring is true.
      searchContainer.AllowDrop = true;

      searchContainer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.searchContainer_MouseUp);
      searchContainer.DragOver += new System.Windows.Forms.DragEventHandler(this.searchContainer_DragOver);
      searchContainer.DragDrop += new System.Windows.Forms.DragEventHandler(this.searchContainer_DragDrop);
      searchContainer.DragLeave += new EventHandler(this.searchContainer_DragLeave);
      // The paint handler draws the outline around a criterion being dragged.
      searchContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.searchContainer_Paint);

      // The form font follows the application's normal-or-small setting, while the results panel
      // always uses the normal font.
      if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.UseNormalFonts)
          Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);
      else
        Font = ZenlaDex.Framework.GuiFonts.SmallRegular(this);
      resultsPanel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);

      this.Layout += new LayoutEventHandler(this.FinderView_Layout);
    }

    /// <summary>
    /// Maps a two-letter ISO language code to criteria per row: 4 for the twelve codes in the first
    /// group, 3 for fr, de, el, it and es, 2 for bg, and 5 for anything else including null. For
    /// example "de" gives 3 and "en" gives 5.
    /// </summary>
    public static int CalculateNumberOfColumnsForLanguage(string twoLetterName)
    {
      if (twoLetterName == "nl" ||
          twoLetterName == "cs" ||
          twoLetterName == "et" ||
          twoLetterName == "fi" ||
          twoLetterName == "hu" ||
          twoLetterName == "pl" ||
          twoLetterName == "pt" ||
          twoLetterName == "ru" ||
          twoLetterName == "sv" ||
          twoLetterName == "hr" ||
          twoLetterName == "sl" ||
          twoLetterName == "ro")
      {
        return 4;
      }
      else if (twoLetterName == "fr" ||
               twoLetterName == "de" ||
               twoLetterName == "el" ||
               twoLetterName == "it" ||
               twoLetterName == "es")
      {
        return 3;
      }
      else if (twoLetterName == "bg")
      {
        return 2;
      }
      else
      {
        return 5;
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Base disposal runs first; the four events are cleared on every call, even when only
      // finalizing. queryEvent is not among them.
      base.Dispose(disposing);

      LocalCDQueryEvent = null;
      SimpleFinderQueryCDEvent = null;
      updateResultsMessage = null;
      customizingFinderCriteria = null;

      if (disposing)
      {
        toolTip.Dispose();
        toolTip = null;

        
        // Only the criteria in the current layout are disposed here; controls are reached through
        // controlsCreated, not through a field-by-field walk.
        foreach (System.Windows.Forms.Control control in controlsCreated)
        {
          control.Dispose();
        }
      }
    }
    /// <summary>
    /// Second-stage setup. Handlers are wired here rather than in the constructor, and the check
    /// box handler is attached before ApplyUserPreferences, so restoring a stored true value fires
    /// CheckedChanged and writes the same preference back.
    /// </summary>
    public override bool Initialize()
    {
      searchButton.Click += new System.EventHandler(this.searchButton_Click);
      resetButton.Click += new System.EventHandler(this.resetButton_Click);
        
      addToSearchResultsCheck.CheckedChanged += new System.EventHandler(this.addToSearchResultsCheck_CheckedChanged);

      BackColor = GuiColors.WorklistDarkBackground;
      Dock = DockStyle.Fill;

      // Each call is a no-op when that criterion is not in the layout, since FillInCombo skips
      // null controls.
      FillInCombo("study.body_part");
      FillInCombo("study.specialty");
      FillInCombo("patient.patient_sex");

      // Runs after the combos are filled, so each combo lands on its "any" entry rather than on an
      // empty list.
      ResetSearchCriteria();
      ApplyUserPreferences();

      locationsButton.BackColor = GuiColors.ButtonBackColor;
      locationsButton.ForeColor = GuiColors.ButtonForeColor;
      locationsButton.Click += new System.EventHandler(this.locationsClick);
      GuiUtilities.SizeButton(this, locationsButton);

      locationsLabel.ForeColor = GuiColors.WorklistEditControlsForeColor;
      locationsLabel.Height = locationsButton.Height;
      locationsLabel.TextAlign = ContentAlignment.MiddleLeft;
      locationsLabel.Click += new System.EventHandler(this.locationsClick);
      locationsLabel.AutoSize = true;

      locationCanvas.BackColor = GuiColors.PopupDialogBackColor;
      locationCanvas.BorderStyle = BorderStyle.Fixed3D;

      locationCanvasContents.BackColor = GuiColors.WorklistLightBackground;

      // Tells subscribers the finder starts in non-CD mode; the event is raised without a null
      // check, so it must have a handler before Initialize runs.
      SimpleFinderQueryCDEvent(false);

      return true;
    }

    public void BarcodeActive()
    {
      // Moving focus to the search button takes it out of any criterion text box, so Enter
      // keystrokes go to the button rather than into a field.
      searchButton.Focus();
    }

    /// <summary>
    /// Lets each criterion restore its own stored value, then mirrors the age selection into its
    /// tooltip and restores the add-to-last-search box.
    /// </summary>
    private void ApplyUserPreferences()
    {
      log.Debug("ApplyUserPreferences(): applying preferences");

      foreach (ISimpleFinderItem item in controlsCreated)
      {
        item.ApplyPreferences();
      }

      // The age tooltip shows the chosen range so a truncated combo remains readable; when the
      // selection is the "any" entry the hint set at creation stays.
      if (patientAgeCombo != null && patientAgeCombo.Combo.Text != LR.GetString("LR_ANY_LOWER"))
        toolTip.SetBalloonText(patientAgeCombo, patientAgeCombo.Handle, patientAgeCombo.Combo.Text);


      addToSearchResultsCheck.Checked = UserPreferences.GetBoolean(FinderPreferencesSection, "AddToLastSearch", false, false);
    }

    /// <summary>
    /// Gives child components the panel to populate: "FINDER_RESULTS" maps to the results panel and
    /// "LOCATIONS" to the drop-down canvas contents. Any other identifier is logged as an error and
    /// returns null.
    /// </summary>
    public override Control GetContainer(string componentIdentifier)
    {
      switch (componentIdentifier)
      {
        case "FINDER_RESULTS":
          return resultsPanel;
        case "LOCATIONS":
          return locationCanvasContents;
      }

      string error = "GetContainer(): Unknown component: " + componentIdentifier;
      log.Error(error);

      return null;
    }

    /// <summary>
    /// Fills one of the three enumerated criteria from cached values. An unknown attribute string
    /// throws, while a known one whose control has not been created does nothing.
    /// </summary>
    private void FillInCombo(string attribute)
    {
      System.Windows.Forms.ComboBox combo = null;
      string attributeClass = null;
      string attributeName = null;
      DataTypes dataType = DataTypes.String;

      switch (attribute)
      {
        case "study.body_part":
          if (bodyPartCombo != null)
          {
            combo = bodyPartCombo.Combo;
            attributeClass = "study";
            attributeName = "body_part";
          }
          break;
        case "study.specialty":
          if (specialtyCombo != null)
          {
            combo = specialtyCombo.Combo;
            attributeClass = "study";
            attributeName = "specialty";
          }
          break;

        case "patient.patient_sex":
          if (patientSexCombo != null)
          {
            combo = patientSexCombo.Combo;
            attributeClass = "patient";
            attributeName = "patient_sex";
            // Patient sex values are formatted as Enumerated; the other two use the String
            // default.
            dataType = DataTypes.Enumerated;
          }
          break;
        default:
          throw new System.NotImplementedException("Unhandled attribute: " + attribute);
      }

      if (combo != null && attributeClass != null && attributeName != null)
      {
        FillInAnEnumeratedValueCombo(combo, attributeClass, attributeName, LR.GetString("LR_ANY_LOWER"), dataType);
      }
    }

    /// <summary>
    /// Rebuilds the combo so index 0 is always the plain anyValue string, followed by one ComboItem
    /// per cached row matching both class and name. Each item shows the formatted text and keeps
    /// the raw value as ValueMember. If the cache is null, only the "any" entry remains.
    /// </summary>
    internal void FillInAnEnumeratedValueCombo(ComboBox combo, string attributeClass, string attributeName, string anyValue, DataTypes dataType)
    {
      // BeginUpdate and EndUpdate bracket the rebuild so the combo does not redraw after each
      // item.
      combo.BeginUpdate();
      combo.Items.Clear();
      combo.Items.Add(anyValue);

      EnumeratedValuesData enumeratedValues = ApplicationConfiguration.Current.CachedEnumeratedValues;
      if (enumeratedValues != null)
      {
        foreach (EnumeratedValuesData.EnumeratedValuesRow row in enumeratedValues.EnumeratedValues)
        {
          if (row.AttributeClass == attributeClass && row.AttributeName == attributeName)
          {
              string convertedValue = ZenlaDex.Framework.Utilities.FormatData(dataType, attributeName, row.AttributeValue);
              combo.Items.Add(new ComboItem(convertedValue, row.AttributeValue));
          }
        }
      }
      combo.EndUpdate();
    }

    /// <summary>
    /// Selects a stored value. Plain string items need an exact, case-sensitive match, while
    /// ComboItems match display or value text ignoring case. For example, with a ComboItem("Chest",
    /// "CHEST"), passing "chest" selects it and shows "Chest". With no match, the raw value is
    /// written into the combo's text. A null value with a non-empty list selects the first item.
    /// </summary>
    internal static void FindValueInACombo(ComboBox combo, string comboValue)
    {
      if (comboValue == null && combo.Items.Count > 0)
      {
        combo.SelectedIndex = 0;
      }
      else
      {
        string textValue = comboValue;
        for (int i = 0; i < combo.Items.Count; i++)
        {
          string item = combo.Items[i] as string;
          if (item != null)
          {
            if (item == comboValue)
            {
              combo.SelectedIndex = i;
              break;
            }
          }
          else
          {
              ZenlaDex.Framework.ComboItem comboItem = combo.Items[i] as ZenlaDex.Framework.ComboItem;
            if (comboItem != null)
            {
              if (String.Compare(comboItem.DisplayMember, comboValue, true) == 0 ||
                  String.Compare(comboItem.ValueMember, comboValue, true) == 0)
              {
                textValue = comboItem.DisplayMember;
                combo.SelectedIndex = i;
                break;
              }
            }
          }
        }
        combo.Text = textValue;
      }
    }

    /// <summary>
    /// Always starts by selecting the first item, then looks for a ComboItem whose ValueMember
    /// equals the database value with case-sensitive comparison. Null, empty or unmatched values
    /// leave the first item selected.
    /// </summary>
    internal static void FindStatusInACombo(ComboBox statusCombo, string DBValue)
    {
      if (statusCombo.Items.Count > 0)
      {
        statusCombo.SelectedIndex = 0;
      }

      if (DBValue != null && DBValue != "")
      {
        for (int i = 0; i < statusCombo.Items.Count; i++)
        {
          ZenlaDex.Framework.ComboItem item = statusCombo.Items[i] as ZenlaDex.Framework.ComboItem;
          if (item != null)
          {
            if (String.Compare(item.ValueMember, DBValue, false) == 0)
            {
              statusCombo.Text = item.DisplayMember;
              statusCombo.SelectedIndex = i;
              return;
            }
          }
        }
      }

    }

    /// <summary>
    /// Recomputes the whole view on each layout pass: the criteria area width, the equal column
    /// width, each criterion's grid position, the drag slots, and the positions of the buttons,
    /// results panel and location canvas.
    /// </summary>
    private void FinderView_Layout(object sender, LayoutEventArgs e)
    {
      SuspendLayout();

      // Reserves the right-hand strip for the buttons: both button widths plus 40, widened for the
      // check box or the location button and label if they are wider. With two 100-pixel buttons
      // this gives 240.
      int buttonWidth = searchButton.Width + resetButton.Width + 40;

      if (buttonWidth < addToSearchResultsCheck.Width)
        buttonWidth = addToSearchResultsCheck.Width + 20;

      if(buttonWidth < (locationsButton.Width + locationsLabel.Width))
          buttonWidth = (locationsButton.Width + locationsLabel.Width);

      searchContainer.Width = ClientSize.Width - buttonWidth;

      // Splits the width into numberOfColumns equal cells after removing 5 pixels between columns
      // and 6 at the edges, then 3 more per cell. For an 800-pixel container and 5 columns: (800 -
      // 26) / 5 - 3 = 151.
      controlWidth = (searchContainer.Width - ((numberOfColumns - 1) * 5 + 6)) / numberOfColumns - 3;

      if (controlWidth < controlWidthMin)
        controlWidth = controlWidthMin;

      foreach (Control control in controlsCreated)
      {
        control.Width = controlWidth;
      }

      // Slots are rebuilt in step with the controls, so drag hit-testing always sees the current
      // grid.
      if (slots == null)
      {
        slots = new ArrayList();
      }
      else
      {
        slots.Clear();
      }

      int currentX = 3;
      int currentY = 3;

      for (int i = 0; i < controlsCreated.Count; i++)
      {
        Control control = controlsCreated[i] as Control;

        if (i > 0)
        {
          // A new row starts at each multiple of numberOfColumns. The container height changes
          // only on a wrap: with 13 controls 40 pixels high in 5 columns, rows start at y 3, 46
          // and 89, giving a height of 89 + 40 + 9 = 138. With a single row it keeps its previous
          // height.
          if ((i % numberOfColumns) == 0)
          {
            currentX = 3;
            currentY += control.Height + 3;
            searchContainer.Height = currentY + control.Height + 9;
          }
          else
          {
            currentX += controlWidth + 5;
          }
        }

        Slot slot = new Slot();
        slot.SlotLocation = new System.Drawing.Point(currentX, currentY);
        slot.SlotSize = new System.Drawing.Size(control.Width, control.Height);
        // The slot keeps the control's ordinal, not the loop index, so a drop on it inserts at the
        // position stored in the column list.
        slot.Ordinal = ((ISimpleFinderItem)control).Ordinal;

        slots.Add(slot);
        control.Location = new Point(currentX, currentY);
      }

      // The search button sits just right of the criteria area, two button heights above its
      // bottom; reset goes beside it, and the check box above it.
      searchButton.Location = new Point(searchContainer.Right + 10, searchContainer.Bottom - resetButton.Height - resetButton.Height - 5);
      resetButton.Location = new Point(searchButton.Right + 5, searchButton.Top);
      locationsButton.Location = new Point((ClientSize.Width - locationsButton.Width) - 10, searchButton.Bottom + 2);
      locationsLabel.Location = new Point(locationsButton.Left - locationsLabel.Width - 2, locationsButton.Top);
      addToSearchResultsCheck.Location = new Point(searchButton.Left, searchButton.Top - addToSearchResultsCheck.Height - 5);

      resultsPanel.Top = searchContainer.Bottom + 5;

      // The canvas is 1.5 times the reserved strip wide and (count + 4.5) button heights tall. For
      // example, 3 available locations give a count of 5, so 28-pixel buttons make it 28 + 8.5 ×
      // 28 = 266 pixels tall.
      locationCanvas.Size = new Size(Convert.ToInt32(buttonWidth * 1.5), (int)(searchButton.Height + ((double)searchLocationsCount + 3.5) * (double)searchButton.Height));
      locationCanvas.Location = new Point(locationsButton.Right - locationCanvas.Width, locationsButton.Bottom);

      resultsPanel.Size = new Size(ClientSize.Width - 16, ClientSize.Height - resultsPanel.Top - 8);
      resultsPanel.Left = 8;

      // Trims the canvas so it does not extend below its parent's bottom edge.
      if (locationCanvas.Bottom > locationCanvas.Parent.Height)
      {
          locationCanvas.Height = locationCanvas.Parent.Height - locationCanvas.Top;
      }

      ResumeLayout();
    }

    /// <summary>
    /// Empties every text criterion, puts each combo on its first "any" entry, and resets the birth
    /// date control. A combo with no "any" entry falls back to index 0. Both the lower-case and
    /// normal "any" strings are accepted, and for ComboItems the display text is what gets
    /// compared.
    /// </summary>
    public void ResetSearchCriteria()
    {
      foreach (Control control in controlsCreated)
      {
        if (control is FinderTextBox)
        {
          ((FinderTextBox)control).Text = "";
        }
        else if (control is FinderComboBox)
        {
          int anyItem = 0;
          for (int i = 0; i < ((FinderComboBox)control).Combo.Items.Count; i++)
          {
            string anyString = ((FinderComboBox)control).Combo.Items[i] as string;
            if (anyString == null)
            {
              ComboItem item = ((FinderComboBox)control).Combo.Items[i] as ComboItem;
              if (item != null)
              {
                anyString = item.DisplayMember;
              }
            }
            if (anyString == LR.GetString("LR_ANY_LOWER") || anyString == LR.GetString("LR_ANY"))
            {
              anyItem = i;
              break;
            }
          }

          ((FinderComboBox)control).SelectedIndex = anyItem;       
        }
        else if (control is PatientBirthDateControl)
        {
          patientBirthDateControl.Reset();
        }
      }
    }

    /// <summary>
    /// Starts a search built from the current criteria, with no replacement query string.
    /// </summary>
    public void RefreshQuery()
    {
        RefreshQuery(null);
    }

    /// <summary>
    /// A non-null lastQuery is sent in place of the freshly built constraint, but validation and
    /// constraint building still run, and they must pass before anything is sent.
    /// </summary>
    public void RefreshQuery(string lastQuery)
    {
      if (searchLocationInfo != null)
      {
        // CD queries skip constraint building entirely: the first location's text goes to
        // LocalCDQueryEvent, and the search button stays disabled.
        if (searchLocationInfo.QueryType == SearchLocationType.CdQuery)
        {
          if (LocalCDQueryEvent != null)
          {
            searchButton.Enabled = false;
            LocalCDQueryEvent(searchLocationInfo.Locations[0].ToString(), !addToSearchResultsCheck.Checked);
            SimpleFinderQueryCDEvent(true);
          }
        }
        // No search while the finder has its button disabled (one under way); a button that reads disabled only with the
        // window around it (Mono disables the main window under a modal dialog, as the merge's success) does not stop it.
        else if (searchButton.Enabled == false && Enabled)
        {
          return;
        }
        else
        {
          containsRemoteQuery = false;
          bool isConstrained = false;
          // Only the first non-system location is examined, and its IsConstrained flag decides
          // whether the criteria must meet that location's constraint rules.
          foreach (AdvancedSearchLocation location in searchLocationInfo.Locations)
          {
            if (!location.IsSystemLocation)
            {
              containsRemoteQuery = true;
              isConstrained = location.IsConstrained;
              break;
            }
          }
          try
          {
            string message = "";
            // Any invalid criterion stops the search and reports which attribute failed.
            bool constraintsValid = ValidateConstraints(ref message);
            if (!constraintsValid)
            {
              if (this.updateResultsMessage != null)
              {
                updateResultsMessage(message);
              }
              return;
            }

            bool meetsConstraints = true;
            // This call also sets the accession number control's implicit wildcard for the coming
            // query, so it has to run before the query is raised.
            System.Text.StringBuilder constraint = BuildConstraint(ref meetsConstraints, isConstrained);

            // An empty constraint means nothing was entered, and the unconstrained query is
            // refused.
            if (constraint.Length == 0)
            {
              if (this.updateResultsMessage != null)
              { 
                updateResultsMessage(LR.GetString("LR_UNCONSTRAINED_QUERY"));
              }
            } 
            else if (isConstrained && !meetsConstraints) 
            {
              updateResultsMessage(LR.GetString("LR_MUST_SPECIFY_CONSTRAINTS"));
            }
            else
            {
              if (queryEvent != null)
              {
                  SimpleFinderQueryCDEvent(false);
                  this.Cursor = System.Windows.Forms.Cursors.AppStarting;
                // The search button stays disabled until QueryComplete. While it is disabled
                // inside an enabled view, the branch above rejects repeated searches.
                searchButton.Enabled = false;

                  if (lastQuery == null)
                     lastQuery = constraint.ToString();

                  // If a location has been supplied, target the query at that location
                  if (searchLocationInfo.Locations.Count > 0 && searchLocationInfo.Locations[0] is SearchLocationData)
                  {
                      SearchLocationData location = (SearchLocationData) searchLocationInfo.Locations[0];

                      // An AeRef of 0 leaves the target null, so the default behaviour applies.
                      // Any other value is packed into a GlobalAeId with the title and cluster.
                      if (location.AeRef == 0)
                      {
                        queryEvent(this, lastQuery, !this.addToSearchResultsCheck.Checked, null, false, null);
                      }
                     else
                     {
                        GlobalAeId id = new GlobalAeId();
                        id.AeRef = location.AeRef;
                        id.AeTitle = location.AeTitle;
                        id.ClusterId = location.ClusterId;
                        queryEvent(this, lastQuery, !this.addToSearchResultsCheck.Checked, null, false, id);
                     }
                  }
                  else // there is no location supplied, use default behaviour
                  {
                     queryEvent(this, lastQuery, !this.addToSearchResultsCheck.Checked, null, false, null);
                  }
              }
            }
          }
          catch (Exception exception)
          {
            // Query failures are logged rather than rethrown. Because the button is disabled just
            // before the query is raised, a failure there leaves the button disabled.
            ExceptionLogger.LogException(exception, "RefreshQuery: Could not query: ", false);
          }

          log.Info("RefreshQuery: finished starting query");
        }
      }
    }

    /// <summary>
    /// Stops at the first criterion whose IsConstraintValid is false and builds a message naming
    /// that criterion's attribute identifier.
    /// </summary>
    private bool ValidateConstraints(ref string msg)
    {
      foreach (ISimpleFinderItem item in controlsCreated)
      {
        if (!item.IsConstraintValid)
        {
          msg = LR.GetString("LR_INVALID_QUERY_CONSTRAINT") + ": " + item.AttributeIdentifier;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Builds the current constraint without location rules. meetsConstraints is thrown away, and
    /// isConstrained is false, so accession numbers get an implicit wildcard.
    /// </summary>
    public StringBuilder SearchCriteria
    {
      get
      {
        bool meetsConstraints = false;
        return BuildConstraint(ref meetsConstraints);
      }
    }

    public System.Text.StringBuilder BuildConstraint(ref bool meetsConstraints)
    {
      return BuildConstraint(ref meetsConstraints, false);
    }

    /// <summary>
    /// Joins every non-empty criterion constraint with " AND " in display order. For example, "a"
    /// and "b" produce "a AND b". meetsConstraints ends true if any contributing criterion reports
    /// MeetsConstraints, so one qualifying criterion is enough.
    /// </summary>
    public System.Text.StringBuilder BuildConstraint(ref bool meetsConstraints, bool isConstrained)
    {
      log.Info("BuildConstraint(): building constraint string");
      meetsConstraints = false;

      System.Text.StringBuilder constraint = new System.Text.StringBuilder();
      foreach (ISimpleFinderItem control in controlsCreated)
      {
        var anAccessionControl = control as AccessionNumberControl;
        if(anAccessionControl != null)
        {
          // Side effect on the control: accession numbers only get an implicit wildcard when the
          // target location is unconstrained.
          anAccessionControl.ImplicitWildCard = !isConstrained;
        }
        string itemConstraint = control.Constraint;
        
        if (itemConstraint.Length > 0)
        {
          if (constraint.Length > 0)
          {
            constraint.Append(" AND ");
          }
          if (control.MeetsConstraints)
          {
            meetsConstraints = (true);
          }
          constraint.Append(itemConstraint);
        }
      }
      string msg = "BuildConstraint(): searching with constraint: " + constraint.ToString();
      log.Debug(msg);
      return constraint;
    }

    /// <summary>
    /// Returns the value of the criterion whose AttributeIdentifier matches. Physician criteria
    /// return their text and report group use through isAGroup, and status criteria return their
    /// database value. The loop does not stop at a match, so a later match overwrites an earlier
    /// one. The empty string means no match or no value.
    /// </summary>
    public string GetSpeicifcConstraintValue(string attributeIdentifier, ref bool isAGroup)
    {
      string result = "";
      foreach (ISimpleFinderItem item in controlsCreated)
      {
        if (item.AttributeIdentifier.Equals(attributeIdentifier))
        {
          if (item is PhysicianControl)
          {
            PhysicianControl physicianCombo = (PhysicianControl)item;
            result = physicianCombo.PhysicianText(ref isAGroup);
          }
          else if (item is StatusControl)
          {
            StatusControl statusCombo = (StatusControl)item;
            result = statusCombo.StatusDatabaseValue;
          }
          else if (item is ComboItem)
          {
            ComboItem combo = (ComboItem)item;
            result = combo.ValueMember;
          }
          else
          {
            result = item.Text;
          }
        }
      }
      if (result != "")
      {
        string msg = "GetSpeicifcConstraintValue(): Found the constraint value of " + attributeIdentifier + " as " + result;
        log.Info(msg);
      }
      else
      {
        string msg = "GetSpeicifcConstraintValue(): Could not find a value for constraint " + attributeIdentifier;
        log.Info(msg);
      }
      return result;
    }

    private void addToSearchResultsCheck_CheckedChanged(object sender, System.EventArgs e)
    {
       // The check box state is written immediately, in XML boolean form, so the choice persists
       // between sessions.
       UserPreferences.Set(FinderPreferencesSection, "AddToLastSearch", XmlConvert.ToString(addToSearchResultsCheck.Checked), false);
    }

    private void searchButton_Click(object sender, System.EventArgs e)
    {
      if (ClientPerformanceLogger.IsEnabled())
      {
        // Marks the start of a search for performance logging; QueryComplete records the matching
        // end.
        using (Timestamp ts = new Timestamp())
        {
          ClientPerformanceLogger.WorkListSearchPatientBegin(ts);
        }
      }
      RefreshQuery();
    }

    private void resetButton_Click(object sender, System.EventArgs e)
    {
      ResetSearchCriteria();
    }

    /// <summary>
    /// Enter in any criterion starts a search. Marking the key handled stops further processing of
    /// the carriage return by the control.
    /// </summary>
    private void OnKeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        searchButton_Click(this, null);
        e.Handled = true;
      }
    }

    /// <summary>
    /// Handles a study date selection. The "any", "today" and "yesterday" entries need nothing
    /// more. Each "..." entry opens a DateChooser in the matching mode, and its result is stored in
    /// the combo as a ComboItem whose value encodes the range.
    /// </summary>
    private void dateCombo_SelectionChangeCommitted(object sender, System.EventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      if (combo != null)
      {
        DateChooser dateChooser = null;

        if (combo.Text == LR.GetString("LR_ANY_LOWER"))
        { }
        else if (combo.Text == LR.GetString("LR_TODAY_LOWER"))
        { }
        else if (combo.Text == LR.GetString("LR_YESTERDAY_LOWER"))
        { }
        else if (combo.Text == LR.GetString("LR_WITHIN_THE_LAST_LOWER") + "...")
        {
          dateChooser = new DateChooser();
          dateChooser.Mode = DateChooser.Modes.BeforeToday;
          dateChooser.Text = LR.GetString("LR_WITHIN_THE_LAST_LOWER");
        }
        else if (combo.Text == LR.GetString("LR_OLDER_THAN_LOWER") + "...")
        {
          dateChooser = new DateChooser();
          dateChooser.Mode = DateChooser.Modes.OlderToday;
          dateChooser.Text = LR.GetString("LR_OLDER_THAN_LOWER");
        }
        else if (combo.Text == LR.GetString("LR_BETWEEN_LOWER") + "...")
        {
          dateChooser = new DateChooser();
          dateChooser.Mode = DateChooser.Modes.Between;
          dateChooser.Text = LR.GetString("LR_BETWEEN_LOWER");
        }

        if (dateChooser != null)
        {
          // The chooser opens with the units and value saved from its last use, defaulting to days
          // and 1. A Between chooser does not get the preset value.
          string tmpUnits = ZenlaDex.Framework.UserPreferences.GetString(FinderPreferencesSection, "DateUnits", false, DateUnit.Days.ToString());
          lastSelectedUnits = DateChooser.TranslateUnitsString(tmpUnits);
          int lastValue = Convert.ToInt32(ZenlaDex.Framework.UserPreferences.GetString(FinderPreferencesSection, "DateValue", false, "1"));

          dateChooser.SelectedUnits = lastSelectedUnits;
          dateChooser.Initialize();

          if (dateChooser.Mode != DateChooser.Modes.Between)
          {
            dateChooser.SelectedValue = lastValue;
          }

          // Places the dialog below the criterion's parent and slides it left if it would pass the
          // monitor's working-area edge. For example, with the monitor at x 0, a working width of
          // 1920, x 1800 and a 300-pixel dialog: 2110 exceeds 1920 by 190, so x becomes 1610.
          Point cursorPos = PointToScreen(combo.Parent.Location);
          cursorPos.Y += (combo.Parent.Height + SystemInformation.Border3DSize.Height * 4);
          cursorPos.X += SystemInformation.Border3DSize.Width * 4;

          Rectangle monitor = System.Windows.Forms.Screen.FromPoint(cursorPos).Bounds;
          int deskTopWidth = monitor.Left + System.Windows.Forms.Screen.FromPoint(cursorPos).WorkingArea.Width;
          int controlWidth = cursorPos.X + dateChooser.Width + 10;

          if (controlWidth > deskTopWidth)
          {
            cursorPos.X = cursorPos.X - (controlWidth - deskTopWidth);
          }

          dateChooser.Location = cursorPos;

          ExceptionLogger exceptionLogger = new ExceptionLogger(dateChooser);
          DialogResult dateResult = dateChooser.ShowDialog();
          if (dateResult == DialogResult.OK)
          {
            DateUnit selectedUnits = lastSelectedUnits;
            string comboText = "";
            string comboValue = "";

            switch (dateChooser.Mode)
            {
              case DateChooser.Modes.BeforeToday:
                selectedUnits = dateChooser.SelectedUnits;
                lastSelectedUnits = selectedUnits;

                comboText = LR.GetString("LR_WITHIN_THE_LAST_LOWER") + "... "
                  + dateChooser.SelectedValue.ToString(NumberFormatInfo.CurrentInfo)
                  + " " + TranslateUnits(selectedUnits);

                // The value uses invariant digits and fixed unit keywords, while the text uses
                // current-culture digits and translated units. Seven days gives the value
                // "LAST^7^DAYS".
                comboValue = "LAST^" + dateChooser.SelectedValue.ToString(NumberFormatInfo.InvariantInfo) + "^" + BuildUnitsConstraint(selectedUnits);
                break;

              case DateChooser.Modes.OlderToday:
                selectedUnits = dateChooser.SelectedUnits;
                lastSelectedUnits = selectedUnits;

                comboText = LR.GetString("LR_OLDER_THAN_LOWER") + "... "
                   + dateChooser.SelectedValue.ToString(NumberFormatInfo.CurrentInfo)
                   + " " + TranslateUnits(selectedUnits);

                comboValue = "OLDER^" + dateChooser.SelectedValue.ToString(NumberFormatInfo.InvariantInfo) + "^" + BuildUnitsConstraint(selectedUnits);
                break;

              case DateChooser.Modes.Between:
                DateTime fromDate = dateChooser.FromDate;
                DateTime toDate = dateChooser.ToDate;

                comboText = fromDate.ToShortDateString() + " - " + toDate.ToShortDateString();
                // A range value is "RANGE^" followed by both dates as returned by
                // ConvertDateToDicom, separated by '^'. The text shows both dates in short date
                // form.
                comboValue = "RANGE^" +
                  ZenlaDex.Framework.Utilities.ConvertDateToDicom(fromDate)
                  + "^" + ZenlaDex.Framework.Utilities.ConvertDateToDicom(toDate);
                break;
            }

            // Units and value are saved after every OK, including Between, so the next chooser
            // opens with them.
            UserPreferences.Set(FinderPreferencesSection,
                "DateUnits", lastSelectedUnits.ToString(), false);
            UserPreferences.Set(FinderPreferencesSection, "DateValue",
                            dateChooser.SelectedValue.ToString(NumberFormatInfo.InvariantInfo), false);

            if (comboText.Length > 0 && comboValue.Length > 0)
            {
              ComboItem comboItem = new ComboItem(comboText, comboValue);
              bool found = false;
              // An existing entry with the same encoded value is reselected rather than added
              // again, so repeated choices do not grow the list.
              foreach (ComboItem item in combo.Items)
              {
                if (item.ValueMember == comboItem.ValueMember)
                {
                  found = true;
                  combo.SelectedItem = item;
                  break;
                }
              }

              if (!found)
              {
                combo.Items.Add(comboItem);
                combo.SelectedItem = comboItem;
              }
            }
          }
          // Disposal runs on both OK and cancel paths, since it sits outside the OK check.
          dateChooser.ShutDown();
          dateChooser.Dispose();
          dateChooser = null;
        }
      }
    }

    /// <summary>
    /// Returns the LR_ lower-case label for a unit; an unlisted unit gives an empty string.
    /// </summary>
    private string TranslateUnits(DateUnit units)
    {
      string unitString = "";
      switch (units)
      {
        case DateUnit.Hours:
          unitString = LR.GetString("LR_HOURS_LOWER");
          break;
        case DateUnit.Days:
          unitString = LR.GetString("LR_DAYS_LOWER");
          break;
        case DateUnit.Weeks:
          unitString = LR.GetString("LR_WEEKS_LOWER");
          break;
        case DateUnit.Months:
          unitString = LR.GetString("LR_MONTHS_LOWER");
          break;
        case DateUnit.Years:
          unitString = LR.GetString("LR_YEARS_LOWER");
          break;
      }
      return unitString;
    }

    /// <summary>
    /// Maps the unit keywords stored in encoded date values back to display labels. Matching is
    /// exact and case-sensitive, and an unknown string gives an empty string.
    /// </summary>
    internal static string TranslateStringUnits(string units)
    {
      if (units == "HOURS")
      {
        return LR.GetString("LR_HOURS_LOWER");
      }
      else if (units == "DAYS")
      {
        return LR.GetString("LR_DAYS_LOWER");
      }
      else if (units == "WEEKS")
      {
        return LR.GetString("LR_WEEKS_LOWER");
      }
      else if (units == "MONTHS")
      {
        return LR.GetString("LR_MONTHS_LOWER");
      }
      else if (units == "YEARS")
      {
        return LR.GetString("LR_YEARS_LOWER");
      }
      return "";
    }

    /// <summary>
    /// Produces the invariant unit keyword written into date values; TranslateStringUnits reverses
    /// it for display.
    /// </summary>
    private string BuildUnitsConstraint(DateUnit units)
    {
      string unitString = "";
      switch (units)
      {
        case DateUnit.Hours:
          unitString = "HOURS";
          break;
        case DateUnit.Days:
          unitString = "DAYS";
          break;
        case DateUnit.Weeks:
          unitString = "WEEKS";
          break;
        case DateUnit.Months:
          unitString = "MONTHS";
          break;
        case DateUnit.Years:
          unitString = "YEARS";
          break;
      }
      return unitString;
    }

    /// <summary>
    /// Opens the favourites editor modally for one attribute. The close handler is attached only
    /// for the dialog's lifetime, and editFavControl_Closed refills the combo recorded in the
    /// favourite fields.
    /// </summary>
    private void ShowFavourites(string attributeClass, string attributeName)
    {
      EditFinderFavouritesController favouritesController = new EditFinderFavouritesController(attributeClass, attributeName);
      favouritesController.ClosedEvent += new EventHandler(editFavControl_Closed);
      favouritesController.Initialize();
      favouritesController.ShowDialogue(this);
      favouritesController.ClosedEvent -= new EventHandler(editFavControl_Closed);
      BringToFront();
      Focus();
    }

    private void editFavControl_Closed(object sender, EventArgs e)
    {
      // Rebuilds the combo stored before the dialog opened, using the class, name and "any" text
      // captured at that time.
      ZenlaDex.Framework.Utilities.FillInAFavouriteCombo(favouriteCombo, favouriteClass, favouriteName, favouriteAnyValue);
    }
    /// <summary>
    /// Only the "Edit..." entry opens the editor; every other selection is left to the control.
    /// </summary>
    private void patientLocationCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (patientLocationCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        favouriteCombo = patientLocationCombo.Combo;
        favouriteClass = "patient";
        favouriteName = "current_patient_location";
        favouriteAnyValue = LR.GetString("LR_ANY_LOWER");
        ShowFavourites("patient", "current_patient_location");
      }
    }

    private void institutionCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (institutionCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        favouriteCombo = institutionCombo.Combo;
        favouriteClass = "study";
        favouriteName = "institution_name";
        favouriteAnyValue = LR.GetString("LR_ANY_LOWER");
        ShowFavourites("study", "institution_name");
      }

    }

    private void departmentCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (departmentCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        favouriteCombo = departmentCombo.Combo;
        favouriteClass = "study";
        favouriteName = "institutional_department_name";
        favouriteAnyValue = LR.GetString("LR_ANY_LOWER");
        ShowFavourites("study", "institutional_department_name");
      }
    }

    /// <summary>
    /// Shortcut for study-level favourites. It records the combo and names for the close callback,
    /// then opens the editor.
    /// </summary>
    private void ShowFavourites(string attributeName, ComboBox combo)
    {
      favouriteCombo = combo;
      favouriteClass = "study";
      favouriteName = attributeName;
      favouriteAnyValue = LR.GetString("LR_ANY_LOWER");
      ShowFavourites("study", attributeName);
    }

    private void referringPhysicianCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (referringPhysicianCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        ShowFavourites("referring_physician_name", referringPhysicianCombo.Combo);
      }
    }

    private void performingPhysicianCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (performingPhysicianCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        ShowFavourites("performing_physician_name", performingPhysicianCombo.Combo);
      }
    }

    private void requestingPhysicianCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (requestingPhysicianCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        ShowFavourites("requesting_physician", requestingPhysicianCombo.Combo);
      }
    }

    private void radiologistCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (radiologistCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        ShowFavourites("name_of_physicians_reading_study", radiologistCombo.Combo);
      }
    }

    private void operatorCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (operatorCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        ShowFavourites("operator_name", operatorCombo.Combo);
      }
    }

    /// <summary>
    /// The document title editor works on favourite and available lists built from the stored
    /// titles. Saving goes through documentTitleControl_saveFavoriteTitles, which persists the list
    /// and rebuilds the combo items.
    /// </summary>
    private void docTitleCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (docTitleCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        ArrayList favoriteQueryDocumentTitles = null;
        ArrayList availableQueryDocumentTitles = null;
        DocumentTitleUtilities.BuildFavoriteAndAvailableQueryTitleLists(out favoriteQueryDocumentTitles, out availableQueryDocumentTitles);

        EditFavoritesListController editFavDocTitleControl = new EditFavoritesListController(availableQueryDocumentTitles,
          favoriteQueryDocumentTitles, "LR_EDIT_FAVORITE_DOCUMENT_TITLES_FOR_BLAH", "LR_FAVORITE_DOCUMENT_TITLES", "LR_AVAILABLE_DOCUMENT_TITLES");
        editFavDocTitleControl.saveFavoriteItems += new EditFavoritesListController.SaveFavoriteItems(documentTitleControl_saveFavoriteTitles);
        editFavDocTitleControl.Initialize();
        editFavDocTitleControl.ShowDialogue(this);
        editFavDocTitleControl.saveFavoriteItems -= new EditFavoritesListController.SaveFavoriteItems(documentTitleControl_saveFavoriteTitles);
        editFavDocTitleControl.ShutDown();
        BringToFront();
        Focus();
      }
    }

    private void documentTitleControl_saveFavoriteTitles(ArrayList selectedTitles)
    {
      DocumentTitleUtilities.SaveFavoriteQueryDocumentTitles(selectedTitles);
      docTitleCombo.InitializeComboItems();
    }

    /// <summary>
    /// Works like the document title editor but with keyword lists from KeywordsService; saving
    /// rewrites the favourite list and reloads the combo.
    /// </summary>
    private void keywordsCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      if (keywordsCombo.Text == LR.GetString("LR_EDIT") + "...")
      {
        ArrayList favoriteKeywords = null;
        ArrayList availableKeywords = null;
        KeywordsService.Instance.BuildFavoriteAndAvailableKeywordsLists(out favoriteKeywords, out availableKeywords);

        EditFavoritesListController editFavKeywordsControl = new EditFavoritesListController(availableKeywords,
          favoriteKeywords, "LR_EDIT_FAVORITE_KEYWORDS_FOR_BLAH", "LR_FAVORITE_KEYWORDS", "LR_AVAILABLE_KEYWORDS");
        editFavKeywordsControl.saveFavoriteItems += new EditFavoritesListController.SaveFavoriteItems(keywordsFavoritesDialog_saveFavoriteKeywords);
        editFavKeywordsControl.Initialize();
        editFavKeywordsControl.ShowDialogue(this);
        editFavKeywordsControl.saveFavoriteItems -= new EditFavoritesListController.SaveFavoriteItems(keywordsFavoritesDialog_saveFavoriteKeywords);
        editFavKeywordsControl.ShutDown();
        BringToFront();
        Focus();
      }
    }

    private void keywordsFavoritesDialog_saveFavoriteKeywords(ArrayList selectedKeywords)
    {
      KeywordsService.Instance.SaveFavoriteKeywordsList(selectedKeywords);
      keywordsCombo.InitializeComboItems();
    }


    /// <summary>
    /// Handles an age selection. An empty value shows the hint tooltip. A stored range is shown as
    /// the tooltip. A template entry whose age is 0, or whose range ends are both 0, opens
    /// DateControlForm so the user can enter real ages.
    /// </summary>
    private void patientAgeCombo_OnSelectionChangeCommitted(object sender, System.EventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      if (combo != null)
      {
        ComboItem comboItem = combo.SelectedItem as ComboItem;
        // The selected item is assumed to be a ComboItem; the value is a serialized DateData.
        if (comboItem.ValueMember != null)
        {
          if (comboItem.ValueMember.Length == 0)
          {
            toolTip.SetBalloonText(patientAgeCombo, patientAgeCombo.Handle, LR.GetString("LR_PATIENT_AGE_HINT"));
            return;
          }

          bool needAgeControl = false;
          DateData data = DateData.Deserialize(comboItem.ValueMember);

          if(data!=null)
          {

              switch (data.DateMode)
              {
                  case DateModes.AgeIs:
                  case DateModes.AgeIsNot:
                  case DateModes.AgeIsGreaterThan:
                  case DateModes.AgeAtLeast:
                  case DateModes.AgeAtMost:
                      // For single-age modes, an age of 0 marks an entry without a value, so the
                      // user must enter one.
                      if (data.AgeIs == 0)
                      {
                          needAgeControl = true;
                      }
                      break;
                  case DateModes.AgeRange:
                      if (data.ToAge == 0 && data.FromAge == 0)
                      {
                          needAgeControl = true;
                      }
                      break;
              }

              if (!needAgeControl)
              {
                  toolTip.SetBalloonText(patientAgeCombo, patientAgeCombo.Handle, patientAgeCombo.Combo.Text);
              }
              else
              {
                  DateControlForm ageControl = new DateControlForm();
                  Point cursorPos = PointToScreen(combo.Parent.Location);
                  cursorPos.Y += (combo.Parent.Height + SystemInformation.Border3DSize.Height * 4);
                  cursorPos.X += SystemInformation.Border3DSize.Width * 4;

                  Rectangle monitor = System.Windows.Forms.Screen.FromPoint(cursorPos).Bounds;

                  int deskTopWidth = monitor.Left + System.Windows.Forms.Screen.FromPoint(cursorPos).WorkingArea.Width;

                  int controlWidth = cursorPos.X + ageControl.Width + 10;

                  if (controlWidth > deskTopWidth)
                  {
                      cursorPos.X = cursorPos.X - (controlWidth - deskTopWidth);
                  }

                  ageControl.Location = cursorPos;

                  ageControl.SetData(data);

                  DialogResult dateResult = ageControl.ShowDialog();
                  if (dateResult == DialogResult.OK)
                  {
                      data = ageControl.GetData();

                      // The new data is serialized and compared with existing values, so the same
                      // age range reuses its entry instead of adding a duplicate.
                      string comboValue = data.Serialize();
                      bool found = false;
                      for (int i = 0; i < patientAgeCombo.Combo.Items.Count; i++)
                      {
                          ComboItem item = patientAgeCombo.Combo.Items[i] as ComboItem;
                          if (item != null)
                          {
                              if (item.ValueMember == comboValue)
                              {
                                  found = true;
                                  patientAgeCombo.Combo.SelectedIndex = i;
                                  toolTip.SetBalloonText(patientAgeCombo, patientAgeCombo.Handle, patientAgeCombo.Combo.Text);
                                  break;
                              }
                          }
                      }

                      if (!found)
                      {
                          // The combo text is built from the constraint for the new data, and the
                          // item is appended with the serialized value.
                          string comboText = patientAgeCombo.BuildComboText(patientAgeCombo.BuildConstraint(data));
                          int itemIndex = patientAgeCombo.Combo.Items.Add(new ComboItem(comboText, comboValue));
                          patientAgeCombo.Combo.SelectedIndex = itemIndex;
                          toolTip.SetBalloonText(patientAgeCombo, patientAgeCombo.Handle, patientAgeCombo.Combo.Text);
                      }
                  }
                  ageControl.Dispose();
              }
          }
        }
      }
    }

    private void locationsClick(object sender, EventArgs e)
    {
      toggleLocationDropDown();
    }

    /// <summary>
    /// Shows or hides the location canvas and swaps the drawer image to match, then flips the
    /// stored state. The canvas is brought to the front in both branches.
    /// </summary>
    private void toggleLocationDropDown()
    {
      if (locationsDroppedDown)
      {
        locationCanvas.Visible = false;
        locationCanvas.BringToFront();
        this.locationsButton.Image = ImpaxGraphics.GetBitmap("BMP_announcementdrawer-open.bmp", Color.Cyan);
        this.locationsButton.BackColor = GuiColors.ButtonBackColor;
      }
      else
      {
        locationCanvas.Visible = true;
        locationCanvas.BringToFront();
        this.locationsButton.Image = ImpaxGraphics.GetBitmap("BMP_announcementdrawer-close-highlight.bmp", Color.Cyan);
        this.locationsButton.BackColor = GuiColors.ButtonBackColor;
      }

      locationsDroppedDown = !this.locationsDroppedDown;
    }

    /// <summary>
    /// Records how many locations exist, so layout can size the canvas, and refreshes the label and
    /// the search button. The button is enabled only when at least one location is selected. The
    /// label shows the CD drive for CD queries and otherwise the first location's alias.
    /// </summary>
    public void searchLocationsUpdated(System.Collections.ArrayList availableSearchLocations, SearchLocationInfo inSearchLocationInfo)
    {
      if (availableSearchLocations != null)
      {
        this.searchLocationsCount = availableSearchLocations.Count + 2;
      }

      if (inSearchLocationInfo.Locations != null)
      {
        searchButton.Enabled = inSearchLocationInfo.Locations.Count > 0;
        if (searchButton.Enabled)
        {
          switch (inSearchLocationInfo.QueryType)
          {
            case SearchLocationType.CdQuery:
              {
                this.locationsLabel.Text = LR.GetString("LR_LOCATION") + ": " + inSearchLocationInfo.CdDrive.ToString();
              }
              break;

            default:
              {
                // Non-CD queries assume the first location is a SearchLocationData.
                SearchLocationData location = (SearchLocationData)inSearchLocationInfo.Locations[0];
                this.locationsLabel.Text = LR.GetString("LR_LOCATION") + ": " + location.Alias;
              }
              break;
          }

          // Re-runs layout so the new label width is reflected in the reserved button strip.
          this.PerformLayout();
        }
        else
        {
          this.locationsLabel.Text = "";
        }
      }
      else
      {
        this.locationsLabel.Text = "";
        searchButton.Enabled = false;
      }
    }

    /// <summary>
    /// Stores the selection that RefreshQuery will use, and updates the label the same way
    /// searchLocationsUpdated does.
    /// </summary>
    public void searchLocationsChanged(SearchLocationInfo searchLocationResults)
    {
      this.searchLocationInfo = searchLocationResults;
      searchButton.Enabled = this.searchLocationInfo.Locations.Count > 0;
      if (searchButton.Enabled)
      {
        switch (searchLocationResults.QueryType)
        {
          case SearchLocationType.CdQuery:
            {
              this.locationsLabel.Text = LR.GetString("LR_LOCATION") + ": " + searchLocationResults.CdDrive.ToString();
            }
            break;

          default:
            {
              SearchLocationData location = (SearchLocationData)searchLocationResults.Locations[0];
              this.locationsLabel.Text = LR.GetString("LR_LOCATION") + ": " + location.Alias;
            }
            break;
        }

        this.PerformLayout();
      }

      // A CD query disables every criterion and allows search only with exactly one location.
      // Other queries re-enable the criteria and allow search with any non-empty selection.
      if (searchLocationInfo.QueryType == SearchLocationType.CdQuery)
      {
        foreach (Control control in controlsCreated)
          control.Enabled = false;

        this.searchButton.Enabled = (searchLocationResults.Locations.Count == 1);
      }
      else
      {
        foreach (Control control in controlsCreated)
          control.Enabled = true;

        this.searchButton.Enabled = (searchLocationResults.Locations.Count > 0);
      }
    }

    /// <summary>
    /// Called when a query finishes. It re-enables searching, restores the cursor changed in
    /// RefreshQuery, and logs the end time for performance measurement.
    /// </summary>
    public void QueryComplete()
    {
      searchButton.Enabled = true;
      this.Cursor = System.Windows.Forms.Cursors.Default;
      if (ClientPerformanceLogger.IsEnabled())
      {
        using (Timestamp ts = new Timestamp())
        {
          ClientPerformanceLogger.WorkListSearchPatientEnd(ts);
        }
      }
    }

    /// <summary>
    /// Copies the dragged control's bounds so the next paint outlines them.
    /// </summary>
    private void OnDragStart(object sender)
    {
      draggingControl = sender as DraggableControl;
      draggingControlLocation = draggingControl.Location;
      draggingControlSize = draggingControl.Size;
      searchContainer.Invalidate();
    }

    /// <summary>
    /// A drop inside the container reports Move and a cancelled drag reports None; any other effect
    /// means the criterion was taken by another drop target, such as the selector. It is then
    /// removed from the column list and the container, and the selector is told the columns
    /// changed.
    /// </summary>
    private void OnDragEnd(object sender, DragDropEffects result)
    {
      if (result != System.Windows.Forms.DragDropEffects.Move && result != System.Windows.Forms.DragDropEffects.None)
      {
        WorkListDataColumn removeColumn = new WorkListDataColumn();
        removeColumn.Mapping = draggingControl.Attribute;
        WorkListDataColumn foundColumn = null;
        foreach (WorkListDataColumn column in finderControls.WorkListColumns)
        {
          if (column.Mapping == removeColumn.Mapping)
          {
            foundColumn = column;
            break;
          }
        }

        if(foundColumn != null)
          finderControls.WorkListColumns.Remove(foundColumn);
        searchContainer.Controls.Remove(sender as Control);
        CreateControls();
        this.PerformLayout();

        if (columnSelectorController != null)
        {
          WorkListMetaData worklistSchema = new WorkListMetaData();
          worklistSchema.WorkListColumns = finderControls.WorkListColumns;
          columnSelectorController.WorklistSchema = worklistSchema;
          columnSelectorController.ColumnsChanged();
        }

      }

      HideDragIndicators();
      draggingControl = null;
    }

    /// <summary>
    /// Draws a rectangle around the dragged control's original bounds: blue while dragging, and in
    /// the background colour otherwise. This erases the previous outline when HideDragIndicators
    /// invalidates the container.
    /// </summary>
    private void searchContainer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      Color color = searchContainer.BackColor;
      
      if (draggingControl != null)
      {
        color = Color.Blue;
      }

      using (Pen myPen = new Pen(color, 1))
      {
        e.Graphics.DrawRectangle(myPen, draggingControlLocation.X - 2, draggingControlLocation.Y - 2, draggingControlSize.Width + 2, draggingControlSize.Height + 2);
      }
    }

    /// <summary>
    /// Accepts only ColumnStruct data, and only while configuring. A slot matches when the cursor
    /// is within its rectangle plus 5 pixels to the right and 10 below. The marker then goes at
    /// that slot's left edge, and the drop inserts before that criterion.
    /// </summary>
    private void searchContainer_DragOver(object sender, DragEventArgs e)
    {
      if (!configuring)
      {
        e.Effect = System.Windows.Forms.DragDropEffects.None;
        return;
      }

      ColumnStruct columnData = e.Data.GetData(typeof(ColumnStruct)) as ColumnStruct;
      if (columnData != null)
      {
        dragCursor = searchContainer.PointToClient(new Point(e.X, e.Y));
        dropOrdinal = -1;

        foreach (Slot slot in slots)
        {
          if (dragCursor.X >= slot.SlotLocation.X)
          {
            if (dragCursor.X <= (slot.SlotLocation.X + slot.SlotSize.Width + 5))
            {
              if (dragCursor.Y >= slot.SlotLocation.Y)
              {
                if (dragCursor.Y <= (slot.SlotLocation.Y + slot.SlotSize.Height + 10))
                {
                  dropButton.Location = slot.SlotLocation;
                  dropButton.Size = new Size(10, slot.SlotSize.Height);
                  dropButton.Visible = true;
                  dropButton.BringToFront();

                  dropOrdinal = slot.Ordinal;
                  break;
                }
              }
            }
          }
        }
        
        // When no slot matches and the cursor is more than 10 pixels in from the top-left, the
        // marker goes after the last slot, with that slot's ordinal plus one. With no slots it
        // goes to (10, 10), 60 pixels high, at ordinal 0.
        if (dropOrdinal == -1)
        {
          if (dragCursor.X < 10 || dragCursor.Y < 10)
          {
            dropButton.Visible = false;
          }
          else
          {
            int x = 10;
            int y = 10;
            int height = 60;
            int ordinal = 0;

            if (slots.Count > 0)
            {
              x = ((Slot)slots[slots.Count - 1]).SlotLocation.X + ((Slot)slots[slots.Count - 1]).SlotSize.Width;
              y = ((Slot)slots[slots.Count - 1]).SlotLocation.Y;
              height = ((Slot)slots[slots.Count - 1]).SlotSize.Height;
              ordinal = ((Slot)slots[slots.Count - 1]).Ordinal + 1;
            }

            dropButton.Location = new Point(x, y);
            dropButton.Size = new Size(10, height);
            dropButton.Visible = true;
            dropButton.BringToFront();
            dropOrdinal = ordinal;
          }
        }

        e.Effect = System.Windows.Forms.DragDropEffects.All;
      }
    }

    /// <summary>
    /// Builds a column from the dropped class and name, removes any existing column with that
    /// mapping so a move does not duplicate it, inserts at dropOrdinal, then renumbers every
    /// ordinal from 0 and rebuilds, saves and lays out.
    /// </summary>
    private void searchContainer_DragDrop(object sender, DragEventArgs e)
    {
      ColumnStruct columnData = e.Data.GetData(typeof(ColumnStruct)) as ColumnStruct;
      if (columnData != null)
      {
        e.Effect = System.Windows.Forms.DragDropEffects.Move;

        WorkListDataColumn addColumn = new WorkListDataColumn();
        addColumn.Mapping = columnData.attributeClass + "." + columnData.attributeName;
        addColumn.Ordinal = dropOrdinal;

        WorkListDataColumn foundColumn = null;
        foreach (WorkListDataColumn column in finderControls.WorkListColumns)
        {
          if (column.Mapping == columnData.attributeClass + "." + columnData.attributeName)
          {
            foundColumn = column;
            break;
          }
        }
        if (foundColumn != null)
          finderControls.WorkListColumns.Remove(foundColumn);

        // Removing the existing column first shifts later indexes. Dragging B onto E's slot in
        // A..F removes B, leaving [A,C,D,E,F], then inserts at 4, giving [A,C,D,E,B,F]. An ordinal
        // beyond the count appends.
        if ((dropOrdinal > finderControls.WorkListColumns.Count) 
          || (finderControls.WorkListColumns.Count == 0))
          finderControls.WorkListColumns.Add(addColumn);
        else
          finderControls.WorkListColumns.Insert(dropOrdinal, addColumn);

        
        for (int i = 0; i < finderControls.WorkListColumns.Count; i++)
        {
          ((WorkListDataColumn)finderControls.WorkListColumns[i]).Ordinal = i;
        }
        CreateControls();
        SaveLayout();
        this.PerformLayout();

        if (columnSelectorController != null)
        {
          WorkListMetaData worklistSchema = new WorkListMetaData();
          worklistSchema.WorkListColumns = finderControls.WorkListColumns;
          columnSelectorController.WorklistSchema = worklistSchema;
          columnSelectorController.ColumnsChanged();
        }
      }

      HideDragIndicators();
      draggingControl = null;
    }

    private void searchContainer_DragLeave(object sender, EventArgs e)
    {
      HideDragIndicators();
    }

    private void HideDragIndicators()
    {
      dropButton.Visible = false;
      searchContainer.Invalidate();
    }

    public List<AttributeStruct> AvailableAttributes
    {
      set { availableAttributes = value; }
      get { return availableAttributes; }
    }

    /// <summary>
    /// Right-clicking the criteria area, or a criterion that forwards its config menu request here,
    /// offers Configure. The menu appears only for users with the configure permission and when
    /// neither configuration mode is active.
    /// </summary>
    private void searchContainer_MouseUp(Object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.FINDER.CONFIGURE_SIMPLE") && !configuring && !configuringColumns)
        {
          ContextMenu cm = new ContextMenu();
          MenuItem miConfigure = new MenuItem(LR.GetString("LR_CONFIGURE"), new EventHandler(configureClick));
          cm.MenuItems.Add(miConfigure);

          cm.Show(this, searchContainer.PointToClient(Cursor.Position));
        }
      }
    }

    /// <summary>
    /// Enters configuring mode. Each criterion is told to allow dragging, and a selector form is
    /// hosted inside this view as a child window. The controller is then initialized; the form is
    /// shown later from its InitializedEvent. The wait cursor stays until then.
    /// </summary>
    private void configureClick(Object sender, EventArgs args)
    {
      this.Cursor = Cursors.WaitCursor;
      configuring = true;
      foreach (IDragFinderItem control in controlsCreated)
      {
        control.Configuring = configuring;
      }

      selectorForm = new ColumnSelectorForm(LR.GetString("LR_CUSTOMIZE"));
      selectorForm.TopLevel = false;
      selectorForm.Parent = this;
      selectorForm.Font = GuiFonts.SmallRegular(this);
      selectorForm.AutoScroll = false;
      selectorForm.TopMost = true;
      selectorForm.Closed += new EventHandler(selectorForm_Closed);

      WorkListMetaData worklistSchema = new WorkListMetaData();
      worklistSchema.WorkListColumns = finderControls.WorkListColumns;

      columnSelectorController = new FinderCustomizeController();
      columnSelectorController.ComponentContainer = selectorForm;
      columnSelectorController.WorklistSchema = worklistSchema;
      columnSelectorController.AllowColumnResize = false;
      columnSelectorController.ListType = WorkListTypes.ConfigurableSimpleSearch;
      columnSelectorController.InitializedEvent += new ColumnSelectorController.InitializedEventHandler(columnSelectorController_InitializedEvent);
      columnSelectorController.Initialize();
      if (this.customizingFinderCriteria != null)
      {
          this.customizingFinderCriteria(this, true);
      }
    }
    /// <summary>
    /// Places the selector at the mouse position in this view's coordinates. Its height is twice
    /// the view's client height, capped at half the screen height: a 292-pixel view on a 1080-pixel
    /// screen gives 584, capped to 540.
    /// </summary>
    private void columnSelectorController_InitializedEvent(object sender)
    {
      if (columnSelectorController != null && selectorForm != null)
      {
        Point point = System.Windows.Forms.Control.MousePosition;

        if (selectorForm.Parent != null)
        {
          point = selectorForm.Parent.PointToClient(point);
        }

        selectorForm.Location = point;
        int formHeight = ClientSize.Height * 2;

        if (formHeight > (Screen.FromControl(this).Bounds.Height / 2))
        {
          formHeight = Screen.FromControl(this).Bounds.Height / 2;
        }

        selectorForm.Show();
        selectorForm.SuspendLayout();
        selectorForm.Height = formHeight;
        selectorForm.ResumeLayout();
        selectorForm.BringToFront();
        this.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Reverses configureClick. It tells subscribers customization ended, clears configuring on
    /// every criterion, and releases the form and controller. The column list keeps any changes
    /// already made by drops.
    /// </summary>
    private void selectorForm_Closed(object sender, EventArgs e)
    {
        if (this.customizingFinderCriteria != null)
        {
            this.customizingFinderCriteria(this, false);
        }
        configuring = false;
      foreach (IDragFinderItem control in controlsCreated)
      {
        control.Configuring = configuring;
      }
      selectorForm.Closed -= new EventHandler(selectorForm_Closed);
      selectorForm.Dispose();
      selectorForm = null;

      columnSelectorController.ShutDown();
      columnSelectorController = null;
    }

    /// <summary>
    /// Reads the stored criterion list as typed items. If that is missing or empty, it reads a
    /// legacy form stored as '~'-separated text under the same key. If neither yields columns, or
    /// anything throws, it returns the thirteen defaults.
    /// </summary>
    private ArrayList LoadUserCriteria()
    {
      ArrayList result = new ArrayList();

      try
      {
        List<WorkListDataColumn> lst = UserPreferences.Get<WorkListDataColumn>(FinderPreferencesSection, "SimpleFinderCriteria", false);
        if (lst == null || lst.Count <= 0)
        {
          //This may be a legacy configuration
          XmlElement tempXmlElement = UserPreferences.Get(FinderPreferencesSection, "SimpleFinderCriteria", false);
          if (tempXmlElement != null)
          {
            if (tempXmlElement.InnerXml.Contains("~"))
            {
              result = ColumnSerializer.Deserialize(new List<string>(tempXmlElement.InnerXml.Split(new char[] {'~'})));
            }
          }
          // A legacy element without '~' leaves the result empty, which also falls back to the
          // defaults.
          if ((tempXmlElement == null) || (result == null) || (result.Count <= 0))
          {
            return CreateDefaultControls();
          }
        }
        else
        {
          result.AddRange(lst);
        }
      }
      catch (Exception e)
      {
        log.Debug(String.Format("{0} Error loading / creating simple criteria.", "LoaduserCriteria(): "), e);
        result = CreateDefaultControls();
      }

      return result;
    }

    /// <summary>
    /// Default criteria in order: patient ID, global patient ID, name, location, age, study date,
    /// accession number, modality, status, body part, description, comments, and referring
    /// physician. Ordinals run 0 to 12.
    /// </summary>
    private ArrayList CreateDefaultControls()
    {
      ArrayList searchCriteria = new ArrayList();

      WorkListDataColumn d0 = new WorkListDataColumn();
      d0.Mapping = "patient.patient_id";
      d0.Ordinal = 0;

      WorkListDataColumn d1 = new WorkListDataColumn();
      d1.Mapping = "patient.global_patient_id";
      d1.Ordinal = 1;

      WorkListDataColumn d2 = new WorkListDataColumn();
      d2.Mapping = "patient.patient_name";
      d2.Ordinal = 2;

      WorkListDataColumn d3 = new WorkListDataColumn();
      d3.Mapping = "patient.current_patient_location";
      d3.Ordinal = 3;

      WorkListDataColumn d4 = new WorkListDataColumn();
      d4.Mapping = "study_location_view.age_at_study";
      d4.Ordinal = 4;

      WorkListDataColumn d5 = new WorkListDataColumn();
      d5.Mapping = "study.study_date";
      d5.Ordinal = 5;

      WorkListDataColumn d6 = new WorkListDataColumn();
      d6.Mapping = "study.accession_number";
      d6.Ordinal = 6;

      WorkListDataColumn d7 = new WorkListDataColumn();
      d7.Mapping = "study.modality";
      d7.Ordinal = 7;

      WorkListDataColumn d8 = new WorkListDataColumn();
      d8.Mapping = "study.status";
      d8.Ordinal = 8;

      WorkListDataColumn d9 = new WorkListDataColumn();
      d9.Mapping = "study.body_part";
      d9.Ordinal = 9;

      WorkListDataColumn d10 = new WorkListDataColumn();
      d10.Mapping = "study.study_description";
      d10.Ordinal = 10;

      WorkListDataColumn d11 = new WorkListDataColumn();
      d11.Mapping = "study.study_comments";
      d11.Ordinal = 11;

      WorkListDataColumn d12 = new WorkListDataColumn();
      d12.Mapping = "study.referring_physician_name";
      d12.Ordinal = 12;

      searchCriteria.Add(d0);
      searchCriteria.Add(d1);
      searchCriteria.Add(d2);
      searchCriteria.Add(d3);
      searchCriteria.Add(d4);
      searchCriteria.Add(d5);
      searchCriteria.Add(d6);
      searchCriteria.Add(d7);
      searchCriteria.Add(d8);
      searchCriteria.Add(d9);
      searchCriteria.Add(d10);
      searchCriteria.Add(d11);
      searchCriteria.Add(d12);

      return searchCriteria;
    }

    /// <summary>
    /// Persists the current criterion order when the view shuts down.
    /// </summary>
    public override void ShutDown()
    {
      SaveLayout();
    }

    private void SaveLayout()
    {
      // Only columns that are WrappedDataGridColumn instances are passed to ColumnSerializer; the
      // full list is stored below as typed items.
      List<WrappedDataGridColumn> lstOfColumns = finderControls.WorkListColumns.OfType<WrappedDataGridColumn>().ToList();
      ColumnSerializer.Serialize(lstOfColumns);

      List<WorkListDataColumn> lst = new List<WorkListDataColumn>();
      foreach (WorkListDataColumn col in finderControls.WorkListColumns)
      {
        lst.Add(col);
      }
      UserPreferences.Set(FinderPreferencesSection, "SimpleFinderCriteria", lst, false, false);
    }

    /// <summary>
    /// The hint goes on the combo's edit child, found through Win32 COMBOBOXINFO.hwndEdit, so it
    /// shows over the text area. If the lookup fails or gives no edit handle, no hint is set.
    /// </summary>
    private void SetPhysicianToolTip(Control control, IntPtr handle)
    {
        COMBOBOXINFO cbi = new COMBOBOXINFO();

        Win32Window win = new Win32Window(handle);
        IntPtr textBoxHandle;

        if (win.GetComboBoxInfo(ref cbi) && (textBoxHandle = cbi.hwndEdit) != IntPtr.Zero)
        {
            toolTip.SetBalloonText(control, textBoxHandle, LR.GetString("LR_PHYSICIAN_HINT"));
        }
    }

    /// <summary>
    /// Rebuilds controlsCreated in column order. Each criterion control is created once, on the
    /// first use of its mapping, and kept in its field, so it keeps its value and handlers if
    /// removed and added back. An unknown mapping throws NotImplementedException.
    /// </summary>
    private void CreateControls()
    {
      if (controlsCreated == null)
      {
        controlsCreated = new System.Collections.ArrayList();
      }
      else
      {
        controlsCreated.Clear();
      }

      foreach (WorkListDataColumn column in finderControls.WorkListColumns)
      {
        ISimpleFinderItem control = null;

        switch (column.Mapping)
        {
          case "mtk_document_title.language_resource":
            {
              if (docTitleCombo == null)
              {
                docTitleCombo = new DocumentTitleControl();
                docTitleCombo.InitializeComboItems();
                docTitleCombo.AttributeIdentifier = LR.GetString("LR_KEY_IMAGE_TITLE");
                docTitleCombo.Name = "docTitleCombo";
                docTitleCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(docTitleCombo_OnSelectionChangeCommitted);
                toolTip.SetBalloonText(docTitleCombo, docTitleCombo.Handle, LR.GetString("LR_KEY_IMAGE_HINT"));
              }
              control = docTitleCombo;
            }
            break;

          case "patient.global_patient_id":
            {
              if (globalPatientIdText == null)
              {
                globalPatientIdText = new GlobalPatientIdControl();
                globalPatientIdText.AttributeIdentifier = LR.GetString("LR_GLOBAL_PATIENT_ID");
                globalPatientIdText.Name = "globalPatientIdText";
                globalPatientIdText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(globalPatientIdText, globalPatientIdText.Handle, LR.GetString("LR_GLOBAL_PATIENT_ID_HINT"));
              }
              control = globalPatientIdText;
            }
            break;

          case "study.modality":
            {
              if (modalityCombo == null)
              {
                modalityCombo = new ModalityControl(allowedModalities);
                modalityCombo.AttributeIdentifier = LR.GetString("LR_MODALITY");
                modalityCombo.Name = "modalityCombo";
                toolTip.SetBalloonText(modalityCombo, modalityCombo.Handle, LR.GetString("LR_MODALITY_HINT"));
              }
              control = modalityCombo;
            }
            break;

          case "study.study_comments":
            {
              if (studyCommentsText == null)
              {
                studyCommentsText = new StudyCommentsControl();
                studyCommentsText.AttributeIdentifier = LR.GetString("LR_STUDY_COMMENTS");
                studyCommentsText.Name = "studyCommentsText";
                studyCommentsText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(studyCommentsText, studyCommentsText.Handle, LR.GetString("LR_STUDY_COMMENTS_HINT"));
              }
              control = studyCommentsText;
            }
            break;

          case "study.study_description":
            {
              if (studyDescriptionText == null)
              {
                studyDescriptionText = new StudyDescriptionControl();
                studyDescriptionText.AttributeIdentifier = LR.GetString("LR_STUDY_DESCRIPTION");
                studyDescriptionText.Name = "studyDescriptionText";
                studyDescriptionText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(studyDescriptionText, studyDescriptionText.Handle, LR.GetString("LR_STUDY_DESCRIPTION_HINT"));
              }
              control = studyDescriptionText;
            }
            break;

          case "study.accession_number":
            {
              if (accessionNumberText == null)
              {
                accessionNumberText = new AccessionNumberControl();
                accessionNumberText.AttributeIdentifier = LR.GetString("LR_ACC_NUMBER");
                accessionNumberText.Name = "accessionNumberText";
                accessionNumberText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(accessionNumberText, accessionNumberText.Handle, LR.GetString("LR_ACCESSION_NUMBER_HINT"));
              }
              control = accessionNumberText;
            }
            break;

          case "patient.patient_name":
            {
              if (patientNameText == null)
              {
                patientNameText = new PatientNameControl();
                patientNameText.AttributeIdentifier = global::ZenlaDex.LanguageResources.LR.GetString("LR_PATIENT_NAME");
                patientNameText.Name = "patientNameText";
                patientNameText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(patientNameText, patientNameText.Handle, LR.GetString("LR_PATIENT_NAME_HINT"));
              }
              control = patientNameText;
            }
            break;

          case "patient.patient_id":
            {
              if (patientIdText == null)
              {
                patientIdText = new PatientIdControl();
                // Whether a wildcard is added to patient IDs comes from site configuration; the
                // tooltip explains whichever behaviour is active.
                patientIdText.AddWildCard = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.
                                                SiteInformation.ImplicitWildCardOnPatientId;
                patientIdText.AttributeIdentifier = LR.GetString("LR_PATIENT_ID");
                patientIdText.Name = "patientIdText";
                patientIdText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                if (patientIdText.AddWildCard)
                {
                  toolTip.SetBalloonText(patientIdText, patientIdText.Handle, LR.GetString("LR_PATIENT_ID_HINT1"));
                }
                else
                {
                  toolTip.SetBalloonText(patientIdText, patientIdText.Handle, LR.GetString("LR_PATIENT_ID_HINT"));
                }
              }
              control = patientIdText;
            }
            break;

          case "study.body_part":
            {
              if (bodyPartCombo == null)
              {
                bodyPartCombo = new BodyPartControl();
                bodyPartCombo.AttributeIdentifier = LR.GetString("LR_BODY_PART");
                bodyPartCombo.Name = "bodyPartCombo";
                toolTip.SetBalloonText(bodyPartCombo, bodyPartCombo.Handle, LR.GetString("LR_BODY_PART_HINT"));
                // Enumerated combos are filled as soon as they are created, because a criterion
                // added during configuration never passes through Initialize.
                this.FillInCombo("study.body_part");
              }
              control = bodyPartCombo;
            }
            break;

          case "study.referring_physician_name":
            {
              if (referringPhysicianCombo == null)
              {
                referringPhysicianCombo = new ReferringPhysicianControl();
                referringPhysicianCombo.AttributeIdentifier = LR.GetString("LR_REFERRING_PHYSICIAN");
                referringPhysicianCombo.Name = "referringPhysicianCombo";
                referringPhysicianCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                referringPhysicianCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(referringPhysicianCombo_OnSelectionChangeCommitted);
                SetPhysicianToolTip(referringPhysicianCombo, referringPhysicianCombo.Handle);
              }
              control = referringPhysicianCombo;
            }
            break;

          case "study.performing_physician_name":
            {
              if (performingPhysicianCombo == null)
              {
                performingPhysicianCombo = new PerformingPhysicianControl();
                performingPhysicianCombo.AttributeIdentifier = LR.GetString("LR_PERFORMING_PHYSICIAN");
                performingPhysicianCombo.Name = "performingPhysicianCombo";
                performingPhysicianCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                performingPhysicianCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(performingPhysicianCombo_OnSelectionChangeCommitted);
                SetPhysicianToolTip(performingPhysicianCombo, performingPhysicianCombo.Handle);
              }
              control = performingPhysicianCombo;
            }
            break;

          case "study.requesting_physician":
            {
              if (requestingPhysicianCombo == null)
              {
                requestingPhysicianCombo = new RequestingPhysicianControl();
                requestingPhysicianCombo.AttributeIdentifier = LR.GetString("LR_REQUESTING_PHYSICIAN");
                requestingPhysicianCombo.Name = "requestingPhysicianCombo";
                requestingPhysicianCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                requestingPhysicianCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(requestingPhysicianCombo_OnSelectionChangeCommitted);
                SetPhysicianToolTip(requestingPhysicianCombo, requestingPhysicianCombo.Handle);
              }
              control = requestingPhysicianCombo;
            }
            break;

          case "study.name_of_physicians_reading_study":
            {
              if (radiologistCombo == null)
              {
                radiologistCombo = new RadiologistControl();
                radiologistCombo.AttributeIdentifier = LR.GetString("LR_RADIOLOGIST");
                radiologistCombo.Name = "radiologistCombo";
                radiologistCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                radiologistCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(radiologistCombo_OnSelectionChangeCommitted);
                SetPhysicianToolTip(radiologistCombo, radiologistCombo.Handle);
              }
              control = radiologistCombo;
            }
            break;

          case "study.operator_name":
            {
              if (operatorCombo == null)
              {
                operatorCombo = new OperatorControl();
                operatorCombo.AttributeIdentifier = LR.GetString("LR_OPERATOR_NAME");
                operatorCombo.Name = "operatorCombo";
                operatorCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                operatorCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(operatorCombo_OnSelectionChangeCommitted);
                SetPhysicianToolTip(operatorCombo, operatorCombo.Handle);
              }
              control = operatorCombo;
            }
            break;

          case "study.status":
            {
              if (statusCombo == null)
              {
                statusCombo = new StatusControl();
                statusCombo.AttributeIdentifier = LR.GetString("LR_STATUS");
                statusCombo.Name = "statusCombo";
                toolTip.SetBalloonText(statusCombo, statusCombo.Handle, LR.GetString("LR_STATUS_HINT"));
              }
              control = statusCombo;
            }
            break;

          case "study.study_date":
            {
              if (studyDateCombo == null)
              {
                studyDateCombo = new StudyDateControl();
                studyDateCombo.AttributeIdentifier = LR.GetString("LR_STUDY_DATE");
                studyDateCombo.Name = "studyDateCombo";
                toolTip.SetBalloonText(studyDateCombo, studyDateCombo.Handle, LR.GetString("LR_STUDY_DATE_HINT"));
                studyDateCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(dateCombo_SelectionChangeCommitted);
              }
              control = studyDateCombo;
            }
            break;

          case "patient.patient_birth_date":
            {
              if (patientBirthDateControl == null)
              {
                patientBirthDateControl = new PatientBirthDateControl();
                patientBirthDateControl.AttributeIdentifier = LR.GetString("LR_PATIENT_BIRTH_DATE");
                patientBirthDateControl.Name = "patientBirthDateCombo";
                patientBirthDateControl.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
              }
              // The birth date control is reset on every rebuild, not only when it is first
              // created.
              patientBirthDateControl.Reset();
              control = patientBirthDateControl;
            }
            break;

          case "study_location_view.age_at_study":
            {
              if (patientAgeCombo == null)
              {
                patientAgeCombo = new PatientAgeControl();
                patientAgeCombo.AttributeIdentifier = LR.GetString("LR_PATIENT_AGE");
                patientAgeCombo.Name = "patientAgeCombo";
                toolTip.SetBalloonText(patientAgeCombo, patientAgeCombo.Handle, LR.GetString("LR_PATIENT_AGE_HINT"));
                patientAgeCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(patientAgeCombo_OnSelectionChangeCommitted);
              }
              control = patientAgeCombo;
            }
            break;

          case "patient.current_patient_location":
            {
              if (patientLocationCombo == null)
              {
                patientLocationCombo = new CurrentPatientLocationControl();
                patientLocationCombo.AttributeIdentifier = LR.GetString("LR_CURRENT_PATIENT_LOCATION");
                patientLocationCombo.Name = "patientLocationCombo";
                patientLocationCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                patientLocationCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(patientLocationCombo_OnSelectionChangeCommitted);
                // As in SetPhysicianToolTip, the hint is attached to the editable part of the
                // combo through its Win32 edit handle.
                COMBOBOXINFO cbi = new COMBOBOXINFO();

                Win32Window win = new Win32Window(patientLocationCombo.Handle);
                IntPtr textBoxHandle;

                if (win.GetComboBoxInfo(ref cbi) && (textBoxHandle = cbi.hwndEdit) != IntPtr.Zero)
                {
                  toolTip.SetBalloonText(patientLocationCombo, textBoxHandle, LR.GetString("LR_PATIENT_LOCATION_HINT"));
                }
              }
              control = patientLocationCombo;
            }
            break;

          case "study.additional_patient_history":
            {
              if (additionalPatientHistoryText == null)
              {
                additionalPatientHistoryText = new AdditionalPatientHistoryControl();
                additionalPatientHistoryText.AttributeIdentifier = LR.GetString("LR_ADDITIONAL_PATIENT_HISTORY");
                additionalPatientHistoryText.Name = "additionalPatientHistoryText";
                additionalPatientHistoryText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(additionalPatientHistoryText, additionalPatientHistoryText.Handle, LR.GetString("LR_ADDITIONAL_PATIENT_HISTORY_HINT"));
              }
              control = additionalPatientHistoryText;
            }
            break;

          case "patient.other_patient_ids":
            {
              if (otherPatientIdsText == null)
              {
                otherPatientIdsText = new OtherPatientIdsControl();
                otherPatientIdsText.AttributeIdentifier = LR.GetString("LR_OTHER_PATIENT_IDS");
                otherPatientIdsText.Name = "otherPatientIdsText";
                otherPatientIdsText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(otherPatientIdsText, otherPatientIdsText.Handle, LR.GetString("LR_OTHER_PATIENT_IDS_HINT"));
              }
              control = otherPatientIdsText;
            }
            break;

          case "study.institution_name":
            {
              if (institutionCombo == null)
              {
                institutionCombo = new InstitutionControl();
                institutionCombo.AttributeIdentifier = LR.GetString("LR_INSTITUTION_NAME");
                institutionCombo.Name = "institutionCombo";
                institutionCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                institutionCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(institutionCombo_OnSelectionChangeCommitted);
                COMBOBOXINFO cbi = new COMBOBOXINFO();

                Win32Window win = new Win32Window(institutionCombo.Handle);
                IntPtr textBoxHandle;

                if (win.GetComboBoxInfo(ref cbi) && (textBoxHandle = cbi.hwndEdit) != IntPtr.Zero)
                {
                  toolTip.SetBalloonText(institutionCombo, textBoxHandle, LR.GetString("LR_INSTITUTION_HINT"));
                }
              }
              control = institutionCombo;
            }
            break;

          case "study.institutional_department_name":
            {
              if (departmentCombo == null)
              {
                departmentCombo = new DepartmentControl();
                departmentCombo.AttributeIdentifier = LR.GetString("LR_DEPARTMENT");
                departmentCombo.Name = "departmentCombo";
                departmentCombo.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                departmentCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(departmentCombo_OnSelectionChangeCommitted);
                COMBOBOXINFO cbi = new COMBOBOXINFO();

                Win32Window win = new Win32Window(departmentCombo.Handle);
                IntPtr textBoxHandle;

                if (win.GetComboBoxInfo(ref cbi) && (textBoxHandle = cbi.hwndEdit) != IntPtr.Zero)
                {
                  toolTip.SetBalloonText(departmentCombo, textBoxHandle, LR.GetString("LR_DEPARTMENT_HINT"));
                }
              }
              control = departmentCombo;
            }
            break;

          case "study.requested_procedure_code":
            {
              if (requestedProcedureCodeText == null)
              {
                requestedProcedureCodeText = new RequestedProcedureCodeControl();
                requestedProcedureCodeText.AttributeIdentifier = LR.GetString("LR_REQUESTED_PROCEDURE_CODE");
                requestedProcedureCodeText.Name = "requestedProcedureCodeText";
                requestedProcedureCodeText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(requestedProcedureCodeText, requestedProcedureCodeText.Handle, LR.GetString("LR_REQUESTED_PROCEDURE_CODE_HINT"));
              }
              control = requestedProcedureCodeText;
            }
            break;

          case "study.requesting_service":
            {
              if (requestingServiceText == null)
              {
                requestingServiceText = new RequestingServiceControl();
                requestingServiceText.AttributeIdentifier = LR.GetString("LR_REQUESTING_SERVICE");
                requestingServiceText.Name = "requestingServiceText";
                requestingServiceText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(requestingServiceText, requestingServiceText.Handle, LR.GetString("LR_REQUESTING_SERVICE_HINT"));
              }
              control = requestingServiceText;
            }
            break;

          case "study.specialty":
            {
              if (specialtyCombo == null)
              {
                specialtyCombo = new SpecialtyControl();
                specialtyCombo.AttributeIdentifier = LR.GetString("LR_SPECIALTY");
                specialtyCombo.Name = "specialtyCombo";
                toolTip.SetBalloonText(specialtyCombo, specialtyCombo.Handle, LR.GetString("LR_SPECIALTY_HINT"));
                this.FillInCombo("study.specialty");
              }
              control = specialtyCombo;
            }
            break;

          case "study.department_visit_number":
            {
              if (visitNumberText == null)
              {
                visitNumberText = new DepartmentVisitNumberControl();
                visitNumberText.AttributeIdentifier = LR.GetString("LR_DEPARTMENT_VISIT_NUMBER");
                visitNumberText.Name = "visitNumberText";
                visitNumberText.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                toolTip.SetBalloonText(visitNumberText, visitNumberText.Handle, LR.GetString("LR_DEPARTMENT_VISIT_NUMBER_HINT"));
              }
              control = visitNumberText;
            }
            break;

          case "patient.patient_sex":
            {
              if (patientSexCombo == null)
              {
                patientSexCombo = new PatientSexControl();
                patientSexCombo.AttributeIdentifier = LR.GetString("LR_PATIENT_SEX");
                patientSexCombo.Name = "patientSexCombo";
                toolTip.SetBalloonText(patientSexCombo, patientSexCombo.Handle, LR.GetString("LR_PATIENT_SEX_HINT"));
                this.FillInCombo("patient.patient_sex");
              }
              control = patientSexCombo;
            }
            break;

          case "study_keyword.keywords":
            {
              if (keywordsCombo == null)
              {
                keywordsCombo = new KeywordsControl();
                keywordsCombo.InitializeComboItems();
                keywordsCombo.AttributeIdentifier = LR.GetString("LR_KEYWORDS");
                keywordsCombo.Name = "keywordsCombo";
                keywordsCombo.OnSelectionChangeCommitted += new FinderComboBox.SelectionChangeCommitted(keywordsCombo_OnSelectionChangeCommitted);
                toolTip.SetBalloonText(keywordsCombo, keywordsCombo.Handle, LR.GetString("LR_KEYWORDS_HINT"));
              }
              control = keywordsCombo;
            }
            break;

          default:
            throw new System.NotImplementedException("Unhandled attribute: " + column.Mapping);
        }

        if (control != null)
        {
          // Removing each handler before adding it keeps reused controls from gaining a second
          // subscription on every rebuild.
          control.OnDragStart -= new DragStart(this.OnDragStart);
          control.OnDragStart += new DragStart(this.OnDragStart);
          control.OnDragEnd -= new DragEnd(this.OnDragEnd);
          control.OnDragEnd += new DragEnd(this.OnDragEnd);
          control.OnLaunchConfigMenu -= new LaunchConfigMenuDelegate(this.searchContainer_MouseUp);
          control.OnLaunchConfigMenu += new LaunchConfigMenuDelegate(this.searchContainer_MouseUp);
          // Ordinal and tab order both follow the column position, so keyboard order matches the
          // grid.
          control.Ordinal = column.Ordinal;
          ((Control)control).TabIndex = column.Ordinal;
          controlsCreated.Add(control);
          control.CaseSensitive = CaseSensitiveAttribute(column.Mapping);
          control.Configuring = configuring;
          // Reused controls already in the container are not added twice; new ones are appended.
          if (!this.searchContainer.Controls.Contains((Control)control))
          {
            this.searchContainer.Controls.Add((Control)control);
          }
        }
      }
    }
    /// <summary>
    /// Finds the first available attribute with the same class and name, splitting the mapping at
    /// '.'; a mapping without a dot has no second part and fails. CaseSensitive,
    /// BinaryCaseSensitive, NonBinaryCaseSensitive and ExactMatch give true. Other match types, and
    /// no match at all, give false.
    /// </summary>
    private bool CaseSensitiveAttribute(string mapping)
    {
      bool isCaseSensitive = false;
      string[] ourMap = mapping.Split('.');

      foreach (AttributeStruct att in this.availableAttributes)
      {
        if (att.attributeClass == ourMap[0] && att.attributeName == ourMap[1])
        {
          switch(att.attributeMatchType)
          {
                case WorkListConstraints.MatchType.CaseSensitive :
                    isCaseSensitive = true;
                    break;

          		case WorkListConstraints.MatchType.BinaryCaseSensitive :
                    isCaseSensitive = true;
                    break;

          	    case WorkListConstraints.MatchType.NonBinaryCaseSensitive :
                    isCaseSensitive = true;
                    break;

                case WorkListConstraints.MatchType.ExactMatch :
                    isCaseSensitive = true;
                    break;

                default:
                    isCaseSensitive = false;
                    break;
          }
          break;
        }
      }

      return isCaseSensitive;
    }

  }
}
