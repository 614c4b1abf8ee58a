/*
 * Shows a small fixed-border popup form holding a three-item snapshot menu (rename, delete,
 * comments) that acts on the SnapshotInfo assigned through snapshotInfo. While the form is
 * visible, a one-second timer polls the cursor and hides the form once the cursor leaves. Rename
 * and comments open modal dialogs with viewer keyboard interaction switched off, raise their event
 * only on a Yes result, then start a one-second timer that raises the hide event again with true.
 * Delete calls SnapshotManager.DeleteSnapshot and raises deleteSnapshot. Every hide raises
 * enableMouseMoveEffect and popuMenuHideEvent, carrying the resetPauseTimer flag.
 */
using System;
using System.Windows.Forms;
using Drawing = System.Drawing;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay.Menu;

namespace ZenlaDex.Pacs.ImageDisplay
{
    // Its delegates (RenameSnapshot, DeleteSnapshot, CommentSnapshot, Disable/EnableMouseMoveEffect, PopupMenuHideDelegate)
    // are the ones of SnapshotEvents.cs and Popups.cs (sender as object), which SnapshotController's handlers fit.

    public class PopupMenuContainer : DisplayMenuContainer
    {        
        #region [Event Handlers]

        /// <summary>
        /// This is raised only when the rename dialog returns Yes. It carries the dialog's
        /// snapshotInfo rather than the object held in ssi.
        /// </summary>
        public event RenameSnapshot renameSnapshot;
        /// <summary>
        /// This is raised after snapshotManager.DeleteSnapshot has already been called for the same
        /// snapshot.
        /// </summary>
        public event DeleteSnapshot deleteSnapshot;
        public event CommentSnapshot commentSnapshot;
        /// <summary>
        /// Rename and comment clicks raise this before hiding the form. Its counterpart,
        /// enableMouseMoveEffect, is raised at the end of those clicks and also on every hide.
        /// </summary>
        public event DisableMouseMoveEffect disableMouseMoveEffect;
        public event EnableMouseMoveEffect enableMouseMoveEffect;
        /// <summary>
        /// The hide event carries resetPauseTimer. resetPauseMarkTimer_Tick raises it a second time
        /// with true, one second after a dialog closes.
        /// </summary>
        public event PopupMenuHideDelegate popuMenuHideEvent;
        public event BringTopMostDelegate bringTopMostEvent;

        #endregion

        #region [Fields and Properties]

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.PopupMenuContainer");

        /// <summary>
        /// This polls once per second while the form is shown. It stops and hides the form when the
        /// cursor is outside the client area.
        /// </summary>
        private Timer hideTimer;
        /// <summary>
        /// This acts as a one-shot delay. It is started after a rename or comment dialog closes and
        /// stopped again whenever the form is shown.
        /// </summary>
        private Timer resetPauseMarkTimer;
        /// <summary>
        /// When this is null, every menu click logs an error and skips both the dialog and the
        /// deletion.
        /// </summary>
        private SnapshotInfo ssi;

        private DisplayMenu popupMenu = new DisplayMenu();
        private DisplayMenuItem renameMenuItem = new DisplayMenuItem();
        private DisplayMenuItem deleteMenuItem = new DisplayMenuItem();
        private DisplayMenuItem commentsMenuItem = new DisplayMenuItem();
        /// <summary>
        /// This is the value sent with popuMenuHideEvent on hide. Showing the form sets it to
        /// false, and rename and comment keep it false. The hide timer and delete set it to true
        /// before hiding.
        /// </summary>
        private bool resetPauseTimer = true;
               
        public enum Snapshot_Operation
        {
            Rename,
            Delete,
            Add_Edit_Comment
        }

        /// <summary>
        /// The caller sets this before the menu is used. Rename and comment hand it to their
        /// dialogs, and delete passes it to snapshotManager.
        /// </summary>
        public SnapshotInfo snapshotInfo
        {
            get { return ssi; }
            set { ssi = value;  }
        }

        /// <summary>
        /// This is used to clear HideSnapshotMenu before each hide, to delete snapshots, and as
        /// input to the comment dialog.
        /// </summary>
        private SnapshotManager snapshotManager;

