using System;
using System.Collections;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// Represents functionality common for all Views
	/// It should act as base class for all user controls that
	/// are part of the GUI
	/// </summary>
	/// <remarks>
	/// Use this class as base class for all GUI elements, 
	/// especially user controls, it offers basic functionality
	/// to integrate the control into the MVC framework. Of
	/// course you need to implement additional methods yourself
	/// </remarks>
	public class BaseFormView : Form, IView
	{
		protected ContainersCollection m_Containers = null;
		
		protected IModel m_Model = null;
		protected IController m_Controller = null;
		
		public BaseFormView()
			:base()
		{
			// SetStyle must come after InitializeComponent, and UpdateStyles applies the new flags
			// to the already created window.
			InitializeComponent();
			
			//double buffer these controls to reduce screen flicker
			this.SetStyle(ControlStyles.ContainerControl 
				|ControlStyles.UserPaint 
				|ControlStyles.ResizeRedraw 
				|ControlStyles.SupportsTransparentBackColor 
				|ControlStyles.AllPaintingInWmPaint
				|ControlStyles.OptimizedDoubleBuffer, 
				true);

			this.UpdateStyles();

			m_Containers = new ContainersCollection();
		}

		private void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(350, 306);
			this.Name = "BaseFormView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
				
		public virtual void ShutDown()
		{
			// do nothing
		}

		/// <summary>
		/// Initializes the window, e.g. sets caption and icon.
		/// </summary>
		/// <returns>Returns true if the initialization succeeds, otherwise false.</returns>
		public virtual bool Initialize()
		{
			return true;
		}

		/// <summary>
		/// Gets/sets the Controller type instance of object to which
		/// this is attached to. Must not be null.
		/// </summary>
		/// <remarks>
		/// Setting a controller, also triggers the OnControllerAttached
		/// method
		/// </remarks>
		public virtual IController Controller
		{
			[DebuggerStepThrough()]
			get
			{ 
				return m_Controller;
			}
			[DebuggerStepThrough()]
			set
			{
				// Every assignment calls OnControllerAttached, even when the same instance or null
				// is set again.
				m_Controller = value;
				OnControllerAttached();
			}
		}

		/// <summary>
		/// Get/sets the Model type instance of object to which
		/// this is attached to.
		/// </summary>
		/// <remarks>
		/// Setting a model, also triggers the OnModelAttached
		/// method
		/// </remarks>
		public virtual IModel Model
		{
			[DebuggerStepThrough()]
			get 
			{
				return m_Model;
			}
			[DebuggerStepThrough()]
			set 
			{
				// Every assignment calls OnModelAttached, even when the same instance or null is
				// set again.
				m_Model = value;
				OnModelAttached();
			}
		}

		/// <summary>
		/// This is implicitly called when the Controller is
		/// attached to this View. You can do setup operations
		/// in this method
		/// </summary>
		protected virtual void OnControllerAttached()
		{
			// do nothing
		}
		
		/// <summary>
		/// This is implicitly called when the Model is
		/// attached to this View. You can do setup operations
		/// in this method
		/// </summary>
		protected virtual void OnModelAttached()
		{
			// do nothing
		}

		/// <summary>
		/// Retrieve a container of this window. Containers are used
		/// to embed the view in its parent view. The parent view
		/// can retrieven the content of the container and display it
		/// in its window.
		/// </summary>
		/// <param name="container">Container name to lookup</param>
		/// <returns>The container window</returns>
		[DebuggerStepThrough()]
		public virtual Control GetContainer(string container)
		{
			// An unknown name returns null, because DictionaryBase returns null for a missing key.
			// HideContainer and ShowContainer then throw NullReferenceException.
			return m_Containers[container];
		}

		/// <summary>
		/// Hide a container
		/// </summary>
		/// <param name="container">Container to hide</param>
		[DebuggerStepThrough()]
		public void HideContainer(string container)
		{
			m_Containers[container].Hide();
		}

		/// <summary>
		/// Show a hidden container
		/// </summary>
		/// <param name="container">Container to show</param>
		[DebuggerStepThrough()]
		public void ShowContainer(string container)
		{
			m_Containers[container].Show();
		}

		/// <summary>
		/// Embed the child view into the parents container
		/// </summary>
		/// <param name="childViewId">Identifier of the child view. Used to request the container
		/// from the child view</param>
		/// <param name="childView">Child view that is embedded in this view</param>
		/// <returns>false - if child view cannot be embedded</returns>
		public virtual bool EmbedChildView(string childViewId, IView childView)
		{
			// The base view embeds nothing. Subclasses that host child views must override this.
			return false;
		}

		/// <summary>
		/// Container collection
		/// </summary>
		public class ContainersCollection : DictionaryBase
		{
			/// <summary>
			/// The setter adds or replaces an entry, while Add throws ArgumentException when the
			/// key already exists.
			/// </summary>
			public Control this[string key]
			{
				get { return (Control)Dictionary[key]; }
				set { Dictionary[key] = value; }
			}

			public System.Collections.ICollection Keys
			{
				get { return Dictionary.Keys; }
			}

			public System.Collections.ICollection Values
			{
				get { return Dictionary.Values; }
			}

			public void Add(string key, Control value)
			{
				Dictionary.Add(key, value);
			}

			public bool Contains(string key)
			{
				return Dictionary.Contains(key);
			}

			public void Remove(string key)
			{
				Dictionary.Remove(key);
			}
		}
	}
}
