using System;

using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for StationConfigNavigaterController.
	/// </summary>
	public class StationConfigNavigatorController: BaseConfigController
	{
		static readonly ILog log = LogManager.GetLogger( typeof( StationConfigNavigatorController ) );
        private StationConfigNavigatorView view;
        private StationConfigNavigatorModel model;

		/// <summary>
		/// view is only assigned in Initialize, so reading this property before Initialize throws.
		/// </summary>
		public string SelectedNodeId
		{
			get { return view.SelectedNodeId; }
		}
        #region Code Region: Delegates

        public delegate void NavigatorItemSelectedEvent( object sender, NodeItemEventArgs nodeItemEventArgs );
        public delegate void NavigatorItemConfigClearedEvent( object sender, NodeItemEventArgs nodeItemEventArgs );
        public delegate void NavigatorItemConfigRenamedEvent( object sender, NodeItemEventArgs nodeItemEventArgs );

		/// <summary>
		/// Event to listen for notifications of navigator selected items.
		/// </summary>
		public event NavigatorItemSelectedEvent navigatorItemSelectedEvent;

		/// <summary>
		/// Event to listen for notifications of navigator cleared items.
		/// </summary>
		public event NavigatorItemConfigClearedEvent navigatorItemConfigClearedEvent;
		
		/// <summary>
		/// Event to listen for notifications of configuration items being renamed.
		/// </summary>
		public event NavigatorItemConfigRenamedEvent navigatorItemConfigRenamedEvent;
		
        #endregion

		#region Code Region: Constructor
		/// <summary>
		/// Constructor for StationConfigNavigator controller.
		/// </summary>
        public StationConfigNavigatorController()
		{
		}
		#endregion
		#region Code Region: Initialize
		/// <summary>
		/// Initializes the model, view, and native controller.
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			// The base must initialize first. If it fails, no model or view is created.
			if( !base.Initialize() )
			{
				log.Error("Initialize(): call to base.Initalize() failed");
				return false;
			}
            // The model is created first because the view constructor takes it. The view is
            // parented to the container before its own Initialize runs.
            model = new StationConfigNavigatorModel();
            view = new StationConfigNavigatorView(model);

			this.view.Parent = this.ComponentContainer;


			bool success = false;

            // On a model or view failure the method returns false with both objects already
            // created. ShutDown copes with this because it only checks the fields for null.
            success = model.Initialize();
			if( !success )
			{
				log.Error("Initialize(): model initialization failed");
				return false;
			}

			success = view.Initialize(); 
            if (!success)
            {
                log.Error("Initialize(): view initialization failed");
                return false;
            }

            // View events are forwarded only after model and view have both initialized. Anything
            // the view raises during its Initialize reaches no listener.
            view.treeNodeSelected += new StationConfigNavigatorView.TreeNodeSelected(this.view_treeNodeSelected);
			view.treeNodeConfigCleared += new StationConfigNavigatorView.TreeNodeConfigCleared(this.view_treeNodeConfigCleared );
			view.treeNodeItemRenamed += new StationConfigNavigatorView.TreeNodeItemRenamed(this.view_treeNodeItemRenamed);

	        return true;
		}
		#endregion

		#region Code Region: Primary View Manipulation methods
		/// <summary>
		/// Shows the current view.
		/// </summary>
        public override void ShowView()
        {
            if (this.view != null) view.Show();
        }

        /// <summary>
		/// Hides the current view.
		/// </summary>
		public override void HideView()
		{
			if( this.view != null ) view.Hide();
		}

		///<inheritdoc />
        public override void ShutDown()
        {
            try
            {
                if (this.view != null)
                {
                    // Removing a newly created delegate works because delegate equality compares
                    // target and method.
                    view.treeNodeSelected -= new StationConfigNavigatorView.TreeNodeSelected(this.view_treeNodeSelected);
                    view.treeNodeConfigCleared -= new StationConfigNavigatorView.TreeNodeConfigCleared(this.view_treeNodeConfigCleared);
                    view.treeNodeItemRenamed -= new StationConfigNavigatorView.TreeNodeItemRenamed(this.view_treeNodeItemRenamed);
                }
                // The view shuts down before the model, the reverse of creation order.
                if( view != null ) view.ShutDown();
                if( model != null ) model.ShutDown();
                                
                base.ShutDown();
                
            }
            catch( Exception shutdownException )
            {
                // Exceptions are handed to ConfigAreaHelper instead of propagating. A throw from
                // view.ShutDown skips the model and base shutdowns.
                ConfigAreaHelper.HandleShutDownException( shutdownException );
            }
        } 
		#endregion

		#region Code Region: Misc. Public methods
		/// <summary>
		/// Tells the View that it needs to update the status of the specified navigator node.
		/// </summary>
		/// <param name="NodeID"></param>
		public void UpdateNavigatorItem( string NodeID )
		{
			// Unlike ShowView and HideView, these methods do not check view for null, so
			// Initialize must have succeeded first.
			this.view.UpdateNavigatorSection( NodeID );
		}

        /// <summary>
        /// Selects the previous node in the treeview.
        /// </summary>
        public void SelectPreviousNode()
        {
            this.view.SelectPreviousNode();
        }


        public NodeItemArgs SelectNode(string nodeID)
        {
            return this.view.SelectNode(nodeID);
        }

		#endregion

		#region Code Region: Event handlers
		// The Navigator passes its events up the chain back to the caller.

        /// <summary>
        /// Event handler if a node is selected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="nodeItemEventArgs">The <see cref="NodeItemEventArgs"/> instance containing the event data.</param>
        private void view_treeNodeSelected(object sender, NodeItemEventArgs nodeItemEventArgs)
        {
            // The controller passes itself as sender and forwards the arguments unchanged. The
            // closing debug line is logged even when nobody listens.
            if (null != this.navigatorItemSelectedEvent)
            {
                log.Debug("view_treeNodeSelected(): about to fire the navigator item selected event");
                this.navigatorItemSelectedEvent(this, nodeItemEventArgs);
            }
            log.Debug("view_treeNodeSelected(): returning from navigator item selected event");
        }

        /// <summary>
        /// Event handler when a node is cleared.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="nodeItemEventArgs">The <see cref="NodeItemEventArgs"/> instance containing the event data.</param>
        private void view_treeNodeConfigCleared(object sender, NodeItemEventArgs nodeItemEventArgs)
        {
            if (null != this.navigatorItemConfigClearedEvent)
            {
                log.Debug("view_treeNodeConfigCleared(): about to fire the navigator item cleared event");
				this.navigatorItemConfigClearedEvent( this, nodeItemEventArgs );
            }
            log.Debug("view_treeNodeConfigCleared(): returning from the navigator item cleared event");
        }

        /// <summary>
        /// Event handler when a node is renamed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="nodeItemEventArgs">The <see cref="NodeItemEventArgs"/> instance containing the event data.</param>
        private void view_treeNodeItemRenamed(object sender, NodeItemEventArgs nodeItemEventArgs)
        {
            if (null != this.navigatorItemConfigRenamedEvent)
            {
                log.Debug("view_treeNodeItemRenamed(): about to fire the navigator item renamed event");
                this.navigatorItemConfigRenamedEvent(this, nodeItemEventArgs);
            }
            log.Debug("view_treeNodeItemRenamed(): returning from the navigator item renamed event");
        }
		#endregion
	}
}
