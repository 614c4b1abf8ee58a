using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class DisplayTopToolbar : DisplayBaseToolbar
    {
        #region private fields

        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public DisplayTopToolbar(string containerName) : base (containerName, true)
        {
            m_toolbarName = "TOP_TOOLBAR";
            InitializeComponent();
			this.BackColor = GuiColors.ButtonBackColor;

            // UserPaint with double buffering lets OnPaint draw the border without flicker.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
                   System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                   System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            UpdateStyles();
            m_autoExpand = true;
        }

        /// <summary>
        /// Fix the buttons to a component size.  If the buttons don't fit, then move them to a 
        /// second row.  If the control needs to expand, open the window to its expanded size.
        /// </summary>
        public override void FitButtonsToWindow()
        {
            // First, determine the maximum size for the single row.
            int maxSize = 0;
            foreach (System.Windows.Forms.Control control in Controls)
            {
                IButton iButton = control as IButton;
                if (iButton != null)
                {
                    if (maxSize < control.Right + BorderWidth)
                        maxSize = control.Right + BorderWidth;
                }
            }

            // Nothing to do when the control has no width yet or when the rightmost button plus
            // border already fits in one row.
            if (Width <= 0 || maxSize <= Width)
                return;

            int column = 0;
            int row = 0;

            // Guards the division below against a zero or negative button size.
            if (ButtonPixelSize <= 0)
                return;

			// Count controls on row, if necessary, add buttons to a new row.
			int buttonsInRow = (Width - BorderWidth) / ButtonPixelSize;
			// but don't allow more than the maximum number of columns
			buttonsInRow = (buttonsInRow > MaxToolbarColumns) ? MaxToolbarColumns : buttonsInRow;
			// Every control is placed on the grid, not only IButton ones. With width 200, border 2
			// and button size 40, (200 - 2) / 40 = 4 buttons per row, so the fifth control starts
			// the second row.
			foreach (System.Windows.Forms.Control control in Controls)
			{
				int x = BorderWidth + ButtonPixelSize * column;
				int y = BorderWidth + ButtonPixelSize * row;
				control.SetBounds(x, y, ButtonPixelSize, ButtonPixelSize);
				column++;
				if (column >= buttonsInRow)
				{
					row++;
					column = 0;
				}
			}

			// Count rows
			row++;
			// Height is capped at MaxToolbarRows. Controls placed beyond that row still get
			// bounds, but they fall below the computed height.
			row = (row > MaxToolbarRows) ? MaxToolbarRows : row;
			int height = row * ButtonPixelSize + 2 * BorderWidth;

			// If expanded row is smaller than needed, extend it
			if (ExpandedHeight < height)
				ExpandedHeight = height;

			Refresh();

			// ExpandedHeight is only ever grown here, never shrunk, and the toolbar is then
			// collapsed.
			CollapseToolbar();
		}

        #endregion

        #region event handlers


        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Draw the border:
            using (System.Drawing.Pen borderPen = new System.Drawing.Pen(System.Drawing.Color.Gray))
            {
                // Width - 1 and Height - 1 keep the right and bottom edges inside the client area,
                // because DrawRectangle draws one pixel past the given size.
                e.Graphics.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
            }
        }

        #endregion

        #region private Methods

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DisplayStudyNavToolbar
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "DisplayStudyNavToolbar";
            this.Size = new System.Drawing.Size(968, 40);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