        #endregion
        
        #region [Constructors]

        /// <summary>
        /// The timers are created here but not started; OnVisibleChanged starts the hide timer when
        /// the form becomes visible. The form's client area is sized to the menu, which sits at the
        /// origin, so the form shows only the menu.
        /// </summary>
        public PopupMenuContainer(SnapshotManager source)
        {
            this.Controls.Add(popupMenu);
            snapshotManager = source;

            this.popupMenu.Location = new System.Drawing.Point(0, 0);
            // Initialize HideTimer NotificationTimer.
            hideTimer = new Timer();
            // With a one-second period, the form can stay up for about one second after the cursor
            // leaves it.
            hideTimer.Interval = 1000;
            hideTimer.Tick += new EventHandler(hideTimer_Tick);

            // Initialize HideResetTimer NotificationTimer.
            resetPauseMarkTimer = new Timer();
            // This fires one second after being started; its tick handler stops it, so it runs
            // once per start.
            resetPauseMarkTimer.Interval = 1000;
            resetPauseMarkTimer.Tick += new EventHandler(resetPauseMarkTimer_Tick);

            // Initialize SNAPSHOT menu button components.
            this.renameMenuItem.Text = LR.GetString("LR_RENAME");
            this.deleteMenuItem.Text = LR.GetString("LR_DELETE");
            this.commentsMenuItem.Text = LR.GetString("LR_COMMENTS");

            this.renameMenuItem.Click += new EventHandler(rename_click);
            this.deleteMenuItem.Click += new EventHandler(delete_click);
            this.commentsMenuItem.Click += new EventHandler(comment_click);

            // Clearing first guarantees the menu holds exactly these three items, in the order
            // rename, delete, comments.
            this.popupMenu.MenuItems.Clear();
            this.popupMenu.MenuItems.Add(this.renameMenuItem);
            this.popupMenu.MenuItems.Add(this.deleteMenuItem);
            this.popupMenu.MenuItems.Add(this.commentsMenuItem);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ClientSize = popupMenu.Size;

            renameSnapshot = null;
            deleteSnapshot = null;
            ssi = null;
        }

        #endregion

        #region [Methods]

        /// <summary>
        /// Removing with new delegate objects still detaches the constructor's handlers, because
        /// delegates with the same target and method compare equal. The timers are set to null
        /// here, so nothing that uses them should run afterwards.
        /// </summary>
        public void ShutDonw()
        {
            log.Debug("ShutDonw(): Starting popup menu container shutdown.");

            hideTimer.Tick -= new EventHandler(hideTimer_Tick);
            hideTimer = null;
            resetPauseMarkTimer.Tick -= new EventHandler(resetPauseMarkTimer_Tick);
            resetPauseMarkTimer = null;

            this.renameMenuItem.Click -= new EventHandler(rename_click);
            this.deleteMenuItem.Click -= new EventHandler(delete_click);
            this.commentsMenuItem.Click -= new EventHandler(comment_click);

            log.Debug("ShutDonw(): Finishing popup menu container shutdown.");
        }

        #endregion
        
        #region [Private Methods]

        private void hideTimer_Tick(object sender, System.EventArgs e)
        {
            log.Debug("hideTimer_Tick(): Starting hideTimer tick event.");

            // MousePosition is in screen coordinates, so it is converted before testing against
            // the client rectangle. While the cursor is inside, the method returns early, the
            // timer keeps running and the final log line is not written.
            if (this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                log.Debug("hideTimer_Tick(): The mouse cursor locate in client rectangle. Ignore Time tick event. MousePosition: " +
                    Control.MousePosition + ", ClientRectangle: " + this.ClientRectangle);
                return;
            }
            else
            {
                this.hideTimer.Stop();
                // This is set before Hide so that OnVisibleChanged, which runs inside Hide, sends
                // true with the hide event.
                this.resetPauseTimer = true;
                this.Hide();
            }

            log.Debug("hideTimer_Tick(): Finishing hideTimer tick event.");
        }

