/*
 * Lays out two side-by-side panels for subclasses to fill, each half the view's width, or MinWidth
 * when that is set and larger. Resize and SizeChanged both route to ResizeColumns, which does
 * nothing before the constructor finishes or after ShutDown clears the initialized flag.
 */
using System;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// TwoColumnView - base BaseComponentView for components containing two columns
	/// ie. General tab sections
	/// </summary>
	public class TwoColumnView : ZenlaDex.Framework.BaseComponentView
	{
		private bool initialized;
		/// <summary>
		/// -1 means no minimum; any other value is a floor on each column's width.
		/// </summary>
		private int minWidth = -1;
		protected System.Windows.Forms.Panel panelLeft;
		protected System.Windows.Forms.Panel panelRight;

		public int MinWidth
		{
			get
			{
				return minWidth;
			}
			set
			{
				this.minWidth = value;
			}
		}

		public TwoColumnView()
		{
			InitializeComponent();
			initialized = true;

			this.Resize		+= new EventHandler(TwoColumnView_Resize);
			this.SizeChanged += new EventHandler(TwoColumnView_SizeChanged);
		}

		/// <summary>
		/// Shut down the component. This didn't go through unhandled exceptions handling
		/// because any EDBExecption would mislead the execution of the shut down method
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				// Clearing the flag first stops a resize during teardown from touching panels
				// about to be disposed.
				initialized = false;

				this.Resize		-= new EventHandler(TwoColumnView_Resize);
				this.SizeChanged -= new EventHandler(TwoColumnView_SizeChanged);

				if (this.panelLeft != null)
					this.panelLeft.Dispose();
				if (this.panelRight != null)
					this.panelRight.Dispose();

				this.panelLeft	= null;
				this.panelRight = null;

				base.ShutDown();
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}

		private void ResizeColumns()
		{
			if (!initialized)
				return;

			this.SuspendLayout();

			int panelWidth		= Width / 2;

			// Example: Width 500 gives 250 per panel; with MinWidth 312 each becomes 312 and the
			// right panel starts at x 312, so together they exceed the view's width.
			if (minWidth != -1 && minWidth > panelWidth)
				panelWidth = minWidth;
			int panelHeight	= this.Height;

			this.panelLeft.Width	= panelWidth;
			this.panelLeft.Height   = panelHeight;
			this.panelRight.Location= new System.Drawing.Point(panelWidth, 0);
			this.panelRight.Width	= panelWidth;
			this.panelRight.Height	= panelHeight;

			this.ResumeLayout();
		}


		#region Event handlers

		private void TwoColumnView_SizeChanged(object sender, EventArgs e)
		{
			ResizeColumns();
		}

		private void TwoColumnView_Resize(object sender, EventArgs e)
		{
			ResizeColumns();
		}

		#endregion

		#region Designer auto-generated methods

		private void InitializeComponent()
		{
			this.panelLeft	= new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.SuspendLayout();

			this.panelLeft.Anchor	= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name		= "panelLeft";
			this.panelLeft.Size		= new System.Drawing.Size(150, 150);
			this.panelLeft.TabIndex = 0;
			
			this.panelRight.Anchor		= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelRight.Location	= new System.Drawing.Point(150, 0);
			this.panelRight.Name		= "panelRight";
			this.panelRight.Size		= new System.Drawing.Size(150, 150);
			this.panelRight.TabIndex	= 1;

			this.Controls.Add(this.panelLeft);
			this.Controls.Add(this.panelRight);
			this.Name = "TwoColumnViewView";
			this.Size = new System.Drawing.Size(300, 150);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
