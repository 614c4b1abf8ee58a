using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.WorkList;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.QC
{
    /// <summary>
    /// this type contains all the business logic and rules for QC
    /// </summary>
    public class FixupController : BaseController, IFixupController
    {
        public enum QCOperations
        {
            Fixup = 0, 
            QuickFixup,
            Segment,
            Split,
            Merge
        }

        public const long QCColumnsListRef = -1986;

        // delegate used with QCStarted events
        public delegate void QcStarted(object sender);
        // delegate used with QCCompleted events
        public delegate void QcCompleted(object sender);
        // delegate used with QCRemovItem events
        public delegate void QcRemoveItem(object sender, PacsStudy study);
        // delegate used with QCQuickFixupItemCompleted event
        public delegate void QcQuickFixCompleted(object sender, PacsStudy study);
        // delegate used with QCActionSuccessful events
        public delegate void QcActionSuccessfulDelegate(object sender, QCSuccessEventArgs args);
        // delegate used with WorklistItemClosed events
        public delegate void WorklistItemClosedDelegate(object sender, PacsStudy study);

        // signifies a QC study should be opened for viewing
        public event OpenItemsHandler OnOpenQcItem;
        // signifies an operation has removed a work list item from its current list
        public event QcRemoveItem OnQcRemoveItem;
        // signifies some QC operation has actually completed successfully
        public event QcActionSuccessfulDelegate OnQcActionSuccessful;
        // signifies some QC operation has started
        public event QcStarted OnQcStarted;
        // signifies some QC operation has complete, and the proper action has been done
        public event QcCompleted OnQcCompleted;
        // signifes a quick fixup has completed
        public event QcQuickFixCompleted OnQcQuickFixCompleted;
        // signifies when a work list item has been removed from the given list due to a QC operation
        public event WorklistItemClosedDelegate OnWorklistItemClosed;

        public QcDialog QcDialog { get; private set; }
        private FixupModel fixupModel;

        // QC selection
        private static IQCSelection qCSelection;
        /// <summary>
        /// Static, so every controller instance shares one selection. It is handed to each detail
        /// dialog when that dialog is created.
        /// </summary>
        public static IQCSelection QCSelection 
        { 
            get { return qCSelection; }
            set { qCSelection = value; }
        }

        private ArrayList allowedModalities;
        public ArrayList AllowedModalities 
        {
            get
            {
                return allowedModalities;
            }
            set
            {
                allowedModalities = value;
            }
        }

        private List<PacsStudy> sourceStudies;
        public List<PacsStudy> SourceStudies
        {
            get
            {
                return sourceStudies;
            }
            set
            {
                sourceStudies = value;
            }
        }

        private readonly Form owner;

        // split
        private SplitDetailDialog splitDetailDialog;
        // segment
        private SegmentDetailDialog segmentDetailDialog;
        // split - flag user created a new study from split operation
        private PacsStudy splitNewStudy;
        // quick fixup - currently from workflow pane, we're changing the status of a study and
        // opening it to show the user
        private PacsStudy studyInView;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner"></param>
        public FixupController(Form owner)
        {
            // The model talks to the QC web service using the current login session.
            fixupModel = new FixupModel(new QcStudyOpsWebService(), LoginSessionStore.Instance);
            this.owner = owner;
        }


        /// <summary>
        /// cleans up any managed or unmanaged objects
        /// </summary>
        public override void ShutDown()
        {
            // dispose of the fixup model
            if (fixupModel != null)
            {
                // The model is shut down before the dialog, and every event is cleared, so no
                // listener is called after shutdown.
                fixupModel.ShutDown();
                fixupModel = null;
            }

            // dispose of the QC dialog
            if (QcDialog != null)
            {
                QcDialog.ShutDown();
                QcDialog.Dispose();
                QcDialog = null;
            }

            // unhook all event handlers
            OnOpenQcItem = null;
            OnQcActionSuccessful = null;
            OnQcStarted = null;
            OnQcCompleted = null;
            OnQcRemoveItem = null;
            OnQcQuickFixCompleted = null;
            OnWorklistItemClosed = null;
        }

        /// <summary>
        /// displays the QC dialog
        /// </summary>
        private void InitializeAndShow()
        {
            // Every call subscribes the new dialog instance, so handlers never pile up on one
            // dialog. The Model and the study lists must be assigned before Initialize reads them.
            QcDialog.OnViewImages += qcDialog_OnViewImages;
            QcDialog.Model = fixupModel;
            QcDialog.SourceStudies = sourceStudies;
            QcDialog.AllowedModalities = allowedModalities;
            // let's control initialize operations
            QcDialog.Initialize();

            // handle the closed event for when the user hits the X button
            QcDialog.Closed += qcDialog_Closed;

            // FIXUP OVERRIDE
            Screen s = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen];
            int screenWidth = s.WorkingArea.Width;
            int screenHeight = s.WorkingArea.Height;
            // Centres within the working area, which leaves out the taskbar. For example, width
            // 1920 with dialog 800 gives x = 560, which is then offset by WorkingArea.Left.
            int xLocation = (screenWidth - QcDialog.Width) / 2;
            int yLocation = (screenHeight - QcDialog.Height) / 2;
            QcDialog.Location = new Point(s.WorkingArea.Left + xLocation, s.WorkingArea.Top + yLocation);
            QcDialog.TopMost = true;
            QcDialog.Show();

            // let the work flow controller know a QC options has just 
            // been fired off
            if (OnQcStarted != null)
            {
                OnQcStarted(this);
            }
        }

        /// <summary>
        /// used to signal that our QC dialog has been closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void qcDialog_Closed(object sender, EventArgs e)
        {
            // let the worklist know that the QC operation has
            // completed
            if (OnQcCompleted != null)
            {
                OnQcCompleted(this);
            }
        }

        /// <summary>
        /// closes the appropriate QC dialog
        /// </summary>
        private void CloseQcDialog()
        {
            CloseSplitDetailDialog();
            CloseSegmentDetailDialog();

            if (QcDialog != null)
            {
                QcDialog.Close();                
            }
        }

        /// <summary>
        /// forces our split detail dialog to close
        /// </summary>
        private void CloseSplitDetailDialog()
        {
            if (splitDetailDialog != null)
            {
                splitDetailDialog.Close();
            }
        }

        /// <summary>
        /// forces our segment detail dialog to close
        /// </summary>
        private void CloseSegmentDetailDialog()
        {
            if (segmentDetailDialog != null)
            {
                segmentDetailDialog.Close();
            }
        }

        /// <summary>
        /// used to let work flow controller know that a view acquisition has been done
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="study">the PacsStudy to show</param>
        private void qcDialog_OnViewImages(object sender, PacsStudy study)
        {
            if (OnOpenQcItem != null && study != null)
            {
                ArrayList list = new ArrayList() { study };
                // QC carries it's own study to view.
                studyInView = study;
                OpenItemsEventArgs ev = new OpenItemsEventArgs(list);
                OnOpenQcItem(this, ev);
            } 
        }

        /// <summary>
        /// this method is guaranteed to shutdown the QC dialog and display
        /// the quick fixup screen
        /// </summary>
        public void QuickFixup()
        {
            // sourceStudies must be assigned before this call, or the log line throws.
            log.Debug("QuickFixup(): performing a quick fixup for: " + sourceStudies.Count + " studies");

            QuickFixupView qfView = new QuickFixupView();
            qfView.Studies = sourceStudies;
            qfView.OnQuickFixup += quickFixupView_OnQuickFixup;
            qfView.Initialize();

            // ShowDialog blocks until the view closes. Only after that is the view shut down and
            // OnQcCompleted raised.
            qfView.ShowDialog();
            qfView.ShutDown();
            qfView.Dispose();

            // new modal dialog close
            if (OnQcCompleted != null)
            {
                OnQcCompleted(this);
            }
        }

        /// <summary>
        /// used to signal that a user NEEDS to QuickFixup a study
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="study">the study to QuickFixup</param>
        /// <param name="success">were we successful?</param>
        private void quickFixupView_OnQuickFixup(object sender, PacsStudy study, ref bool success)
        {
            // The study must be a WorkListItem. The as-cast gives null for anything else, and the
            // GlobalStudyId access then throws.
            log.Debug("quickFixupView_OnQuickFixup(): quick fixing study with uid: "
                + study.GlobalStudyId.StudyUid);

            // Blocks the UI thread until the web service returns.
            FixUpStudyStatus status = fixupModel.PerformQuickFixup(study);

            switch (status)
            {
                // success
                case FixUpStudyStatus.Success:

                    log.Debug("quickFixupView_OnQuickFixup(): quick fixup study succeeded.  uid: "
                        + study.GlobalStudyId.StudyUid);
                     // The ref flag tells QuickFixupView that the fixup succeeded. Any status
                     // other than Success leaves it as the caller set it.
                     success = true;

                     if (OnQcQuickFixCompleted != null)
                     {
                         OnQcQuickFixCompleted(this, study);
                     }
                    break;

                // failure
                case FixUpStudyStatus.Failed:

                    log.Error("quickFixupView_OnQuickFixup(): quick fixup WebService failed.  uid: "
                        + study.GlobalStudyId.StudyUid);

                    break;
            }            
        }

        /// <summary>
        /// this method is guaranteed to shutdown the QC dialog and display
        /// the fixup window
        /// </summary>
        public void Fixup()
        {
            log.Debug("Fixup(): performing fixup for: " + sourceStudies.Count + " studies");

            // The previous QC dialog and any open detail dialogs are closed first. Its Closed
            // handler raises OnQcCompleted before the new dialog raises OnQcStarted.
            CloseQcDialog();
            QcDialog = new QcFixupDialog();
            (QcDialog as QcFixupDialog).OnFixup += FixupController_OnFixup;
            InitializeAndShow();
        }

        /// <summary>
        /// does the actual fixing up up a study
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="sourceStudy">the study to be fixed up</param>
        /// <param name="destinationStudy">the study to be for the destination information</param>
        /// <param name="success">true if successful; false otherwise</param>
        private void FixupController_OnFixup(object sender, PacsStudy sourceStudy, PacsStudy destinationStudy, ref bool success)
        {
            log.Debug("FixupController_OnFixup(): fixing up a study");
            bool showUnknownError = false;

            FixUpStudyStatus status = fixupModel.PerformFixup(sourceStudy, destinationStudy);

            switch (status)
            {
                case FixUpStudyStatus.Success:
                    log.Debug("FixupController_OnFixup(): Fixup study succeeded");
                    // Remember that even though we succeded we don't close the fixup dialog
                    // so as to allow users to fixup other studies.
                    success = true;
                    GenericDialog.Show(QcDialog, LR.GetString("LR_FIXUP_SUCCESSFUL"),
                        LR.GetString("LR_FIXUP"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);

                    if (OnQcActionSuccessful != null)
                    {
                        // The original sender is passed on, not this controller. The event args
                        // carry only the source study's id.
                        OnQcActionSuccessful(sender, new QCSuccessEventArgs(sourceStudy.GlobalStudyId));
                    }
                    break;

                // we were unable to fix up a study - we'll display an error at the bottom
                case FixUpStudyStatus.Failed:
                    log.Error("FixupController_OnFixup(): could not fixup study");
                    showUnknownError = true;
                    break;
            }

            // Any status other than Success or WebServiceFailed shows nothing at all.
            if (showUnknownError)
            {
                GenericDialog.Show(QcDialog, LR.GetString("LR_FIXUP_UNSUCCESSFUL"),
                    LR.GetString("LR_FIXUP"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
			}
        }

        /// <summary>
        /// this method is guaranteed to shutdown the QC dialog and display
        /// the split window
        /// </summary>
        public void Split()
        {
            log.Debug("Split(): splitting: " + sourceStudies.Count + " studies");

            // Closing first keeps only one QC dialog alive, so the QcDialog property always refers
            // to the dialog on screen.
            CloseQcDialog();
            QcDialog = new QcSplitDialog();
            (QcDialog as QcSplitDialog).OnSplit += FixupController_OnSplit;
            InitializeAndShow();
        }

        /// <summary>
        /// does the actual splitting of a study
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="sourceStudy">the source study to split</param>
        /// <param name="destinationStudy">the destination study for the split</param>
        /// <param name="newStudy">true if the destination study is new; false otherwise</param>
        private void FixupController_OnSplit(object sender, PacsStudy sourceStudy, PacsStudy destinationStudy, bool newStudy)
        {
            log.Debug("FixupController_OnSplit(): showing split detail dialog");

            // unconditionally call to show the study in a viewer
            qcDialog_OnViewImages(this, sourceStudy);

            NonDisplayableObjectElement[] nonDisplayableObjects = fixupModel.GetNonDisplayableObjects(sourceStudy.GlobalStudyId);

            // this should handle the case where a study has non-displayable objects
            bool warn = fixupModel.HasUncloneableObjects(sourceStudy.GlobalStudyId);
            bool displayStatusWarn = ShowStatusWarning(destinationStudy);
            // let's display the split dialog
            splitDetailDialog = new SplitDetailDialog()
            {
                Owner = owner,
                SourceStudy = sourceStudy,
                NonDisplayableObjects = nonDisplayableObjects,
                DestinationStudy = destinationStudy,
                QcSelection = qCSelection,
                CreatingStudy = newStudy,
                ShowStatusWarning = displayStatusWarn,
            };
            // Only a split that creates a new study keeps its destination here.
            // splitDetailDialog_OnSplitNewStudy reads this field instead of taking the destination
            // from the event, so it must be set before the dialog can raise that event.
            splitNewStudy = newStudy ? destinationStudy : null;
            splitDetailDialog.Closed += splitDetailDialog_Closed;

            // we should always begin splitting at marker 0
            splitDetailDialog.SetCurrentMarker(0);

            // hookup to split study event handler
            splitDetailDialog.OnSplitStudy += splitDetailDialog_OnSplitStudy;

            // hookup to split new study event handler
            splitDetailDialog.OnSplitNewStudy += splitDetailDialog_OnSplitNewStudy;

            // initialize the dialog
            splitDetailDialog.Initialize();

            // FIXUP OVERRIDE
            Screen s = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen];
            // The detail dialogs centre on the full screen bounds, not the working area. For
            // example, 1080 high with a dialog 700 high gives y = 190 from Bounds.Top.
            int screenWidth = s.Bounds.Width;
            int screenHeight = s.Bounds.Height;
            int xLocation = (screenWidth - splitDetailDialog.Width) / 2;
            int yLocation = (screenHeight - splitDetailDialog.Height) / 2;
            splitDetailDialog.Location = new Point(s.Bounds.Left + xLocation, s.Bounds.Top + yLocation);

            // put the qc selection below the split dialog
            QcDialog.SendToBack();
            QcDialog.Hide();
            QcDialog.TopMost = false;

            // show our split dialog
            splitDetailDialog.Show();

            // if study had non-displayable objects, show a warning
            if (warn)
            {
                GenericDialog.Show(splitDetailDialog, LR.GetString("LR_QC_NON_IMAGE_OBJECT_WARNING"),
                    LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// handles the event if the split details dialog has closed itself
        /// </summary>
        private void splitDetailDialog_Closed(object sender, EventArgs e)
        {
            if (splitDetailDialog != null)
            {
                splitDetailDialog.ShutDown();
                splitDetailDialog.Dispose();
                splitDetailDialog = null;
            }

            // The viewer is told to close the study before the QC dialog comes back. The QC dialog
            // is then shown and made topmost again, in front of the image display.
            CloseStudyInViewer();
            ShowQcDialog();
        }

        /// <summary>
        /// the user has chosen to store a portion of the split of a study, to a new study
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="sourceStudy">the original source of the split</param>
        /// <param name="objectRefs">the object refs of the study to split off</param>
        private void splitDetailDialog_OnSplitNewStudy(object sender, PacsStudy sourceStudy, long[] objectRefs)
        {
            FixUpStudyStatus status = fixupModel.PerformSplitNewStudy(sourceStudy, splitNewStudy, objectRefs);
            CheckSplitStatus(sourceStudy, status);
        }

        /// <summary>
        /// splits off a portion of a study
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="sourceStudy">the study to split</param>
        /// <param name="requests">the split requests</param>
        private void splitDetailDialog_OnSplitStudy(object sender, PacsStudy sourceStudy, SegmentSplitStudy[] requests)
        {
            // Only the first request is sent. The array must hold at least one element, or this
            // throws before any web call is made.
            FixUpStudyStatus status = fixupModel.PerformSplit(sourceStudy, requests[0]);
            CheckSplitStatus(sourceStudy, status);
        }

        /// <summary>
        /// checks the status of our split operation and displays
        /// appropriate error dialogs
        /// </summary>
        /// <param name="sourceStudy">the source study for the split operation</param>
        /// <param name="status">the split operation status</param>
        private void CheckSplitStatus(PacsStudy sourceStudy, FixUpStudyStatus status)
        {
            switch (status)
            {
                case FixUpStudyStatus.Success:
                    log.Debug("CheckSplitStatus(): split success");
                    GenericDialog.Show(QcDialog, LR.GetString("LR_SPLIT_SUCCESSFUL"),
                        LR.GetString("LR_SPLIT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                    splitDetailDialog.Close();
                    // A successful split consumes the source study. It is dropped from the QC
                    // list, and the worklist is told to remove it too.
                    QcDialog.RemoveStudy(sourceStudy);

                    if (OnQcRemoveItem != null)
                    {
                        OnQcRemoveItem(this, sourceStudy);
                    }
                    break;

                case FixUpStudyStatus.Failed:
                    log.Error("CheckSplitStatus(): split failed");
                    GenericDialog.Show(QcDialog, LR.GetString("LR_SPLIT_STUDY_FAILED"),
                        LR.GetString("LR_SPLIT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                    break;

                // Invalid input produces no message here. The detail dialog is still closed after
                // the switch.
                case FixUpStudyStatus.WebServiceInvalidInput:
                    break;

                case FixUpStudyStatus.TimedOut:
                    log.Error("CheckSplitStatus(): split timed out");
                    GenericDialog.Show(QcDialog, LR.GetString("LR_LONG_RUNNING_OPERATION"),
                        LR.GetString("LR_SPLIT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                    break;
            }

            // On success the Close above raises Closed, and splitDetailDialog_Closed then nulls
            // this field, so this check keeps the dialog from being closed twice. On every other
            // status this is the only place the detail dialog closes.
            if (splitDetailDialog != null)
            {
                splitDetailDialog.Close();            
            }
        }

        /// <summary>
        /// this method is guaranteed to shutdown the QC dialog and display
        /// the segment window
        /// </summary>
        public void Segment()
        {
            // Replaces any open QC dialog, the same way Fixup and Split do.
            CloseQcDialog();
            QcDialog = new QcSegmentDialog();
            (QcDialog as QcSegmentDialog).OnSegment += FixupController_OnSegment;
            InitializeAndShow();
        }

        /// <summary>
        /// shows the segment detail dialog for a study
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="sourceStudy">the source study to segment</param>
        /// <param name="destinationStudies">the destination studies for the segment</param>
        private void FixupController_OnSegment(object sender, PacsStudy sourceStudy, List<PacsStudy> destinationStudies)
        {
            log.Debug("FixupController_OnSplit(): showing segment detail dialog");

            // unconditionally call to show the study in a viewer
            qcDialog_OnViewImages(this, sourceStudy);

            NonDisplayableObjectElement[] nonDisplayableObjects = fixupModel.GetNonDisplayableObjects(sourceStudy.GlobalStudyId);

            // this should handle the case where a study has non-displayable objects
            bool warn = fixupModel.HasUncloneableObjects(sourceStudy.GlobalStudyId);

            // Stops at the first destination that needs a warning. With an empty list, no warning
            // is shown.
            bool displayWarn = false;
            foreach (PacsStudy destinationStudy in destinationStudies)
            {
                displayWarn = ShowStatusWarning(destinationStudy);
                if (displayWarn)
                    break;
            }

            // let's display the split dialog
            segmentDetailDialog = new SegmentDetailDialog()
            {
                Owner = owner,
                SourceStudy = sourceStudy,
                DestinationStudies = destinationStudies,
                NonDisplayableObjects = nonDisplayableObjects,
                ShowStatusWarning = displayWarn,
                QcSelection = qCSelection,
                CreatingStudy = false
            };
            // Segment never creates a study, so this is cleared. Otherwise a destination left over
            // from an earlier split could reach PerformSplitNewStudy.
            splitNewStudy = null;
            segmentDetailDialog.Closed += segmentDetailDialog_Closed;

            // we should always begin splitting at marker 0
            segmentDetailDialog.SetCurrentMarker(0);

            // hookup to split study event handler
            segmentDetailDialog.OnSegmentStudy += segmentDetailDialog_OnSegmentStudy;

            // initialize the dialog
            segmentDetailDialog.Initialize();

            // FIXUP OVERRIDE
            Screen s = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen];
            int screenWidth = s.Bounds.Width;
            int screenHeight = s.Bounds.Height;
            int xLocation = (screenWidth - segmentDetailDialog.Width) / 2;
            int yLocation = (screenHeight - segmentDetailDialog.Height) / 2;
            segmentDetailDialog.Location = new Point(s.Bounds.Left + xLocation, s.Bounds.Top + yLocation);

            // put the qc selection below the split dialog
            QcDialog.SendToBack();
            QcDialog.Hide();
            QcDialog.TopMost = false;

            // show our split dialog
            segmentDetailDialog.Show();

            // if study had non-displayable objects, show a warning
            if (warn)
            {
                GenericDialog.Show(segmentDetailDialog, LR.GetString("LR_QC_NON_IMAGE_OBJECT_WARNING"),
                    LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// handles the event if the split details dialog has closed itself
        /// </summary>
        private void segmentDetailDialog_Closed(object sender, EventArgs e)
        {
            if (segmentDetailDialog != null)
            {
                segmentDetailDialog.ShutDown();
                segmentDetailDialog.Dispose();
                segmentDetailDialog = null;
            }

            // Same order as for split: release the viewed study first, then bring back the QC
            // dialog that Split or Segment hid.
            CloseStudyInViewer();
            ShowQcDialog();
        }

        /// <summary>
        /// segments a study
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="sourceStudy">the study to segment</param>
        /// <param name="requests">the segment requests</param>
        private void segmentDetailDialog_OnSegmentStudy(object sender, PacsStudy sourceStudy, SegmentSplitStudy[] requests)
        {
            FixUpStudyStatus status = fixupModel.PerformSegment(sourceStudy, requests);

            switch (status)
            {
                case FixUpStudyStatus.Success:
                    log.Debug("segmentDetailDialog_OnSegmentStudy(): segment success");
                    // Routing runs only after the segment has succeeded. A routing failure still
                    // falls through to close the dialog and remove the source, because the segment
                    // itself has already been applied.
                    bool routeSuccess = fixupModel.RouteProcessedStudies(requests, null);
                    if (!routeSuccess)
                    {
                        log.Error("segmentDetailDialog_OnSegmentStudy(): route failed");

                        GenericDialog.Show(segmentDetailDialog, LR.GetString("LR_ALTERED_STUDIES_ROUTING_FAILED"),
                            LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        GenericDialog.Show(QcDialog, LR.GetString("LR_SEGMENT_SUCCESSFUL"),
                            LR.GetString("LR_SEGMENT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                    }

                    segmentDetailDialog.Close();                    
                    // As with split, a segmented source study leaves both the QC list and the
                    // worklist.
                    QcDialog.RemoveStudy(sourceStudy);

                    if (OnQcRemoveItem != null)
                    {
                        OnQcRemoveItem(this, sourceStudy);
                    }
                    break;

                case FixUpStudyStatus.Failed:
                    log.Error("segmentDetailDialog_OnSegmentStudy(): segment failed");
                    GenericDialog.Show(segmentDetailDialog,LR.GetString("LR_SEGMENT_FAILED"),
                        LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Warning);
                    break;

                // No message is shown for invalid input, but the detail dialog still closes below.
                case FixUpStudyStatus.WebServiceInvalidInput:
                    break;

                case FixUpStudyStatus.TimedOut:
                    log.Error("segmentDetailDialog_OnSegmentStudy(): segment timed out");
                    GenericDialog.Show(segmentDetailDialog, LR.GetString("LR_LONG_RUNNING_OPERATION"),
                        LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                    break;
            }

            // Same as for split: on success the earlier Close has already nulled the field through
            // segmentDetailDialog_Closed. Otherwise this closes the detail dialog after any
            // failure or timeout message.
            if (segmentDetailDialog != null)
            {
                segmentDetailDialog.Close();
            }
        }

        /// <summary>
        /// this method is guaranteed to shutdown the QC dialog and display
        /// the merge window
        /// </summary>
        public void Merge()
        {
            log.Debug("Merge(): merging: " + sourceStudies.Count + " studies");

            // let the worklist know that the QC operation has
            // started
            if (OnQcStarted != null)
            {
                OnQcStarted(this);
            }

            MergeView mergeView = new MergeView();
            mergeView.SourceStudies = sourceStudies;
            mergeView.OnMerge += new MergeView.RequestMergeDelegate(mergeView_OnMerge);

            // this is a hack to make modal dialogs work
            // with the WorklistControl.StartFixup link button model
            mergeView.Initialize();
            // Modal: this returns once mergeView_OnMerge closes the view or the user dismisses it,
            // and only then is the view cleaned up.
            mergeView.ShowDialog();
            mergeView.ShutDown();
            mergeView.Dispose();

            // tell the worklist our QC operation has completed
            if (OnQcCompleted != null)
            {
                OnQcCompleted(this);
            }
        }

        /// <summary>
        /// performs the requested merge operation
        /// </summary>
        /// <param name="studiesToMerge">the studies in the source selection</param>
        /// <param name="studyToMergeInto">the source to merge into</param>
        private void mergeView_OnMerge(object sender, GlobalStudyId[] studiesToMerge, GlobalStudyId studyToMergeInto)
        {
            // The MergeStatus values not listed here show no message, but they still close the
            // view.
            MergeStatus status = fixupModel.PerformMerge(studiesToMerge, studyToMergeInto);

            switch (status)
            {
                case MergeStatus.Success:
                    log.Debug("mergeView_OnMerge(): merge success");

                    GenericDialog.Show((sender as MergeView), LR.GetString("LR_MERGE_COMPLETED_SUCCESSFULLY"),
                        LR.GetString("LR_MERGE"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);

                    // let the merge view close with a successful status
                    if (OnQcActionSuccessful != null)
                    {
                        OnQcActionSuccessful(sender, new MergeSuccessEventArgs(studyToMergeInto, studiesToMerge));
                    }
                    break;

                case MergeStatus.TimedOut:
                    log.Error("mergeView_OnMerge(): merge timed out");

                    GenericDialog.Show((sender as MergeView), LR.GetString("LR_LONG_RUNNING_OPERATION"),
                        LR.GetString("LR_MERGE"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);

                    break;
                case MergeStatus.Failed:
                    log.Error("mergeView_OnMerge(): merge failed");
                    GenericDialog.Show((sender as MergeView), LR.GetString("LR_MERGE_FAIL"),
                        LR.GetString("LR_MERGE"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                    break;
            }

            // The merge view closes after every outcome, which ends the ShowDialog call in Merge.
            MergeView mergeView = sender as MergeView;
            if (mergeView != null)
            {
                mergeView.Close();
            }
        }

        /// <summary>
        /// gets the default columns to display
        /// </summary>
        /// <returns>default columns to display</returns>
        public static ArrayList DefaultQcColumns()
        {
            // Ordinals run 0 to 12 and match each column's position in the returned list.
            WorkListDataColumn column0 = new WorkListDataColumn()
            {
                Caption = "-1",
                Mapping = "",
                Ordinal = 0
            };

            WorkListDataColumn column1 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_PATIENT_ID"),
                Mapping = "patient.patient_id",
                Ordinal = 1
            };

            WorkListDataColumn column2 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_GLOBAL_PATIENT_ID"),
                Mapping = "patient.global_patient_id",
                Ordinal = 2
            };

            WorkListDataColumn column3 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_ACC_NUMBER"),
                Mapping = "study.accession_number",
                Ordinal = 3
            };

            WorkListDataColumn column4 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_PATIENT_NAME"),
                Mapping = "patient.patient_name",
                Ordinal = 4
            };

            WorkListDataColumn column5 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_MODALITY"),
                Mapping = "study.modality",
                Ordinal = 5
            };

            WorkListDataColumn column6 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_STUDY_DESCRIPTION"),
                Mapping = "study.study_description",
                Ordinal = 6
            };

            WorkListDataColumn column7 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_STUDY_DATE"),
                Mapping = "study.study_date",
                Ordinal = 7
            };

            WorkListDataColumn column8 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_STUDY_TIME"),
                Mapping = "study.study_time",
                Ordinal = 8
            };

            WorkListDataColumn column9 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_NUMBER_OF_IMAGES"),
                Mapping = "study.num_images",
                Ordinal = 9
            };

            WorkListDataColumn column10 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_HIS_VERIFIED"),
                Mapping = "study.date_time_verified",
                Ordinal = 10
            };

            WorkListDataColumn column11 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_STATION"),
                Mapping = "study.station_name",
                Ordinal = 11
            };

            WorkListDataColumn column12 = new WorkListDataColumn()
            {
                Caption = LR.GetString("LR_STATUS"),
                Mapping = "study.status",
                Ordinal = 12
            };

            // Callers receive a new list on each call, so changing it does not affect later calls.
            ArrayList columns = new ArrayList()
            {
                column0,
                column1,
                column2,
                column3,
                column4,
                column5,
                column6,
                column7,
                column8,
                column9,
                column10,
                column11,
                column12
            };

            return columns;
        }

        /// <summary>
        /// shows the QC dialog
        /// </summary>
        private void ShowQcDialog()
        {
            // Safe to call after ShutDown, when QcDialog is null. It also resets the cursor.
            if (QcDialog != null)
            {
                QcDialog.Show();
                QcDialog.TopMost = true;
                QcDialog.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// publish to anybody the event that the study is being closed.
        /// </summary>
        private void CloseStudyInViewer()
        {
            // The close notice is raised once per viewed study, then cleared so a second close
            // does nothing.
            if (studyInView != null)
            {
                if (OnWorklistItemClosed != null)
                {
                    OnWorklistItemClosed(this, studyInView);                    
                }

                studyInView = null;
            }
        }

        /// <summary>
        /// determines whether or not to show the user a warning due to the study status
        /// </summary>
        /// <param name="study">the study to test</param>
        /// <returns>true if we should warn them, false otherwise</returns>
        private bool ShowStatusWarning(PacsStudy study)
        {
            bool showWarning = false;
            PacsStudy pStudy = null;

            // Without a study UID there is no cache lookup, and then no warning.
            if (study.GlobalStudyId != null && study.GlobalStudyId.StudyUid != null)
            {
                pStudy = PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId, new string[] { "study.status" });
            }

            if (pStudy != null)
            {
                PacsStudyStatus targetState = PacsStudyStatus.Unknown;
                try
                {
                    if (pStudy.Attributes.Contains("study.status"))
                    {
                        // The cached status may not be stored as a PacsStudyStatus. A failed cast
                        // is caught below, and the status stays Unknown unless the handler changes
                        // it.
                        targetState = (PacsStudyStatus)pStudy.Attributes["study.status"];
                        log.Debug("ShowStatusWarning: Found a study status of " + targetState);
                    }
                    else
                    {
                        log.Debug("ShowStatusWarning: No status found for study.");
                        targetState = PacsStudyStatus.Unknown;
                    }
                }
                catch (InvalidCastException)
                {
                    string status = pStudy.Attributes["study.status"] as string;
                    if (status != null)
                    {
                        targetState = PACSStudyStatusElement.GetElement(status).Status;
                    }
                }
                catch (NullReferenceException) // this can happen because for some reason Attributes.Contains("") does not work
                {
                }

                // Approved and Unknown (including a missing status) need no warning. Every other
                // status warns the user.
                switch (targetState) 
                {
                    case PacsStudyStatus.Approved:
                    case PacsStudyStatus.Unknown:
                        break;
                    default:
                        log.Debug("ShowStatusWarning: Study status dicates we warn the user.");
                        showWarning = true;
                        break;
                }
            }

            return showWarning;
        }
    }
}
