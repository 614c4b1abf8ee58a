using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using log4net;
using System.Windows.Media;
using System.Globalization;
using System.Windows.Controls.Primitives;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Interaction logic for UidConflictWindow.xaml
    /// </summary>
    public partial class UidConflictWindow : Window
    {
        /// <summary>
        /// One logger per class, named after the declaring type's full name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName);

        private UidConflictController mUidConflictController;
        private UidConflictModel mUidConflictModel;
        private System.Windows.Forms.Screen mScreen;

        /// <summary>
        /// Constructor for UidConflictWindow.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="model"></param>
        public UidConflictWindow(UidConflictController controller, UidConflictModel model)
        {
            mUidConflictController = controller;
            mUidConflictModel = model;
            // The named controls exist only after InitializeComponent, so setup must follow it.
            InitializeComponent();
            SetupControls();
            // CentreDialog later switches this to Manual and places the window on a chosen screen.
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        #region Setup control

        // This method setup for the UID Conflict window
        private void SetupControls()
        {
            #region Resize form

            // Get application font size 
            System.Drawing.Font appFont = GuiFonts.NormalRegular();
            FontFamily = new System.Windows.Media.FontFamily(appFont.Name);
            // Converts points to WPF device-independent units: a 9 pt font gives 9 * 96 / 72 = 12.
            FontSize = (appFont.Size * 96.0 / 72.0);
            // Calculate new zoom rate
            double zoomRate = FontSize / 11;
            // Resize form with new zoom rate
            Width *= zoomRate;
            // Scales the window against an 11-unit base; a 12-unit font gives a zoom of about
            // 1.09, so 640 x 420 becomes about 698 x 458.
            Height *= zoomRate;
            var display_width = SystemParameters.WorkArea.Width;
            var display_height = SystemParameters.WorkArea.Height;
            // Resize form if its width or height greater than display size
            if (Width > display_width) Width = display_width;
            // Caps the scaled size at the work area so the dialog never grows past the visible
            // desktop.
            if (Height > display_height) Height = display_height;
            #endregion
            #region Setup control and its properties
            // Setup background color
            var backgroundColor = GuiColors.PopupDialogBackColor;
            var background = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(backgroundColor.A, GuiColors.PopupDialogBackColor.R,
                    GuiColors.PopupDialogBackColor.G, GuiColors.PopupDialogBackColor.B));
            // Setup foreground color
            var foreground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(GuiColors.LabelForeColor.A, GuiColors.LabelForeColor.R, GuiColors.LabelForeColor.G, GuiColors.LabelForeColor.B));
            // Setup button background color
            var buttonBackground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(GuiColors.ButtonBackColor.A, GuiColors.ButtonBackColor.R, GuiColors.ButtonBackColor.G, GuiColors.ButtonBackColor.B));
            // Setup button text color
            var buttonForeground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(GuiColors.ButtonForeColor.A, GuiColors.ButtonForeColor.R, GuiColors.ButtonForeColor.G, GuiColors.ButtonForeColor.B));

            // Apply background and foreground color to form
            Background = background;
            Foreground = foreground;
            // Setup Label
            // Current study
            mCurrentStudy.Background = background;
            mCurrentStudy.Foreground = foreground;
            mCurrentStudy.Inlines.Clear();
            mCurrentStudy.Inlines.Add(LR.GetString("LR_STUDY"));

            // Conflicting studies
            mConflictingStudies.Background = background;
            mConflictingStudies.Foreground = foreground;
            mConflictingStudies.Inlines.Clear();
            mConflictingStudies.Inlines.Add(LR.GetString("LR_CONFLICTING_STUDY"));

            // Bracket line over current study columns
            mLineBracket1.FontFamily = new FontFamily("Arial");
            // The bracket lines use Arial at the window font size because OnSizeChanged measures
            // the dash in Arial at that size.
            mLineBracket1.FontSize = FontSize;
            // Bracket line over conflicting study columns
            mLineBracket2.FontFamily = new FontFamily("Arial");
            mLineBracket2.FontSize = FontSize;

            // Current from
            // Patient ID
            mCurrentPatientId.Background = background;
            mCurrentPatientId.Foreground = foreground;
            mCurrentPatientId.Text = LR.GetString("LR_PATIENT_ID");
            mCurrentPatientId.ToolTip = LR.GetString("LR_PATIENT_ID");
            // Accession number
            mCurrentAccessionNo.Background = background;
            mCurrentAccessionNo.Foreground = foreground;
            mCurrentAccessionNo.Text = LR.GetString("LR_ACC_NUMBER");
            mCurrentAccessionNo.ToolTip = LR.GetString("LR_ACC_NUMBER");
            // Image
            mCurrentImages.Background = background;
            mCurrentImages.Foreground = foreground;
            mCurrentImages.Text = LR.GetString("LR_IMAGES");

            // Conflicting form
            // Patient ID
            mConflictingPatientId.Background = background;
            mConflictingPatientId.Foreground = foreground;
            mConflictingPatientId.Text = LR.GetString("LR_PATIENT_ID");
            mConflictingPatientId.ToolTip = LR.GetString("LR_PATIENT_ID");
            // Accession number
            mConflictingAccessionNo.Background = background;
            mConflictingAccessionNo.Foreground = foreground;
            mConflictingAccessionNo.Text = LR.GetString("LR_ACC_NUMBER");
            mConflictingAccessionNo.ToolTip = LR.GetString("LR_ACC_NUMBER");
            // Image
            mConflictingImages.Background = background;
            mConflictingImages.Foreground = foreground;
            mConflictingImages.Text = LR.GetString("LR_IMAGES");

            // Correct UID conflict
            mCorrectUidConflict.Background = background;
            mCorrectUidConflict.Foreground = foreground;
            mCorrectUidConflict.Text = LR.GetString("LR_CORRECT_UID_CONFLICT_NOTICE");
            // Remove UID conflict
            mRemoveUidConflict.Background = background;
            mRemoveUidConflict.Foreground = foreground;

            // Acknowledge button
            mAcknowledgeButton.Background = buttonBackground;
            mAcknowledgeButton.Foreground = buttonForeground;
            mAcknowledgeButton.Content = LR.GetString("LR_ACKNOWLEDGE");
            // The remove notice is set beside the acknowledge button because the two share a row.
            mRemoveUidConflict.Text = LR.GetString("LR_REMOVE_UID_CONFLICT_NOTICE");
            mAcknowledgeButton.ToolTip = LR.GetString("LR_ACKNOWLEDGE_TOOLTIP");
            mAcknowledgeButton.Visibility = Visibility.Visible;

            // Close button
            mCloseButton.Background = buttonBackground;
            mCloseButton.Foreground = buttonForeground;
            mCloseButton.Content = LR.GetString("LR_CLOSE");
            // Loading conflicts
            mLoadingMessage.Background = buttonBackground;
            mLoadingMessage.Foreground = buttonForeground;
            mLoadingMessage.Content = LR.GetString("LR_LOADING_CONFLICTS");
            mLoadingMessage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            // Hidden until AddUidConflicts finds no conflicts to show.
            mLoadingMessage.Visibility = Visibility.Hidden;
            #endregion
        }
        #endregion

        /// <summary>
        /// Centres the dialog on the working area of the given screen.
        /// </summary>
        /// <param name="screen"></param>
        public void CentreDialog(System.Windows.Forms.Screen screen)
        {
            mScreen = screen;
            // Must be Manual, or the startup location would override the Left and Top set below.
            WindowStartupLocation = WindowStartupLocation.Manual;
            // Offsets by the working area origin so centring also holds on secondary screens whose
            // origin is not zero.
            this.Left = ((screen.WorkingArea.Width - this.Width) / 2) + screen.WorkingArea.X;
            this.Top = ((screen.WorkingArea.Height - this.Height) / 2) + screen.WorkingArea.Y;
        }

        /// <summary>
        /// This method add each UID conflict in the list to different row of the table for selection.
        /// </summary>
        public void AddUidConflicts()
        {
            PacsStudy uidConflictStudy = mUidConflictController.ConflictStudy;
            IList<Conflict> conflictList = mUidConflictController.ConflictList;

            // With no study or no conflicts the grid is emptied and only the loading
            // message is shown.
            if (uidConflictStudy == null || conflictList == null || conflictList.Count == 0)
            {
                log.Debug("AddUidConflicts():  Conflict list was cleared out ");
                mUidConflictGrid.RowDefinitions.Clear();
                mUidConflictGrid.Children.Clear();
                mLoadingMessage.Visibility = Visibility.Visible;
                return;
            }

            // Clears rows and children first so a repeated call rebuilds the table rather than
            // appending to it.
            mUidConflictGrid.RowDefinitions.Clear();
            mUidConflictGrid.Children.Clear();
            mLoadingMessage.Visibility = Visibility.Hidden;

            // Sort the conflictList by series number and image number with syntax sort (not alphabetical sort)
            var sortedConflictList = conflictList.OrderBy(item => item.SeriesNumber, new StringLogicalComparer())
                                                .ThenBy(item => item.ImageNumber, new StringLogicalComparer());

            // Counts grid rows, which follow conflicting images rather than conflicts, so one
            // conflict can span several rows.
            int row = 0;
            // Loop through all conflict instances
            foreach (var conflict in sortedConflictList)
            {
                // Add current study to the first row only.
                if (row == 0)
                {
                    // Patient ID column (column = 0)
                    var textBlockPatientId = new TextBlock();
                    // Patient ID and accession of the current study appear once, in the first row
                    // only.
                    textBlockPatientId.Text = uidConflictStudy.PatientId.PatientId;
                    textBlockPatientId.ToolTip = uidConflictStudy.PatientId.PatientId;
                    textBlockPatientId.SetValue(Grid.RowProperty, row);
                    textBlockPatientId.SetValue(Grid.ColumnProperty, 0);
                    textBlockPatientId.Foreground = Foreground;
                    mUidConflictGrid.Children.Add(textBlockPatientId);

                    // Accession number column (column = 1)
                    var textBlockAccNo = new TextBlock();
                    textBlockAccNo.Text = uidConflictStudy.AccessionNumber;
                    textBlockAccNo.ToolTip = uidConflictStudy.AccessionNumber;
                    textBlockAccNo.SetValue(Grid.RowProperty, row);
                    textBlockAccNo.SetValue(Grid.ColumnProperty, 1);
                    textBlockAccNo.Foreground = Foreground;
                    mUidConflictGrid.Children.Add(textBlockAccNo);
                }
                // Add link to Series/Image in Current column
                // Series/Image number column (column = 2)
                var textBlockSeImCurStudy = new TextBlock();
                var seImCurStr =
                    "SE: " + conflict.SeriesNumber +
                    " IM: " + conflict.ImageNumber;
                var seImTooltipCurStr =
                    LR.GetString("LR_SERIES") + ": " + conflict.SeriesNumber +
                    " " +
                    LR.GetString("LR_IMAGE") + ": " + conflict.ImageNumber;
                var hyperLinkCurStudy = new Hyperlink(new System.Windows.Documents.Run(seImCurStr));
                hyperLinkCurStudy.Foreground = Foreground;
                // The conflict rides in Tag so Hyperlink_Click can tell which image to open.
                hyperLinkCurStudy.Tag = conflict;
                hyperLinkCurStudy.ToolTip = seImTooltipCurStr + "\n" +
                    conflict.SopInstanceUid;
                hyperLinkCurStudy.Click += Hyperlink_Click;

                textBlockSeImCurStudy.Inlines.Add(hyperLinkCurStudy);
                textBlockSeImCurStudy.SetValue(Grid.RowProperty, row);
                textBlockSeImCurStudy.SetValue(Grid.ColumnProperty, 2);
                // This link goes on the first row used by this conflict; its source links fill
                // that row and the rows below.
                mUidConflictGrid.Children.Add(textBlockSeImCurStudy);

                // Add links to Series/Image in Conflict column
                // Sort the SourceStudyConflictList by series number and image number with syntax sort (not alphabetical sort)
                var sourceStudyConflictListSorted = conflict.SourceStudyConflictList.OrderBy(item => item.SeriesNumber, new StringLogicalComparer())
                                                            .ThenBy(item => item.ImageNumber, new StringLogicalComparer());

                foreach (var sourceStudyConflict in sourceStudyConflictListSorted)
                {
                    // Each conflicting source image adds one 20-unit row; a conflict with no
                    // sources adds none, so its link would share a row with the next conflict.
                    var rowDefinition = new RowDefinition();
                    // Fixed height, so a larger font can be clipped.
                    rowDefinition.Height = new GridLength(20.0);
                    mUidConflictGrid.RowDefinitions.Add(rowDefinition);

                    // Series/Image number column for conflicting image (column = 3)
                    var textBlockSeImConflictStudy = new TextBlock();
                    var seImConflictStr =
                        "SE: " + sourceStudyConflict.SeriesNumber +
                        " IM: " + sourceStudyConflict.ImageNumber;
                    var seImTooltipConflictStr =
                        LR.GetString("LR_SERIES") + ": " + sourceStudyConflict.SeriesNumber +
                        " " +
                        LR.GetString("LR_IMAGE") + ": " + sourceStudyConflict.ImageNumber;
                    var hyperLinkConflictStudy = new Hyperlink(new System.Windows.Documents.Run(seImConflictStr));
                    hyperLinkConflictStudy.Foreground = Foreground;
                    hyperLinkConflictStudy.Tag = sourceStudyConflict;
                    hyperLinkConflictStudy.ToolTip = seImTooltipConflictStr + "\n" +
                        sourceStudyConflict.SopInstanceUid;
                    hyperLinkConflictStudy.Click += Hyperlink_Click;

                    textBlockSeImConflictStudy.Inlines.Add(hyperLinkConflictStudy);
                    textBlockSeImConflictStudy.SetValue(Grid.RowProperty, row);
                    textBlockSeImConflictStudy.SetValue(Grid.ColumnProperty, 3);
                    mUidConflictGrid.Children.Add(textBlockSeImConflictStudy);

                    // Accession number column (column = 4)
                    var textBlockAccNo = new TextBlock();
                    textBlockAccNo.Text = sourceStudyConflict.Accession;
                    textBlockAccNo.ToolTip = sourceStudyConflict.Accession;
                    textBlockAccNo.SetValue(Grid.RowProperty, row);
                    textBlockAccNo.SetValue(Grid.ColumnProperty, 4);
                    mUidConflictGrid.Children.Add(textBlockAccNo);

                    // Patient ID column (column = 5)
                    var textBlockPatientId = new TextBlock();
                    textBlockPatientId.Text = sourceStudyConflict.PatientId;
                    textBlockPatientId.ToolTip = sourceStudyConflict.PatientId;
                    textBlockPatientId.SetValue(Grid.RowProperty, row);
                    textBlockPatientId.SetValue(Grid.ColumnProperty, 5);
                    mUidConflictGrid.Children.Add(textBlockPatientId);

                    row++;
                }
            }
        }

        #region Conflicting message
        /// <summary>
        /// This method set the message for conflict
        /// </summary>
        public string ConflictMessage
        {
            get { return mConflictMessage.Text; }
            set { mConflictMessage.Text = value; }
        }
        #endregion

        #region Conflict Window Events Handling
        /// <summary>
        /// This method is the event handler when the "Series/Image number" link is clicked.
        /// The return UID Conflict instance is send to the current viewport (either the Current study viewport
        /// or the Conflict study viewport).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link == null)
            {
                log.Error("Hyperlink_Click(): No hyplink clicked why get here");
                return;
            }
            // Both link kinds hold a BaseConflict in Tag, so one handler serves the current and
            // the conflicting columns.
            var uidConflict = (BaseConflict)link.Tag;
            mUidConflictController.ShowConflictImage(mUidConflictController.ConflictStudy, uidConflict);
            // Marked handled so the click does not bubble further.
            e.Handled=true;
        }

        /// <summary>
        /// This methed closes the Conflict Window and
        /// clear the contents in the Conflict Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Clearing also runs in Window_Closed, so closing this way clears twice.
            mUidConflictController.ClearUidConflicts();
        }

        /// <summary>
        /// This method asks for confirmation and acknowledges the conflicts of the study
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Acknowledge_Click(object sender, RoutedEventArgs e)
        {
            // Uses the screen given to CentreDialog; it is null if CentreDialog was never called.
            var rc = GenericDialog.Show(null,
                LR.GetString("LR_ACKNOWLEDGE_CONFLICT_WARNING_MESSAGE"),
                    LR.GetString("LR_INFORMATION"), GenericDialog.GenericDialogButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
                    true, mScreen);
            if (rc == GenericDialog.GenericDialogResult.Yes)
            {
                // Acknowledges for the whole study's global ID, not for one image.
                mUidConflictController.AcknowledgeUidConflict(mUidConflictController.ConflictStudy.GlobalStudyId);
            }
        }
        #endregion

        #region Window event handling
        /// <summary>
        /// This method calls ClearUidConflicts when window is closed, just to make sure the
        /// UID Conflict images are cleared and status back to normal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Clear the UID Conflict images and change status back to normal
            mUidConflictController.ClearUidConflicts();
        }

        /// <summary>
        /// This method reset the separator bracket line when the size of the window's changed
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The SizeChangedEventArgs</param>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Measures one box-drawing dash to work out how many fit across each bracket.
            var wid = new FormattedText("─", System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight,
                                     new System.Windows.Media.Typeface("Arial"), FontSize, System.Windows.Media.Brushes.Black);
            wid.SetFontSize(FontSize, 0, 1);
            wid.SetFontStyle(FontStyle, 0, 1);
            // Calculate the number of "─" for bracket line
            var numchar = Convert.ToInt32(Math.Floor(mLineBracket1.ActualWidth / wid.Width)) - 2;
            // Before layout the width is zero, giving a negative count, so 37 dashes are used
            // instead.
            if( numchar <= 0) numchar = 37;
            // Create the bracket line
            mLineBracket1.Inlines.Clear();
            mLineBracket1.Inlines.Add("┌");
            String s1 = new String('─', numchar);
            mLineBracket1.Inlines.Add(s1);
            mLineBracket1.Inlines.Add("┐");
            // Create the second bracket line
            mLineBracket2.Inlines.Clear();
            mLineBracket2.Inlines.Add("┌");
            numchar = Convert.ToInt32(Math.Floor(mLineBracket2.ActualWidth / wid.Width)) - 2;
            if (numchar <= 0) numchar = 37;
            String s2 = new String('─', numchar);
            mLineBracket2.Inlines.Add(s2);
            mLineBracket2.Inlines.Add("┐");
        }
        #endregion
    }
}
