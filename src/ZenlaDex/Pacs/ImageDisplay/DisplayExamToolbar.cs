/*
 * Draws the exam toolbar strip on top of the base toolbar, fits it to its tools once built, and
 * paints it double-buffered with a one-pixel gray frame.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using log4net;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// User toolbar for a patient.  Has the following pane:
	/// +--------------------------+
	/// |   Exam phase information |   
	/// +--------------------------+
	/// - DefaultButton
	/// </summary>
	public class DisplayExamToolbar : DisplayBaseToolbar
	{
		#region Private variables
		private static readonly ILog log = LogManager.GetLogger(typeof(DisplayExamToolbar));
		#endregion

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DisplayExamToolbar
			// 
			this.BackColor = SystemColors.Control;
			this.Name = "DisplayExamToolbar";
			this.Size = new System.Drawing.Size(968, 40);
			this.ResumeLayout(false);
		}

		public DisplayExamToolbar(string containerName)
			: base(containerName,true)
		{
			// The name is set first, ahead of the layout calls that follow in this constructor.
			m_toolbarName = "EXAM_TOOLBAR";
			InitializeComponent();

			ResizeWindowToFitTools();

			BackColor = GuiColors.ButtonBackColor;		
			
			// These styles make the control paint itself during WM_PAINT into an off-screen
			// buffer, which avoids flicker; UpdateStyles applies them at once.
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
				System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
				System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

			UpdateStyles();
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// Create pen.
			using (Pen blackPen = new Pen(Color.Gray))
			{
				// A one-pixel pen draws Width+1 by Height+1 pixels, so the size is reduced by one:
				// a 968x40 strip gets a frame from (0,0) to (967,39).
				e.Graphics.DrawRectangle(blackPen,0,0,this.Width-1,this.Height-1);
			}
		}
	}



}
