using System;
using System.ComponentModel;
using System.Windows.Forms;

using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for BaseNavigatorView.
	/// </summary>
	public class BaseNavigatorView : ZenlaDex.Framework.BaseComponentView
	{
		/// <summary>
		/// Xpander list for internal use
		/// </summary>
		protected XPanderList navigatorXPanderList;
		protected XPander navigatorXPander;
		
		private Container components = null;

		public BaseNavigatorView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Docking is set after InitializeComponent so it overrides the designer size and the
			// view fills its parent.
			this.Dock = System.Windows.Forms.DockStyle.Fill;

			// The single expander is created in code rather than in the designer and added to the
			// list, so subclasses fill navigatorXPander with their content.
			navigatorXPander = new XPander();
			navigatorXPander.Caption = "navigatorXPander";

			navigatorXPanderList.AddXPander (navigatorXPander);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if( disposing )
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
				// Inside the try so a failure in the base disposal is routed to the shutdown
				// handler like the other teardown errors.
				base.Dispose (disposing);
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}

		/// <summary>
		/// Shut down the component. This didn't go through unhandled exceptions handling
		/// because any EDBExecption would mislead the execution of the shut down method
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				// Only the expander is disposed here; the list is a child control and goes with
				// the control's own disposal.
				if (this.navigatorXPander != null)
				{
					this.navigatorXPander.Dispose();
					this.navigatorXPander = null;
				}
				base.ShutDown();
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.navigatorXPanderList = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList();
			this.SuspendLayout();
			// 
			// navigatorXPanderList
			// 
			this.navigatorXPanderList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.navigatorXPanderList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.navigatorXPanderList.Location = new System.Drawing.Point(0, 0);
			this.navigatorXPanderList.Name = "navigatorXPanderList";
			this.navigatorXPanderList.Size = new System.Drawing.Size(312, 392);
			this.navigatorXPanderList.TabIndex = 0;
			// 
			// BaseNavigatorView
			// 
			this.Controls.Add(this.navigatorXPanderList);
			this.Name = "BaseNavigatorView";
			this.Size = new System.Drawing.Size(312, 392);
			this.SizeChanged += new System.EventHandler(this.BaseNavigatorView_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		private void BaseNavigatorView_SizeChanged(object sender, EventArgs e)
		{
			// Passing true repaints the list's children too, since the expanders do not redraw
			// themselves when the view is resized.
			this.navigatorXPanderList.Invalidate(true);
		}
		#endregion
	}
}
