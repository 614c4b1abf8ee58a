using System.Windows.Forms;

namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// Summary description for BaseUserControlView.
	/// </summary>
	public class BaseUserControlView : System.Windows.Forms.UserControl, IView
	{
		/// <summary>
		/// Maintains a list of containers to embed views into.
		/// </summary>
		protected BaseFormView.ContainersCollection m_Containers;
		/// <summary>
		/// Holds a reference to the view's controller.
		/// </summary>
		protected IController m_Controller;
		/// <summary>
		/// Holds a reference to the model onto which this view is based.
		/// </summary>
		protected IModel m_Model;

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public BaseUserControlView()
		{
			// common init
			this.ContructorCommon ();
		}

		/// <summary>
		/// Called by the constructor; calling it again replaces m_Containers and discards the
		/// containers registered so far.
		/// </summary>
		public void ContructorCommon ()
		{
			this.SetStyle ( ControlStyles.ContainerControl |
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
			m_Containers = new BaseFormView.ContainersCollection();
		}

		#endregion
		#region IView Members

		/// <summary>
		/// Hides the container control.
		/// </summary>
		/// <param name="container">The key identifying the container to hide.</param>
		public void HideContainer( string container )
		{
			// Throws if the container key is not registered.
			m_Containers[ container ].Hide();
		}

		/// <summary>
		/// Shows the container control.
		/// </summary>
		/// <param name="container">The key identifying the container to show.</param>
		public void ShowContainer ( string container )
		{
			m_Containers[ container ].Show();
		}

		/// <summary>
		/// Gets the container item.
		/// </summary>
		/// <param name="container">The key identifying the container to retrieve.</param>
		/// <returns>A reference to the container.</returns>
		public virtual Control GetContainer ( string container )
		{
			return m_Containers[container];
		}

		/// <summary>
		/// Shuts the view down.
		/// </summary>
		public virtual void ShutDown() { }
		/// <summary>
		/// Initializes this view.
		/// </summary>
		public virtual bool Initialize () { return true; }

		/// <summary>
		/// Gets/sets the view's controller.
		/// </summary>
		/// <value>This view's controller</value>
		public virtual IController Controller
		{
			get { return m_Controller; } 
			set 
			{ 
				// OnControllerAttached runs after the field is set, so overrides can read
				// Controller.
				m_Controller = value;
				OnControllerAttached ();
			}
		}

		/// <summary>
		/// Gets/sets the view's model.
		/// </summary>
		/// <value>This view's model.</value>
		public virtual IModel Model
		{
			get { return m_Model; } 
			set 
			{ 
				m_Model = value; 
				OnModelAttached ();
			}
		}
		#endregion

		protected virtual void OnControllerAttached () { }
		protected virtual void OnModelAttached () { }
		/// <summary>
		/// Returns false by default; overrides return true to claim the child view.
		/// </summary>
		public virtual bool EmbedChildView(string childViewId, IView childView)
		{
			return false;
		}
	}
}
