/*
 * Wraps one inner Windows Forms control, built together with its layout manager, member handler
 * and plugins by a component factory that the control definition names, and hosts it as a child of
 * the wrapper. The layout manager's six preferred-size and preferred-position events are re-raised
 * from the wrapper to its consumers, and the wrapper's Preferred* properties read and write the
 * layout manager directly. Initialize attaches those forwarders and initializes the plugins, and
 * Reset undoes it so the wrapper can be configured again. Property, event and method access by
 * name goes through the member handler, and property changes made after SetProperties are also
 * written back into the control definition.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using Quatenex.FentaRa.ConfigurableGui.View.Controls;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
    /// <summary>
    /// Base for wrappers: it is itself a Control and holds the parts that the factory creates for
    /// it, so consumers lay out and configure the wrapper rather than the inner control.
    /// </summary>
    internal abstract class AbstractWrapper : Control, IWrapper, IWrapperMemberHandler
    {
        /// <summary>
        /// Inner control created by the factory; AddWrappedControls adds it as a child of this
        /// wrapper.
        /// </summary>
        protected Control _wrappedControl;
        /// <summary>
        /// Holds the preferred size and position; the Preferred* properties and the layout methods
        /// below read and call it.
        /// </summary>
        protected AbstractLayoutManager _layoutManager;
        /// <summary>
        /// Every named property, event and method call on the wrapper goes through this handler,
        /// with the wrapper passed as the target.
        /// </summary>
        protected Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces.IMemberHandler _memberHandler;
        /// <summary>
        /// Supplies the factory name, the Id and the initial property list, and receives property
        /// changes made after the initial load.
        /// </summary>
        protected IControlDefinition _controlDefinition;
        protected PluginCollection _plugins;
        /// <summary>
        /// Null for a top-level wrapper; TopWrapper follows this link upward.
        /// </summary>
        protected IComposedWrapper _parentWrapper;

        /// <summary>
        /// True between Initialize and Reset; Initialize checks it to tear down an earlier setup
        /// first.
        /// </summary>
        protected bool _initialized;
        /// <summary>
        /// Stays false until SetProperties has applied the definition's properties; SetProperty
        /// writes changes back to the definition only once it is true.
        /// </summary>
        protected bool _initialPropertiesSet;

        protected string _containerId;

        public AbstractWrapper(IControlDefinition controlDefinition, IComposedWrapper parentWrapper,
            string containerId, object context)
            : base()
        {
            // Keeps the wrapper itself out of the tab order; controls inside it keep their own
            // setting.
            this.TabStop = false;

            //Initialization
            _initialized = false;
            _initialPropertiesSet = false;
            _parentWrapper = parentWrapper;
            _controlDefinition = controlDefinition;
            _containerId = containerId;

            // The definition's ComponentFactoryName decides which factory builds the inner
            // control, layout manager, member handler and plugin factory.
            IComponentFactory factory = ComponentFactoryFactory.Create(_controlDefinition.ComponentFactoryName);

            // Every factory call receives this wrapper while it is still being constructed, so the
            // objects they create must not rely on members a derived class sets later.
            _wrappedControl = factory.CreateControl(this, context);
            _layoutManager = factory.CreateLayoutManager(this, context);
            _memberHandler = factory.CreateMemberHandler(this, context);
            AbstractPluginFactory pluginFactory = factory.CreatePluginFactory(this, context);

            // The collection is created before AttachPlugins so it already exists when the plugin
            // factory works with this wrapper; the plugin factory's type name is passed to its
            // constructor.
            _plugins = new PluginCollection(pluginFactory.GetType().ToString());
            pluginFactory.AttachPlugins(this);

            // AddWrappedControls is virtual and called from the base constructor, so an override
            // runs before the derived constructor body and sees only that class's field
            // initializers.
            AddWrappedControls();
        }

        /// <summary>
        /// Subscribes the forwarding handlers below; Initialize calls this each time, and Reset
        /// must detach them first, or each layout event would be forwarded twice.
        /// </summary>
        private void AttachLayoutManagerHandlers()
        {
            this._layoutManager.PreferredSizeChanged += new EventHandler(OnPreferredSizeChanged);
            this._layoutManager.PreferredHeightChanged += new EventHandler(OnPreferredHeightChanged);
            this._layoutManager.PreferredWidthChanged += new EventHandler(OnPreferredWidthChanged);
            this._layoutManager.PreferredLocationChanged += new EventHandler(OnPreferredLocationChanged);
            this._layoutManager.PreferredXPositionChanged += new EventHandler(OnPreferredXPositionChanged);
            this._layoutManager.PreferredYPositionChanged += new EventHandler(OnPreferredYPositionChanged);
        }

        private void DetachLayoutManagerHandlers()
        {
            // A new delegate for the same instance and method equals the one added, so these lines
            // remove the handlers that AttachLayoutManagerHandlers added.
            this._layoutManager.PreferredSizeChanged -= new EventHandler(OnPreferredSizeChanged);
            this._layoutManager.PreferredHeightChanged -= new EventHandler(OnPreferredHeightChanged);
            this._layoutManager.PreferredWidthChanged -= new EventHandler(OnPreferredWidthChanged);
            this._layoutManager.PreferredLocationChanged -= new EventHandler(OnPreferredLocationChanged);
            this._layoutManager.PreferredXPositionChanged -= new EventHandler(OnPreferredXPositionChanged);
            this._layoutManager.PreferredYPositionChanged -= new EventHandler(OnPreferredYPositionChanged);
        }

        #region Event Handler delegates usde by the EventHandlerManager

        /// <summary>
        /// Callback for EventHandlerManager in Reset; it receives a delegate and unsubscribes it
        /// from the matching event. The five methods below do the same for the other events.
        /// </summary>
        private void RemovePreferredSizeChangedHandler(Delegate del)
        {
            this.PreferredSizeChanged -= (EventHandler)del;
        }

        private void RemovePreferredHeightChangedHandler(Delegate del)
        {
            this.PreferredHeightChanged -= (EventHandler)del;
        }

        private void RemovePreferredWidthChangedHandler(Delegate del)
        {
            this.PreferredWidthChanged -= (EventHandler)del;
        }

        private void RemovePreferredLocationChangedHandler(Delegate del)
        {
            this.PreferredLocationChanged -= (EventHandler)del;
        }

        private void RemovePreferredXPositionChangedHandler(Delegate del)
        {
            this.PreferredXPositionChanged -= (EventHandler)del;
        }

        private void RemovePreferredYPositionChangedHandler(Delegate del)
        {
            this.PreferredYPositionChanged -= (EventHandler)del;
        }

        #endregion

        #region IWrapper Members

        /// <summary>
        /// Raised with the wrapper as sender when the layout manager raises its matching event.
        /// </summary>
        public event EventHandler PreferredSizeChanged;
        public event EventHandler PreferredHeightChanged;
        public event EventHandler PreferredWidthChanged;
        public event EventHandler PreferredLocationChanged;
        public event EventHandler PreferredXPositionChanged;
        public event EventHandler PreferredYPositionChanged;

        #endregion

        /// <summary>
        /// Clearing first leaves the inner control as the only child; overrides can add more
        /// controls.
        /// </summary>
        protected virtual void AddWrappedControls()
        {
            this.Controls.Clear();
            this.Controls.Add(this._wrappedControl);
        }

        #region HAnlders which forward events from LayoutManager to Wrapper consumer

        /// <summary>
        /// Replaces the layout manager as sender with the wrapper and passes EventArgs.Empty; with
        /// no subscribers the null check skips the call.
        /// </summary>
        protected virtual void OnPreferredWidthChanged(object sender, EventArgs e)
        {
            if (this.PreferredWidthChanged != null)
            {
                this.PreferredWidthChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPreferredHeightChanged(object sender, EventArgs e)
        {
            if (this.PreferredHeightChanged != null)
            {
                this.PreferredHeightChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPreferredSizeChanged(object sender, EventArgs e)
        {
            if (this.PreferredSizeChanged != null)
            {
                this.PreferredSizeChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPreferredLocationChanged(object sender, EventArgs e)
        {
            if (this.PreferredLocationChanged != null)
            {
                this.PreferredLocationChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPreferredXPositionChanged(object sender, EventArgs e)
        {
            if (this.PreferredXPositionChanged != null)
            {
                this.PreferredXPositionChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPreferredYPositionChanged(object sender, EventArgs e)
        {
            if (this.PreferredYPositionChanged != null)
            {
                this.PreferredYPositionChanged(this, EventArgs.Empty);
            }
        }

        #endregion
        #region IWrapper Members

        /// <summary>
        /// Initializes the wrapper (attaches event handlers).
        /// </summary>
        public virtual void Initialize()
        {
            // When called again, the earlier setup is reset first without disposing the inner
            // control, so layout handlers are not attached twice and consumer handlers from the
            // earlier configuration are dropped.
            if (_initialized)
            {
                Reset(false);
            }

            // The layout manager is initialized before the forwarders are attached and before the
            // plugins are initialized.
            this._layoutManager.InitializeLayoutManager();
            AttachLayoutManagerHandlers();

            foreach (AbstractPlugin plugin in _plugins)
            {
                plugin.Initialize();
            }

            _initialized = true;
        }

        /// <summary>
        /// "Resets" the wrapper. Also known as "reconfigure".
        /// Removes event handlers from the wrapped control and from LayoutManager,
        /// which were previously attached to the wrapped control by a Gui configuration.
        /// Not all event handlers can be removed bacause they may be attched by a plugin.
        /// Each plugin must keep track on which event handlers where attached (by the Gui configuration) and
        /// which ones where attached by the plugin itself. The plugin must detach only the event handlers
        /// attached by the Gui configuration.
        /// </summary>
        public virtual void Reset(bool disposeInnerControl)
        {
            // The flag is cleared first; then each public event's current delegate is handed to
            // EventHandlerManager with a callback that unsubscribes from that event.
            _initialized = false;
            EventHandlerManager.RemoveEventHandlers(this.PreferredSizeChanged,
                new DelegateRemover(RemovePreferredSizeChangedHandler));
            EventHandlerManager.RemoveEventHandlers(this.PreferredHeightChanged,
                new DelegateRemover(RemovePreferredHeightChangedHandler));
            EventHandlerManager.RemoveEventHandlers(this.PreferredWidthChanged,
                new DelegateRemover(RemovePreferredWidthChangedHandler));
            EventHandlerManager.RemoveEventHandlers(this.PreferredLocationChanged,
                new DelegateRemover(RemovePreferredLocationChangedHandler));
            EventHandlerManager.RemoveEventHandlers(this.PreferredXPositionChanged,
                new DelegateRemover(RemovePreferredXPositionChangedHandler));
            EventHandlerManager.RemoveEventHandlers(this.PreferredYPositionChanged,
                new DelegateRemover(RemovePreferredYPositionChangedHandler));
            // After detaching, layout manager events no longer reach this wrapper's consumers
            // until Initialize attaches them again.
            DetachLayoutManagerHandlers();
            this.LayoutManager.ResetLayoutManager();

            // Initialize passes false, so the same inner control is kept for the new
            // configuration.
            if (disposeInnerControl)
            {
                this.WrappedControl.Dispose();
            }
        }

        /// <summary>
        /// Layout defaults are applied first so that the definition's properties override them.
        /// </summary>
        public virtual void SetProperties()
        {
            _layoutManager.SetLayoutDefaultValues();
            foreach (IControlProperty property in _controlDefinition.ControlProperties)
            {
                SetProperty(property.Name, property.Type, property.Value);
            }

            // Set after the loop, so on the first call the loop's own SetProperty calls do not
            // write the values back into the definition they were read from; on later calls they
            // are written back.
            this._initialPropertiesSet = true;
        }

        public string ContainerId
        {
            get { return _containerId; }
        }

        public string Id
        {
            get
            {
                return _controlDefinition.Id;
            }
        }

        public bool Initialized
        {
            get { return _initialized; }
        }

        public bool InitialPropertiesSet
        {
            get { return _initialPropertiesSet; }
        }

        /// <summary>
        /// Warning 0618 (use of an obsolete member) is suppressed around these accessors.
        /// </summary>
        public Point PreferredLocation
        {
#pragma warning disable 0618
            get
            {
                return this._layoutManager.PreferredLocation;
            }
            set
            {
                this._layoutManager.PreferredLocation = value;
            }
#pragma warning restore 0618
        }

        /// <summary>
        /// The position and size properties below do not store anything in the wrapper; each reads
        /// or writes the same property on the layout manager.
        /// </summary>
        public int PreferredXPosition
        {
            get
            {
                return this._layoutManager.PreferredXPosition;
            }
            set
            {
                this._layoutManager.PreferredXPosition = value;
            }
        }

        public int PreferredYPosition
        {
            get
            {
                return this._layoutManager.PreferredYPosition;
            }
            set
            {
                this._layoutManager.PreferredYPosition = value;
            }
        }

        public int PreferredWidth
        {
            get
            {
                return this._layoutManager.PreferredWidth;
            }
            set
            {
                this._layoutManager.PreferredWidth = value;
            }
        }

        public int PreferredHeight
        {
            get
            {
                return this._layoutManager.PreferredHeight;
            }
            set
            {
                this._layoutManager.PreferredHeight = value;
            }
        }

        public Size PreferredSize
        {
#pragma warning disable 0618
            get
            {
                return this._layoutManager.PreferredSize;
            }
            set
            {
                this._layoutManager.PreferredSize = value;
            }
#pragma warning restore 0618
        }

        public Control WrappedControl
        {
            get { return this._wrappedControl; }
        }

        public Control WrapperControl
        {
            get { return this; }
        }

        public IComposedWrapper ParentWrapper
        {
            get { return _parentWrapper; }
            set { _parentWrapper = value; }
        }

        /// <summary>
        /// Follows ParentWrapper links until one is null; a wrapper without a parent returns
        /// itself.
        /// </summary>
        public IWrapper TopWrapper
        {
            get
            {
                IWrapper wrapper = this;

                while (wrapper.ParentWrapper != null)
                {
                    wrapper = wrapper.ParentWrapper;
                }

                return wrapper;
            }
        }

        /// <summary>
        /// Returns the Plugin collection associated to the wrapper.
        /// </summary>
        public IPluginCollection Plugins
        {
            get { return _plugins; }
        }

        public AbstractLayoutManager LayoutManager
        {
            get { return this._layoutManager; }
        }
        public IControlDefinition ControlDefinition
        {
            get { return this._controlDefinition; }
        }

        /// <summary>
        /// The layout methods below each call the same operation on the layout manager.
        /// </summary>
        public void RecalculateLayout()
        {
            _layoutManager.RecalculateLayoutOfWrapper();
        }

        public void CancelLayouting()
        {
            _layoutManager.CancelLayouting();
        }
        public void ContinueLayouting()
        {
            _layoutManager.ContinueLayouting();
        }

        public void ResetLayoutCounter()
        {
            _layoutManager.ResetLayoutCounter();
        }

        public void DoLayout()
        {
            _layoutManager.DoLayout();
        }

        /// <summary>
        /// The named-member methods below pass this wrapper as the target to the member handler.
        /// </summary>
        public void RemoveEventHandler(string eventName, EventHandler handler)
        {
            _memberHandler.RemoveEventHandler(this, eventName, handler);
        }

        public void AddEventHandler(string eventName, EventHandler handler)
        {
            _memberHandler.AddEventHandler(this, eventName, handler);
        }

        public object GetProperty(string propertyName, Type propertyType)
        {
            return _memberHandler.GetProperty(this, propertyName, propertyType);
        }

        public void SetProperty(string propertyName, Type propertyType, object propertyValue)
        {
            // The value is applied before the write-back, so if the handler throws, the definition
            // is not changed.
            _memberHandler.SetProperty(this, propertyName, propertyType, propertyValue);

            // Changes made after the initial load are also stored in the control definition (not event handlers the
            // form wires at run time: a definition holds values it can save as text and load again).
            if (this._initialPropertiesSet && !typeof(Delegate).IsAssignableFrom(propertyType))
            {
                this.ControlDefinition.SetProperty(propertyName, propertyType, propertyValue);
            }
        }

        public void ExecuteMethod(string methodName)
        {
            this._memberHandler.ExecuteMethod(this, methodName);
        }

        public void ExecuteMethod(string methodName, Type[] parameterTypeArray, Object[] parameterValueArray)
        {
            this._memberHandler.ExecuteMethod(this, methodName, parameterTypeArray, parameterValueArray);
        }

        #endregion
    }
}
