/*
 * Builds a toolbar strip of three scope buttons (image, series, study) and a text label, and keeps
 * the chosen scope in one ScopeState whose ScopeIndex runs 0 to 2 in that order. A button click, a
 * label click or an outside call to UpdateScopeToolbar each store the index, pass the mode to
 * DisplayController.SetGlobalScope, check one button, swap every button's picture between its
 * selected and disabled bitmap and rewrite the label. ScopeState's own list-change event is passed
 * on as scopeListChanged, and hovering any item raises forceFocus.
 */
namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu {
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.Pacs.Framework;

    /// <summary>
    /// ScopeToolStrip displays a section of the GUI that shows the currently selected
    /// scope (viewable area for toolbar actions to be applied). 
    /// This class consists of three toolbar buttons each for Image, Series or Study scoping,
    /// and a label that shows the current scope.
    /// </summary>
    public class ScopeToolStrip : ToolStrip {
        /// <summary>
        /// Handlers receive the strip's ScopeState so they can read the current index and its info.
        /// </summary>
        public delegate void ScopeListChanged(ScopeState state);

        /// <summary>
        /// Scaled button pictures keyed by button Name ("image", "series", "study"), filled by
        /// InitializeBitmaps; SetScopeImage looks them up by the same Name, and disabledImages
        /// holds greyed copies under the same keys.
        /// </summary>
        private Hashtable selectedImages;
        private Hashtable disabledImages;

        ToolStripButton imageButton;
        ToolStripButton seriesButton;
        ToolStripButton studyButton;
        ToolStripLabel scopeLabel;

        /// <summary>
        /// Current scope as ScopeIndex: 0 image, 1 series, 2 study; GetScopeIndex and GetScopeMode
        /// convert between this index and SelectionModeEnum.
        /// </summary>
        private ScopeState scopeState;

        public ScopeState ScopeState {
            get { return scopeState; }
        }

        /// <summary>
        /// Read back from the stored index, so an index outside 0..2 reads as Series through
        /// GetScopeMode's default.
        /// </summary>
        public SelectionModeEnum SelectedMode
        {
            get
            {
                return GetScopeMode(scopeState.ScopeIndex);
            }
        }

        public event ScopeListChanged scopeListChanged;

        /// <summary>
        /// Raised with the hovered button or label as sender each time the pointer enters one of
        /// the four items.
        /// </summary>
        public event EventHandler forceFocus;
        /// <summary>
        /// Creates the items from ScopeState's info for indexes 0, 1 and 2, and each Tag carries
        /// the mode the click handler reads back. No button is checked here, and each shows the
        /// unscaled MenuImage until UpdateScopeToolbar or a click swaps in the scaled bitmaps.
        /// </summary>
        public ScopeToolStrip()
            : base() {
            scopeState = new ScopeState();
            
            FeatureStateInfo info = scopeState.GetInfo(0); // Image scope.
            imageButton = new ToolStripButton();
            imageButton.Name = "image";
            imageButton.ToolTipText = LR.GetString("LR_APPLY_TO_IMAGE");
            imageButton.Image = info.MenuImage;
            imageButton.ImageScaling = ToolStripItemImageScaling.None;
            imageButton.Tag = SelectionModeEnum.Image;
            imageButton.Padding = new Padding(2);
            imageButton.Margin = new Padding(1);
            imageButton.Click += new EventHandler(scopeButton_Click);
            imageButton.MouseEnter += new EventHandler(button_MouseEnter);

            info = scopeState.GetInfo(1); // Series scope.
            seriesButton = new ToolStripButton();
            seriesButton.Name = "series";
            seriesButton.ToolTipText = LR.GetString("LR_APPLY_TO_SERIES");
            seriesButton.Image = info.MenuImage;
            seriesButton.ImageScaling = ToolStripItemImageScaling.None;
            seriesButton.Tag = SelectionModeEnum.Series;
            seriesButton.Padding = new Padding(2);
            seriesButton.Margin = new Padding(1);
            seriesButton.Click += new EventHandler(scopeButton_Click);
            seriesButton.MouseEnter += new EventHandler(button_MouseEnter);

            info = scopeState.GetInfo(2); // Study scope.
            studyButton = new ToolStripButton();
            studyButton.Name = "study";
            studyButton.ToolTipText = LR.GetString("LR_APPLY_TO_STUDY");
            studyButton.Image = info.MenuImage;
            studyButton.ImageScaling = ToolStripItemImageScaling.None;
            studyButton.Tag = SelectionModeEnum.Study;
            studyButton.Padding = new Padding(2);
            studyButton.Margin = new Padding(1);
            studyButton.Click += new EventHandler(scopeButton_Click);
            studyButton.MouseEnter += new EventHandler(button_MouseEnter);

            scopeLabel = new ToolStripLabel();
            scopeLabel.ForeColor = Color.FromArgb(185, 185, 185);
            scopeLabel.Name = "scopelabel";
            scopeLabel.Click += new EventHandler(scopeLabel_Click);
            scopeLabel.MouseEnter += new EventHandler(button_MouseEnter);

            scopeState.ScopeListChanged += new EventHandler(scopeState_ScopeListChanged);
            Items.AddRange(new ToolStripItem[] {
                imageButton,
                seriesButton,
                studyButton,
                scopeLabel});

            // Runs after the buttons exist, because the bitmap tables are keyed by their Names.
            InitializeBitmaps();
        }

        private void InitializeBitmaps() {
            selectedImages = new Hashtable();
            disabledImages = new Hashtable();

            // Square side in pixels: the default scaled bitmap size times the menu scale,
            // truncated to int; for example 32 * 0.75 gives 24.
            int menuBitmapSide = (int)((float)DisplayButtonFactory.DefaultScaledBitmapPixelSize * FeatureStateProvider.MenuBitmapScale);
            int side = menuBitmapSide;
            FeatureStateInfo info = scopeState.GetInfo(0);
            Bitmap src, dest;
            src = new Bitmap(info.MenuImage, new Size(menuBitmapSide, side));
            dest = GuiUtilities.GetDisabledImage(src, ContextMenuToolStrip.DISABLED_IMAGE_TRANSPARENCY);
            selectedImages.Add(imageButton.Name, src);
            disabledImages.Add(imageButton.Name, dest);

            info = scopeState.GetInfo(1);
            src = new Bitmap(info.MenuImage, new Size(menuBitmapSide, side));
            dest = GuiUtilities.GetDisabledImage(src, ContextMenuToolStrip.DISABLED_IMAGE_TRANSPARENCY);
            selectedImages.Add(seriesButton.Name, src);
            disabledImages.Add(seriesButton.Name, dest);

            info = scopeState.GetInfo(2);
            src = new Bitmap(info.MenuImage, new Size(menuBitmapSide, side));
            dest = GuiUtilities.GetDisabledImage(src, ContextMenuToolStrip.DISABLED_IMAGE_TRANSPARENCY);
            selectedImages.Add(studyButton.Name, src);
            disabledImages.Add(studyButton.Name, dest);
        }

        /// <summary>
        /// Estimates the width the strip needs: each button's width plus 4, the label text measured
        /// with three extra X characters as slack, and the strip's own padding and margin. With
        /// three buttons 24 wide and a label measuring 100, that is 84 + 100 plus padding and
        /// margin. Before the first label update the text is empty, so only "XXX" is measured.
        /// </summary>
        public int GetMaximumWidth() {
            int width = 0;
            width += imageButton.Width + 4;
            width += seriesButton.Width + 4;
            width += studyButton.Width + 4;
            using (Graphics gr = CreateGraphics()) {
                width += GuiUtilities.MeasureDisplayStringWidth(gr, scopeLabel.Text + "XXX", scopeLabel.Font);
            }
            width += this.Padding.Left + this.Padding.Right + this.Margin.Left + this.Margin.Right;
            return width;
        }

        /// <summary>
        /// Stores the index and global scope first, then sets Checked on the matching button.
        /// SetScopeImage picks pictures by Checked, so it must come after that, and the label text
        /// gets a leading space.
        /// </summary>
        public void UpdateScopeToolbar(SelectionModeEnum mode) {
            UpdateScopeMode(mode);
            imageButton.Checked = mode == SelectionModeEnum.Image;
            seriesButton.Checked = mode == SelectionModeEnum.Series;
            studyButton.Checked = mode == SelectionModeEnum.Study;
            SetScopeImage(imageButton, 0);
            SetScopeImage(seriesButton, 1);
            SetScopeImage(studyButton, 2);
            Items["scopelabel"].Text = " " + GetScopeText(mode);
        }

        /// <summary>
        /// Stores the index and tells DisplayController, but leaves the buttons and label as they
        /// are; UpdateScopeToolbar is the call that also refreshes the visuals.
        /// </summary>
        public void UpdateScopeMode(SelectionModeEnum mode) {
            scopeState.ScopeIndex = GetScopeIndex(mode);
            DisplayController.SetGlobalScope(mode);
        }

        private void scopeLabel_Click(object sender, EventArgs e) {
            // Cycles 0, 1, 2, 0. The mode, button checks, images and label text are all updated
            // through UpdateScopeToolbar.
            scopeState.ScopeIndex = (scopeState.ScopeIndex + 1) % 3;
            UpdateScopeToolbar(GetScopeMode(scopeState.ScopeIndex));
        }

        private void button_MouseEnter(object sender, EventArgs e) {
            if (forceFocus != null) {
                forceFocus(sender, e);
            }
        }

        /// <summary>
        /// Turns ScopeState's EventHandler-style event into this strip's ScopeListChanged call, and
        /// does nothing when there are no subscribers.
        /// </summary>
        private void scopeState_ScopeListChanged(object sender, EventArgs e) {
            if (scopeListChanged != null) {
                scopeListChanged(scopeState);
            }
        }

        /// <summary>
        /// Chooses the picture from Checked alone, looked up by the button's Name; a Name missing
        /// from the tables gives a null Image through the as cast.
        /// </summary>
        private void SetScopeImage(ToolStripButton button, int scope) {
            if (button.Checked) {
                button.Image = selectedImages[button.Name] as Image;
            }
            else {
                button.Image = disabledImages[button.Name] as Image;
            }
        }

        /// <summary>
        /// Checked is set by comparing the sender with each button, so exactly one is checked, and
        /// the pictures then follow Checked. The mode comes from the sender's Tag, which the
        /// constructor set.
        /// </summary>
        private void scopeButton_Click(object sender, EventArgs e) {
            imageButton.Checked = sender == imageButton;
            seriesButton.Checked = sender == seriesButton;
            studyButton.Checked = sender == studyButton;
            SetScopeImage(imageButton, 0);
            SetScopeImage(seriesButton, 1);
            SetScopeImage(studyButton, 2);

            ToolStripButton b = sender as ToolStripButton;
            SelectionModeEnum mode = (SelectionModeEnum)b.Tag;
            UpdateScopeMode(mode);
            Items["scopelabel"].Text = " " + GetScopeText(mode);
        }

        /// <summary>
        /// Reuses the tooltip strings as label text; any other mode gives an empty string, so the
        /// label shows a single space.
        /// </summary>
        private string GetScopeText(SelectionModeEnum mode) {
            string s = "";
            switch (mode) {
                case SelectionModeEnum.Image: {
                    s = LR.GetString("LR_APPLY_TO_IMAGE");
                    break;
                }
                case SelectionModeEnum.Series: {
                    s = LR.GetString("LR_APPLY_TO_SERIES");
                    break;
                }
                case SelectionModeEnum.Study: {
                    s = LR.GetString("LR_APPLY_TO_STUDY");
                    break;
                }
            }
            return s;
        }

        /// <summary>
        /// Image 0, Series 1, Study 2, matching the GetInfo indexes used for the buttons; any other
        /// mode maps to 0.
        /// </summary>
        private int GetScopeIndex(SelectionModeEnum mode) {
            int index = 0;
            switch (mode) {
                case SelectionModeEnum.Image: {
                    index = 0;
                    break;
                }
                case SelectionModeEnum.Series: {
                    index = 1;
                    break;
                }
                case SelectionModeEnum.Study: {
                    index = 2;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Inverse of GetScopeIndex; an index outside 0..2 gives Series, not Image.
        /// </summary>
        private SelectionModeEnum GetScopeMode(int idx) {
            SelectionModeEnum mode = SelectionModeEnum.Series;
            switch (idx) {
                case 0: {
                    mode = SelectionModeEnum.Image;
                    break;
                }
                case 1: {
                    mode = SelectionModeEnum.Series;
                    break;
                }
                case 2: {
                    mode = SelectionModeEnum.Study;
                    break;
                }
            }
            return mode;
        }
    }
}
