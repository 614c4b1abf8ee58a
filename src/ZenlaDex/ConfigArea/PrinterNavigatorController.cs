/*
 * Hosts a printer navigator tree view in the configuration area and re-raises its user actions as
 * this controller's own events. Initialize creates the view, parents it to the component container
 * and subscribes to three view events, and ShutDown undoes this. Initialize must run before the
 * public API, which works through the view. Selection, removal and refresh requests from the view
 * are forwarded through private delegates exposed by custom event accessors. LoadNavigatorData
 * moves work onto the view's UI thread when called from another thread.
 */
using System;
using ZenlaDex;
using ZenlaDex.ConfigArea;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    public class PrinterNavigatorController : BaseConfigController
    {
        #region Constructor, Finalizer
        /// <summary>
        /// Used only to report failures in Initialize.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterNavigatorController");

        /// <summary>
        /// Null until Initialize runs and again after ShutDown. ShowView, HideView and
        /// LoadNavigatorData check for null, but UpdateNavigatorSelection does not.
        /// </summary>
        private PrinterNavigatorView view = null;

        #region NavigatorItemSelectedEvent
        public delegate void NavigatorItemSelectedEvent(object sender, PrinterNodeItemArgs PrinterNodeItemArgs);
        /// <summary>
        /// Null while nobody is subscribed, so the raising code checks it before invoking.
        /// </summary>
        private NavigatorItemSelectedEvent navigatorItemSelectedHandler; // the "event" of this class

        /// <summary>
        /// this event occurs when a navigator item is selected
        /// </summary>
        public event NavigatorItemSelectedEvent navigatorItemSelectedEvent
        {
            add
            {
                navigatorItemSelectedHandler += value;
            }
            remove
            {
                navigatorItemSelectedHandler -= value;
            }
        }
        #endregion


        #region NavigatorRemovePrinterEvent
        public delegate void NavigatorRemovePrinterEvent(object sender, long printerRef);
        /// <summary>
        /// Backing delegate for removal requests; stays null until a handler is added.
        /// </summary>
        private NavigatorRemovePrinterEvent navigatorRemovePrinterHandler;
        /// <summary>
        /// this event occurs when the printer(device) needs be removed
        /// </summary>
        public event NavigatorRemovePrinterEvent navigatorRemovePrinterEvent
        {
            add
            {
                navigatorRemovePrinterHandler += value;
            }
            remove
            {
                navigatorRemovePrinterHandler -= value;
            }
        }

        #endregion

        #region NavigatorRefreshEvent
        public delegate void NavigatorRefreshEvent(object sender);
        /// <summary>
        /// Backing delegate for refresh requests, raised both by the view and by RefreshNavigator.
        /// </summary>
        private NavigatorRefreshEvent navigatorRefreshHandler;
        /// <summary>
        /// this event occurs when the configuration tree should be refreshed
        /// </summary>
        public event NavigatorRefreshEvent navigatorRefreshEvent
        {
            add
            {
                navigatorRefreshHandler += value;
            }
            remove
            {
                navigatorRefreshHandler -= value;
            }
        }
        #endregion
        #endregion


        #region BaseController

        public PrinterNavigatorController()
            : base()
        {
        }

        public override bool Initialize()
        {
            // If this fails, the method returns before the view is created, so view stays null.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initalize() failed");
                return false;
            }

            // Create the user control
            view = new PrinterNavigatorView();
            // The view is parented before its own Initialize runs.
            view.Parent = ComponentContainer;

            // Initialize the user control
            bool ok = false;
            ok = view.Initialize();
            if (!ok)
            {
                log.Error("Initialize(): view initialization failed");
                // The view stays assigned without event subscriptions, so ShutDown still calls
                // view.ShutDown. Removing handlers that were never added has no effect.
                return false;
            }

            // Subscriptions are made only after both initializations succeed.
            view.treeNodeSelected += new PrinterNavigatorView.TreeNodeSelected(view_treeNodeSelected);
            view.refreshInstalledPrinterListEvent += new PrinterNavigatorView.RefreshInstalledPrinterListEvent(view_refreshRequest);
            view.treeNodeRemoveEvent += new PrinterNavigatorView.TreeNodeRemoveEvent(view_treeNodeRemove);
            return true;
        }

        public override void ShutDown()
        {
            try
            {
                if (view != null)
        {
                    // A new delegate instance removes the earlier one because delegates compare
                    // equal when their target and method match.
                    view.treeNodeSelected -= new PrinterNavigatorView.TreeNodeSelected(view_treeNodeSelected);                
                    view.refreshInstalledPrinterListEvent -= new PrinterNavigatorView.RefreshInstalledPrinterListEvent(view_refreshRequest);
                    view.treeNodeRemoveEvent -= new PrinterNavigatorView.TreeNodeRemoveEvent(view_treeNodeRemove);
                    view.ShutDown();
                }
                view = null;
                // If view.ShutDown throws, this call is skipped, although view has already been
                // set to null.
                base.ShutDown();
            }
            catch (Exception ex)
            {
                // Exceptions from shutdown are passed to the helper rather than thrown to the
                // caller.
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        public override void ShowView()
        {
            if (view != null)
        {
                view.Show();
            }
        }

        public override void HideView()
        {
            if (view != null)
            {
                view.Hide();
            }
        }
        #endregion

        #region ConfigAreaTree Controller Public API

        //Use this method to update the selection from the showcases when the configuration areas are raised
        public void UpdateNavigatorSelection(long NodeID)
        {
            // Throws NullReferenceException if called before Initialize or after ShutDown.
            view.UpdateNavigatorSelection(NodeID);
        }

        //Use this method to refresh the configuration tree when the printer configuration area is raised
        public void RefreshNavigator()
        {
            // Takes the same path as a refresh request from the view, but the controller is passed
            // as the sender.
            this.view_refreshRequest(this);
        }

        /// <summary>
        /// To Load the navigator data
        /// </summary>
        /// <param name="printerConfigInstalledData"></param>
        public void LoadNavigatorData(PrinterConfigInstalledData printerConfigInstalledData)
        {
            if (view != null)
            {
                // Use Invoke of the user control to avoid multi-threaded usage of the same user control, gui crash 
                if (view.InvokeRequired)
                {
                    PrinterNavigatorView.LoadNavigatorDataDelegate d = new PrinterNavigatorView.LoadNavigatorDataDelegate(view.LoadNavigatorData);
                    // BeginInvoke only queues the call, so this method may return before the view
                    // has loaded the data.
                    view.BeginInvoke(d, new object[] { printerConfigInstalledData });
                }
                else
                {
                    view.LoadNavigatorData(printerConfigInstalledData);
                }
            }
    }
        #endregion

        #region Controller EventHandler

        private void view_treeNodeSelected(object sender, PrinterNodeItemArgs PrinterNodeItemArgs)
        {
            if (navigatorItemSelectedHandler != null)
            {
                // The view is replaced by the controller as sender, so subscribers see this
                // controller.
                navigatorItemSelectedHandler(this, PrinterNodeItemArgs);
            }
        }

        private void view_treeNodeRemove(object sender, long printerAERef)
        {
            if (navigatorRemovePrinterHandler != null)
            {
                // Unlike selection, the view's original sender is passed through unchanged.
                navigatorRemovePrinterHandler(sender, printerAERef);
            }

        }

        private void view_refreshRequest(object sender)
        {
            if (navigatorRefreshHandler != null)
            {
                // The sender is either the view or this controller, depending on where the refresh
                // started.
                navigatorRefreshHandler(sender);
            }
        }

        #endregion
    }
}
