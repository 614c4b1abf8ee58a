/*
 * Hosts the print options inside an export dialog. It is built disabled behind a loading label,
 * then receives the server's print XML through SetNode and a status string through SetErrorMsg.
 * Initialize reads the global settings, fills the printer combos and preselects the server's
 * choices. Each change then cascades printer to preset to orientation to film size to format, with
 * every handler re-reading the XML node. Each combo shows display strings while a parallel
 * ArrayList of ComboBoxItem holds the server values at the same index, and the preset defaults and
 * recommended film size sit in fields shared by both sides. Export turns the current selections
 * into refs and strings and raises OnPrintObjects or OnPrintDocument, so Initialize must have
 * succeeded first.
 */
#region using statements

using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using log4net;
using System.Globalization;

#endregion

namespace ZenlaDex.PrintDlg
{
	/// <summary>
	/// Summary description for PrintDlg.
	/// </summary>
	public class PrintDlgView : ZenlaDex.Framework.ExportOptionDlg
	{
        #region ClientSource enum
        /// <summary>
        /// Says where the dialog was opened. WorkList and TextArea export through OnPrintObjects,
        /// ImageArea through OnPrintDocument, and WorkList also hides the print-scout option.
        /// </summary>
        public enum ClientSource
        {
            /// <summary>
            /// Hides the print-scout checkbox in InitializeDlg whatever the selection size, and
            /// exports through OnPrintObjects.
            /// </summary>
            WorkList,
            /// <summary>
            /// The only source that exports through OnPrintDocument, so the only one that can show
            /// the GSPS warning before printing.
            /// </summary>
            ImageArea,
            /// <summary>
            /// Exports through OnPrintObjects like WorkList, but keeps the print-scout checkbox
            /// visible unless a single image is selected.
            /// </summary>
            TextArea
        }
        #endregion
        #region UI Components

		/// <summary>
		/// Pixel gap of 10 used as the left inset of controls and the gap between the two printer
		/// groups; it is halved when the top group's width is split between them.
		/// </summary>
		private const int horizontalSpace = 2 * 5;
		/// <summary>
		/// Pixel gap of 10 between stacked blocks. Label rows use half of it (5 px) and the count
		/// labels use a fifth (2 px); InitializeWithSettings also uses it as the right margin of
		/// the view.
		/// </summary>
		private const int verticalSpace = 2 * 5;
		private const int additinalSpaceForLabelRecommended = 3 * 15;
		private const int checkBoxWidth = 25;
		/// <summary>
		/// A 25 px allowance for the spin arrows. InitializeDlg gives the copies box 25 + 15 = 40
		/// px, and InitializeWithSettings adds 25 to the measured width of the maximum value.
		/// </summary>
		private const int iUpDownArrowWidth = 25;
		/// <summary>
		/// Top group holding the summary label and the three radio buttons. Its width decides
		/// whether the printer groups below are stretched or it is widened to cover them.
		/// </summary>
		private System.Windows.Forms.GroupBox grpColorOfSelection;
		/// <summary>
		/// The grayscale and colour groups hold identical stacks of label-over-combo pairs.
		/// Disabling a whole group is how the radio choice and a missing printer type block one
		/// side.
		/// </summary>
		private System.Windows.Forms.GroupBox grpGrayscale;
		private System.Windows.Forms.GroupBox grpColor;
		/// <summary>
		/// Shows how many objects will go to this side. The radio handlers rewrite it, so it can
		/// read 0 when everything is routed to the other side.
		/// </summary>
		private System.Windows.Forms.Label lblNumObjectsGrayscale;
		private System.Windows.Forms.Label lblNumObjectsColor;
		/// <summary>
		/// Its Checked value is passed as printScoutImage on export even when the box is hidden, in
		/// which case it stays at the true set in InitializeDlg.
		/// </summary>
		private System.Windows.Forms.CheckBox chkPrintScout;
		/// <summary>
		/// Starts from the stored per-user preference and is written back on Dispose if the user
		/// changed it.
		/// </summary>
		private System.Windows.Forms.CheckBox chkIncPageNumber;
		/// <summary>
		/// Copies spinner bounded by 1 and the server's max_number_of_copies. The Leave handler
		/// corrects typed text that falls outside these bounds.
		/// </summary>
		private System.Windows.Forms.NumericUpDown upDwnNumCopies;
		private System.Windows.Forms.Label lblNumCopies;
		/// <summary>
		/// Printer combos hold only display names. The printer_ae_ref of the entry at each index is
		/// in grayPrinters or colorPrinters at the same index.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbGrayPrinter;
		private System.Windows.Forms.ComboBox cmbColorPrinter;
		/// <summary>
		/// Preset combos are rebuilt on every printer change. Setting their index starts the
		/// orientation, film size and format cascade.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbGrayPreset;
		private System.Windows.Forms.ComboBox cmbColorPreset;
		private System.Windows.Forms.ComboBox cmbGrayOrientation;
		private System.Windows.Forms.ComboBox cmbGrayFilmSize;
		private System.Windows.Forms.ComboBox cmbGrayFormat;
		private System.Windows.Forms.ComboBox cmbColorFormat;
		private System.Windows.Forms.ComboBox cmbColorFilmSize;
		private System.Windows.Forms.ComboBox cmbColorOrientation;
		/// <summary>
		/// Sends everything to the colour printer. Export copies the colour printer and preset refs
		/// into the grayscale slots when this is checked.
		/// </summary>
		private System.Windows.Forms.RadioButton radColor;
		/// <summary>
		/// Sends each object to the printer of its own kind. Export passes its Checked value as
		/// splitColour.
		/// </summary>
		private System.Windows.Forms.RadioButton radMixed;
		/// <summary>
		/// Sends everything to the grayscale printer. Export copies the grayscale refs into the
		/// colour slots when this is checked.
		/// </summary>
		private System.Windows.Forms.RadioButton radGrayscale;
		/// <summary>
		/// Overlay label that first shows the loading text and, if Initialize fails, the server
		/// message or a no-printers message. It is sized to cover all option controls.
		/// </summary>
		private System.Windows.Forms.Label lblNoPrinters;
		/// <summary>
		/// Summary of the selection's colour mix. Its text is first the longest candidate, used
		/// only to size the top group, and later the text matching the real counts.
		/// </summary>
		private System.Windows.Forms.Label lblImageAttributes;
		private System.Windows.Forms.Label lblGrayFormat;
		private System.Windows.Forms.Label lblGrayFilmSize;
		private System.Windows.Forms.Label lblGrayOrientation;
		private System.Windows.Forms.Label lblGrayPreset;
		private System.Windows.Forms.Label lblGrayPrinter;
		private System.Windows.Forms.Label lblColorPrinter;
		private System.Windows.Forms.Label lblColorPreset;
		private System.Windows.Forms.Label lblColorOrientation;
		private System.Windows.Forms.Label lblColorFilmSize;
		private System.Windows.Forms.Label lblColorFormat;

        #endregion

        #region Member variables

        // XML print node received from Server-------------
        private System.Xml.XmlNode node = null;
        /// <summary>
        /// Fixed at construction. It controls scout visibility and which print event Export raises.
        /// </summary>
        private ClientSource source = ClientSource.WorkList;
        //--------------------------------------------------

        private string errorMsg = "";        
        /// <summary>
        /// When true, the print-scout checkbox is hidden, like for the worklist source.
        /// </summary>
        private bool singleImageSelected = false;
        /// <summary>
        /// printer_ae_ref preselected by the server. It picks the initial grayscale printer, and
        /// the printer handler restores selGrayPreset when the user comes back to this printer.
        /// </summary>
        private string selGrayPrinter = "";
        /// <summary>
        /// preset_ref taken from the first child of SELECTED_GRAYSCALE_PRINTER. It is used only
        /// while the selected grayscale printer equals selGrayPrinter.
        /// </summary>
        private string selGrayPreset = "";
        /// <summary>
        /// Colour counterpart of selGrayPrinter, read from SELECTED_COLOUR_PRINTER.
        /// </summary>
        private string selColorPrinter = "";
        /// <summary>
        /// Colour counterpart of selGrayPreset, read from the first child of
        /// SELECTED_COLOUR_PRINTER.
        /// </summary>
        private string selColorPreset = "";
        /// <summary>
        /// Written by GetPresetDefaults from whichever side last changed preset, and read by both
        /// orientation lookups.
        /// </summary>
        private string presetDefaultOrientation = "";
        /// <summary>
        /// Preset default film size. The colour orientation handler uses it, and the grayscale one
        /// uses it only when no recommended film size was found.
        /// </summary>
        private string presetDefaultFilmSize = "";
        /// <summary>
        /// Preset default format, read by both film size handlers when they pick the initial
        /// format.
        /// </summary>
        private string presetDefaultFormat = "";
        /// <summary>
        /// Parsed from the show_print_notification_dialog attribute with invariant culture; a value
        /// other than true or false makes Initialize fail.
        /// </summary>
        private bool showPrintNotificationDlg = true;
        /// <summary>
        /// Empty until InitializeWithSettings, then the server keyword, then the localised plural
        /// that FormatObjectType makes of it. Every count and radio text is formatted with it.
        /// </summary>
        private string objectType = "";
        /// <summary>
        /// Cleared and refilled by each PopulateFilmSizesCombo call, so it reflects only the most
        /// recent film size fill on either side.
        /// </summary>
        private string recommendedFilmSize = "";
        /// <summary>
        /// Display text of the recommended film size. The grayscale film size label is annotated
        /// only when both this and recommendedFilmSize are non-empty.
        /// </summary>
        private string recommendedFilmSizeDisplay = "";
        /// <summary>
        /// From split_mixed_print_jobs. For a mixed selection it decides whether the mixed radio is
        /// chosen or everything goes to colour.
        /// </summary>
        private bool canSplitGrayscaleColor = false;
        /// <summary>
        /// Height in pixels of one line of text, measured once in InitializeDlg. It drops the
        /// summary label below the group caption.
        /// </summary>
        private int fontHeight = 0;

        /// <summary>
        /// Screen index from the application configuration, used to pick fonts sized for that
        /// screen.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		/// <summary>
		/// The backing lists stay null until Initialize passes its status check. Any combo handler
		/// or Export call before that would dereference null.
		/// </summary>
		private ArrayList grayPrinters = null;
		private ArrayList colorPrinters = null;
		private ArrayList grayPresets = null;
		private ArrayList colorPresets = null;
		private ArrayList grayOrientations = null;
		private ArrayList colorOrientations = null;
		private ArrayList grayFilmSizes = null;
		private ArrayList colorFilmSizes = null;
		private ArrayList grayFormats = null;
		private ArrayList colorFormats = null;
        /// <summary>
        /// Set by the host through ContainsGSPS. In the ImageArea export it triggers an OK/Cancel
        /// warning before printing.
        /// </summary>
        bool containsGSPS = false;

        /// <summary>
        /// Starts true and is read by Export after the print event handler has run. The host sets
        /// it through PrintOK to report failure.
        /// </summary>
        bool printOK = true;
        /// <summary>
        /// Set by the checkbox handler when the box differs from the stored preference. The
        /// preference setter writes only when it is true.
        /// </summary>
        bool chkIncPageNumberDirty = false;

        /// <summary>
        /// Object counts from SELECTED_IMAGE_SET_ATTRIBUTES. They choose the radio default in
        /// Initialize and feed the count labels.
        /// </summary>
        int numGrayObjects = 0;
        int numColorObjects = 0;

        #endregion

        #region Constructors/Destructor

        /// <summary>
        /// Starts disabled, showing the loading label, until Initialize receives the server data.
        /// </summary>
        public PrintDlgView(ClientSource theSource, bool isSingleImageSelected)
		{
			// Stored before InitializeDlg because the layout hides or shows the scout checkbox
			// based on these two values.
			source = theSource;
			singleImageSelected = isSingleImageSelected;
			// Builds, wires and positions every control. No combo backing list exists yet.
			InitializeDlg();
			// Disabling the top-level controls also disables the printer combos inside the groups.
			// Their selection handlers test Enabled and skip until Initialize enables the view.
			EnablePrintDlg(false);
		}

