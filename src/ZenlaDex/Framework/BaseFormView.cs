using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Base class of the forms of the MVC framework: a view whose controller is set when the
	/// controller registers it, and which leaves the controller's subscriptions when shut down.
	/// </summary>
	public class BaseFormView : Form, IView
	{
		public BaseFormView()
		{
			InitializeComponent();

			//double buffer these controls to reduce screen flicker
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer,
				true);

			this.UpdateStyles();
		}

		private void InitializeComponent()
		{
			this.Name = "BaseFormView";
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The controller of this view.
		/// </summary>
		public virtual IController Controller { get; set; }

		/// <summary>
		/// Initializes the window; true if it can be shown.
		/// </summary>
		public virtual bool Initialize()
		{
			return true;
		}

		/// <summary>
		/// Leaves the controller's event subscriptions.
		/// </summary>
		public virtual void ShutDown()
		{
			if (Controller != null)
			{
				Controller.Unsubscribe(this);
			}
		}

		/// <summary>
		/// The base form holds no containers; forms that embed views override this.
		/// </summary>
		public virtual Control GetContainer(string componentIdentifier)
		{
			return null;
		}

		public virtual Control GetContainer(string componentIdentifier, string componentData)
		{
			return GetContainer(componentIdentifier);
		}
	}
}
