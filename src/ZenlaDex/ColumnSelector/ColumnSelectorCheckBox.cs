namespace ZenlaDex.ColumnSelector
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    
    /// <summary>
    /// This is a custom check box that is used by the ColumnSelectorView to select which column will be
    /// displayed on the work list.
    /// </summary>
    [System.ComponentModel.DesignerCategory("UserControl")]
    internal class ColumnSelectorCheckBox : CheckBox
    {
        /// <summary>
        /// This is a flag that will determine if this check box has been selected, which determines how
        /// the check box will be displayed.
        /// </summary>
        private bool selected;

        #region accessors and mutators

        /// <summary>
        /// This gets or sets the value that determines whether the column that this checkbox represents
        /// has been selected or not.
        /// </summary>
        internal bool Selected
        {
            get
            {
                return this.selected;
            }

            set
            {
                this.selected = value;
                if (this.selected)
                {
                    // A selected box shows the button colours inverted. This colour swap, not the
                    // check mark, is what marks a column as chosen.
                    ForeColor = GuiColors.ButtonBackColor;
                    BackColor = GuiColors.ButtonForeColor;
                }
                else
                {
                    BackColor = GuiColors.ButtonBackColor;
                    ForeColor = GuiColors.ButtonForeColor;
                }
            }
        }
        #endregion accessors and mutators

        /// <summary>
        /// This will instantiate a new instance of the ColumnSelectorCheckbox class.
        /// </summary>
        public ColumnSelectorCheckBox()
        {
            CheckedChanged += new System.EventHandler(ColumnSelectorCheckBox_CheckedChanged);
        }

        /// <summary>
        /// This function is a sink to always make sure the check box always paints itself as unchecked.
        /// </summary>
        /// <param name="sender">The object that called this function.</param>
        /// <param name="e">Additional arguements for the event.</param>
        private void ColumnSelectorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checked is forced back to false on every change, so the box never shows a tick. The
            // reset raises CheckedChanged once more, with no further change.
            Checked = false;
        }

        /// <summary>
        /// Free managed resources
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // call the base class Dispose
            base.Dispose(disposing);

            // if we are managed
            if (disposing)
            {
                // The handler is detached after the base dispose, and only on the managed path.
                CheckedChanged -= new System.EventHandler(ColumnSelectorCheckBox_CheckedChanged);
            }
        }
    }
}
