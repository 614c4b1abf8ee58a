/*
 * Draws a one-line worklist caption (an optional date, the study count, an upper-cased max-results
 * notice, then one study count per priority group in that group's rule colour) and resizes the
 * panel to fit the text. The caption is built in a StringBuilder and measured again after each
 * piece is added, so the next piece is drawn just to the right of what is already on screen.
 * Setting CurrentState refreshes the balloon tooltip from the same group counts. OnPaint reads
 * CurrentState without a null check, so the state must be set before the panel first paints.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Expander
{
    internal sealed class InfoPanel : Panel
    {
        #region Public Methods

        /// <summary>
        /// Balloon tooltip that carries the per-group counts; UpdateToolTip writes its text.
        /// </summary>
        readonly CustomToolTip toolTip;

        public string CaptionDate { get; set; }

        public bool IncludeDateInCaption { get; set; }

        WorklistState currentState;

        public WorklistState CurrentState
        {
            get
            {
                return currentState;
            }
            set
            {
                currentState = value;
                UpdateToolTip();
            }
        }


        public InfoPanel()
        {
            Cursor = Cursors.Default;
            // The control paints all of itself in OnPaint with no background-erase pass, and draws
            // off-screen first to avoid flicker; UpdateStyles applies these flags to the control.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            toolTip = new CustomToolTip(ToolTipType.Balloon);
            UpdateStyles();
        }

        #endregion

        int panelWidth = 5; // added 5 just for left space

        #region Private Methods 
        /// <summary>
        /// Set the tool tip message to update the worklist stats in tool tip. 
        /// </summary>
        private void UpdateToolTip()
        {
            // When there are no groups, an empty string is passed, so the tooltip is cleared
            // instead of showing stale counts.
            string toolTipMsg = "";
            if (currentState.PriorityGroupingCountStates != null && currentState.PriorityGroupingCountStates.Count > 0)
            {
                toolTipMsg = currentState.PriorityGroupingCountStates.ToString();
            }
            // Reading Handle makes WinForms create the window handle if it does not exist yet, so
            // this can run before the panel is shown.
            toolTip.SetBalloonText(this, Handle, toolTipMsg);
        }
        #endregion

        #region Overridden Methods

        protected override void OnPaint(PaintEventArgs pe)
        {
            var workListCaption = new StringBuilder();
            if (IncludeDateInCaption)
            {
                workListCaption.Append("- ");
                workListCaption.Append(CaptionDate);
            }
            // Example: with no date, 12 studies and MaxResults set, the text becomes " (12: " plus
            // the upper-cased resource string, and then ")".
            workListCaption.Append(" (" + currentState.StudyCount);
            if (currentState.MaxResults)
            {
                workListCaption.Append(": " + LR.GetString("LR_MAX_RESULTS_EXCEEDED").ToUpper(CultureInfo.CurrentUICulture));
            }
            workListCaption.Append(")");
            using (Brush captionBrush = new SolidBrush(GuiColors.CaptionTextColor))
            {
                pe.Graphics.DrawString(workListCaption.ToString(), this.Font, captionBrush, -1.0f, 1.0f);
            }

            if (currentState.PriorityGroupingCountStates != null && currentState.PriorityGroupingCountStates.Count > 0)
            {
                // The width of the whole text drawn so far is the x position for the next piece.
                panelWidth = GuiUtilities.MeasureDisplayStringWidth(pe.Graphics, workListCaption.ToString(), Font);
                int captionIndex = 0;
                foreach (PriorityGroupingCountState priorityGroupingCountState in currentState.PriorityGroupingCountStates)
                {
                    WorklistPriorityGroupingRule priorityGroupingRule = priorityGroupingCountState.Rule;

                    // sanity check - each of these should be non-null
                    if ( priorityGroupingRule != null )
                    {
                        // A group with no studies draws nothing, but it still advances
                        // captionIndex below.
                        int tempStudyCount = priorityGroupingCountState.Studies.Count;

                        if (tempStudyCount > 0)
                        {
                            // To separate each priority grouping count with a comma (,)
                            if (captionIndex > 0)
                            {
                                // A separator is drawn only before a group that is not the first
                                // one. Example: the caption " (12)" with group counts 3, 0 and 2
                                // ends up as " (12) 3 , 2".
                                using (Brush separatorBrush = new SolidBrush(GuiColors.CaptionTextColor))
                                {
                                    pe.Graphics.DrawString(" ,", Font, separatorBrush, panelWidth, 1.0f);
                                }

                                // The separator is also appended to the builder, so the next
                                // measurement includes it and the count that follows does not
                                // overlap it.
                                workListCaption.Append(" ,");
                                panelWidth = GuiUtilities.MeasureDisplayStringWidth(pe.Graphics, workListCaption.ToString(), Font);
                            }

                            // The rule's BackColor is a packed ARGB int, and it is used here as
                            // the text colour of that group's count.
                            using (Brush tempBrush = new SolidBrush(Color.FromArgb(priorityGroupingRule.BackColor)))
                            {
                                pe.Graphics.DrawString(" " + tempStudyCount, Font, tempBrush, panelWidth, 1.0f);
                            }

                            workListCaption.Append(" " + tempStudyCount);
                            panelWidth = GuiUtilities.MeasureDisplayStringWidth(pe.Graphics, workListCaption.ToString(), Font);
                        }
                    }
                    captionIndex++;
                }
            }

            // The builder now holds every piece that was drawn, so this measurement is the full
            // caption width whether or not groups were present.
            panelWidth = GuiUtilities.MeasureDisplayStringWidth(pe.Graphics, workListCaption.ToString(), Font);
            // The panel's width follows the caption text, with two pixels added to the measured
            // width.
            Width = panelWidth + 2;

            base.OnPaint(pe);
        }
        #endregion
    }
}
