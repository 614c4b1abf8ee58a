using System;

using Quatenex.FentaRa.UI;

using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Base class for views. Won't make you more happy but will free you 
	/// from the need to mind the 'THE VIEW VIEW PATTERN INFRASTRUCTURE'
	/// </summary>
	public class BaseTaControlView : BaseComponentView, Quatenex.FentaRa.UI.IView
	{
		#region Constructors and Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		public BaseTaControlView() 
		{
		}

		/// <summary>
		/// As the base
		/// </summary>
		public BaseTaControlView(string component) : base(component)
		{
		}
		#endregion

		#region Fields
		/// <summary>
		/// The controller
		/// </summary>
		protected BaseTaController m_Controller = null;

		/// <summary>
		/// The model bounded to it
		/// </summary>
		protected BaseTaModel m_Model = null;

		#endregion

		/// <summary>
		/// Controller property
		/// </summary>
		public virtual BaseTaController Controller
		{
			get
			{
				return m_Controller;
			}
			set
			{
				m_Controller = value;
				// The hook runs after the field is set, so overrides can read Controller.
				OnControllerAttached();
			}
		}

		/// <summary>
		/// Model property
		/// </summary>
		public virtual BaseTaModel Model
		{
			get
			{
				return m_Model;
			}
			set
			{
				m_Model = value;
				// The hook runs after the field is set, so overrides can read Model.
				OnModelAttached();
			}
		}

		/// <summary>
		/// Embeds a childview into this view. Default is to do nothing.
		/// </summary>
		/// <param name="childViewId">Id of the child view.</param>
		/// <param name="childView">The control to embed.</param>
		/// <returns>True if the child view was embedded.</returns>
		public virtual bool EmbedChildView(string childViewId, System.Windows.Forms.Control childView)
		{
			return false;
		}

		/// <summary>
		/// Called after attaching the controller
		/// </summary>
		protected virtual void OnControllerAttached()
		{
		}
		/// <summary>
		/// Called after attaching the model
		/// </summary>
		protected virtual void OnModelAttached()
		{
		}

		#region Object cleanup
		/// <summary>
		/// Shut down
		/// </summary>
		public override void ShutDown()
		{
			// Drops the references to controller and model before the base shutdown runs.
			m_Controller = null;
			m_Model = null;

			base.ShutDown();
		}
		#endregion

		#region IView Members

		bool Quatenex.FentaRa.UI.IView.Initialize()
		{
			return Initialize();
		}

		void Quatenex.FentaRa.UI.IView.ShutDown()
		{
			ShutDown();
		}

		Quatenex.FentaRa.UI.IController Quatenex.FentaRa.UI.IView.Controller
		{
			get
			{
				return this.Controller;
			}
			set
			{
				// A controller of another type is ignored and the current one is kept.
				if (value is BaseTaController)
				{
					this.Controller = (BaseTaController)value;
				}
			}
		}

		Quatenex.FentaRa.UI.IModel Quatenex.FentaRa.UI.IView.Model
		{
			get
			{
				return this.Model;
			}
			set
			{
				if (value is BaseTaModel)
				{
					this.Model = (BaseTaModel)value;
				}
			}
		}

		void Quatenex.FentaRa.UI.IView.HideContainer(string container)
		{
			base.HideContainer(container);
		}

		void Quatenex.FentaRa.UI.IView.ShowContainer(string container)
		{
			base.ShowContainer(container);
		}

		System.Windows.Forms.Control Quatenex.FentaRa.UI.IView.GetContainer(string container)
		{
			return base.GetContainer(container);
		}

		bool Quatenex.FentaRa.UI.IView.EmbedChildView(string childViewId, Quatenex.FentaRa.UI.IView childView)
		{
			// Only BaseTaControlView children can be embedded through the interface; other views
			// return false without calling the override.
			return (childView is BaseTaControlView && this.EmbedChildView(childViewId, (BaseTaControlView)childView));
		}

		#endregion
	}
}