        private void resetPauseMarkTimer_Tick(object sender, System.EventArgs e)
        {
            log.Debug("resetPauseMarkTimer_Tick(): Starting resetPauseMarkTimer tick event.");

            // The timer is stopped first so that the tick happens once. The event is then raised
            // with true, because the hide that came before the dialog sent false.
            this.resetPauseMarkTimer.Stop();
            this.resetPauseTimer = true;

            this.popuMenuHideEvent(this, new PopupMenuHideEventArgs(true));

            log.Debug("resetPauseMarkTimer_Tick(): Finishing resetPauseMarkTimer tick event.");
        }

        /// <summary>
        /// Order of steps: disable mouse-move effect, hide with the flag false, run the rename
        /// dialog modally, raise renameSnapshot on Yes, bring the highlight top-most, start the
        /// reset timer, then enable mouse-move effect. When ssi is null, only the error is logged
        /// between disabling and enabling.
        /// </summary>
        private void rename_click(object sender, System.EventArgs e)
        {
            log.Debug("rename_click(): Starting rename menu click event.");

            // Disable MouseMoveEffect event.
            if (this.disableMouseMoveEffect != null)
            {
                log.Debug("rename_click(): Disable mouse move effect.");
                this.disableMouseMoveEffect(this);
            }
            else
            {
                log.Debug("rename_click(): Event handler disableMouseMoveEffect is null.");
            }

            // In "DisplayController" class, "Hide" "snapshotManager" button during
            // closing snapshot menu, so here can't hide snapshot button.
            this.resetPauseTimer = false;
            this.snapshotManager.HideSnapshotMenu = false;
            // Hide runs OnVisibleChanged synchronously, which raises popuMenuHideEvent with false
            // at this point.
            this.Hide();

            if (this.ssi != null)
            {
                SnapshotRenameDialog interactiveView = new SnapshotRenameDialog(this.ssi);

                // Keyboard interaction is switched off through BeginInvoke on DisplayViewControl,
                // so the call is queued to that control's thread. It is switched back on after
                // ShowDialog returns, and only when a viewer was found.
                StudyImageViewer viewer = DisplayController.GetStudyImageViewer();
                if (viewer != null)
                    DisplayController.DisplayViewControl.BeginInvoke(
                        (SetViewerKeyboardInteractionEnabled)viewer.SetViewerKeyboardInteractionEnabled, new object[] { false });
                System.Windows.Forms.DialogResult result = interactiveView.ShowDialog();
                if (viewer != null)
                    DisplayController.DisplayViewControl.BeginInvoke(
                        (SetViewerKeyboardInteractionEnabled)viewer.SetViewerKeyboardInteractionEnabled, new object[] { true });
                
                // Any result other than Yes skips the rename event. The top-most, dispose and
                // reset-timer steps below still run.
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    log.Debug("rename_click(): The snapshot to rename: name: " + interactiveView.snapshotInfo.Name +
                        ", XMLSnapshot: " + interactiveView.snapshotInfo.XMLSnapshot);
                    SnapshotEventArgs e1 = new SnapshotEventArgs(interactiveView.snapshotInfo);

                    if (this.renameSnapshot != null)
                    {
                        log.Debug("rename_click(): Firing renameSnapshot event. Name: " + e1.SnapshotInfo.Name +
                            ", StudySnapshotRef: " + e1.SnapshotInfo.StudySnapshotRef +
                            ", Comments: " + e1.SnapshotInfo.Comments + ", GlobalStudyId: " +
                            e1.SnapshotInfo.MainStudy.GlobalStudyId);

                        this.renameSnapshot(this, e1);
                    }
                    else
                    {
                        log.Debug("rename_click(): Event handler renameSnapshot is null.");
                    }                        
                }

                if (bringTopMostEvent != null)
                {
                    log.Debug("rename_click(): Firing bringTopMost event.");
                    bringTopMostEvent(this);
                }
                else
                {
                    log.Debug("rename_click(): Event handler bringTopMostEvent is null.");
                }

                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here explicitly.
                interactiveView.Dispose();

                interactiveView = null;
                
                // One second from now, the tick raises popuMenuHideEvent with true unless the form
                // is shown again first, because showing stops this timer.
                this.resetPauseMarkTimer.Start();
            }
            else
            {
                log.Error("rename_click(): Snapshot info is null.");
            }