        /// <summary>
        /// Creates every control, sets its static properties and wires handlers, then positions
        /// controls by hand, stacking each label over its combo using the measured bottoms. It runs
        /// before any server data exists, so InitializeWithSettings later re-texts the labels and
        /// repeats the group sizing and bottom layout.
        /// </summary>
        void InitializeDlg()
        {
            // The font is set first so the line-height measurement below and the auto-sized
            // controls use it.
            this.Font = GuiFonts.NormalRegular( this.screenIndex );
            // Reset before the sticky value is loaded into the checkbox further down, so that load
            // cannot leave the flag set.
            chkIncPageNumberDirty = false;

            grpColorOfSelection = new System.Windows.Forms.GroupBox();
            this.lblImageAttributes = new System.Windows.Forms.Label();
            this.radMixed = new System.Windows.Forms.RadioButton();
            this.radColor = new System.Windows.Forms.RadioButton();
            this.radGrayscale = new System.Windows.Forms.RadioButton();
            this.grpGrayscale = new System.Windows.Forms.GroupBox();
            this.lblNumObjectsGrayscale = new System.Windows.Forms.Label();
            this.lblGrayPrinter = new System.Windows.Forms.Label();
            this.cmbGrayPrinter = new System.Windows.Forms.ComboBox();
            this.lblGrayPreset = new System.Windows.Forms.Label();
            this.cmbGrayPreset = new System.Windows.Forms.ComboBox();
            this.lblGrayOrientation = new System.Windows.Forms.Label();
            this.cmbGrayOrientation = new System.Windows.Forms.ComboBox();
            this.lblGrayFilmSize = new System.Windows.Forms.Label();
            this.cmbGrayFilmSize = new System.Windows.Forms.ComboBox();
            this.lblGrayFormat = new System.Windows.Forms.Label();
            this.cmbGrayFormat = new System.Windows.Forms.ComboBox();
            this.grpColor = new System.Windows.Forms.GroupBox();
            this.cmbColorFormat = new System.Windows.Forms.ComboBox();
            this.cmbColorFilmSize = new System.Windows.Forms.ComboBox();
            this.cmbColorOrientation = new System.Windows.Forms.ComboBox();
            this.cmbColorPreset = new System.Windows.Forms.ComboBox();
            this.cmbColorPrinter = new System.Windows.Forms.ComboBox();
            this.lblNumObjectsColor = new System.Windows.Forms.Label();
            this.lblColorPrinter = new System.Windows.Forms.Label();
            this.lblColorPreset = new System.Windows.Forms.Label();
            this.lblColorOrientation = new System.Windows.Forms.Label();
            this.lblColorFilmSize = new System.Windows.Forms.Label();
            this.lblColorFormat = new System.Windows.Forms.Label();
            this.chkPrintScout = new System.Windows.Forms.CheckBox();
            this.chkIncPageNumber = new System.Windows.Forms.CheckBox();
            this.upDwnNumCopies = new System.Windows.Forms.NumericUpDown();
            this.lblNumCopies = new System.Windows.Forms.Label();
            this.lblNoPrinters = new System.Windows.Forms.Label();
            // Get the height of a line in one of the labels (on a bitmap: under Mono the view's own window, made before it
            // has a parent, stays a window of its own, never shown in the export dialog, nor reached by the printer data)
            using (Bitmap line = new Bitmap(1, 1))
            using (Graphics dlgGraphics = Graphics.FromImage(line))
            {
                // The height is measured from a sample with a tall and a descending letter, with a
                // floor of 10 px so the layout still works with tiny fonts.
                fontHeight = Math.Max(10, Convert.ToInt32(dlgGraphics.MeasureString("Aq", Font).Height));
            }

            // Layout is paused while children are added and configured. The groups resume before
            // the manual positioning, and the view itself at the very end.
            grpColorOfSelection.SuspendLayout();
            grpGrayscale.SuspendLayout();
            grpColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDwnNumCopies)).BeginInit();
            this.SuspendLayout();
            // 
            // grpColorOfSelection
            // 
            this.grpColorOfSelection.Controls.Add(this.lblImageAttributes);
            this.grpColorOfSelection.Controls.Add(this.radColor);
            this.grpColorOfSelection.Controls.Add(this.radMixed);
            this.grpColorOfSelection.Controls.Add(this.radGrayscale);
            // Placeholder position, replaced by the manual layout further down.
            this.grpColorOfSelection.Location = new System.Drawing.Point(8, 8);
            this.grpColorOfSelection.Name = "grpColorOfSelection";
            this.grpColorOfSelection.AutoSize = true;
            this.grpColorOfSelection.TabIndex = 1;
            this.grpColorOfSelection.TabStop = false;
            // Localised caption. Every visible text in this method comes from LR resource keys.
            this.grpColorOfSelection.Text = LR.GetString("LR_COLOR_OF_SELECTION");
            // 
            // lblImageAttributes
            // 
            this.lblImageAttributes.Name = "lblImageAttributes";
            // The widest of the three texts sizes the label before the data arrives, so the
            // auto-sized group is wide enough for any later text.
            this.lblImageAttributes.Text = LR.GetString("LR_SELECTED_SET_BOTH", objectType);
            this.lblImageAttributes.TabIndex = 3;
            // Compares character counts, not rendered pixel widths. A shorter string in a wider
            // font would not win.
            if (LR.GetString("LR_SELECTED_SET_GRAYSCALE").Length > lblImageAttributes.Text.Length)
            {
                lblImageAttributes.Text = LR.GetString("LR_SELECTED_SET_GRAYSCALE");
            }
            if (LR.GetString("LR_SELECTED_SET_COLOR").Length > lblImageAttributes.Text.Length)
            {
                lblImageAttributes.Text = LR.GetString("LR_SELECTED_SET_COLOR");
            }
            // 
            // radMixed
            // 
            this.radMixed.Name = "radMixed";
            this.radMixed.TabIndex = 0;
            // All three radio buttons share the group, so checking one unchecks the others and
            // both of their handlers run.
            this.radMixed.CheckedChanged += new System.EventHandler(this.radMixed_CheckedChanged);
            this.radMixed.AutoSize = true;
            // 
            // radColor
            // 
            this.radColor.Name = "radColor";
            this.radColor.TabIndex = 1;
            this.radColor.CheckedChanged += new System.EventHandler(this.radColor_CheckedChanged);
            this.radColor.AutoSize = true;
            // 
            // radGrayscale
            // 
            this.radGrayscale.Name = "radGrayscale";
            this.radGrayscale.TabIndex = 2;
            this.radGrayscale.CheckedChanged += new System.EventHandler(this.radGrayscale_CheckedChanged);
            this.radGrayscale.AutoSize = true;
            // 
            // grpGrayscale
            // 
            this.grpGrayscale.Controls.Add(this.lblNumObjectsGrayscale);
            this.grpGrayscale.Controls.Add(this.lblGrayPrinter);
            this.grpGrayscale.Controls.Add(this.cmbGrayPrinter);
            this.grpGrayscale.Controls.Add(this.lblGrayPreset);
            this.grpGrayscale.Controls.Add(this.cmbGrayPreset);
            this.grpGrayscale.Controls.Add(this.lblGrayOrientation);
            this.grpGrayscale.Controls.Add(this.cmbGrayOrientation);
            this.grpGrayscale.Controls.Add(this.lblGrayFilmSize);
            this.grpGrayscale.Controls.Add(this.cmbGrayFilmSize);
            this.grpGrayscale.Controls.Add(this.lblGrayFormat);
            this.grpGrayscale.Controls.Add(this.cmbGrayFormat);
            this.grpGrayscale.Name = "grpGrayscale";
            this.grpGrayscale.AutoSize = true;
            this.grpGrayscale.TabIndex = 4;
            this.grpGrayscale.TabStop = false;
            this.grpGrayscale.Text = LR.GetString("LR_GRAYSCALE");
            // 
            // lblNumObjectsGrayscale
            // 
            this.lblNumObjectsGrayscale.AutoSize = true;
            this.lblNumObjectsGrayscale.Name = "lblNumObjectsGrayscale";
            this.lblNumObjectsGrayscale.TabIndex = 0;
            // 
            // lblGrayPrinter
            // 
            this.lblGrayPrinter.AutoSize = true;
            this.lblGrayPrinter.Name = "lblGrayPrinter";
            this.lblGrayPrinter.TabIndex = 6;
            this.lblGrayPrinter.Text = LR.GetString("LR_PRINTER");
            this.lblGrayPrinter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbGrayPrinter
            // 
            this.cmbGrayPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrayPrinter.Name = "cmbGrayPrinter";
            this.cmbGrayPrinter.TabIndex = 1;
            // The first link of the grayscale cascade. It refills presets, and setting the preset
            // index triggers the next handler.
            this.cmbGrayPrinter.SelectedIndexChanged += new System.EventHandler(this.cmbGrayPrinter_SelectedIndexChanged);
            // 
            // lblGrayPreset
            // 
            this.lblGrayPreset.AutoSize = true;
            this.lblGrayPreset.Name = "lblGrayPreset";
            this.lblGrayPreset.TabIndex = 7;
            this.lblGrayPreset.Text = LR.GetString("LR_PRESET");
            this.lblGrayPreset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbGrayPreset
            // 
            this.cmbGrayPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrayPreset.Name = "cmbGrayPreset";
            this.cmbGrayPreset.TabIndex = 2;
            this.cmbGrayPreset.SelectedIndexChanged += new System.EventHandler(this.cmbGrayPreset_SelectedIndexChanged);
            // 
            // lblGrayOrientation
            // 
            this.lblGrayOrientation.AutoSize = true;
            this.lblGrayOrientation.Name = "lblGrayOrientation";
            this.lblGrayOrientation.TabIndex = 8;
            this.lblGrayOrientation.Text = LR.GetString("LR_ORIENTATION");
            this.lblGrayOrientation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbGrayOrientation
            // 
            this.cmbGrayOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrayOrientation.Name = "cmbGrayOrientation";
            this.cmbGrayOrientation.TabIndex = 3;
            this.cmbGrayOrientation.SelectedIndexChanged += new System.EventHandler(this.cmbGrayOrientation_SelectedIndexChanged);
            // 
            // lblGrayFilmSize
            // 
            this.lblGrayFilmSize.AutoSize = true;
            this.lblGrayFilmSize.Name = "lblGrayFilmSize";
            this.lblGrayFilmSize.TabIndex = 9;
            this.lblGrayFilmSize.Text = LR.GetString("LR_FILM_SIZE");
            this.lblGrayFilmSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbGrayFilmSize
            // 
            this.cmbGrayFilmSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrayFilmSize.Name = "cmbGrayFilmSize";
            this.cmbGrayFilmSize.TabIndex = 4;
            this.cmbGrayFilmSize.SelectedIndexChanged += new System.EventHandler(this.cmbGrayFilmSize_SelectedIndexChanged);
            // 
            // lblGrayFormat
            // 
            this.lblGrayFormat.AutoSize = true;
            this.lblGrayFormat.Name = "lblGrayFormat";
            this.lblGrayFormat.TabIndex = 10;
            this.lblGrayFormat.Text = LR.GetString("LR_FORMAT");
            this.lblGrayFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbGrayFormat
            // 
            this.cmbGrayFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrayFormat.Name = "cmbGrayFormat";
            // The format combo has no SelectedIndexChanged handler. It ends the cascade, and
            // Export only reads its SelectedIndex.
            this.cmbGrayFormat.TabIndex = 5;
            // 
            // grpColor
            // 
            this.grpColor.Controls.Add(this.lblNumObjectsColor);
            this.grpColor.Controls.Add(this.lblColorPrinter);
            this.grpColor.Controls.Add(this.cmbColorPrinter);
            this.grpColor.Controls.Add(this.lblColorPreset);
            this.grpColor.Controls.Add(this.cmbColorPreset);
            this.grpColor.Controls.Add(this.lblColorOrientation);
            this.grpColor.Controls.Add(this.cmbColorOrientation);
            this.grpColor.Controls.Add(this.lblColorFilmSize);
            this.grpColor.Controls.Add(this.cmbColorFilmSize);
            this.grpColor.Controls.Add(this.lblColorFormat);
            this.grpColor.Controls.Add(this.cmbColorFormat);
            this.grpColor.Name = "grpColor";
            this.grpColor.AutoSize = true;
            this.grpColor.TabIndex = 4;
            this.grpColor.TabStop = false;
            this.grpColor.Text = LR.GetString("LR_COLOR");
            // 
            // lblNumObjectsColor
            // 
            this.lblNumObjectsColor.AutoSize = true;
            this.lblNumObjectsColor.Name = "lblNumObjectsColor";
            this.lblNumObjectsColor.TabIndex = 0;
            // 
            // lblColorPrinter
            // 
            this.lblColorPrinter.AutoSize = true;
            this.lblColorPrinter.Name = "lblColorPrinter";
            this.lblColorPrinter.TabIndex = 6;
            this.lblColorPrinter.Text = LR.GetString("LR_PRINTER");
            this.lblColorPrinter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbColorPrinter
            // 
            this.cmbColorPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColorPrinter.Name = "cmbColorPrinter";
            this.cmbColorPrinter.TabIndex = 1;
            this.cmbColorPrinter.SelectedIndexChanged += new System.EventHandler(this.cmbColorPrinter_SelectedIndexChanged);
            // 
            // lblColorPreset
            // 
            this.lblColorPreset.AutoSize = true;
            this.lblColorPreset.Name = "lblColorPreset";
            this.lblColorPreset.TabIndex = 7;
            this.lblColorPreset.Text = LR.GetString("LR_PRESET");
            this.lblColorPreset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbColorPreset
            // 
            this.cmbColorPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColorPreset.Name = "cmbColorPreset";
            this.cmbColorPreset.TabIndex = 2;
            this.cmbColorPreset.SelectedIndexChanged += new System.EventHandler(this.cmbColorPreset_SelectedIndexChanged);
            // 
            // lblColorOrientation
            // 
            this.lblColorOrientation.AutoSize = true;
            this.lblColorOrientation.Name = "lblColorOrientation";
            this.lblColorOrientation.TabIndex = 8;
            this.lblColorOrientation.Text = LR.GetString("LR_ORIENTATION");
            this.lblColorOrientation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbColorOrientation
            // 
            this.cmbColorOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColorOrientation.Name = "cmbColorOrientation";
            this.cmbColorOrientation.TabIndex = 3;
            this.cmbColorOrientation.SelectedIndexChanged += new System.EventHandler(this.cmbColorOrientation_SelectedIndexChanged);
            // 
            // lblColorFilmSize
            // 
            this.lblColorFilmSize.AutoSize = true;
            this.lblColorFilmSize.Name = "lblColorFilmSize";
            this.lblColorFilmSize.TabIndex = 9;
            this.lblColorFilmSize.Text = LR.GetString("LR_FILM_SIZE");
            this.lblColorFilmSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbColorFilmSize
            // 
            this.cmbColorFilmSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColorFilmSize.Name = "cmbColorFilmSize";
            this.cmbColorFilmSize.TabIndex = 4;
            this.cmbColorFilmSize.SelectedIndexChanged += new System.EventHandler(this.cmbColorFilmSize_SelectedIndexChanged);
            // 
            // lblColorFormat
            // 
            this.lblColorFormat.AutoSize = true;
            this.lblColorFormat.Name = "lblColorFormat";
            this.lblColorFormat.TabIndex = 10;
            this.lblColorFormat.Text = LR.GetString("LR_FORMAT");
            this.lblColorFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbColorFormat
            // 
            this.cmbColorFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColorFormat.Name = "cmbColorFormat";
            this.cmbColorFormat.TabIndex = 5;
            // 
            // chkPrintScout
            // 
            this.chkPrintScout.Name = "chkPrintScout";
            this.chkPrintScout.TabIndex = 6;
            this.chkPrintScout.Text = LR.GetString("LR_PRINT_SCOUT");
            this.chkPrintScout.AutoSize = true;
            // 
            // chkIncPageNumber
            // 
            this.chkIncPageNumber.Name = "chkIncPageNumber";
            this.chkIncPageNumber.TabIndex = 7;
            this.chkIncPageNumber.Text = LR.GetString("LR_INCLUDE_PAGE_NUMBER");
            this.chkIncPageNumber.CheckedChanged += new System.EventHandler(this.chkIncPageNumber_CheckedChanged);
            this.chkIncPageNumber.AutoSize = true;
            // 
            // upDwnNumCopies
            // 
            this.upDwnNumCopies.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDwnNumCopies.Name = "upDwnNumCopies";
            this.upDwnNumCopies.TabIndex = 8;
            // Starts at the minimum of 1 copy. InitializeWithSettings resets it to the minimum
            // again after setting the server maximum.
            this.upDwnNumCopies.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // Leave, not ValueChanged, so typed text is corrected only when focus moves away.
            this.upDwnNumCopies.Leave += new System.EventHandler(this.upDwnNumCopies_Leave);
            // 
            // lblNumCopies
            // 
            this.lblNumCopies.Name = "lblNumCopies";
            this.lblNumCopies.TabIndex = 9;
            this.lblNumCopies.Text = LR.GetString("LR_NUMBER_OF_COPIES");
            this.lblNumCopies.AutoSize = true;
            // 
            // lblNoPrinters
            // 
            this.lblNoPrinters.Font = GuiFonts.LargeRegular( this.screenIndex );
            this.lblNoPrinters.Text = LR.GetString("LR_LOADING_PRINTER_OPTIONS");
            this.lblNoPrinters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNoPrinters.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoPrinters.Visible = true;
            this.lblNoPrinters.Enabled = true;
            this.lblNoPrinters.BringToFront();
            // 
            // PrintDlgView
            // 
            this.Controls.Add(this.lblNumCopies);
            this.Controls.Add(this.upDwnNumCopies);
            this.Controls.Add(this.chkPrintScout);
            this.Controls.Add(this.chkIncPageNumber);
            this.Controls.Add(this.grpGrayscale);
            this.Controls.Add(this.grpColor);
            this.Controls.Add(this.grpColorOfSelection);
            this.Controls.Add(this.lblNoPrinters);
            this.Name = "PrintDlgView";
            // Placeholder size. The manual layout below replaces both height and width.
            this.Size = new System.Drawing.Size(472, 552);
            this.grpColorOfSelection.ResumeLayout(false);
            this.grpGrayscale.ResumeLayout(false);
            this.grpColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.upDwnNumCopies)).EndInit();

            // The top group starts one gap in from the view's corner.
            grpColorOfSelection.Location = new System.Drawing.Point(horizontalSpace, verticalSpace);
            // Dropped by one measured text line so the label sits under the group caption rather
            // than on it.
            lblImageAttributes.Location = new System.Drawing.Point(horizontalSpace, verticalSpace + fontHeight);
            // Each radio is placed under the previous control's Bottom plus 5 px, so it depends on
            // the heights computed just above.
            radMixed.Location = new System.Drawing.Point(horizontalSpace, lblImageAttributes.Bottom + verticalSpace / 2);
            radColor.Location = new System.Drawing.Point(horizontalSpace, radMixed.Bottom + verticalSpace / 2);
            radGrayscale.Location = new System.Drawing.Point(horizontalSpace, radColor.Bottom + verticalSpace / 2);
            // Radios are 20 px narrower than the group, leaving room for its borders.
            radMixed.Width = grpColorOfSelection.Width - 20;
            radColor.Width = radMixed.Width;
            radGrayscale.Width = radMixed.Width;
            // 
            // grpGrayscale
            // 
            grpGrayscale.Location = new System.Drawing.Point(horizontalSpace, grpColorOfSelection.Bottom + verticalSpace);
            // lblNumObjectsColor has not been positioned yet, but only its height is used, so both
            // count labels sit at the same offset.
            lblNumObjectsGrayscale.Location = new System.Drawing.Point(horizontalSpace, lblNumObjectsColor.Height + verticalSpace / 5);
            // From here each label sits 5 px below the previous combo, and each combo directly
            // under its label.
            lblGrayPrinter.Location = new System.Drawing.Point(horizontalSpace, lblNumObjectsGrayscale.Bottom + verticalSpace / 2);
            cmbGrayPrinter.Location = new System.Drawing.Point(lblGrayPrinter.Left, lblGrayPrinter.Bottom);
            // The group width minus 20 px sets the printer combo width; the other four combos copy
            // this size.
            cmbGrayPrinter.Width = grpGrayscale.Width - 20;
            lblGrayPreset.Location = new System.Drawing.Point(lblGrayPrinter.Left, cmbGrayPrinter.Bottom + verticalSpace / 2);
            cmbGrayPreset.Location = new System.Drawing.Point(lblGrayPrinter.Left, lblGrayPreset.Bottom);
            cmbGrayPreset.Size = new System.Drawing.Size(cmbGrayPrinter.Width, cmbGrayPrinter.Height);
            lblGrayOrientation.Location = new System.Drawing.Point(lblGrayPrinter.Left, cmbGrayPreset.Bottom + verticalSpace / 2);
            cmbGrayOrientation.Location = new System.Drawing.Point(lblGrayPrinter.Left, lblGrayOrientation.Bottom);
            cmbGrayOrientation.Size = new System.Drawing.Size(cmbGrayPrinter.Width, cmbGrayPrinter.Height);
            lblGrayFilmSize.Location = new System.Drawing.Point(lblGrayPrinter.Left, cmbGrayOrientation.Bottom + verticalSpace / 2);
            cmbGrayFilmSize.Location = new System.Drawing.Point(lblGrayPrinter.Left, lblGrayFilmSize.Bottom);
            cmbGrayFilmSize.Size = new System.Drawing.Size(cmbGrayPrinter.Width, cmbGrayPrinter.Height);
            lblGrayFormat.Location = new System.Drawing.Point(lblGrayPrinter.Left, cmbGrayFilmSize.Bottom + verticalSpace / 2);
            cmbGrayFormat.Location = new System.Drawing.Point(lblGrayPrinter.Left, lblGrayFormat.Bottom);
            cmbGrayFormat.Size = new System.Drawing.Size(cmbGrayPrinter.Width, cmbGrayPrinter.Height);
            // 
            // grpColor
            // 
            grpColor.Location = new System.Drawing.Point(grpGrayscale.Right + horizontalSpace, grpGrayscale.Top);
            // Uses its own height as the offset, matching the grayscale count label's offset.
            lblNumObjectsColor.Location = new System.Drawing.Point(horizontalSpace, lblNumObjectsColor.Height + verticalSpace / 5);
            lblColorPrinter.Location = new System.Drawing.Point(horizontalSpace, lblNumObjectsColor.Bottom + verticalSpace / 2);
            cmbColorPrinter.Location = new System.Drawing.Point(lblColorPrinter.Left, lblColorPrinter.Bottom);
            cmbColorPrinter.Width = grpColor.Width - 20;
            lblColorPreset.Location = new System.Drawing.Point(lblColorPrinter.Left, cmbColorPrinter.Bottom + verticalSpace / 2);
            cmbColorPreset.Location = new System.Drawing.Point(lblColorPrinter.Left, lblColorPreset.Bottom);
            cmbColorPreset.Size = new System.Drawing.Size(cmbColorPrinter.Width, cmbColorPrinter.Height);
            lblColorOrientation.Location = new System.Drawing.Point(lblColorPrinter.Left, cmbColorPreset.Bottom + verticalSpace / 2);
            cmbColorOrientation.Location = new System.Drawing.Point(lblColorPrinter.Left, lblColorOrientation.Bottom);
            cmbColorOrientation.Size = new System.Drawing.Size(cmbColorPrinter.Width, cmbColorPrinter.Height);
            lblColorFilmSize.Location = new System.Drawing.Point(lblColorPrinter.Left, cmbColorOrientation.Bottom + verticalSpace / 2);
            cmbColorFilmSize.Location = new System.Drawing.Point(lblColorPrinter.Left, lblColorFilmSize.Bottom);
            cmbColorFilmSize.Size = new System.Drawing.Size(cmbColorPrinter.Width, cmbColorPrinter.Height);
            lblColorFormat.Location = new System.Drawing.Point(lblColorPrinter.Left, cmbColorFilmSize.Bottom + verticalSpace / 2);
            cmbColorFormat.Location = new System.Drawing.Point(lblColorPrinter.Left, lblColorFormat.Bottom);
            cmbColorFormat.Size = new System.Drawing.Size(cmbColorPrinter.Width, cmbColorPrinter.Height);
            // Either the two printer groups are stretched to half the top group's width, or the
            // top group is widened to span both plus the gap.
            if (grpGrayscale.Width + grpColor.Width < grpColorOfSelection.Width)
            {
                // Example: a top group 400 wide at Left 10 spans 10..410. Each printer group
                // becomes 400/2 − 5 = 195, grayscale spans 10..205, and colour starts at 215 and
                // ends at 410, flush with the top group.
                grpGrayscale.Width = grpColorOfSelection.Width / 2 - horizontalSpace / 2;
                grpColor.Width = grpGrayscale.Width;
                grpColor.Left = grpGrayscale.Right + horizontalSpace;
            }
            else
            {
                // Example: printer groups 180 and 200 wide make the top group 180 + 200 + 10 =
                // 390.
                grpColorOfSelection.Width = grpGrayscale.Width + grpColor.Width + horizontalSpace;
            }
            // Scout printing defaults to on. When the box is hidden, this true is still passed on
            // export.
            chkPrintScout.Checked = true;
            chkIncPageNumber.Visible = true;
            // Assigning Checked fires the checkbox handler, which compares with the same stored
            // preference and so leaves the dirty flag false.
            chkIncPageNumber.Checked = IncludePageNumberSticky;
            // The scout option is hidden for the worklist or a single image, and the page-number
            // box moves up into its place.
            if (source == ClientSource.WorkList || singleImageSelected)
            {
                // Print scout option should not be displayed for list area or if only 1 image is selected
                chkPrintScout.Visible = false;
                chkIncPageNumber.Location = new System.Drawing.Point(grpGrayscale.Left + horizontalSpace, grpGrayscale.Bottom + verticalSpace);
            }
            else
            {
                // Visible only for the image or text area with more than one image selected. The
                // page-number box then stacks below it.
                chkPrintScout.Visible = true;
                chkPrintScout.Location = new System.Drawing.Point(grpGrayscale.Left + horizontalSpace, grpGrayscale.Bottom + verticalSpace);
                chkIncPageNumber.Location = new System.Drawing.Point(grpGrayscale.Left + horizontalSpace, chkPrintScout.Bottom + verticalSpace);
            }
            // The copies label sits under the colour group, 10 px in from its left edge.
            lblNumCopies.Location = new System.Drawing.Point(grpColor.Left + 10, grpColor.Bottom + verticalSpace);
            // The spinner follows the label's right edge on the same top line.
            upDwnNumCopies.Location = new System.Drawing.Point(lblNumCopies.Right + 10, lblNumCopies.Top);
            // 25 + 15 = 40 px for now. InitializeWithSettings re-sizes it from the server maximum.
            upDwnNumCopies.Width = iUpDownArrowWidth + 15;

            // The view's height ends 10 px below the page-number checkbox, the lowest control on
            // the left.
            Height = chkIncPageNumber.Bottom + verticalSpace;
            // The width covers whichever reaches further right, the colour group or the spinner,
            // plus 10 px.
            Width = Math.Max(grpColor.Right + 10, upDwnNumCopies.Right + 10);
            // The overlay starts at the top-left of the option area, aligned with the grayscale
            // group's left edge.
            lblNoPrinters.Location = new Point( grpGrayscale.Left, grpColorOfSelection.Top );
            // The loading or error label covers the whole option area so the controls underneath
            // cannot be reached.
            lblNoPrinters.Size = new Size( grpColor.Right - grpGrayscale.Left, chkIncPageNumber.Bottom );

            // false skips an immediate layout pass. All positions were already set explicitly
            // above.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Saves the page-number choice before disposing; the setter skips the write unless the
        /// user toggled the box.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The checkbox is read before base disposal tears the controls down. The property
            // setter writes only when the dirty flag is set.
            IncludePageNumberSticky = chkIncPageNumber.Checked;
            base.Dispose(disposing);
        }
        #endregion

        #region Event Handlers

        #region Printer, Preset, Film Size, etc selection--------------

        /// <summary>
        /// Handles only enabled, selected changes, so programmatic selection during loading is
        /// skipped. Restores the server's preset when the user returns to the preselected printer,
        /// and otherwise picks the first preset.
        /// </summary>
        private void cmbGrayPrinter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbGrayPrinter.SelectedIndex != -1 && cmbGrayPrinter.Enabled)
            {
                // The combo index addresses the parallel grayPrinters list directly, giving the
                // printer_ae_ref to look up presets.
                ComboBoxItem selectedItem = (ComboBoxItem)grayPrinters[cmbGrayPrinter.SelectedIndex];
                PopulatePresetsCombo(cmbGrayPreset, selectedItem.DatabaseValue);
                // Read again after the refill. PopulatePresetsCombo clears only the preset lists,
                // so this is the same printer item.
                selectedItem = (ComboBoxItem)grayPrinters[cmbGrayPrinter.SelectedIndex];
                if (selectedItem.DatabaseValue == selGrayPrinter)
                {
                    // Looks for the server's preset within the just-filled presets of this printer
                    // only.
                    int index = FindItem(grayPresets, selGrayPreset);
                    if (index == -1)
                    {
                        // Falls back to the first preset. Assigning the index fires the preset
                        // handler, which fills orientations and continues the cascade.
                        cmbGrayPreset.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbGrayPreset.SelectedIndex = index;
                    }
                }
                else
                {
                    // Any printer other than the server's preselected one starts at its first
                    // preset.
                    cmbGrayPreset.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Mirrors the grayscale handler using colorPrinters, colorPresets, selColorPrinter and
        /// selColorPreset. It is also skipped while its combo is disabled.
        /// </summary>
        private void cmbColorPrinter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbColorPrinter.SelectedIndex != -1 && cmbColorPrinter.Enabled)
            {
                ComboBoxItem selectedItem = (ComboBoxItem)colorPrinters[cmbColorPrinter.SelectedIndex];
                PopulatePresetsCombo(cmbColorPreset, selectedItem.DatabaseValue);
                selectedItem = (ComboBoxItem)colorPrinters[cmbColorPrinter.SelectedIndex];
                if (selectedItem.DatabaseValue == selColorPrinter)
                {
                    int index = FindItem(colorPresets, selColorPreset);
                    if (index == -1)
                    {
                        cmbColorPreset.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbColorPreset.SelectedIndex = index;
                    }
                }
                else
                {
                    cmbColorPreset.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Orientation choices depend on the preset, and its defaults are loaded before the
        /// orientation is selected, so the film size and format handlers see the new defaults.
        /// </summary>
        private void cmbGrayPreset_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Unlike the printer handlers, this one has no Enabled check. It runs during
            // Initialize when a preset index is assigned, driving the cascade while the view is
            // still disabled.
            if (cmbGrayPreset.SelectedIndex != -1)
            {
                // The backing item gives the preset_ref used to find this preset's orientations
                // and defaults.
                ComboBoxItem selectedItem = (ComboBoxItem)grayPresets[cmbGrayPreset.SelectedIndex];
                PopulateOrientationsCombo(cmbGrayOrientation, selectedItem.DatabaseValue);
                // The defaults are shared by both sides, so the most recently changed preset's
                // defaults apply to later gray and colour cascades.
                GetPresetDefaults(selectedItem.DatabaseValue.ToString());
                // Matched by database value, so the default is found whatever text the orientation
                // is shown with.
                int index = FindItem(grayOrientations, presetDefaultOrientation);
                if (index == -1)
                {
                    // With no default match the first orientation is used. Assigning the index
                    // fires the orientation handler.
                    cmbGrayOrientation.SelectedIndex = 0;
                }
                else
                {
                    cmbGrayOrientation.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Colour counterpart of the grayscale preset handler. It also overwrites the shared
        /// defaults.
        /// </summary>
        private void cmbColorPreset_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbColorPreset.SelectedIndex != -1)
            {
                ComboBoxItem selectedItem = (ComboBoxItem)colorPresets[cmbColorPreset.SelectedIndex];
                PopulateOrientationsCombo(cmbColorOrientation, selectedItem.DatabaseValue);
                // Overwrites the shared defaults, so a later grayscale film size or format choice
                // uses this colour preset's defaults until the grayscale preset changes again.
                GetPresetDefaults(selectedItem.DatabaseValue.ToString());
                int index = FindItem(colorOrientations, presetDefaultOrientation);
                if (index == -1)
                {
                    cmbColorOrientation.SelectedIndex = 0;
                }
                else
                {
                    cmbColorOrientation.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Fills film sizes for the selected grayscale preset and this orientation, then picks the
        /// recommended or default size and sets the film size label text.
        /// </summary>
        private void cmbGrayOrientation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbGrayOrientation.SelectedIndex != -1)
            {
                ComboBoxItem selectedItem = (ComboBoxItem)grayOrientations[cmbGrayOrientation.SelectedIndex];
                // This call resets and refills recommendedFilmSize, so the value is read only
                // after it returns.
                PopulateFilmSizesCombo(cmbGrayFilmSize, selectedItem.DatabaseValue);
                int index = -1;
                // Decided once here and used both for the lookup and for the label text below.
                var noRecommendedFilmSize = recommendedFilmSize.Equals("");


                // The server's recommended film size takes priority over the preset default for
                // grayscale only; colour always uses the preset default.
                if (noRecommendedFilmSize)
                    index = FindItem(grayFilmSizes, presetDefaultFilmSize);
                else
                    index = FindItem(grayFilmSizes, recommendedFilmSize);

                if (index == -1)
                {
                    // Skips selection when the orientation has no film sizes, which also stops the
                    // format cascade.
                    if (cmbGrayFilmSize.Items.Count > 0)
                    {
                        cmbGrayFilmSize.SelectedIndex = 0;
                    }
                }
                else
                {
                    cmbGrayFilmSize.SelectedIndex = index;
                }

                // The label is annotated only when both the recommended value and its display text
                // are present.
                if (noRecommendedFilmSize || recommendedFilmSizeDisplay.Equals(""))
                {
                    lblGrayFilmSize.Text = LR.GetString("LR_FILM_SIZE");
                }
                else
                {
                    // Appends the recommended text, formatted with the display value, to the plain
                    // film size label after a space.
                    lblGrayFilmSize.Text = LR.GetString("LR_FILM_SIZE") + " "+ LR.GetString("LR_RECOMMENDED_BLAH", recommendedFilmSizeDisplay);
                }


            }
        }

        /// <summary>
        /// Colour counterpart of the orientation handler. It ignores recommendedFilmSize, though
        /// the fill still refreshes that shared field.
        /// </summary>
        private void cmbColorOrientation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbColorOrientation.SelectedIndex != -1)
            {
                ComboBoxItem selectedItem = (ComboBoxItem)colorOrientations[cmbColorOrientation.SelectedIndex];
                PopulateFilmSizesCombo(cmbColorFilmSize, selectedItem.DatabaseValue);
                // Looks up the preset default in the film sizes just built for this orientation.
                int index = FindItem(colorFilmSizes, presetDefaultFilmSize);
                if (index == -1)
                {
                    cmbColorFilmSize.SelectedIndex = 0;
                }
                else
                {
                    cmbColorFilmSize.SelectedIndex = index;
                }

            }
        }

        /// <summary>
        /// Fills formats for the selected grayscale preset, orientation and this film size, then
        /// selects the preset's default format.
        /// </summary>
        private void cmbGrayFilmSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbGrayFilmSize.SelectedIndex != -1)
            {
                ComboBoxItem selectedItem = (ComboBoxItem)grayFilmSizes[cmbGrayFilmSize.SelectedIndex];
                // PopulateFormatsCombo reads the selected preset and orientation from their
                // combos, so both must hold a selection.
                PopulateFormatsCombo(cmbGrayFormat, selectedItem.DatabaseValue);
                // The guard avoids setting an index on an empty format list; the colour handler
                // checks the count as well.
                if (grayFormats.Count > 0)
                {
                    int index = FindItem(grayFormats, presetDefaultFormat);
                    if (index == -1)
                    {
                        cmbGrayFormat.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbGrayFormat.SelectedIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// Colour counterpart of the film size handler. It fills formats, then selects the default
        /// or the first one.
        /// </summary>
        private void cmbColorFilmSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbColorFilmSize.SelectedIndex != -1)
            {
                ComboBoxItem selectedItem = (ComboBoxItem)colorFilmSizes[cmbColorFilmSize.SelectedIndex];
                // Uses the colour preset and orientation selections to find the FORMATS under this
                // film size.
                PopulateFormatsCombo(cmbColorFormat, selectedItem.DatabaseValue);
                int index = FindItem(colorFormats, presetDefaultFormat);
                if (index == -1 && colorFormats.Count > 0)
                {
                    cmbColorFormat.SelectedIndex = 0;
                }
                else
                {
                    cmbColorFormat.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// The radio handlers fire on both check and uncheck, and the last one to fire sets the
        /// labels. In colour or grayscale mode, the enabled side is shown the total of both counts.
        /// </summary>
        private void radMixed_CheckedChanged(object sender, System.EventArgs e)
        {
            // Example with 3 grayscale and 2 colour objects: this shows 3 and 2, radColor shows 0
            // and 5, and radGrayscale shows 5 and 0.
            grpGrayscale.Enabled = true;
            grpColor.Enabled = true;
            lblNumObjectsGrayscale.Text = LR.GetString("LR_NUMBER_OF", objectType, numGrayObjects.ToString(NumberFormatInfo.InvariantInfo));
            lblNumObjectsColor.Text = LR.GetString("LR_NUMBER_OF", objectType, numColorObjects.ToString(NumberFormatInfo.InvariantInfo));
        }

        private void radColor_CheckedChanged(object sender, System.EventArgs e)
        {
            // Disabling the group also disables its combos, but their selections are kept and
            // Export still reads them.
            grpGrayscale.Enabled = false;
            grpColor.Enabled = true;
            lblNumObjectsGrayscale.Text = LR.GetString("LR_NUMBER_OF", objectType, "0");
            lblNumObjectsColor.Text = LR.GetString("LR_NUMBER_OF", objectType, (numColorObjects + numGrayObjects).ToString(NumberFormatInfo.InvariantInfo));
        }

        private void radGrayscale_CheckedChanged(object sender, System.EventArgs e)
        {
            grpGrayscale.Enabled = true;
            grpColor.Enabled = false;
            lblNumObjectsGrayscale.Text = LR.GetString("LR_NUMBER_OF", objectType, (numGrayObjects + numColorObjects).ToString(NumberFormatInfo.InvariantInfo));
            lblNumObjectsColor.Text = LR.GetString("LR_NUMBER_OF", objectType, "0");
        }

        #endregion

        #region Event handlers enabling/disabling GUI controls
        /// <summary>
        /// Also runs when Checked is assigned in code, such as the initial load from the stored
        /// preference.
        /// </summary>
        private void chkIncPageNumber_CheckedChanged(object sender, System.EventArgs e)
        {
            // Marks the box dirty only if it differs from the stored preference, so Dispose writes
            // the value back only when the user changed it.
            chkIncPageNumberDirty = (chkIncPageNumber.Checked != IncludePageNumberSticky);
        }

        /// <summary>
        /// Applies to top-level controls only. The loading or error label stays enabled while it is
        /// visible so its text stays readable.
        /// </summary>
        public void EnablePrintDlg(bool enable)
        {
            // Only direct children of the view are touched. Controls inside the groups follow
            // their group's Enabled state.
            for (int i = 0; i < Controls.Count; i++)
            {
                this.Controls[i].Enabled = enable;
            }
            isEnabled = enable;

            // Checked after the loop, which may have disabled the label along with everything
            // else.
            if (lblNoPrinters.Visible)
            {
                lblNoPrinters.Enabled = true;
            }
        }
        #endregion

        /// <summary>
        /// Persisted per user. A missing or empty value reads as false, and only a string equal to
        /// true.ToString() reads as true. The setter writes only when the dirty flag is set.
        /// </summary>
        private bool IncludePageNumberSticky
        {
            get 
            {
                // Reads the stored value for this key under the export-dialog sticky preferences
                // section.
                XmlNode incPageNumberNode = UserPreferences.Get(
                    "zenlaDex-PreferencesImpaxExportDialogSticky", 
                    "IncludePageNumberExportPrint",
                    false
                );

                // A missing node, null text or empty text all fall through to false.
                if ((null != incPageNumberNode) 
                    && (incPageNumberNode.InnerText != null) 
                    && (0 < incPageNumberNode.InnerText.Length))
                {
                    // CompareTo is case-sensitive here. Example: stored "True" gives true, while
                    // "true" or "False" gives false.
                    return (0 == incPageNumberNode.InnerText.CompareTo(true.ToString()));
                }
                return false;
            }

            set 
            {
                // A set without a user change is dropped. Dispose assigns this property
                // unconditionally, and the flag is what limits the write.
                if (chkIncPageNumberDirty)
                {
                    UserPreferences.Set(
                        "zenlaDex-PreferencesImpaxExportDialogSticky", 
                        "IncludePageNumberExportPrint",
                        value.ToString(), 
                        false
                    );
                }
            }
        }

        #endregion

        #region Populate GUI Methods
        /// <summary>
        /// Reads global settings, counts and the preselected printers and presets from the server
        /// XML, then lays out the dialog again to fit the localised texts. Every SelectSingleNode
        /// and attribute used here must exist, or a NullReferenceException reaches Initialize's
        /// catch and shows the error panel.
        /// </summary>
        private void InitializeWithSettings()
        {
            //-------- Initialize what can be initialized without calling the server ----------

            // Global settings for print jobs.
            string prOption = node.SelectSingleNode("GLOBAL_PRINT_SETTINGS").Attributes["show_print_notification_dialog"].Value;
            // Convert.ToBoolean accepts true or false in any case. Anything else throws
            // FormatException, which lands in Initialize's catch.
            this.showPrintNotificationDlg = System.Convert.ToBoolean(prOption, CultureInfo.InvariantCulture);
            string splitOption = node.SelectSingleNode("GLOBAL_PRINT_SETTINGS").Attributes["split_mixed_print_jobs"].Value;
            // All three global settings come from the same GLOBAL_PRINT_SETTINGS element,
            // re-selected for each attribute.
            string maxCopies = node.SelectSingleNode("GLOBAL_PRINT_SETTINGS").Attributes["max_number_of_copies"].Value;
            this.canSplitGrayscaleColor = System.Convert.ToBoolean(splitOption, CultureInfo.InvariantCulture);
            // Invariant parsing keeps the maximum copy count independent of the user's locale.
            int maxNumCopies = System.Convert.ToInt32(maxCopies, NumberFormatInfo.InvariantInfo);

            string numGrayscale = node.SelectSingleNode("SELECTED_IMAGE_SET_ATTRIBUTES").Attributes["number_of_grayscale"].Value;
            string numColor = node.SelectSingleNode("SELECTED_IMAGE_SET_ATTRIBUTES").Attributes["number_of_colour"].Value;

            // Non-numeric counts throw here and end up in Initialize's error panel.
            this.numGrayObjects = System.Convert.ToInt32(numGrayscale, NumberFormatInfo.InvariantInfo);
            this.numColorObjects = System.Convert.ToInt32(numColor, NumberFormatInfo.InvariantInfo);
            // The raw server keyword, such as STUDY, SERIES or IMAGE, which is localised just
            // below.
            this.objectType = node.SelectSingleNode("SELECTED_IMAGE_SET_ATTRIBUTES").Attributes["object_type"].Value;
            // From here on objectType is display text, not the server keyword. An unknown keyword
            // becomes an empty string.
            this.objectType = FormatObjectType(objectType);

            // All three summary variants are prepared, and the counts below choose one.
            string strGray = LR.GetString("LR_SELECTED_SET_GRAYSCALE", objectType);
            string strColor = LR.GetString("LR_SELECTED_SET_COLOR", objectType);
            string strMixed = LR.GetString("LR_SELECTED_SET_BOTH", objectType);

            // With zero objects of both kinds, none of these branches run and the placeholder text
            // from InitializeDlg stays.
            if (numGrayObjects > 0 && numColorObjects == 0)
            {
                this.lblImageAttributes.Text = strGray;
            }
            else if (numColorObjects > 0 && numGrayObjects == 0)
            {
                this.lblImageAttributes.Text = strColor;
            }
            else if (numGrayObjects > 0 && numColorObjects > 0)
            {
                this.lblImageAttributes.Text = strMixed;
            }

            // Initial counts, as the mixed handler shows them. The radio chosen later in
            // Initialize may replace them.
            lblNumObjectsGrayscale.Text = LR.GetString("LR_NUMBER_OF", objectType, numGrayObjects.ToString(NumberFormatInfo.InvariantInfo));
            lblNumObjectsColor.Text = LR.GetString("LR_NUMBER_OF", objectType, numColorObjects.ToString(NumberFormatInfo.InvariantInfo));

            // The label's width gives it equal margins inside the group. Example: a group 300 wide
            // with the label at Left 10 gives a width of 280.
            lblImageAttributes.Width = grpColorOfSelection.Width - lblImageAttributes.Left * 2;
            // The height is recomputed for the now-known text so the radios can be stacked under
            // the label's new Bottom.
            lblImageAttributes.Height = GuiUtilities.ControlHeight(lblImageAttributes);
            // Radio texts are set here because two of them include the localised object type.
            radMixed.Text = LR.GetString("LR_SEND_COLOR_GRAY_DIFF_PRINT");
            radMixed.Location = new System.Drawing.Point(horizontalSpace, lblImageAttributes.Bottom + verticalSpace / 2);
            radColor.Text = LR.GetString("LR_SEND_ALL_TO_COLOR", objectType);
            radColor.Location = new System.Drawing.Point(horizontalSpace, radMixed.Bottom + verticalSpace / 2);
            radGrayscale.Text = LR.GetString("LR_SEND_ALL_TO_GRAYSCALE", objectType);
            radGrayscale.Location = new System.Drawing.Point(horizontalSpace, radColor.Bottom + verticalSpace / 2);
            // The group is made 10 px taller than the last radio's bottom.
            grpColorOfSelection.Height = radGrayscale.Bottom + verticalSpace;
            // With the label at Left 10 its Right is the group width minus 10, so this keeps the
            // width. Example: 300 wide stays 300.
            grpColorOfSelection.Width = lblImageAttributes.Right + verticalSpace;

            // 
            // grpGrayscale
            // 
            grpGrayscale.Location = new System.Drawing.Point(horizontalSpace, grpColorOfSelection.Bottom + verticalSpace);
            grpColor.Location = new System.Drawing.Point(grpGrayscale.Right + horizontalSpace, grpGrayscale.Top);
            // Either the two printer groups widen to split the top group's width, or the top group
            // widens to span both. This repeats the layout from InitializeDlg now that real texts
            // are known.
            if (grpGrayscale.Width + grpColor.Width < grpColorOfSelection.Width)
            {
                grpGrayscale.Width = grpColorOfSelection.Width / 2 - horizontalSpace / 2;
                grpColor.Width = grpGrayscale.Width;
                grpColor.Left = grpGrayscale.Right + horizontalSpace;
            }
            else
            {
                grpColorOfSelection.Width = grpGrayscale.Width + grpColor.Width + horizontalSpace;
            }
            // 
            // chkPrintScout
            //
            if (chkPrintScout.Visible)
            {
                // The scout box and page-number box are restacked under the possibly moved
                // grayscale group.
                chkPrintScout.Location = new System.Drawing.Point(grpGrayscale.Left + horizontalSpace, grpGrayscale.Bottom + verticalSpace);
                chkIncPageNumber.Location = new System.Drawing.Point(grpGrayscale.Left + horizontalSpace, chkPrintScout.Bottom + verticalSpace);
            }
            else
            {
                chkIncPageNumber.Location = new System.Drawing.Point(grpGrayscale.Left + horizontalSpace, grpGrayscale.Bottom + verticalSpace);
            }
            // The copies controls follow the colour group's new bottom.
            lblNumCopies.Location = new System.Drawing.Point(grpColor.Left + 10, grpColor.Bottom + verticalSpace);
            upDwnNumCopies.Location = new System.Drawing.Point(lblNumCopies.Right + 10, lblNumCopies.Top);
            // Maximum is set after Minimum and the value is reset afterwards, so a previous value
            // cannot exceed the new maximum.
            upDwnNumCopies.Minimum = (decimal)1;
            // The server's max_number_of_copies sets the upper bound; values are reset to 1.
            upDwnNumCopies.Maximum = (decimal)maxNumCopies;
            upDwnNumCopies.Value = upDwnNumCopies.Minimum;
            using (Graphics g = CreateGraphics())
            {
                // The box is sized from the width of the largest number plus the arrows. For
                // example, a max of 99 measures "99" and adds 25.
                upDwnNumCopies.Width = Convert.ToInt32(g.MeasureString(upDwnNumCopies.Maximum.ToString(), Font).Width) + iUpDownArrowWidth;
            }
            // The overlay is resized to the new layout so it still covers all option controls if
            // Initialize later shows it.
            this.lblNoPrinters.Size = new Size( grpColor.Right - grpGrayscale.Left, chkIncPageNumber.Bottom );
            // The view is resized to fit the relaid controls; OnResizePrintDlg reports the new
            // height to the host.
            Height = chkIncPageNumber.Bottom + verticalSpace;
            // Uses verticalSpace (10 px) as the right margin, the same amount InitializeDlg added.
            Width = Math.Max( grpColor.Right + verticalSpace, upDwnNumCopies.Right + verticalSpace );

            // The server's preselected printers, matched later against the printer lists by
            // printer_ae_ref.
            selGrayPrinter = node.SelectSingleNode("SELECTED_GRAYSCALE_PRINTER").Attributes["printer_ae_ref"].Value;
            selColorPrinter = node.SelectSingleNode("SELECTED_COLOUR_PRINTER").Attributes["printer_ae_ref"].Value;
            // The preset preselection is taken from the first child of each SELECTED_*_PRINTER
            // node.
            selGrayPreset = node.SelectSingleNode("SELECTED_GRAYSCALE_PRINTER").FirstChild.Attributes["preset_ref"].Value;
            selColorPreset = node.SelectSingleNode("SELECTED_COLOUR_PRINTER").FirstChild.Attributes["preset_ref"].Value;

            // The host can resize its frame to the new height.
            if (this.OnResizePrintDlg != null)
            {
                // Sends the final height so the host frame can grow or shrink to fit.
                this.OnResizePrintDlg(this, this.Height);
            }
        }

        /// <summary>
        /// Sorts printers by the preset_colour_type of their first child only. MIXED printers
        /// appear in both combos, and unknown types are dropped. The combo index matches the list
        /// index, which every handler relies on.
        /// </summary>
        private void PopulatePrintersCombo()
        {
            // PRINTERS must exist. This runs after Initialize's try block, so a missing node
            // propagates to Initialize's caller.
            XmlNode printers = node.SelectSingleNode("PRINTERS");
            if (printers.HasChildNodes)
            {
                for (int i = 0; i < printers.ChildNodes.Count; i++)
                {
                    // Get data for the combo box items
                    string displayValue = printers.ChildNodes[i].Attributes["name"].Value;
                    string databaseValue = printers.ChildNodes[i].Attributes["printer_ae_ref"].Value;
                    // The type is upper-cased with invariant culture before the switch. Example:
                    // "mixed" becomes MIXED and adds the printer to both lists.
                    string colorType = printers.ChildNodes[i].ChildNodes[0].Attributes["preset_colour_type"].Value.ToUpper(CultureInfo.InvariantCulture);
                    switch (colorType)
                    {
                        case "COLOUR":
                            // Each list gets its own ComboBoxItem instance, even for a MIXED
                            // printer.
                            colorPrinters.Add(new ComboBoxItem(displayValue, databaseValue));
                            break;
                        case "MONO":
                            grayPrinters.Add(new ComboBoxItem(displayValue, databaseValue));
                            break;
                        case "MIXED":
                            grayPrinters.Add(new ComboBoxItem(displayValue, databaseValue));
                            colorPrinters.Add(new ComboBoxItem(displayValue, databaseValue));
                            break;
                        default:
                            break;
                    }
                }

                // Add list items to combo boxes
                for (int i = 0; i < grayPrinters.Count; i++)
                {
                    // Only the display name goes into the combo, appended in list order, so the
                    // indexes line up.
                    ComboBoxItem item = (ComboBoxItem)grayPrinters[i];
                    cmbGrayPrinter.Items.Add(item.DisplayValue);
                }
                for (int i = 0; i < colorPrinters.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)colorPrinters[i];
                    cmbColorPrinter.Items.Add(item.DisplayValue);
                }
            }
        }


        /// <summary>
        /// Rebuilds one preset combo and its backing list, keeping the two in the same order. The
        /// gray/colour branch is chosen by comparing control names.
        /// </summary>
        private void PopulatePresetsCombo(ComboBox combo, string thePrinterRef)
        {
            // Both the combo and the matching list are cleared before refilling, keeping their
            // positions aligned.
            combo.Items.Clear();
            // The side is chosen by comparing the combo's Name with the grayscale preset combo's
            // Name, ignoring case.
            if (String.Compare(combo.Name, cmbGrayPreset.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                grayPresets.Clear();
            }
            else
            {
                colorPresets.Clear();
            }
            XmlNode printers = node.SelectSingleNode("PRINTERS");
            if (printers.HasChildNodes)
            {
                for (int i = 0; i < printers.ChildNodes.Count; i++)
                {
                    XmlNode printer = printers.ChildNodes[i];
                    string printerRef = printer.Attributes["printer_ae_ref"].Value;
                    // Exact string match on printer_ae_ref. Every PRINTER element with this ref
                    // adds its presets.
                    if (printerRef == thePrinterRef)
                    {
                        // Each matching printer must have a PRESETS element, or a
                        // NullReferenceException is thrown here.
                        XmlNode presets = printer.SelectSingleNode("PRESETS");
                        if (presets.HasChildNodes)
                        {
                            for (int j = 0; j < presets.ChildNodes.Count; j++)
                            {
                                string displayValue = presets.ChildNodes[j].Attributes["name"].Value;
                                string databaseValue = presets.ChildNodes[j].Attributes["preset_ref"].Value;
                                // Read for every preset, even on the grayscale side, so is_colour
                                // must be present on each one.
                                string isColorType = presets.ChildNodes[j].Attributes["is_colour"].Value;
                                // The gray list takes every preset, while the colour list takes
                                // only presets with is_colour TRUE.
                                if (String.Compare(combo.Name, cmbGrayPreset.Name, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    grayPresets.Add(new ComboBoxItem(displayValue, databaseValue));
                                }
                                else if (String.Compare("TRUE", isColorType, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    colorPresets.Add(new ComboBoxItem(displayValue, databaseValue));
                                }
                            }
                        }
                    }
                }
            }
            if (String.Compare(combo.Name, cmbGrayPreset.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                // The list is copied into the combo after the XML walk, so the combo never holds
                // entries without backing items.
                for (int i = 0; i < grayPresets.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)grayPresets[i];
                    combo.Items.Add(item.DisplayValue);
                }
            }
            else
            {
                for (int i = 0; i < colorPresets.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)colorPresets[i];
                    combo.Items.Add(item.DisplayValue);
                }
            }
        }
        
        /// <summary>
        /// Searches presets across all printers by preset_ref, so the refs are assumed to be unique
        /// over the whole document.
        /// </summary>
        private void PopulateOrientationsCombo(ComboBox combo, string thePresetRef)
        {
            combo.Items.Clear();
            if (String.Compare(combo.Name, cmbGrayOrientation.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                grayOrientations.Clear();
            }
            else
            {
                colorOrientations.Clear();
            }
            // Visits the PRESETS of every printer, not just the selected one. The match is by
            // preset_ref alone.
            XmlNodeList presetsList = node.SelectNodes("PRINTERS/PRINTER/PRESETS");
            if (presetsList != null)
            {
                for (int j = 0; j < presetsList.Count; j++)
                {
                    XmlNodeList presets = presetsList[j].ChildNodes;
                    for (int k = 0; k < presets.Count; k++)
                    {
                        XmlNode preset = presets[k];
                        string presetRef = preset.Attributes["preset_ref"].Value;
                        // Every preset element with this ref appends its orientations, so a ref
                        // repeated under two printers lists them twice.
                        if (presetRef == thePresetRef)
                        {
                            // PRESET_OPTIONS/ORIENTATIONS must exist under a matching preset.
                            XmlNode orientationsNode = preset.SelectSingleNode("PRESET_OPTIONS/ORIENTATIONS");
                            for (int m = 0; m < orientationsNode.ChildNodes.Count; m++)
                            {
                                string displayValue = orientationsNode.ChildNodes[m].Attributes["display_value"].Value;
                                string databaseValue = orientationsNode.ChildNodes[m].Attributes["database_value"].Value;
                                if (String.Compare(combo.Name, cmbGrayOrientation.Name, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    grayOrientations.Add(new ComboBoxItem(displayValue, databaseValue));
                                }
                                else
                                {
                                    colorOrientations.Add(new ComboBoxItem(displayValue, databaseValue));
                                }
                            }
                        }
                    }
                }
            }
            // The backing list keeps the server values, while the combo text may be localised.
            if (String.Compare(combo.Name, cmbGrayOrientation.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                AddItemsToOrientationsCombo(combo, grayOrientations);
            }
            else
            {
                AddItemsToOrientationsCombo(combo, colorOrientations);
            }

        }

        /// <summary>
        /// Fills the combo in list order, so the combo index still matches the backing list index.
        /// </summary>
        private static void AddItemsToOrientationsCombo(ComboBox combo, IList orientationItems)
        {
            for (int i = 0; i < orientationItems.Count; i++)
            {
                ComboBoxItem item = (ComboBoxItem)orientationItems[i];
                // LANDSCAPE and PORTRAIT are shown localised, and other values are shown as they
                // are. The backing list keeps the server values.
                switch (item.DisplayValue.ToUpper())
                {
                    case "LANDSCAPE":
                        combo.Items.Add(LR.GetString("LR_LANDSCAPE"));
                        break;
                    case "PORTRAIT":
                        combo.Items.Add(LR.GetString("LR_PORTRAIT"));
                        break;
                    default:
                        combo.Items.Add(item.DisplayValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills film sizes for the currently selected preset and the given orientation. It also
        /// resets and reloads the recommended film size, taking the first preset in the document
        /// that carries one, not necessarily the selected preset.
        /// </summary>
        private void PopulateFilmSizesCombo(ComboBox combo, string theDatabaseValue)
        {
            // Clears only this side's film sizes. The shared recommended values are cleared just
            // below.
            combo.Items.Clear();
            if (String.Compare(combo.Name, cmbGrayFilmSize.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                grayFilmSizes.Clear();
            }
            else
            {
                colorFilmSizes.Clear();
            }

            // Cleared on every call, so a side whose presets carry no recommendation leaves these
            // empty.
            recommendedFilmSize = "";
            recommendedFilmSizeDisplay = "";

            // Walks all presets of all printers, both to find a recommendation and to locate the
            // selected preset.
            XmlNodeList presetsNodeList = node.SelectNodes("PRINTERS/PRINTER/PRESETS");
            if (presetsNodeList != null)
            {
                for (int k = 0; k < presetsNodeList.Count; k++)
                {
                    XmlNodeList presets = presetsNodeList[k].ChildNodes;
                    for (int m = 0; m < presets.Count; m++)
                    {
                        XmlNode preset = presets[m];
                        string presetRef = preset.Attributes["preset_ref"].Value;

                        // Stops looking once a value is found. Example: if the first preset has
                        // none and the second has one, the second's value is used even when a
                        // third preset is selected.
                        if (recommendedFilmSize.Equals(""))
                        {
                            // The null checks cover absent attributes. The catch logs at debug
                            // level and the walk continues.
                            try
                            {
                                //@-- Notes: The reason we retrieve the "recommended_film_size" here is because i want to be sure 
                                //that the value wasn't been initilize yet or with a NULL value.

                                if (null != preset.Attributes["recommended_film_size"])
                                {
                                    recommendedFilmSize = preset.Attributes["recommended_film_size"].Value;
                                }
                                if (null != preset.Attributes["recommended_film_size_display"])
                                {
                                    recommendedFilmSizeDisplay = preset.Attributes["recommended_film_size_display"].Value;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only logged. The film size list is still built from the rest of
                                // the walk.
                                log.Debug("PopulateFilmSizesComboFail to get the attribute value of 'recommended_film_size' and 'recommended_film_size_display'.\n"
                                    + "Exception message: " + ex.Message + "\nException source: " + ex.Source + "\nException Stack Trace: " + ex.StackTrace);
                            }
                        }

                        // The selected preset is read on every inner iteration, so the matching
                        // preset combo must hold a valid selection for the whole walk.
                        string selectedPresetDatabaseValue = "";
                        if (String.Compare(combo.Name, cmbGrayFilmSize.Name, true, CultureInfo.InvariantCulture) == 0)
                        {
                            // This needs a valid preset selection on the matching side; an index
                            // of -1 would throw here.
                            ComboBoxItem graySelectedItem = (ComboBoxItem)grayPresets[cmbGrayPreset.SelectedIndex];
                            selectedPresetDatabaseValue = graySelectedItem.DatabaseValue;
                        }
                        else
                        {
                            ComboBoxItem colorSelectedItem = (ComboBoxItem)colorPresets[cmbColorPreset.SelectedIndex];
                            selectedPresetDatabaseValue = colorSelectedItem.DatabaseValue;
                        }
                        // Only the selected preset contributes film sizes, matched by preset_ref.
                        if (presetRef == selectedPresetDatabaseValue)
                        {
                            XmlNode orientationsNode = preset.SelectSingleNode("PRESET_OPTIONS/ORIENTATIONS");
                            for (int i = 0; i < orientationsNode.ChildNodes.Count; i++)
                            {
                                string databaseValue = orientationsNode.ChildNodes[i].Attributes["database_value"].Value;
                                // Only the orientation passed in, matched by database value,
                                // contributes its FILM_SIZES.
                                if (databaseValue == theDatabaseValue)
                                {
                                    // Each matching orientation must have a FILM_SIZES element.
                                    XmlNode filmSizesNode = orientationsNode.ChildNodes[i].SelectSingleNode("FILM_SIZES");
                                    for (int j = 0; j < filmSizesNode.ChildNodes.Count; j++)
                                    {
                                        string displayValue = filmSizesNode.ChildNodes[j].Attributes["display_value"].Value;
                                        // The outer loop reassigns databaseValue before its next
                                        // comparison, so overwriting it here does not affect
                                        // orientation matching.
                                        databaseValue = filmSizesNode.ChildNodes[j].Attributes["database_value"].Value;
                                        if (String.Compare(combo.Name, cmbGrayFilmSize.Name, true, CultureInfo.InvariantCulture) == 0)
                                        {
                                            grayFilmSizes.Add(new ComboBoxItem(displayValue, databaseValue));
                                        }
                                        else
                                        {
                                            colorFilmSizes.Add(new ComboBoxItem(displayValue, databaseValue));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Copies display values into the combo in list order, keeping the indexes aligned.
            if (String.Compare(combo.Name, cmbGrayFilmSize.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                for (int i = 0; i < grayFilmSizes.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)grayFilmSizes[i];
                    combo.Items.Add(item.DisplayValue);
                }
            }
            else
            {
                for (int i = 0; i < colorFilmSizes.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)colorFilmSizes[i];
                    combo.Items.Add(item.DisplayValue);
                }
            }
        }

        /// <summary>
        /// Finds the selected preset, then the orientation selected in the same side's combo, then
        /// the film size equal to the argument, and lists that film size's FORMATS. Both the preset
        /// and orientation combos of the side must have a selection.
        /// </summary>
        private void PopulateFormatsCombo(ComboBox combo, string theDatabaseValue)
        {
            combo.Items.Clear();
            if (String.Compare(combo.Name, cmbGrayFormat.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                grayFormats.Clear();
            }
            else
            {
                colorFormats.Clear();
            }
            // Scans every preset under every printer; only the one equal to the selected preset
            // contributes formats.
            XmlNodeList presetsNodeList = node.SelectNodes("PRINTERS/PRINTER/PRESETS");
            if (presetsNodeList != null)
            {
                for (int k = 0; k < presetsNodeList.Count; k++)
                {
                    XmlNodeList presets = presetsNodeList[k].ChildNodes;
                    for (int m = 0; m < presets.Count; m++)
                    {
                        XmlNode preset = presets[m];
                        string presetRef = preset.Attributes["preset_ref"].Value;
                        string selectedPresetDatabaseValue = "";
                        if (String.Compare(combo.Name, cmbGrayFormat.Name, true, CultureInfo.InvariantCulture) == 0)
                        {
                            ComboBoxItem graySelectedItem = (ComboBoxItem)grayPresets[cmbGrayPreset.SelectedIndex];
                            selectedPresetDatabaseValue = graySelectedItem.DatabaseValue;
                        }
                        else
                        {
                            ComboBoxItem colorSelectedItem = (ComboBoxItem)colorPresets[cmbColorPreset.SelectedIndex];
                            selectedPresetDatabaseValue = colorSelectedItem.DatabaseValue;
                        }
                        if (presetRef == selectedPresetDatabaseValue)
                        {
                            XmlNode orientationsNode = preset.SelectSingleNode("PRESET_OPTIONS/ORIENTATIONS");
                            for (int l = 0; l < orientationsNode.ChildNodes.Count; l++)
                            {
                                string databaseValue = orientationsNode.ChildNodes[l].Attributes["database_value"].Value;
                                string selectedOrientationDatabaseValue = "";
                                if (String.Compare(combo.Name, cmbGrayFormat.Name, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    // The orientation comes from the combo's selection rather than
                                    // a parameter, so it must have been selected before the film
                                    // size.
                                    ComboBoxItem graySelectedItem = (ComboBoxItem)grayOrientations[cmbGrayOrientation.SelectedIndex];
                                    selectedOrientationDatabaseValue = graySelectedItem.DatabaseValue;
                                }
                                else
                                {
                                    ComboBoxItem colorSelectedItem = (ComboBoxItem)colorOrientations[cmbColorOrientation.SelectedIndex];
                                    selectedOrientationDatabaseValue = colorSelectedItem.DatabaseValue;
                                }
                                if (databaseValue == selectedOrientationDatabaseValue)
                                {
                                    XmlNode filmSizesNode = orientationsNode.ChildNodes[l].SelectSingleNode("FILM_SIZES");
                                    for (int k2 = 0; k2 < filmSizesNode.ChildNodes.Count; k2++)
                                    {
                                        // Matches the film size by database value, the same value
                                        // the film size handler passed in.
                                        string db = filmSizesNode.ChildNodes[k2].Attributes["database_value"].Value;
                                        if (db == theDatabaseValue)
                                        {
                                            // This path is relative to the matched film size k2.
                                            XmlNode formatsNode = filmSizesNode.ChildNodes[k2].SelectSingleNode("FORMATS");
                                            for (int j = 0; j < formatsNode.ChildNodes.Count; j++)
                                            {
                                                string displayValue = formatsNode.ChildNodes[j].Attributes["display_value"].Value;
                                                string databaseValue2 = formatsNode.ChildNodes[j].Attributes["database_value"].Value;
                                                if (String.Compare(combo.Name, cmbGrayFormat.Name, true, CultureInfo.InvariantCulture) == 0)
                                                {
                                                    grayFormats.Add(new ComboBoxItem(displayValue, databaseValue2));
                                                }
                                                else
                                                {
                                                    colorFormats.Add(new ComboBoxItem(displayValue, databaseValue2));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Copies the gathered formats into the combo in backing-list order.
            if (String.Compare(combo.Name, cmbGrayFormat.Name, true, CultureInfo.InvariantCulture) == 0)
            {
                for (int i = 0; i < grayFormats.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)grayFormats[i];
                    combo.Items.Add(item.DisplayValue);
                }
            }
            else
            {
                for (int i = 0; i < colorFormats.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)colorFormats[i];
                    combo.Items.Add(item.DisplayValue);
                }
            }
        }

        /// <summary>
        /// Leaves the previous defaults unchanged when no preset matches. A later match in the
        /// document overwrites an earlier one.
        /// </summary>
        private void GetPresetDefaults(string thePresetRef)
        {
            XmlNodeList presetsNodeList = node.SelectNodes("PRINTERS/PRINTER/PRESETS");
            if (presetsNodeList != null)
            {
                for (int k = 0; k < presetsNodeList.Count; k++)
                {
                    XmlNodeList presets = presetsNodeList[k].ChildNodes;
                    for (int j = 0; j < presets.Count; j++)
                    {
                        XmlNode preset = presets[j];
                        string presetRef = preset.Attributes["preset_ref"].Value;
                        if (presetRef == thePresetRef)
                        {
                            // A matching preset must carry orientation, film_size and format
                            // attributes, or this throws.
                            presetDefaultOrientation = preset.Attributes["orientation"].Value;
                            presetDefaultFilmSize = preset.Attributes["film_size"].Value;
                            presetDefaultFormat = preset.Attributes["format"].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first index whose DatabaseValue equals the value, or -1. Callers map -1 to
        /// index 0, which throws on an empty combo.
        /// </summary>
        private int FindItem(ArrayList theArrayList, string theDatabaseValue)
        {
            // Stays -1 when the list is empty or nothing matches.
            int index = -1;
            foreach (ComboBoxItem item in theArrayList)
            {
                if (item.DatabaseValue == theDatabaseValue)
                {
                    // IndexOf finds this same item instance, which is the position of the first
                    // match.
                    index = theArrayList.IndexOf(item);
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Maps the server keyword to localised plural text. Example: "Series" upper-cases to
        /// SERIES and becomes the LR_SERIES text.
        /// </summary>
        private string FormatObjectType(string objectType)
        {
            string displayObjectType = "";
            // Upper-cased with invariant culture, so the keyword's case does not matter.
            switch (objectType.ToUpper(CultureInfo.InvariantCulture))
            {
                case "STUDY":
                    displayObjectType = LR.GetString("LR_STUDIES");
                    break;
                case "SERIES":
                    displayObjectType = LR.GetString("LR_SERIES");
                    break;
                case "IMAGE":
                    displayObjectType = LR.GetString("LR_IMAGES");
                    break;
            }
            return displayObjectType;
        }

        #endregion

        #region Property Accessors

        /// <summary>
        /// Same field as SetNode. It must hold the server XML before Initialize reads it.
        /// </summary>
        public System.Xml.XmlNode Node
        {
            get { return node; }
            set { node = value; }
        }

        /// <summary>
        /// Holds the server status. "TRUE" in any case means success; any other text is shown to
        /// the user when Initialize fails.
        /// </summary>
        public string ErrorMsg
        {
            get { return errorMsg; }
            set { errorMsg = value; }
        }

        /// <summary>
        /// Written by the host's print handler and read by Export once that handler returns.
        /// </summary>
        public bool PrintOK
        {
            get { return printOK; }
            set { printOK = value; }
        }

        #endregion

        #region Methods implemented from base class
        /// <summary>
        /// Matches Initialize's signature.
        /// </summary>
        public delegate bool InitializeDelegate();
        public delegate void OnDataLoadedEventHandler(object sender);
        /// <summary>
        /// Raised at the end of Initialize when the status check passes, including when no printers
        /// were found.
        /// </summary>
        public event OnDataLoadedEventHandler OnDataLoaded;
        public delegate void OnResizeEventHandler(object sender, int newHeight);
        /// <summary>
        /// Raised by InitializeWithSettings with the view's new height.
        /// </summary>
        public event OnResizeEventHandler OnResizePrintDlg;
        /// <summary>
        /// The argument order is grayscale then colour for printer and preset refs, but format
        /// comes before film size, which is the reverse of the order on screen; callers must match
        /// by position.
        /// </summary>
        public delegate void OnPrintObjectsEventHandler(object sender, RequestRefTypeEnum refType, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, bool printScoutImage, bool includePageNumber, string calibrationUnit, DefaultModalityERMFSetting[] settings);
        /// <summary>
        /// Raised by Export for the WorkList and TextArea sources, and only when it has
        /// subscribers.
        /// </summary>
        public event OnPrintObjectsEventHandler OnPrintObjects;
        public delegate void OnPrintDocumentEventHandler(object sender, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, bool useSavedSettings, bool printScoutImage, bool includePageNumber, string calibrationUnit, DefaultModalityERMFSetting[] settings);
        /// <summary>
        /// Raised by Export for the ImageArea source, after the GSPS warning if one is shown.
        /// </summary>
        public event OnPrintDocumentEventHandler OnPrintDocument;
        /// <summary>
        /// Matches SetNode's signature.
        /// </summary>
        public delegate void SetNodeDelegate(System.Xml.XmlNode theNode);
        /// <summary>
        /// Matches SetErrorMsg's signature.
        /// </summary>
        public delegate void SetErrorMsgDelegate(string theErrorMsg);

        /// <summary>
        /// Same effect as the Node setter, and must be called before Initialize.
        /// </summary>
        public void SetNode(XmlNode theNode)
        {
            this.node = theNode;
        }

        /// <summary>
        /// Goes through the ErrorMsg property. Initialize compares the stored text with "TRUE".
        /// </summary>
        public void SetErrorMsg(string theErrorMsg)
        {
            this.ErrorMsg = theErrorMsg;
        }

        /// <summary>
        /// Must be set before Export for the ImageArea warning to appear.
        /// </summary>
        public bool ContainsGSPS
        {
            get { return containsGSPS; }
            set { containsGSPS = value; }
        }

        /// <summary>
        /// Runs after SetNode and SetErrorMsg. ErrorMsg must be exactly "TRUE" (case-insensitive)
        /// for loading to go ahead; any other value, including empty, is treated as a failure and
        /// shown in lblNoPrinters.
        /// </summary>
        public override bool Initialize()
        {
            // Starts true and becomes false on a status failure or when no printers exist. It is
            // the success result.
            bool bOK = true;

            try
            {
                // The throw only routes control into the catch below, which shows the message and
                // disables the dialog.
                if (string.Compare(errorMsg, "TRUE", true, CultureInfo.InvariantCulture) != 0)
                {
                    // Set before the throw so the catch shows the server's message rather than the
                    // generic one.
                    bOK = false;
                    Exception ex = new Exception(this.ErrorMsg);
                    throw ex;
                }
                // The lists are created here rather than in the constructor, so every combo
                // handler depends on Initialize having reached this point first.
                lblNoPrinters.Visible = false;

                // Initialize empty lists
                this.colorPrinters = new ArrayList();
                this.grayPrinters = new ArrayList();
                this.colorPresets = new ArrayList();
                this.grayPresets = new ArrayList();
                this.colorOrientations = new ArrayList();
                this.grayOrientations = new ArrayList();
                this.colorFilmSizes = new ArrayList();
                this.grayFilmSizes = new ArrayList();
                this.colorFormats = new ArrayList();
                this.grayFormats = new ArrayList();

                // Exceptions here come from missing XML nodes or unparsable values; bOK is still
                // true, so the catch shows the generic message.
                InitializeWithSettings();
            }
            catch (Exception ex)
            {
                // The exception is logged with its stack trace before the error panel replaces the
                // options.
                log.Error("Initialize failed: " + ex.Message, ex);
                EnablePrintDlg(false);
                // Example: errorMsg "Timeout" shows "Timeout". An empty errorMsg, or a failure
                // while bOK was still true, shows the no-printers text.
                if ( errorMsg == null || errorMsg.Length == 0 || bOK )
                {
                    lblNoPrinters.Text = LR.GetString("LR_NO_PRINTERS_FOUND") + Environment.NewLine + LR.GetString("LR_CONTACT_ADMINISTRATOR");
                }
                else
                {
                    lblNoPrinters.Text = errorMsg;
                }

                lblNoPrinters.Visible = true;
                lblNoPrinters.Enabled = true;
                lblNoPrinters.BringToFront();
                
                // Force user to close dialog
                IsEnabled = false;
                // Returns before the combos are filled, so the backing lists may be null or empty
                // after a failure.
                return false;
            }

            // Populate combo box for printers
            PopulatePrintersCombo();

            // Populate combo boxes for presets, orientations, etc.
            int index;
            ComboBoxItem grayItem;
            int indexColor;
            ComboBoxItem colorItem;
            // No printers of either kind returns false, but the code below still runs on the empty
            // lists.
            if (grayPrinters.Count == 0 && colorPrinters.Count == 0)
            {
                EnablePrintDlg(false);
                bOK = false;
            }
            else
            {
                // The printer is selected before its presets are filled, but selection handlers
                // skip while the combo is disabled (EnablePrintDlg(false) from the constructor).
                // That is why presets are populated and selected explicitly here. Setting the
                // preset index fires the cascade for orientation, film size and format.
                if (cmbGrayPrinter.Items.Count > 0)
                {
                    // Looks for the server's preselected printer in this side's list.
                    index = FindItem(grayPrinters, selGrayPrinter);
                    if (index == -1)
                    {
                        // Assigning the index fires the printer handler, which skips because the
                        // combo is still disabled.
                        cmbGrayPrinter.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbGrayPrinter.SelectedIndex = index;
                    }
                    // The index just set addresses the backing list directly.
                    grayItem = (ComboBoxItem)grayPrinters[cmbGrayPrinter.SelectedIndex];
                    // Filled here explicitly, because the printer handler skipped the fill while
                    // disabled.
                    PopulatePresetsCombo(cmbGrayPreset, grayItem.DatabaseValue);
                    // A printer with no presets on this side gets no preset selection, so its
                    // cascade never runs.
                    if (cmbGrayPreset.Items.Count > 0)
                    {
                        index = FindItem(grayPresets, selGrayPreset);
                        if (index == -1)
                        {
                            // The preset handler has no Enabled check, so this starts the
                            // orientation, film size and format cascade.
                            cmbGrayPreset.SelectedIndex = 0;
                        }
                        else
                        {
                            cmbGrayPreset.SelectedIndex = index;
                        }
                    }
                }
                if (cmbColorPrinter.Items.Count > 0)
                {
                    // Colour counterpart of the grayscale preselection above.
                    indexColor = FindItem(colorPrinters, selColorPrinter);
                    if (indexColor == -1)
                    {
                        cmbColorPrinter.SelectedIndex = 0;
                    }
                    else
                    {
                        // The handler again skips because the combo is still disabled.
                        cmbColorPrinter.SelectedIndex = indexColor;
                    }
                    // Backing item at the selected index supplies the printer ref for the preset
                    // fill.
                    colorItem = (ComboBoxItem)colorPrinters[cmbColorPrinter.SelectedIndex];
                    // Colour presets include only those whose is_colour is TRUE.
                    PopulatePresetsCombo(cmbColorPreset, colorItem.DatabaseValue);
                    if (cmbColorPreset.Items.Count > 0)
                    {
                        indexColor = FindItem(colorPresets, selColorPreset);
                        if (indexColor == -1)
                        {
                            // Fires the colour preset handler, which overwrites the shared preset
                            // defaults.
                            cmbColorPreset.SelectedIndex = 0;
                        }
                        else
                        {
                            cmbColorPreset.SelectedIndex = indexColor;
                        }
                    }
                }
            }
            // This re-enables every control even when no printers were found above. The group and
            // radio state set after this line decides what the user can actually reach.
            EnablePrintDlg(true);

            // The radio choice follows the selection's mix. Mixed is offered only when the server
            // allows splitting; otherwise a mixed selection goes entirely to colour.
            if (numGrayObjects > 0 && numColorObjects > 0 && canSplitGrayscaleColor)
            {
                // Select gives the mixed radio focus and is meant to leave both groups usable.
                radMixed.Select();
            }
            else if (numGrayObjects > 0 && numColorObjects > 0 && !canSplitGrayscaleColor)
            {
                // The grayscale group is disabled directly as well as through the colour radio.
                grpGrayscale.Enabled = false;
                radColor.Select();
            }
            else if (numGrayObjects == 0 && numColorObjects > 0)
            {
                // Colour-only selection: grayscale is not needed.
                radColor.Select();
                grpGrayscale.Enabled = false;
            }
            else if (numGrayObjects > 0 && numColorObjects == 0)
            {
                // Grayscale-only selection: colour is not needed.
                radGrayscale.Select();
                grpColor.Enabled = false;
            }

            // Checks for a missing printer type come last, so they override the radio defaults
            // just chosen.
            if (grayPrinters.Count == 0)
            {
                // Without grayscale printers, mixed and grayscale routing are both unavailable,
                // leaving only colour.
                grpGrayscale.Enabled = false;
                radMixed.Checked = false;
                radMixed.Enabled = false;
                radGrayscale.Enabled = false;
            }
            if (colorPrinters.Count == 0)
            {
                // Without colour printers, mixed and colour routing are both unavailable, leaving
                // only grayscale.
                grpColor.Enabled = false;
                radMixed.Checked = false;
                radMixed.Enabled = false;
                radColor.Enabled = false;
            }
            // This is invoked without a null check, so a subscriber must be attached before
            // Initialize runs.
            this.OnDataLoaded(this);
            // The no-printers case still reaches here and reports false to the caller.
            return bOK;
        }

        /// <summary>
        /// Builds the print request from the current combo selections and raises OnPrintObjects or
        /// OnPrintDocument, depending on the source. It returns false only when the GSPS warning is
        /// cancelled or when PrintOK is false after the handler has run.
        /// </summary>
        public override bool Export()
        {
            // Passed through unchanged to the print event. An empty string is used when the
            // preference is absent.
            string calibrationUnit = UserPreferences.GetString("zenlaDex-PreferencesImpaxDisplayGeneral", "calibration_unit", false, "");
            // User ERMF settings, also passed through unchanged to the print event.
            DefaultModalityERMFSetting[] settings = UserPreferences.GetERMFSettings();

            // Orientation, Film Size and Format is "shared" between Grayscale & Colour printsets for the relevant printer. Thus:
            string orientationGray = "";
            string orientationColor = "";
            string filmSizeGray = "";
            string filmSizeColor = "";
            string formatGray = "";
            string formatColor = "";

            // Reused for every lookup below. Each lookup indexes a backing list by its combo's
            // SelectedIndex.
            ComboBoxItem currentSelection = null;

            // A printer type with no orientations borrows the other type's orientation, film size
            // and format, so both sets of strings are always filled. This indexes the other side's
            // lists by their combo's SelectedIndex, so that side must have a selection.
            if (grayOrientations.Count == 0)
            {
                // Grayscale has no orientations, so the grayscale strings take the colour side's
                // orientation, film size and format.
                currentSelection = (ComboBoxItem)colorOrientations[cmbColorOrientation.SelectedIndex];
                orientationGray = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)colorFilmSizes[cmbColorFilmSize.SelectedIndex];
                filmSizeGray = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)colorFormats[cmbColorFormat.SelectedIndex];
                formatGray = currentSelection.DatabaseValue;
            }
            else
            {
                // The normal case: each side reports its own selections.
                currentSelection = (ComboBoxItem)grayOrientations[cmbGrayOrientation.SelectedIndex];
                orientationGray = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)grayFilmSizes[cmbGrayFilmSize.SelectedIndex];
                filmSizeGray = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)grayFormats[cmbGrayFormat.SelectedIndex];
                formatGray = currentSelection.DatabaseValue;
            }
            if (colorOrientations.Count == 0)
            {
                // Colour has no orientations, so the colour strings take the grayscale selections.
                currentSelection = (ComboBoxItem)grayOrientations[cmbGrayOrientation.SelectedIndex];
                orientationColor = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)grayFilmSizes[cmbGrayFilmSize.SelectedIndex];
                filmSizeColor = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)grayFormats[cmbGrayFormat.SelectedIndex];
                formatColor = currentSelection.DatabaseValue;
            }
            else
            {
                currentSelection = (ComboBoxItem)colorOrientations[cmbColorOrientation.SelectedIndex];
                orientationColor = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)colorFilmSizes[cmbColorFilmSize.SelectedIndex];
                filmSizeColor = currentSelection.DatabaseValue;
                currentSelection = (ComboBoxItem)colorFormats[cmbColorFormat.SelectedIndex];
                formatColor = currentSelection.DatabaseValue;
            }

            // A ref stays 0 when that printer type has no printers or presets. The radio copy
            // below can then overwrite it with the other side's value.
            long grayPrinterRef = 0;
            long colorPrinterRef = 0;
            long grayPresetRef = 0;
            long colorPresetRef = 0;
            if (grayPrinters.Count > 0)
            {
                currentSelection = (ComboBoxItem)grayPrinters[cmbGrayPrinter.SelectedIndex];
                // The database value must parse as a 64-bit integer. Otherwise a FormatException
                // reaches Export's caller.
                grayPrinterRef = Convert.ToInt64(currentSelection.DatabaseValue, NumberFormatInfo.InvariantInfo);
            }
            if (colorPrinters.Count > 0)
            {
                currentSelection = (ComboBoxItem)colorPrinters[cmbColorPrinter.SelectedIndex];
                colorPrinterRef = Convert.ToInt64(currentSelection.DatabaseValue, NumberFormatInfo.InvariantInfo);
            }
            if (grayPresets.Count > 0)
            {
                currentSelection = (ComboBoxItem)grayPresets[cmbGrayPreset.SelectedIndex];
                grayPresetRef = Convert.ToInt64(currentSelection.DatabaseValue, NumberFormatInfo.InvariantInfo);
            }
            if (colorPresets.Count > 0)
            {
                currentSelection = (ComboBoxItem)colorPresets[cmbColorPreset.SelectedIndex];
                colorPresetRef = Convert.ToInt64(currentSelection.DatabaseValue, NumberFormatInfo.InvariantInfo);
            }

            // With a single-type choice, both printer/preset pairs are sent as the chosen side.
            // For example, radColor makes the grayscale refs equal the colour refs, so the
            // receiver sees one printer.
            if (radGrayscale.Checked)
            {
                // Grayscale-only routing: the colour slots repeat the grayscale printer and
                // preset.
                colorPrinterRef = grayPrinterRef;
                colorPresetRef = grayPresetRef;
            }
            else if (radColor.Checked)
            {
                grayPrinterRef = colorPrinterRef;
                grayPresetRef = colorPresetRef;
            }

            // The source chosen at construction decides which event carries the request.
            switch (source)
            {
                case ClientSource.WorkList:
                case ClientSource.TextArea:
                    if (OnPrintObjects != null)
                    {
                        // splitColour is the mixed radio's state. RequestRefTypeEnum.None is
                        // passed for these sources.
                        OnPrintObjects(this, RequestRefTypeEnum.None, grayPrinterRef, grayPresetRef, colorPrinterRef, colorPresetRef, orientationGray, orientationColor, formatGray, formatColor, filmSizeGray, filmSizeColor, Convert.ToInt32(upDwnNumCopies.Value), radMixed.Checked, chkPrintScout.Checked, chkIncPageNumber.Checked, calibrationUnit, settings);
                    }
                    break;
                case ClientSource.ImageArea:
                    if (OnPrintDocument != null)
                    {
                        // This path passes useSavedSettings as false.
                        bool useSavedSettings = false;
                        DialogResult printMessage = DialogResult.OK;

                        // Only the image-area path asks about GSPS. Cancelling returns false
                        // before any success or failure message is shown.
                        if (containsGSPS)
                        {
                            // OK/Cancel warning with an empty caption. Only OK continues to print.
                            printMessage = MessageBox.Show(LR.GetString("LR_GSPS_PRINT_WARNING"), "",
                                                           MessageBoxButtons.OKCancel);
                        }
                        if (printMessage == DialogResult.OK)
                        {
                            OnPrintDocument(this, grayPrinterRef, grayPresetRef, colorPrinterRef, colorPresetRef, orientationGray, orientationColor, formatGray, formatColor, filmSizeGray, filmSizeColor, Convert.ToInt32(upDwnNumCopies.Value), radMixed.Checked, useSavedSettings, chkPrintScout.Checked, chkIncPageNumber.Checked, calibrationUnit, settings);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    break;
            }

            // PrintOK is read after the event handler returns, so the handler is expected to set
            // it synchronously through the PrintOK property. Otherwise the default of true reports
            // success.
            if (PrintOK)
            {
                // One message box reports the outcome, chosen by the PrintOK the handler left
                // behind.
                MessageBox.Show(LR.GetString("LR_PRINT_JOB_SUCCESS"));
            }
            else
            {
                MessageBox.Show(LR.GetString("LR_PRINT_JOB_FAILED"));
            }
            // The caller gets the same PrintOK value the message box reported.
            return PrintOK;
        }

        #endregion

        /// <summary>
        /// Fixes typed text outside 1..Maximum when focus leaves. Text that does not parse falls
        /// back to the minimum through the catch.
        /// </summary>
        private void upDwnNumCopies_Leave(object sender, EventArgs e)
        {
            try
            {
                // Checks both Value and the typed Text, since typed text is not yet in Value.
                // Example: with a maximum of 10, typing "25" resets the box to 10.
                if (upDwnNumCopies.Value > upDwnNumCopies.Maximum || Convert.ToInt32(upDwnNumCopies.Text, NumberFormatInfo.InvariantInfo) > upDwnNumCopies.Maximum)
                {
                    upDwnNumCopies.Value = upDwnNumCopies.Maximum;
                    // Text is rewritten so the box shows the clamped value straight away.
                    upDwnNumCopies.Text = upDwnNumCopies.Maximum.ToString(CultureInfo.InvariantCulture);
                }
                else if (upDwnNumCopies.Value < upDwnNumCopies.Minimum || Convert.ToInt32(upDwnNumCopies.Text, NumberFormatInfo.InvariantInfo) < upDwnNumCopies.Minimum)
                {
                    // Example: typing "0" resets the box to the minimum of 1.
                    upDwnNumCopies.Value = upDwnNumCopies.Minimum;
                    upDwnNumCopies.Text = upDwnNumCopies.Minimum.ToString(NumberFormatInfo.InvariantInfo);
                }
            }
            catch
            {
                // Non-numeric text such as "abc" makes Convert throw, and the box falls back to 1.
                upDwnNumCopies.Value = upDwnNumCopies.Minimum;
                upDwnNumCopies.Text = upDwnNumCopies.Minimum.ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        #region ComboBoxItem Class
        /// <summary>
        /// Pairs the text shown in a combo with the server reference it stands for. Each item's
        /// list position equals its combo index.
        /// </summary>
        public class ComboBoxItem
        {
            /// <summary>
            /// Stores the pair as given, with no validation or trimming.
            /// </summary>
            public ComboBoxItem(string theDisplayValue, string theDatabaseValue)
            {
                displayValue = theDisplayValue;
                databaseValue = theDatabaseValue;
            }

            /// <summary>
            /// Text shown in the combo. Orientation entries may be shown localised instead.
            /// </summary>
            public string DisplayValue
            {
                get { return displayValue; }
                set { displayValue = value; }
            }

            /// <summary>
            /// Server reference compared by FindItem and parsed to long by Export for printers and
            /// presets.
            /// </summary>
            public string DatabaseValue
            {
                get { return databaseValue; }
                set { databaseValue = value; }
            }

            private string displayValue;
            private string databaseValue;
        }
        #endregion

        #region Static members

        /// <summary>
        /// One logger shared by all instances, named after the declaring type PrintDlgView.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    }
}
