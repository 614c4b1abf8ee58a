using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace ZenlaDex.ConfigArea
{
    // EventArgs for the new index
    public class DataSourceIndexChangedArgs : EventArgs
    {
        /// <summary>
        /// This carries the index selected after a change.
        /// </summary>
        public DataSourceIndexChangedArgs(int newDataSourceIndex)
        {
            NewIndex = newDataSourceIndex;
        }

        public int NewIndex { get; private set; }
    }
    
    // Displays the total number of monitors
    public class TotalMonitorsUserControl : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.TotalMonitorsUserControl");
        private System.ComponentModel.Container components = null;
        private int numMonitors = 3;
        private int margins = 3;
        private Color monitorNumberColor = Color.DarkGray;
        private Color monitorColor = Color.Blue;

        public TotalMonitorsUserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public int NumMonitors
        {
            get { return numMonitors;  }
            set 
            {
                // There is no range check. Zero or negative values draw nothing, because OnPaint
                // returns early.
                numMonitors = value;
                this.Invalidate();
            }
        }

        public int Margins
        {
            get { return margins; }
            set
            {
                margins = value;
                this.Invalidate();
            }
        }

        public Color MonitorNumberColor
        {
            get { return monitorNumberColor; }
            set
            {
                monitorNumberColor = value;
                this.Invalidate();
            }
        }

        public Color MonitorColor
        {
            get { return monitorColor; }
            set
            {
                monitorColor = value;
                this.Invalidate();
            }
        }

        /*----------------------------------------------------------Dispose ---------------------------------------------------------
        // Description  : Method to dispose of our controls.
        // Arguments    : disposing (bool) - true if we should be disposing
        // Returns      : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        protected override void Dispose( bool disposing )
        {
			// Exceptions from disposal are routed to the shutdown handler instead of propagating.
			try
			{
				if( disposing )
				{
					if (components != null) 
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch (Exception exc)
			{
				ConfigAreaHelper.HandleShutDownException(exc);
			}
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "TotalMonitorsView";
            this.Size = new System.Drawing.Size(260, 204);
            this.SizeChanged += new System.EventHandler(this.TotalMonitorsView_SizeChanged);
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Nothing to draw without monitors.
            if (numMonitors <= 0)
            {
                return;
            }

            // Determine the width available for each monitor.
            int monitorWidth = this.ClientSize.Width / numMonitors;

            // Determine the height we need.
            int monitorHeight = this.ClientSize.Height;

            // Set our sizes:
            // Width and height of each drawn monitor
            int tLeft = monitorWidth - (int)(1.5 * margins);

            // This is the rectangle height. With a height of 204 and margins of 3, it is 204 - 6 =
            // 198.
            int tTop = monitorHeight - 2*margins;

            // Position of the first monitor
            int xStart = margins;
            int yStart = margins;

            // Create a brush based on the selected monitor color
            using (Brush monitorBrush = new SolidBrush(monitorColor))
            {
                using (Brush numberBrush = new SolidBrush(monitorNumberColor))
                {
                    for (int monNumber = 1; monNumber <= numMonitors; monNumber++)
                    {
                        // Draw the monitor
                        e.Graphics.FillRectangle(monitorBrush, xStart, yStart, tLeft, tTop);
                        // Rectangles advance by a whole slot, so each keeps its left margin inside
                        // its own slot.
                        xStart += monitorWidth;

                        // Write the associated monitor number.
                        string str = monNumber.ToString();
                        Size size = e.Graphics.MeasureString(str, this.Font).ToSize();
                        // The number is centred in slot n. For example, with a slot of 86 and text
                        // 8 px wide, it is (86-8)/2 + 86*(n-1), which is 39 for n = 1.
                        int sx = (int)((monitorWidth - size.Width)/2 + (monitorWidth * (monNumber - 1)));
                        int sy = (int)((monitorHeight - size.Height) / 2);
                        e.Graphics.DrawString(str, this.Font, numberBrush, sx, sy);
                    }
                }
            }
        }

        private void TotalMonitorsView_SizeChanged(object sender, EventArgs e)
        {
            // Update ourselves   
            this.Invalidate();
        }
    }
}
