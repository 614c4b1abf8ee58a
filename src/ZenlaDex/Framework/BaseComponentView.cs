namespace ZenlaDex.Framework {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Reflection;
    using System.Windows.Forms;
	using System.Xml;
	using System.Xml.XPath;
	using System.Globalization;
	using log4net;

	using ZenlaDex.Pacs.Framework;

	/// <summary>
    /// Summary description for BaseComponentView.
	/// </summary>
	[Serializable]
	[DesignerCategory("UserControl")]
	public class BaseComponentView : System.Windows.Forms.UserControl, IView, IControllerUser {
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Framework.BaseComponentView");

		// nonpublic constants
        private static string  containersElement   = "CONTAINERS/container";   
        private static string  nameAttribute       = "name";
        private static string  leftRelativeAttribute    = "left_relative";
        private static string  leftAbsoluteAttribute    = "left_absolute";
        private static string  rightRelativeAttribute     = "right_relative";
        private static string  rightAbsoluteAttribute     = "right_absolute";
        private static string  topRelativeAttribute      = "top_relative"; 
        private static string  topAbsoluteAttribute      = "top_absolute"; 
        private static string  bottomRelativeAttribute     = "bottom_relative";
        private static string  bottomAbsoluteAttribute     = "bottom_absolute";
        private static string  guiClassAttribute     = "gui_class";
        
		// private fields
		private readonly System.ComponentModel.Container components = null; // Required designer variable.
		private string componentName;
		private ZenlaDex.Pacs.Framework.ContainersCollection containers = null;
		private ZenlaDex.Pacs.Framework.ContainerDetail containerDetail = null;
		private static XPathDocument layoutDocument = null;

        protected EventHandler mouseEnterHandler;

        /// <summary>
        /// The collection of all containers for this view
        /// </summary>
		public ZenlaDex.Pacs.Framework.ContainersCollection Containers { get { return containers; } }

		#region construction

        /// <summary>
        /// Construct a view without a component name.
        /// </summary>
		public BaseComponentView()
		{
            ConstructorCommon();
            mouseEnterHandler = new EventHandler(BaseComponentView_MouseEnter);
            this.MouseEnter += mouseEnterHandler;
		}

        /// <summary>
        /// Common code between constructors.
        /// </summary>
        public void ConstructorCommon()
        {
            this.Name = "BaseComponentView";
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // update the styles of this control
            this.UpdateStyles();
            this.Layout += new LayoutEventHandler(BaseComponentView_Layout);
        }

        /// <summary>
        /// Construct a container with the specified name.
        /// </summary>
		public BaseComponentView(string componentName)
		{
			// the component name must not be empty!
			if (componentName.Length == 0) {
				throw new ArgumentException("name of view must not be an empty string");
			}

			// save copy of the name
			this.componentName = componentName;

			// check whether the layout was initialized
			if (layoutDocument != null) { 
				// Child containers are built before ConstructorCommon runs, so InitializeLayout
				// must have been called before any named view is created or the view gets no
				// children, because the containers collection stays null.
				SetupContainers(false);
			}

            // This constructor does not hook MouseEnter, so views built by name never run
            // InitializeTooltips through the mouse-enter path; only the parameterless constructor
            // wires that handler.
            ConstructorCommon();
        }
        #endregion construction

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )	{
                // unsubscribe from the controller
                if (Controller != null)
                {
                    // Unsubscribing on dispose keeps the controller from holding a reference to a
                    // view that is being torn down; ShutDown also unsubscribes, so the controller
                    // may see this view unsubscribe twice.
                    Controller.Unsubscribe(this);
                }
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Initialize the layout XML.
        /// </summary>
        /// <param name="layoutXml">The layout XML as either a file name or XML document.
        /// The isFile parameter determines the meaning of this parameter.  </param>
        /// <param name="isFile">True if layoutXML is a file, false if layout xml is the document in string format. </param>
        public static void InitializeLayout(string layoutXml, bool isFile) { 
            try {
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTD processing is prohibited and the resolver is cleared, so the layout can
                // reference no external entities or DTDs.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                if (isFile) {
                    // A missing file is ignored without logging, and any previously loaded layout
                    // stays in place.
                    if (File.Exists(layoutXml)) {
                        using (XmlReader reader = XmlReader.Create(layoutXml, settings)) {
                            // The layout is static and shared by every view, so loading a new one
                            // affects only views built or updated afterwards.
                            layoutDocument = new XPathDocument(reader);
                        }
                    }
                }
                else {
                    StringReader sr = new StringReader(layoutXml);
                    using (XmlReader reader = XmlReader.Create(sr, settings)) {
                        layoutDocument = new XPathDocument(reader);
                    }
                }
            }
            catch (XmlException e) { 
   			    // Only XmlException is caught; other failures, such as I/O errors while reading
   			    // the file, propagate to the caller.
   			    log.Error("InitializeLayout(): could not load layout xml", e);
            }
        }

		#region accessors

        /// <summary>
        /// Get/Set the component name
        /// </summary>
		public string ComponentName {
			get {
				return componentName;
			}
			set {
				componentName = value;
			}
		}

        /// <summary>
        /// Get/Set the containerDetail
        /// </summary>
		public ZenlaDex.Pacs.Framework.ContainerDetail ContainerDetail { 
			get {
				return containerDetail;
			}
			set {
				containerDetail = value;
			}
		}
		#endregion

        /// <summary>
        /// Set up the containers in the XML layout file.
        /// </summary>
        /// <param name="update">Indicates whether to update (true) or create (false) this container list</param>
		public virtual void SetupContainers(bool update) {

			if (layoutDocument == null) {
				log.Debug("SetupContainers()no layout document");
				return;
			}

            // don't do this part on an update
            if (!update) { 
			    containers = new ContainersCollection();
            }

			// select all container nodes within the node of the parent
			XPathNavigator navigator = layoutDocument.CreateNavigator();
			XPathNodeIterator it;

			// this is relatively inefficient, as it will eval the xpath expression for the pattern for each node.  
			string selector = "descendant::" + componentName + "/" + containersElement;
			// The selector is built by plain string concatenation, so componentName must be a
			// valid XML element name; an empty name is refused by the string constructor, and a
			// null name leaves the selector as "descendant::/CONTAINERS/container".
			it = navigator.Select(selector);

			while (it.MoveNext()) {
				// default member vars
				string name = "";
				double relativeLeft = 0.0;
				int    left_absolute = 0;
				double relativeRight = 0.0;
				int    right_absolute = 0;
				double relativeTop = 0.0;
				int    top_absolute   = 0;
				double relativeBottom   = 0.0;
				int    bottom_absolute = 0;

				XPathNodeIterator children;

				// The attributes here are named exactly the same as the containment members, so the code is verbose
				// but not hard to maintain. 

				// get all the attributes
                children = it.Current.Select("@" + nameAttribute);
                // Every attribute read here assumes the attribute is present; when it is absent,
                // MoveNext returns false and reading Current fails, which sends the exception out
                // of SetupContainers uncaught rather than skipping the node.
                children.MoveNext();
                name = children.Current.Value;

               	children = it.Current.Select("@" + leftRelativeAttribute);
				children.MoveNext();
				// Relative values are parsed with the invariant culture, so "0.5" reads the same
				// on every machine; for example, left_relative="0.5" places the left edge at half
				// the parent width before the absolute offset is applied.
				relativeLeft = System.Convert.ToDouble(children.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo);

				children = it.Current.Select("@" + leftAbsoluteAttribute);
				children.MoveNext();
				left_absolute = System.Convert.ToInt32(children.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo);

				children = it.Current.Select("@" + rightRelativeAttribute);
				children.MoveNext();
				relativeRight = System.Convert.ToDouble(children.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo);

				children = it.Current.Select("@" + rightAbsoluteAttribute);
				children.MoveNext();
				// This parse and the other absolute parses below use the current culture, unlike
				// left_absolute, so they accept only what Convert.ToInt32 accepts for that
				// culture, such as "10" or "-4".
				right_absolute = System.Convert.ToInt32(children.Current.Value);

				children = it.Current.Select("@" + topRelativeAttribute);
				children.MoveNext();
				relativeTop = System.Convert.ToDouble(children.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
				
				children = it.Current.Select("@" + topAbsoluteAttribute);
				children.MoveNext();
				top_absolute  = System.Convert.ToInt32(children.Current.Value);

				children = it.Current.Select("@" + bottomRelativeAttribute);
				children.MoveNext();
				relativeBottom  = System.Convert.ToDouble(children.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
				
				children = it.Current.Select("@" + bottomAbsoluteAttribute);
				children.MoveNext();
				bottom_absolute = System.Convert.ToInt32(children.Current.Value);

                bool viewExists = false;
                BaseComponentView containerView=null;
                ContainerDetail detail=null;

                children = it.Current.Select("@" + guiClassAttribute);

                // instantiate via reflection if a class type is specified and the view is not
                // in the update node
                if (children.MoveNext() && !update)
				{
					string msgText = children.Current.Value;

					if (msgText != null && msgText.Length > 0) {
						try
						{
                            // Type.GetType with a name that is not assembly-qualified only
                            // searches the calling assembly and mscorlib, so classes defined
                            // elsewhere must be given with their assembly name or they resolve to
                            // null and fall back to a plain BaseComponentView.
                            Type containerViewComponentType = Type.GetType(msgText);
                            if (containerViewComponentType != null)
                            {
                                if (containerViewComponentType.IsSubclassOf(typeof(BaseComponentView)))
                                {
                                    // The derived class must expose a public constructor taking a
                                    // single string; without one, GetConstructor returns null, the
                                    // Invoke call throws, and the catch below logs it and falls
                                    // back to a plain BaseComponentView.
                                    ConstructorInfo o = containerViewComponentType.GetConstructor(new Type[] { typeof(string) });
                                    containerView = o.Invoke(new object[] { name }) as BaseComponentView;
                                }
                                else
                                {
                                    log.Error("The type " + msgText + " must be derived from BaseComponentView!");
                                }
                                
                            }
						}
						catch (Exception ex) {
							log.Error("Unable to initialize item of type: " + msgText, ex);
						}
					}
				}

                // create the container
				try 
				{
                    // A failed or missing gui_class leaves containerView null here, so the plain
                    // base view is the fallback for a new child.
                    if (containerView == null && !update)
					{
                        containerView = new BaseComponentView(name);
					}

                    viewExists = false;

                    // if this is an update, get the existing containerDetail, otherwise create a new one
                    if (update)
                    {
                        // The update path matches children by control Name, which is set from the
                        // name attribute below, so names must be unique within one component or
                        // only the first match is updated.
                        foreach(Control ctrl in containers) { 
                            if (ctrl.Name == name) {
                                BaseComponentView bV = ctrl as BaseComponentView;
                                detail = bV.ContainerDetail;
                                containerView = bV;
                                viewExists = true;
                                break;
                            }
                        }                                            	
                    }

                    // create the container in the collection
                    if (!viewExists)
                    {
                        // On an update with no matching child, containerView is still null here,
                        // so the node is skipped.
                        if (containerView == null)
                        {
                            continue;
                        }
                        detail = new ContainerDetail(relativeLeft, left_absolute, relativeRight, right_absolute, relativeTop, top_absolute, relativeBottom, bottom_absolute, containerView, this);
                    }
                    else if (detail != null)
                    {
                        detail.LeftRelative= relativeLeft;
                        detail.LeftAbsolute = left_absolute;
                        detail.RightRelative = relativeRight;
                        detail.RightAbsolute = right_absolute;
                        detail.TopRelative = relativeTop;
                        detail.TopAbsolute = top_absolute;
                        detail.BottomRelative = relativeBottom;
                        detail.BottomAbsolute = bottom_absolute;
                    }
				}
				catch (Exception e) 
				{
					log.Error("SetupContainers()Caught an error parsing the XML layout document", e);
					// A parse or construction failure skips only this container node; the
					// remaining nodes are still processed.
					continue;
				}

				// initialize details of the container control
						
                containerView.ContainerDetail = detail;
		        containerView.Name = name;

                // if this isn't an update, add the container
                if (update)
                {
                    // An update replaces the entry by name in the collection but does not add the
                    // control to Controls again, because it is already a child from the initial
                    // build.
                    containers[name] = containerView;
                }
                else
                {
                    containers.Add(containerView);
                    // Adding to Controls makes the child part of this control's layout, and the
                    // Layout handler then positions it from its ContainerDetail.
                    this.Controls.Add(containerView);
                }

			    containerView.Text = name;

				if (!update) 
				{
					containerView.Show();
				}
			}
		}

        /// <summary>
        /// Remove the container from the view.
        /// This method assumes that the container has already been remove from it's parent.
        /// </summary>
        /// <param name="componentIdentifier"></param>
        public void HideContainer(string componentIdentifier) {
			containers[componentIdentifier].Hide();
		}

        /// <summary>
        /// Add the container to the view.
        /// This method assumes that the container's parent and location have been set.
        /// </summary>
        /// <param name="componentIdentifier"></param>
		public void ShowContainer(string componentIdentifier) {
            containers[componentIdentifier].Show();
		}

        /// <summary>
        /// Get the container with the specified identifier
        /// </summary>
        /// <param name="componentIdentifier"></param>
        /// <returns></returns>
		public virtual System.Windows.Forms.Control GetContainer(string componentIdentifier) { 
			return containers[componentIdentifier];
		}

        /// <summary>
        /// Get the container with the specified identifier
        /// </summary>
        /// <param name="componentIdentifier"></param>
        /// <returns></returns>
        public virtual System.Windows.Forms.Control GetContainer(string componentIdentifier, string componentData)
        {
            return containers[componentIdentifier];
        }


        /// <summary>
        /// Shutdown
        /// </summary>
        public virtual void ShutDown()
        {
            // Removing the handler here covers views that are shut down before the mouse ever
            // entered them.
            this.MouseEnter -= mouseEnterHandler;
            mouseEnterHandler = null;

            // A new delegate created over the same target and method compares equal, so this
            // removal succeeds even though it is not the instance that was added.
            this.Layout -= new LayoutEventHandler(BaseComponentView_Layout);

            if (containerDetail != null)
            {
                containerDetail.Clear();
                containerDetail = null;
            }

            if (containers != null)
            {
                containers.Clear();
                containers = null;
            }

            if (Controller != null)
            {
                Controller.Unsubscribe(this);
            }
        }

        public IController Controller { get; set; }
        #region IView Members

        /// <summary>
        /// Initialize
        /// </summary>
        /// <returns>True if this component should be initialized/started.</returns>
        public virtual bool Initialize()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Layout event for base view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseComponentView_Layout(object sender, LayoutEventArgs e)
        {
            if(containers != null)
            {
                foreach (BaseComponentView container in containers)
                {
                    // Every entry in the collection must be a BaseComponentView with a non-null
                    // ContainerDetail, or the cast or the call throws during layout.
                    container.ContainerDetail.UpdateContainerLocationAndSize();
                }
            }
        }

        /// <summary>
        /// Mouse enter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseComponentView_MouseEnter(object sender, EventArgs e)
        {
            // un-wire the mouse-enter handler
            // and free it, because it will never get called after this the first time anyway.
            // mouse enter will get called once if the mouse is within the control when it's displayed.
            this.MouseEnter -= mouseEnterHandler;
            // The handler runs at most once per view; after this it is gone, and tooltips are
            // initialized only on the first entry.
            mouseEnterHandler = null;

            // initialize tooltips
            InitializeTooltips();

        }

        protected virtual void InitializeTooltips()
        {
            
        }

        #region Pacs.Framework.IView Members

        protected bool identifyYourself = false;
        public bool IdentifyYourself
        {
            get
            {
                return identifyYourself;
            }
            set
            {
                identifyYourself = value;
            }
        }

        #endregion

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // Debug outline: the name is drawn at the top-left corner, and a one-pixel cyan
            // rectangle is drawn around the client area.
            if(identifyYourself)
            {
                using (SolidBrush sb = new SolidBrush(Color.Cyan))
                {
                    using (Pen p = new Pen(sb, 1))
                    {
                        e.Graphics.DrawString(this.Name, this.Font, sb, 0.0f, 0.0f);
                        // DrawRectangle with the full ClientRectangle puts the right and bottom
                        // edges one pixel outside the visible area, so only the top and left lines
                        // are fully shown.
                        e.Graphics.DrawRectangle(p, this.ClientRectangle);
                    }
                }
            }
        }
	}
}
