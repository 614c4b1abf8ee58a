/*
 * Toolbar button that opens the per-screen snapshot menu below itself and keeps the menu in step
 * with that screen's SnapshotManager. Each SnapshotListChanged rebuilds the menu, hides it when
 * there are no snapshots, and in the main client state enables the button only while snapshots
 * exist. ShutDown has to run before Dispose, because Dispose clears the menu reference that
 * ShutDown uses.
 */
using System;

using System.Drawing;

using Menu = System.Windows.Forms.Menu;
using System.Windows.Forms;


using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class SnapshotMenuButton : DisplayToolbarButton
    {
        #region Protected Member Variables

        /// <summary>
        /// Gap in pixels between the menu's top edge and where OnClick puts the cursor.
        /// </summary>
        protected static readonly int DEFAULT_PADDING_PX = 4;
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.SnapshotMenuButton");
        #endregion

        #region Private Member Variables

        private SnapshotMenu menu;
        private SnapshotManager snapshotManager;

        #endregion

        public SnapshotMenuButton(DisplayButtonFactory buttonFactory,FeatureState featureState,int screen)
            : base(buttonFactory,featureState,screen)
        {
            // Get the snapshot manager instance for this screen.
            snapshotManager = SnapshotManager.GetInstance(screen);
            snapshotManager.SnapshotListChanged += Instance_SnapshotListChanged;
            // The menu is built on the same manager, so both react to its events.
            menu = new SnapshotMenu(snapshotManager);
        }

        #region Impax.Client.Display.Base.DisplayToolbarButton Event Handlers

        /// <summary>
        /// Clears the menu reference and detaches from the manager after base disposal; shutting
        /// down and disposing the menu itself is left to ShutDown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            menu = null;

            base.Dispose(disposing);

            snapshotManager.SnapshotListChanged -= Instance_SnapshotListChanged;
        }
        #endregion

        #region Private Event Handlers

        private void Instance_SnapshotListChanged(SnapshotManager source)
        {
            //Update the list of snapshot every time there's a change
            if (source.CurrentSnapshots != null && source.CurrentSnapshots.Snapshots.Count > 0)
            {
                log.Debug("Instance_SnapshotListChanged(): Update snapshot list menu. flagHide: " + source.HideSnapshotMenu);
                menu.UpdateSnapshotList(source.HideSnapshotMenu);
            }
            else
            {
                log.Debug("Instance_SnapshotListChanged(): Current snapshot list is null or no current snapshots. Update snapshot list menu and hide it.");
                menu.UpdateSnapshotList(true);
            }

            // Reset after every change, so the next change hides the menu unless the manager's
            // flag is cleared again first.
            source.HideSnapshotMenu = true;

            if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ImpaxClientState)
            {
                log.Debug("Instance_SnapshotListChanged(): Application state is Impax Client main state.");
                Feature.Enabled = ( source.CurrentSnapshots != null && source.CurrentSnapshots.Snapshots.Count > 0 );
                log.Debug("Instance_SnapshotListChanged(): Feature.Enabled: " + Feature.Enabled);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            log.Debug("OnClick(): Starting click event.");

            base.OnClick(e);

            // Only show the menu if the menu is not currently visible.
            if (!menu.Visible)
            {
                log.Debug("OnClick(): Snapshot menu is not visible.");
                // Choose the bottom left corner of the button as the point to show the menu,
                // then show the menu.
                Point pos = this.PointToScreen(new Point(0, 0));
                pos.Offset(0, this.Height);
                // Reading Handle creates the menu's window handle if it does not exist yet, before
                // Location is set.
                IntPtr screenHandle = menu.Handle;
                menu.Location = pos;
                // Move the mouse to the top center of the menu.
                pos.Offset(menu.Width / 2, DEFAULT_PADDING_PX);
                Cursor.Position = pos;
                snapshotManager.SnapshotMenuShowing = true;

                if (DisplayController.DisplayViewControl == null)
                {
                    log.Error("OnClick(): DisplayView cannot be null!");
                    return;
                }

                // Shown with the view's form as owner, which it keeps while hidden.
                menu.Show( DisplayController.DisplayViewControl.FindForm() );
            }
            else
            {
                log.Debug("OnClick(): Snapshot menu is visible.");
            }
            log.Debug("OnClick(): Finishing click event.");
        }

        #endregion

        /// <summary>
        /// Detaches from the manager, then lets menu.ShutDown detach the menu's own handlers before
        /// the menu is disposed.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown(): Starting snapshot menu button shutdown.");
            base.ShutDown();
            snapshotManager.SnapshotMenuShowing = false;

            snapshotManager.SnapshotListChanged -= Instance_SnapshotListChanged;

            menu.Controls.Clear();
            menu.ShutDown();
            menu.Dispose();
            log.Debug("ShutDown(): Finishing snapshot menu button shutdown.");
        }
    }
}