            // Enable MouseMoveEffect event.
            if (this.enableMouseMoveEffect != null)
            {
                log.Debug("rename_click(): Enable mouse move effect.");
                this.enableMouseMoveEffect(this);
            }
            else
            {
                log.Debug("rename_click(): Event handler enableMouseMoveEffect is null.");
            }

            log.Debug("rename_click(): Finishing rename menu click event.");
        }

        /// <summary>
        /// No dialog is shown for delete. Because the flag is set to true before Hide, the hide
        /// event reports true at once and the reset timer is not started. ssi keeps pointing at the
        /// deleted snapshot afterwards.
        /// </summary>
        private void delete_click(object sender, System.EventArgs e)
        {
            log.Debug("delete_click(): Starting delete menu click event.");

            // Top most highlight panel.
            if (bringTopMostEvent != null)
            {
                log.Debug("delete_click(): Firing bringTopMost event.");
                bringTopMostEvent(this);
            }
            else
            {
                log.Debug("delete_click(): Event handler bringTopMostEvent is null.");
            }

            this.resetPauseTimer = true;
            this.snapshotManager.HideSnapshotMenu = false;
            this.Hide();

            if (this.ssi != null)
            {
                // Deletion happens before the event fires, so deleteSnapshot handlers see a
                // snapshot for which DeleteSnapshot has already been called.
                snapshotManager.DeleteSnapshot(this.ssi);

                SnapshotEventArgs e1 = new SnapshotEventArgs(this.ssi);
                if (this.deleteSnapshot != null)
                {
                    log.Debug("delete_click(): Firing deleteSnapshot event. Name: " + e1.SnapshotInfo.Name +
                        ", StudySnapshotRef: " + e1.SnapshotInfo.StudySnapshotRef + ", Comments: " +
                        e1.SnapshotInfo.Comments + ", GlobalStudyId: " + e1.SnapshotInfo.MainStudy.GlobalStudyId);
                    this.deleteSnapshot(this, e1);
                }
                else
                {
                    log.Debug("delete_click(): Event handler deleteSnapshot is null.");
                }
            }
            else
            {
                log.Error("delete_click(): Snapshot info is null.");
            }

            log.Debug("delete_click(): Finishing delete menu click event.");
        }

        private void comment_click(object sender, System.EventArgs e)
        {
            log.Debug("comment_click(): Starting comment menu click event.");

            // Disable MouseMoveEffect event.
            if (this.disableMouseMoveEffect != null)
            {
                log.Debug("comment_click(): Disable mouse move effect.");
                this.disableMouseMoveEffect(this);
            }
            else
            {
                log.Debug("comment_click(): Event handler disableMouseMoveEffect is null.");
            }

            // Snapshot menu close.
            this.Hide();

            // The preceding Hide already ran OnVisibleChanged with the flag still false from when
            // the form was shown. The second Hide below finds the form already hidden and raises
            // no further visibility change.
            this.resetPauseTimer = false;
            // In "DisplayController" class, "Hide" "snapshotManager" button during
            // closing snapshot menu, so here can't hide snapshot button.
            this.snapshotManager.HideSnapshotMenu = false;
            this.Hide();

            if (this.ssi != null)
            {
                // Unlike the rename dialog, this one also receives snapshotManager.
                SnapshotCommentInputDialog interactiveView =
                        new SnapshotCommentInputDialog(this.snapshotManager, this.ssi);
                // If the dialogs is not ShowDialog, it is possble not
                // receive KeyboardInteractionEnable event, so the three alarm tones lasting 10 seconds
                // appears by mistake.
                StudyImageViewer viewer = ZenlaDex.Pacs.ImageDisplay.DisplayController.GetStudyImageViewer();
                if (viewer != null)
                    ZenlaDex.Pacs.ImageDisplay.DisplayController.DisplayViewControl.BeginInvoke(
                        (SetViewerKeyboardInteractionEnabled)viewer.SetViewerKeyboardInteractionEnabled, new object[] { false });
                System.Windows.Forms.DialogResult result = interactiveView.ShowDialog();
                if (viewer != null)
                    ZenlaDex.Pacs.ImageDisplay.DisplayController.DisplayViewControl.BeginInvoke(
                        (SetViewerKeyboardInteractionEnabled)viewer.SetViewerKeyboardInteractionEnabled, new object[] { true });
                // Only Yes raises commentSnapshot, using the dialog's snapshotInfo. Other results
                // still bring the highlight top-most, dispose the dialog and start the reset
                // timer.
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    SnapshotEventArgs e1 = new SnapshotEventArgs(interactiveView.snapshotInfo);
                    if (this.commentSnapshot != null)
                    {
                        log.Debug("comment_click(): Firing commentSnapshot event. Name: " + e1.SnapshotInfo.Name +
                            ", StudySnapshotRef: " + e1.SnapshotInfo.StudySnapshotRef +
                            ", Comments: " + e1.SnapshotInfo.Comments + ", GlobalStudyId: " +
                            e1.SnapshotInfo.MainStudy.GlobalStudyId);

                        this.commentSnapshot(this, e1);
                    }
                    else
                    {
                        log.Debug("comment_click(): Event handler commentSnapshot is null.");
                    }
                }

                // Top most highlight panel.
                if (bringTopMostEvent != null)
                {
                    log.Debug("comment_click(): Firing bringTopMost event.");
                    bringTopMostEvent(this);
                }
                else
                {
                    log.Debug("comment_click(): Event handler bringTopMostEvent is null.");
                }

                interactiveView.Dispose();

                interactiveView = null;
                
                // As in rename, this makes popuMenuHideEvent fire again with true one second
                // later.
                this.resetPauseMarkTimer.Start();
            }
            else
            {
                log.Error("comment_click(): Snapshot info is null.");
            }

