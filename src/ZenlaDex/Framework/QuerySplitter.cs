/*
 * A WinForms control that draws a horizontal line with a labelled "new search" panel and a small
 * remove button at its right end. The constructor order matters: the designer creates the child
 * controls, SetupControls styles them, SetActivity then applies the initial inactive look, and
 * only after that are the handlers wired. Clicking the line toggles Active, which restyles the
 * control and raises ActiveChanged. The remove button only raises SplitRemoved and leaves removal
 * to the subscriber. Every Layout event reruns LayoutControl, which sizes the panel from the
 * measured label text and places the line and button relative to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
	public partial class QuerySplitter : UserControl
	{
        #region Member and Event Definition

        private readonly Color inactiveForecolor = Color.GhostWhite;
        private readonly Color activeForecolor = Color.Black;
        /// <summary>
        /// Read only when Locked is assigned, so changing it has no visible effect until Locked is
        /// set again.
        /// </summary>
        private bool hideButtonOnLock = false;
        public delegate void ActiveChangedDelegate();
        /// <summary>
        /// Raised on every assignment to Active, even when the value does not change, and only
        /// after the new styling has been applied.
        /// </summary>
        public event ActiveChangedDelegate ActiveChanged;
        public delegate void SplitRemovedDelegate();
        /// <summary>
        /// The designer's Dispose clears the subscribers of both events.
        /// </summary>
        public event SplitRemovedDelegate SplitRemoved;

        #endregion

        #region Constructor

        public QuerySplitter()
        {
            InitializeComponent();
            SetupControls();
            SetActivity();
            SetupEventHandlers();
        }

		#endregion

        #region Alignment Definition

        public enum SplitAlignments
        {
            Left,
            Middle,
            Right
        }

        /// <summary>
        /// Read only by LayoutControl, so a new alignment shows up at the next Layout event.
        /// </summary>
        private SplitAlignments alignment;

        #endregion

        #region Property Definitions
          
        public SplitAlignments Alignment
        {
            get
            {
                return (alignment);
            }
            set
            {
                alignment = value;
            }
        }

        public bool HideButtonOnLock
        {
            get
            {
                return (hideButtonOnLock);
            }
            set
            {
                hideButtonOnLock = value;
            }
        }

        private bool active = false;
        public bool Active
        {
            get
            {
                return (active);
            }
            set
            {
                active = value;
                SetActivity();

                // Notify of change of activity
                if (ActiveChanged != null)
                    ActiveChanged();
            }
        }

        private bool locked = false;
        public bool Locked
        {
            get
            {
                return (locked);
            }
            set
            {
                // When hideButtonOnLock is false, the label is forced visible whatever the locked
                // value is.
                locked = value;

                // Hide the 'NewSearch' label while locked if requested
                if (hideButtonOnLock)
                    this.SplitLabel.Visible = !locked;
                else
                    this.SplitLabel.Visible = true;
            }
        }

        public int ButtonWidth
        {
            get
            {
                // Holds the width from the last LayoutControl run: the measured label width plus
                // 15.
                return (SplitPanel.Width);
            }
        }

        public bool RemoveButtonEnabled
        {
            get
            {
                return (SplitButtonRemove.Enabled);
            }
            set
            {
                SplitButtonRemove.Enabled = value;
            }
        }

        #endregion

        private ToolTip dragTip;

        /// <summary>
        /// Active gives a black label and a bordered one-pixel line, while inactive gives a
        /// GhostWhite label and takes the border off the line; the panel has no border in either
        /// state.
        /// </summary>
        private void SetActivity()
        {
            if (active)
            {
                // Remove all borders and set the active forecolor
                // Display an association between the buttons to indicate which button is active
                SplitLabel.ForeColor = activeForecolor;
                SplitPanel.BorderStyle = BorderStyle.None;
                SplitLine.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                SplitLabel.ForeColor = Color.GhostWhite;
                SplitPanel.BorderStyle = BorderStyle.None;
                SplitLine.BorderStyle = BorderStyle.None;
            }
        }

        private void SetupControls()
        {
            // Setup new button
            SplitLabel.AutoSize = false;
            // Only the font name is kept, so the label becomes 8 pt regular instead of the
            // designer's bold 11.25 pt.
            SplitLabel.Font = new Font(SplitLabel.Font.Name, 8);
            SplitLabel.Text = LR.GetString("LR_NEW_SEARCH");
            SplitLabel.FlatStyle = FlatStyle.Flat;
            SplitLabel.Cursor = Cursors.Hand;

            // The control owns this tooltip and disposes it in QuerySplitter_Disposed.
            dragTip = new ToolTip();
            dragTip.SetToolTip(SplitLabel, LR.GetString("LR_DRAG_TIP"));

            // Setup remove button
            SplitButtonRemove.AutoSize = false;
            SplitButtonRemove.Font = new Font(SplitButtonRemove.Font.Name, 8);
            SplitButtonRemove.Text = "-";
            SplitButtonRemove.Visible = true;
            SplitButtonRemove.ForeColor = GuiColors.ButtonForeColor;
            SplitButtonRemove.BackColor = GuiColors.ButtonBackColor;

            SplitLabel.Cursor = Cursors.Hand;
            SplitLine.Cursor = Cursors.Hand;
            SplitButtonRemove.Cursor = Cursors.Hand;

            // These set the active look, but because active starts false, the constructor's
            // following call to SetActivity overrides them.
            SplitLabel.ForeColor = activeForecolor;
            SplitPanel.BorderStyle = BorderStyle.None;
            SplitLine.BorderStyle = BorderStyle.FixedSingle;
        }

        private void SetupEventHandlers()
        {
            this.Layout += new LayoutEventHandler(QuerySplitter_Layout);
            SplitButtonRemove.Click += new EventHandler(SplitButtonRemove_Click);
           
            // Event Handlers
            SplitLine.Click += new EventHandler(SplitLine_Click);
            
            Disposed += new EventHandler(QuerySplitter_Disposed);
        }

        #region Event Handlers

        private void QuerySplitter_Disposed(object sender, EventArgs e)
        {
            dragTip.Dispose();
        }

        #endregion

        /// <summary>
        /// Example: with a label measuring 60×14 and Middle alignment in a 646-wide control, the
        /// panel is 75×34 at left (646−75)/2 = 285. The line is placed at top 17 with width 574,
        /// and the button is 22×22 at left 586, top 7.
        /// </summary>
        private void LayoutControl()
        {
            SplitLabel.AutoSize = true;
            // With AutoSize on, the label takes its text size, which the measurements below rely
            // on.
            SplitLabel.Dock = DockStyle.Bottom;

            // Layout buttons
            SplitPanel.Top = 5;
            SplitPanel.Left = 0;
            SplitPanel.Height = ControlHeight(SplitLabel) + 20;
            SplitPanel.Width = ControlWidth(SplitLabel) + 15;

            // Determine left by alignment setting
            switch (alignment)
            {
                case SplitAlignments.Left:
                    SplitPanel.Left = 0;
                    break;
                case SplitAlignments.Middle:
                    SplitPanel.Left = (Width - SplitPanel.Width) / 2;
                    break;
                case SplitAlignments.Right:
                    SplitPanel.Left = Width - SplitPanel.Width;
                    break;
            }

            // Layout line
            SplitLine.Top = (SplitPanel.Height / 2);
            SplitLine.Left = 0;
            SplitLine.Height = 1;
            SplitLine.Width = Width - 72;
            // The line starts at x 0, so it crosses the panel, and sending the panel back keeps
            // the line drawn over it.
            SplitPanel.SendToBack();

            // Setup this control
            Height = SplitPanel.Height;

            // Set Properties of the minus button
            SplitButtonRemove.Top = SplitLine.Top - 10;
            SplitButtonRemove.Left = SplitLine.Right + 12;
            SplitButtonRemove.Height = 22;
            SplitButtonRemove.Width = 22;
        }

        private static int ControlHeight(Control control)
        {
            int txtHeight = 0;
            if (control != null)
            {
                // Reading Handle creates the window handle if it does not exist yet; a null
                // control yields 0, and the measured height is truncated to an int.
                using (Graphics graph = Graphics.FromHwnd(control.Handle))
                {
                    txtHeight = (int)graph.MeasureString(control.Text, control.Font).Height;
                }
            }
            return txtHeight;
        }

        private static int ControlWidth(Control control)
        {
            int txtWidth = 0;
            if (control != null)
            {
                // Measures with the same Graphics approach as ControlHeight; the width is
                // truncated to an int.
                using (Graphics graph = Graphics.FromHwnd(control.Handle))
                {
                    txtWidth = (int)graph.MeasureString(control.Text, control.Font).Width;
                }
            }
            return txtWidth;
        }

        #region Event Handlers

        private void QuerySplitter_Layout(object sender, LayoutEventArgs e)
        {
            LayoutControl();
        }

        /// <summary>
        /// The remove button was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplitButtonRemove_Click(object sender, EventArgs e)
        {
            if (SplitRemoved != null)
                SplitRemoved();
        }

        private void SplitLine_Click(object sender, EventArgs e)
        {
            // Going through the property applies the styling and raises ActiveChanged.
            Active = !Active;
        }

        #endregion
    }  
} 
