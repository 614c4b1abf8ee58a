/*
 * Splits a component view into three side-by-side panels for subclasses to fill. Every Resize and
 * SizeChanged event calls ResizeColumns, which gives each column one third of the width, raised to
 * MinWidth when that is set. The initialized flag keeps ResizeColumns from running before the
 * panels exist or after ShutDown has disposed and cleared them. ShutDown unhooks both handlers
 * before disposing the panels, and any exception it raises goes to ConfigAreaHelper.
 */
using System;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
    public class ThreeColumnView : ZenlaDex.Framework.BaseComponentView
    {
        /// <summary>
        /// This flag stays false until InitializeComponent has created the panels, and ShutDown
        /// sets it back to false so that late resize events do nothing.
        /// </summary>
        bool initialized = false;
        /// <summary>
        /// A value of -1 means no minimum column width is set.
        /// </summary>
        private int minWidth = -1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(150, 150);
            this.panelLeft.TabIndex = 0;
            // 
            // panelMiddle
            // 
            this.panelMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMiddle.Location = new System.Drawing.Point(150, 0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new System.Drawing.Size(150, 150);
            this.panelMiddle.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelRight.Location = new System.Drawing.Point(300, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(150, 150);
            this.panelRight.TabIndex = 1;
            // 
            // ThreeColumnView
            // 
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelRight);
            this.Name = "ThreeColumnView";
            this.Size = new System.Drawing.Size(450, 150);
            this.ResumeLayout(false);
        }

        public ThreeColumnView()
        {
            InitializeComponent();
            this.initialized = true;

            this.Resize += new EventHandler(ThreeColumnView_Resize);
            this.SizeChanged += new EventHandler(ThreeColumnView_SizeChanged);
        }

        public override void ShutDown()
        {
            try
            {
                this.initialized = false;
                // Removing a new delegate instance works because delegates are compared by their
                // target and method, so this removes the handler added in the constructor.
                this.Resize -= new EventHandler(ThreeColumnView_Resize);
                this.SizeChanged -= new EventHandler(ThreeColumnView_SizeChanged);

                if (this.panelLeft != null)
                {
                    this.panelLeft.Dispose();
                }
                if (this.panelMiddle != null)
                {
                    this.panelMiddle.Dispose();
                }
                if (this.panelRight != null)
                {
                    this.panelRight.Dispose();
                }
                this.panelLeft = null;
                this.panelMiddle = null;
                this.panelRight = null;

                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        protected System.Windows.Forms.Panel panelLeft;
        protected System.Windows.Forms.Panel panelMiddle;
        protected System.Windows.Forms.Panel panelRight;

        private void ResizeColumns()
        {
            if (!this.initialized)
            {
                return;
            }
            this.SuspendLayout();

            // Integer division drops any remainder. For example, a width of 451 gives columns 150
            // pixels wide.
            int newWidth = this.Width / 3;

            // A minimum larger than one third widens all three columns, so together they can be
            // wider than the control. For example, a width of 450 with MinWidth 200 puts the right
            // column at 401.
            if (this.minWidth != -1 && this.minWidth > newWidth)
                newWidth = this.minWidth;

            int newHeight = this.Height;

            this.panelLeft.Width = newWidth;
            this.panelLeft.Height = newHeight;

            this.panelMiddle.Location = new System.Drawing.Point(newWidth, 0);
            // The middle column is one pixel wider and the right column starts one pixel further
            // on. For a width of 450, the middle column spans 150 to 301 and the right column
            // starts at 301.
            this.panelMiddle.Width = newWidth + 1;
            this.panelMiddle.Height = newHeight;

            this.panelRight.Location = new System.Drawing.Point((newWidth * 2) + 1, 0);
            this.panelRight.Width = newWidth;
            this.panelRight.Height = newHeight;

            this.ResumeLayout();
        }

        private void ThreeColumnView_SizeChanged(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        private void ThreeColumnView_Resize(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        public int MinWidth { get { return minWidth; } set { minWidth = value; } }

    }
}