            // Enable MouseMoveEffect event.
            if (this.enableMouseMoveEffect != null)
            {
                log.Debug("comment_click(): Enable mouse move effect.");
                this.enableMouseMoveEffect(this);
            }
            else
            {
                log.Debug("comment_click(): Event handler enableMouseMoveEffect is null.");
            }

            log.Debug("comment_click(): Finishing comment menu click event.");
        }

        #endregion

        #region [Form Events]

        /// <summary>
        /// base.OnVisibleChanged runs first, so VisibleChanged subscribers see the change before
        /// the timers and events here. This override runs only when visibility actually changes, so
        /// a Hide on a form that is already hidden does nothing here.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            log.Debug("OnVisibleChanged(): Starting VisibilityChanged event.");

            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                log.Info("OnVisibleChanged(): Snapshot menu button is visible.");

                // Showing the form starts cursor polling and sets the flag to false. Showing also
                // stops a reset countdown that is still pending from an earlier dialog, so it
                // cannot raise the hide event while the menu is up.
                this.hideTimer.Start();
                this.resetPauseTimer = false;
                this.resetPauseMarkTimer.Stop();
            }
            else
            {
                log.Info("OnVisibleChanged(): Snapshot menu button is not visible.");

                // Hiding always stops polling, whether the hide came from the timer, a menu click
                // or elsewhere. It then raises enableMouseMoveEffect, even when a click handler
                // raises it again later.
                this.hideTimer.Stop();

                if (this.enableMouseMoveEffect != null)
                {
                    log.Debug("OnVisibleChanged(): Firing enableMouseMoveEffect event.");
                    this.enableMouseMoveEffect(this);
                }
                else
                {
                    log.Debug("OnVisibleChanged(): Event handler enableMouseMoveEffect is null.");
                }

                if (this.popuMenuHideEvent != null)
                {
                    log.Debug("OnVisibleChanged(): Firing popupMenuHide event. resetPauseTime: " + this.resetPauseTimer);
                    // The flag sent here depends on the hide path: true from the hide timer or
                    // delete, false from rename or comment.
                    this.popuMenuHideEvent(this, new PopupMenuHideEventArgs(this.resetPauseTimer));
                }
                else
                {
                    log.Debug("OnVisibleChanged(): Event handler popuMenuHideEvent is null.");
                }
            }
            log.Debug("OnVisibleChanged(): Finishing VisibilityChanged event.");
        }

        #endregion
    }
}
