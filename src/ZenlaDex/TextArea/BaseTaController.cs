using System;
using System.Collections;
using System.Windows.Forms;

using Quatenex.FentaRa.UI;

using ZenlaDex.Framework;
using BaseController = ZenlaDex.Framework.BaseController;
using IApplicationEventArgs = Quatenex.FentaRa.UI.IApplicationEventArgs;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Base class for the TA Controller. Contains the plumbing to handle the
	/// general housekeeping for a Controller in the MVC environment.
	/// The main-task controller of a specific TA framework should inherit from this
	/// base class.
	/// </summary>
	public abstract class BaseTaController : BaseController, Quatenex.FentaRa.UI.IController
	{

		/// <summary>
		/// The model
		/// </summary>
		private BaseTaModel m_Model = null;

		/// <summary>
		/// All the views attached to this controller hashed by their ID
		/// </summary>
		private ViewsCollection m_Views = null;

		/// <summary>
		/// Application event to propagate to PACS FW - Event responder service.
		/// </summary>
		private Quatenex.FentaRa.UI.ApplicationEventHandler m_ApplicationEvent2 = null;
		/// <summary>
		/// Application event for communication between controllers.
		/// </summary>
		public event Quatenex.FentaRa.UI.ApplicationEventHandler ApplicationEvent2
		{
			add
			{
				m_ApplicationEvent2 += value;
			}
			remove
			{
				m_ApplicationEvent2 -= value;
			}
		}

		#region Public methods
		/// <summary>
		/// Standard constructor
		/// </summary>
		protected BaseTaController()
		{
			// The collection must exist before any InitializeView call, since
			// InitializeControlViewGeneral adds to it without a null check.
			m_Views = new ViewsCollection();
			// Bridges the framework's ApplicationEvent to ApplicationEvent2; the same handler is
			// detached in ShutDown.
			base.ApplicationEvent += new ZenlaDex.Framework.ApplicationEventHandler(BaseTaController_ApplicationEvent);
		}

		/// <summary>
		/// Called when a ApplicationEvent is received in the BaseController.
		/// This method raises the ApplicationEvent2.
		/// </summary>
		/// <param name="source">The controller that raised the event.</param>
		/// <param name="appEvent">The event arguments.</param>
		private void BaseTaController_ApplicationEvent(ZenlaDex.Framework.IController source, ZenlaDex.Framework.ApplicationEventArgs appEvent)
		{
			// Only arguments that also implement IApplicationEventArgs are forwarded; any other
			// framework event is dropped silently.
			if (m_ApplicationEvent2 != null && appEvent is IApplicationEventArgs)
			{
				// The source is cast with "as", so a source that is not an Quatenex IController
				// arrives as null.
				m_ApplicationEvent2(source as Quatenex.FentaRa.UI.IController, appEvent as IApplicationEventArgs);
			}
		}

		/// <summary>
		/// Initially creates a view
		/// This modular version will add the data-model and dock the view at the given location in the TA-View
		/// </summary>
		/// <param name="view">View to be initialized</param>
		/// <param name="viewId">ID of this view in the Module of FW-view hierarchy.</param>
		/// <param name="model">Model of the data to display</param>
		/// <returns>True, if successful</returns>
		protected bool InitializeView(BaseTaControlView view, string viewId, BaseTaModel model)
		{
			bool res = InitializeControlViewGeneral(view, viewId, model);
			// Short-circuits, so the view is not embedded when its own initialization failed.
			res = res && EmbedView(view, viewId);
			return res;
		}

		/// <summary>
		/// This method uses the FwActiveView property of the parent controller to try
		/// to embed this controller into a view.
		/// Callers of this method are responsible for 
		/// ensuring that the FwActiveView property returns a View that is
		/// the proper container for this controller!
		/// </summary>
		public virtual bool EmbedView()
		{
			// Default is to embed nothing; subclasses override to embed their standard view.
			return false;
		}

		/// <summary>
		/// Embed the standard view of the controller in the active view
		/// provided by the parent controller.
		/// </summary>
		/// <param name="view">The view to embed.</param>
		/// <param name="viewId">ID of the view.</param>
		/// <returns>True if the view could be embedded.</returns>
		protected virtual bool EmbedView(BaseTaControlView view, string viewId)
		{
			bool res = true;

			// With no BaseTaController parent there is nothing to embed into, and the result stays
			// true.
			if (Parent is BaseTaController && !(Parent as BaseTaController).EmbedChildView(viewId, view))
			{
				res = false;
			}

			return res;
		}
		/// <summary>
		/// Initially creates a view
		/// This SA2.0 version will add the data-model and attach the view to the parent, 
		/// overriding the Dock property to get the view to cover its parent.
		/// </summary>
		/// <param name="view">View to be initialized</param>
		/// <param name="viewId">ID of this view in the FW-view hierarchy</param>
		/// <param name="viewContainer">the Control that will host the view</param>
		/// <param name="model">Model of the data to display</param>
		/// <returns>True, if successful</returns>
		protected bool InitializeView(BaseTaControlView view, string viewId, Control viewContainer, BaseTaModel model)
		{
			bool res = InitializeControlViewGeneral(view, viewId, model);
			// A null container makes the call fail, but the view has already been added to Views
			// and initialized.
			if (viewContainer != null)
			{
				view.Parent = viewContainer;
				view.Dock = DockStyle.Fill; //make it fill the parent
			}
			else
			{
				res = false;
			}
			return res;
		}
		/// <summary>
		/// Performs the general actions for initializing a ControlView, both for the embedded
		/// and the SA2.0-multiwindow architecture.
		/// </summary>
		/// <param name="view">View to be initialized</param>
		/// <param name="viewId">ID of this view in the FW-view hierarchy</param>
		/// <param name="model">Model of the data to display</param>
		/// <returns>True, if successful</returns>
		private bool InitializeControlViewGeneral(BaseTaControlView view, string viewId, BaseTaModel model)
		{
			bool res = true;

			// add to the views collection
			Views.Add(viewId, view);

			// Let the view know yourself and specify the model
			view.Controller = this;
			view.Model = model;
			if (!view.Initialize())
			{
				res = false;
			}

			return res;
		}

		/// <summary>
		/// Shut down
		/// </summary>
		public override void ShutDown()
		{
			// After ShutDown Views is null, so GetView and the EmbedChild methods must not be
			// called again.
			if (m_Views != null)
			{
				m_Views.Clear();
				m_Views = null;
			}

			//Clean up stuff
			base.ApplicationEvent -= new ZenlaDex.Framework.ApplicationEventHandler(BaseTaController_ApplicationEvent);
			// Clearing the parent breaks the link upward before the base class shuts down.
			this.Parent = null;

			base.ShutDown();
		}

		/// <summary>
		/// Give the named View back - MTA SDK
		/// </summary>
		/// <param name="viewId">ID of view</param>
		/// <returns>The IView if found - null if not</returns>
		public virtual Quatenex.FentaRa.UI.IView GetView(string viewId)
		{
			// Return it from the hashtable (or null)
			return Views[viewId];
		}
		#endregion
		#region Protected methods

		/// <summary>
		/// The model property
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
				// The hook runs on every assignment, including assigning null or the same model
				// again.
				OnModelAttached();
			}
		}
		#endregion
		#region Event Handlers
		#endregion
		#region Protected properties
		/// <summary>
		/// Collection of the view associated with this main controller.
		/// </summary>
		protected virtual ViewsCollection Views
		{
			get
			{
				return m_Views;
			}
		}
		/// <summary>
		/// Embed a view control into the controller's active view.
		/// This method must ensure that it is able to obtain a container control by asking the controller's active/parent-View.
		/// </summary>
		/// <param name="childViewId">child's Id in the Platform's view hierarchy.</param>
		/// <param name="childView">the control to embed</param>
		/// <returns>true if the childview could be embedded.</returns>
		public bool EmbedChildViewControl(string childViewId, Control childView)
		{
			bool embedSuccess = false;
			// Tries each registered view in turn and stops at the first that accepts the child.
			foreach (DictionaryEntry item in Views)
			{
				if (item.Value is BaseTaControlView)
				{
					embedSuccess = (item.Value as BaseTaControlView).EmbedChildView(childViewId, childView);
				}
				else embedSuccess = false;
				if (embedSuccess) return true;
			}
			return false;
		}
		/// <summary>
		/// Embed a view control into the controller's active view.
		/// This method must ensure that it is able to obtain a container control by asking the controller's active/parent-View.
		/// </summary>
		/// <param name="childViewId">child's Id in the Platform's view hierarchy.</param>
		/// <param name="childView">the view to embed</param>
		/// <returns>true if the childview could be embedded.</returns>
		public bool EmbedChildView(string childViewId, Quatenex.FentaRa.UI.IView childView)
		{
			bool embedSuccess = false;
			foreach (DictionaryEntry item in Views)
			{
				// Every entry is assumed to be an IView; Add only accepts BaseTaControlView, so
				// this holds for items added through it.
				embedSuccess = (item.Value as Quatenex.FentaRa.UI.IView).EmbedChildView(childViewId, childView);
				if (embedSuccess) return true;
			}
			return false;
		}
		#endregion
		#region Protected event handlers
		/// <summary>
		/// This is the place to process everything after the view is attached.
		/// </summary>
		protected virtual void OnViewAttached()
		{
		}
		/// <summary>
		/// This is the place to process everything after the Model is attached.
		/// </summary>
		protected virtual void OnModelAttached()
		{
		}
		#endregion
		#region Private methods
		#endregion
		#region Private properties
		#endregion
		#region IController Members

		bool Quatenex.FentaRa.UI.IController.Initialize()
		{
			return Initialize();
		}

		void Quatenex.FentaRa.UI.IController.ShutDown()
		{
			this.ShutDown();
		}

		Quatenex.FentaRa.UI.IController Quatenex.FentaRa.UI.IController.Parent
		{
			get
			{
				return base.Parent as Quatenex.FentaRa.UI.IController;
			}
			set
			{
				base.Parent = value as ZenlaDex.Framework.IController;
			}
		}

		event Quatenex.FentaRa.UI.ApplicationEventHandler Quatenex.FentaRa.UI.IController.ApplicationEvent
		{
			add
			{
				// Subscribers must use ApplicationEvent2; the interface event throws on add and
				// remove.
				throw new NotImplementedException("The Quatenex.FentaRa.UI.IController.ApplicationEvent is not implemented.");
			}
			remove
			{
				throw new NotImplementedException("The Quatenex.FentaRa.UI.IController.ApplicationEvent is not implemented.");
			}
		}

		void Quatenex.FentaRa.UI.IController.FireApplicationEvent(Quatenex.FentaRa.UI.IController source, IApplicationEventArgs args)
		{
			// Arguments that are not TaApplEventArgs are ignored without raising anything.
			if (args is TaApplEventArgs)
			{
				base.FireApplicationEvent(source as BaseTaController, (TaApplEventArgs)args);
			}
		}

		Quatenex.FentaRa.UI.IModel Quatenex.FentaRa.UI.IController.Model
		{
			get
			{
				return this.Model;
			}
			set
			{
				// A model of any other type is ignored and the current model is kept.
				if (value is BaseTaModel)
				{
					this.Model = (BaseTaModel)value;
				}
			}
		}

		Quatenex.FentaRa.UI.IView Quatenex.FentaRa.UI.IController.GetView(string viewId)
		{
			return this.GetView(viewId);
		}

		#endregion

		/// <summary>
		/// A custom dictionary holding children views hashed by their string id.
		/// </summary>
		public class ViewsCollection : DictionaryBase
		{
			/// <summary>
			/// Constructor of the dictionary
			/// </summary>
			public ViewsCollection()
			{
			}

			/// <summary>
			/// Indexer for the hashtable
			/// </summary>
			public Quatenex.FentaRa.UI.IView this[string key]
			{
				get
				{
					// A missing key gives null, which casts to a null IView.
					return ((Quatenex.FentaRa.UI.IView)(Dictionary[key]));
				}
				set
				{
					Dictionary[key] = value;
				}
			}

			/// <summary>
			/// The keys set
			/// </summary>
			public ICollection Keys
			{
				get
				{
					return Dictionary.Keys;
				}
			}

			/// <summary>
			/// The values set
			/// </summary>
			public ICollection Values
			{
				get
				{
					return Dictionary.Values;
				}
			}

			/// <summary>
			/// Add an element to the collection
			/// </summary>
			public void Add(string key, BaseTaControlView value)
			{
				// Duplicate keys throw ArgumentException, as Hashtable does.
				Dictionary.Add(key, value);
			}

			/// <summary>
			/// Check if contains the key
			/// </summary>
			/// <param name="key">The key to look for.</param>
			/// <returns>True if the key is present.</returns>
			public bool Contains(string key)
			{
				return Dictionary.Contains(key);
			}

			/// <summary>
			/// Remove the item
			/// </summary>
			/// <param name="key">The key of the item to remove.</param>
			public void Remove(string key)
			{
				Dictionary.Remove(key);
			}
		}
	}
}
