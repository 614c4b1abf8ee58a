using System;
using System.Collections;
using System.Security;
using System.Windows.Forms;

namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// Class holding the concrete base implementation for an MVC controller
	/// </summary>
	public class BaseController : IController
	{

		#region Member Variables
		/// <summary>
		/// Class holding a collection of Views&lt;string,IView> for a given controller
		/// </summary>
		public class ViewsCollection : DictionaryBase 
		{
			#region Constructor
			public ViewsCollection(){}
			#endregion

			#region Properties
			/// <summary>
			/// Gets/sets the View referenced by the specified key. Read/Write.
			/// </summary>
			/// <value>The View with key viewId/>.</value>
			public IView this[ string key ]
			{
				get {  return (IView)Dictionary[ key ]; }
				set {  Dictionary[ key ] = value; }
			}

			/// <summary>
			/// Returns a collection of the Dictionary's keys.
			/// </summary>
			public ICollection Keys
			{
				get
				{
					return Dictionary.Keys;
				}
			}
			
			/// <summary>
			/// Returns a collection of the Dictionary's values.
			/// </summary>
			public ICollection Values
			{
				get
				{
					return Dictionary.Values;
				}
			}
			#endregion

			#region Methods
			/// <summary>
			/// Adds a New Key to the Dictionary.
			/// </summary>
			/// <param name="key">The key</param>
			/// <param name="value">The Value</param>
			public void Add(String key, IView value )
			{
				Dictionary.Add ( key, value );
			}

			/// <summary>
			/// Determines wheter the collection contains a view referenced by the given key.
			/// </summary>
			/// <param name="key">The key to search for.</param>
			/// <returns><c>true</c> if this key is defined</returns>
			public bool Contains( string key )
			{
				return Dictionary.Contains ( key );
			}

			/// <summary>
			/// Removes the key-to-View reference from the collection.
			/// </summary>
			/// <param name="key">The key of the entry to be removed.</param>
			public void Remove ( string key )
			{
				Dictionary.Remove ( key );
			}
			#endregion
		}

		/// <summary>
		/// A reference to this controller's Container Controller.
		/// </summary>
		protected IController m_Parent;
		/// <summary>
		/// A reference for this controller's model
		/// </summary>
		private IModel m_Model;
		/// <summary>
		/// The collection holding a set of <c>IView</c>s for this Controller.
		/// </summary>
		private BaseController.ViewsCollection m_Views;
		#endregion

		/// <summary>
		/// Views are created empty; Initialize wires whatever views have been added by then.
		/// </summary>
		public BaseController()
		{
			m_Views = new ViewsCollection ();
		}

		public BaseController(IController parent)
		{
			m_Views = new ViewsCollection ();
			m_Parent = parent;
		}

		/// <summary>
		/// Views added after Initialize do not get the controller or model until Initialize runs
		/// again.
		/// </summary>
		public virtual bool Initialize()
		{
			foreach ( DictionaryEntry currEntry in this.Views )
			{
				IView currView = (IView) currEntry.Value;
				currView.Controller = this;
				currView.Model = this.Model;
			}

			return true;
		}

		public virtual void ShutDown() { }
		public IController Parent
		{
			get { return m_Parent; } 
			set { m_Parent = value;}
		}

		/// <summary>
		/// Adds or removes an event handler to the application.
		/// </summary>
		public event ApplicationEventHandler ApplicationEvent;
		/// <summary>
		/// Fires an event to the application.
		/// </summary>
		/// <param name="source">The object raising the events (usually this controller).</param>
		/// <param name="appEvent">The arguments for this event.</param>
		public void FireApplicationEvent ( IController source, IApplicationEventArgs appEvent )
		{
			// A null event is ignored without error.
			if ( appEvent == null )
				return;

			// A disallowed event throws SecurityException before any handler runs.
			if ( appEvent.IsAllowed )
			{
				if ( ApplicationEvent != null )
					ApplicationEvent ( source, appEvent );
		
				// The event bubbles up the parent chain until a handler marks it consumed; the
				// original source is passed on unchanged.
				if (!appEvent.IsConsumed && Parent != null )
					Parent.FireApplicationEvent ( source, appEvent );
			}
			else
				throw ( new SecurityException("ApplicationEventArgs " + appEvent + " cannot be fired since it is restricted from the current user" ));
		}

		public virtual IView GetView ( string viewId )
		{
			// Returns null for an unknown id, because DictionaryBase's indexer gives null for a
			// missing key.
			return this.Views[viewId];
		}

		/// <summary>
		/// Gets/sets the Model for this controller.
		/// </summary>
		/// <value>The model of this controller (may be null).</value>
		public virtual IModel Model
		{
			get { return m_Model; }
			set 
			{
				// OnModelAttached runs on every assignment, including null. Views get the new
				// model only when Initialize runs.
				m_Model = value;

				// notify of models being attached
				this.OnModelAttached();
			}
		}
		#region Properties

		/// <summary>
		/// Gets the collection holding the view references.
		/// </summary>
		protected virtual BaseController.ViewsCollection Views 
		{
			get { return m_Views; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds an embedded view to a contained view.
		/// </summary>
		/// <param name="viewId">The ID of the parent View (containing) into which the embedded View will reside.</param>
		/// <param name="containerId">The ID of the container into which the embedded View will reside.</param>
		/// <param name="childView">The View to embedd.</param>
		protected void AddChildViewToContainer ( string viewId, string containerId, IView childView )
		{
			// Unknown view ids and container ids each throw ArgumentOutOfRangeException naming the
			// missing id.
			IView v = Views[viewId];
			if ( v != null )
			{
				Control c = v.GetContainer ( containerId );
				if ( c != null )
				{
					c.Controls.Add ( childView as Control );
					(childView as Control).Dock = DockStyle.Fill;
				}
				else
					throw new ArgumentOutOfRangeException ( "containerId", containerId, "This controller's View \"" + viewId + "\" does not hold a container with this Id." );
			}
			else
				throw new ArgumentOutOfRangeException ( "viewId", viewId, "This controller does not hold a view with this Id." );
		}

        public bool EmbedChildView(string childViewId, IView childView)
		{
			bool result = false;
			
			// Views are tried in dictionary order; the first one that accepts the child wins.
			foreach (object obj in this.Views)
			{
				result = ((IView) ((DictionaryEntry) obj).Value).EmbedChildView ( childViewId, childView );

				if (result)
					return true;
			}
			return false;
		}

		#endregion
		
		#region Events notification
		protected virtual void OnViewAttached () {}
		protected virtual void OnModelAttached () {}
		#endregion
	}
}
