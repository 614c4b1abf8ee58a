/*
 * Keeps study snapshots in step with the StudyOps web service and routes popup-menu actions on a
 * snapshot to those calls. SnapshotModel has one method per server operation. Each method builds a
 * fresh service proxy from the default login session, points it at the configured
 * "StudyOpsService" URI, copies the needed fields into ZenlaDex.Pacs.Data.StudySnapshotInfo
 * records and logs the outcome. SnapshotController owns a PopupMenuContainer and a SnapshotModel,
 * and turns the menu's rename, delete and comment events into model calls. It also re-raises the
 * menu's hide and bring-to-top events to its own subscribers. ShutDown detaches those handlers and
 * nulls the menu and model, so most of the controller cannot be used afterwards.
 */
using System;
using System.Collections.Generic;
using log4net;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using System.Windows.Forms;
using System.Drawing;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Holds no state apart from its logger. Each method creates its own proxy, so nothing is kept
    /// between calls.
    /// </summary>
    public class SnapshotModel : BaseModel
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.SnapshotModel");

        /// <summary>
        /// Sends only the snapshot's StudySnapshotRef, its new Name and the main study's
        /// GlobalStudyId. Failures are logged, not returned, so the caller cannot tell whether the
        /// rename reached the server. A null snapshotInfo throws from the first log line, outside
        /// the try, and reaches the caller.
        /// </summary>
        public void UpdateSnapshotName(SnapshotInfo snapshotInfo)
        {
            log.Debug("UpdateSnapshotName(): Begin update snapshot name. " +
                "SnapshotName: " + snapshotInfo.Name + ", " +
                "StudySnapshotRef: " + snapshotInfo.StudySnapshotRef);

            Web.Services.Proxy.StudyOpsWebService studyOpsWebService =
                new Web.Services.Proxy.StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            // The URI is read before the try but only used inside it, so a null value throws
            // inside the try and is caught there.
            Uri studyOpsServiceUri = ApplicationConfiguration.Current.GetUri("StudyOpsService");
            try
            {
                if(studyOpsWebService != null)
                {
                    studyOpsWebService.Url = studyOpsServiceUri.ToString();

                    ZenlaDex.Pacs.Data.StudySnapshotInfo sshotInfo =
                        new Data.StudySnapshotInfo();
                    sshotInfo.StudySnapshotRef = snapshotInfo.StudySnapshotRef;
                    sshotInfo.Name = snapshotInfo.Name;
                    // GSID comes from MainStudy, so MainStudy must be set. A null MainStudy throws
                    // here, and the catch below handles it.
                    sshotInfo.GSID = snapshotInfo.MainStudy.GlobalStudyId;

                    bool updateResult = studyOpsWebService.UpdateSnapshotName(sshotInfo);
                    // A false reply from the service is only logged as an error. The method still
                    // falls through to the completion log below.
                    if (updateResult == false)
                    {
                        log.Error("UpdateSnapshotName(): Update snapshot name failed. " +
                            "StudySnapshotRef: " + sshotInfo.StudySnapshotRef + ", " +
                            "Name: " + sshotInfo.Name + ", " +
                            "GSID.StudyRef: " + sshotInfo.GSID.StudyRef);
                    }
                    else
                    {
                        log.Debug("UpdateSnapshotName(): Successfully update snapshot name. " +
                            "SnapshotRef: " + sshotInfo.StudySnapshotRef + ", " +
                            "Name: " + sshotInfo.Name + ", " +
                            "GSID.StudyRef: " + sshotInfo.GSID.StudyRef);
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception, including one raised while building the request, is logged with
                // the snapshot's ref and name and then swallowed. The early return skips the
                // completion log, which lets a thrown failure be told apart from a false reply in
                // the logs.
                ExceptionLogger.LogException(ex,
                    "UpdateSnapshotName(): Could not update snapshot name. " +
                    "StudySnapshotRef: " + snapshotInfo.StudySnapshotRef + ", " +
                    "SnapshotName: " + snapshotInfo.Name, true, true);
                return;
            }
            log.Debug("UpdateSnapshotName(): Complete update snapshot name");
        }

        /// <summary>
        /// Works like UpdateSnapshotName, but maps the snapshot's comment and calls
        /// UpdateSnapshotComment. Failures are handled the same way: they are logged and never
        /// reported to the caller.
        /// </summary>
        public void UpdateSnapshotComment(SnapshotInfo snapshotInfo)
        {
            log.Debug("UpdateSnapshotComment(): Begin update snapshot comment. " +
                "SnapshotName: " + snapshotInfo.Name + ", " +
                "StudySnapshotRef: " + snapshotInfo.StudySnapshotRef + ", " +
                "Comments: " + snapshotInfo.Comments);

            Web.Services.Proxy.StudyOpsWebService studyOpsWebService =
                new Web.Services.Proxy.StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri studyOpsServiceUri = ApplicationConfiguration.Current.GetUri("StudyOpsService");
            try
            {
                if(studyOpsWebService != null)
                {
                    studyOpsWebService.Url = studyOpsServiceUri.ToString();

                    ZenlaDex.Pacs.Data.StudySnapshotInfo sshotInfo =
                        new Data.StudySnapshotInfo();
                    sshotInfo.StudySnapshotRef = snapshotInfo.StudySnapshotRef;
                    // The property names differ: the local object uses Comments, while the service
                    // record uses Comment.
                    sshotInfo.Comment = snapshotInfo.Comments;
                    sshotInfo.GSID = snapshotInfo.MainStudy.GlobalStudyId;

                    bool updateResult = studyOpsWebService.UpdateSnapshotComment(sshotInfo);
                    if (updateResult == false)
                    {
                        log.Error("UpdateSnapshotComment(): Update snapshot comment failed. " +
                            "StudySnapshotRef: " + sshotInfo.StudySnapshotRef + ", " +
                            "Comment: " + sshotInfo.Comment + ", " +
                            "GSID.StudyRef: " + sshotInfo.GSID.StudyRef);
                    }
                    else
                    {
                        log.Debug("UpdateSnapshotComment(): Successfully update snapshot comment. " +
                            "StudySnapshotRef: " + sshotInfo.StudySnapshotRef + ", " +
                            "Comment: " + sshotInfo.Comment + ", " +
                            "GSID.StudyRef: " + sshotInfo.GSID.StudyRef);
                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex,
                    "UpdateSnapshotComment(): Could not update snapshot comment. " +
                    "StudySnapshotRef: " + snapshotInfo.StudySnapshotRef + ", " +
                    "Comment: " + snapshotInfo.Comments, true, true);
                return;
            }
            log.Debug("UpdateSnapshotComment(): Complete update snapshot comment");
        }

        /// <summary>
        /// Pushes the order of a whole list of snapshots to the server in one UpdateSnapshotIndex
        /// call. Every element must be a Framework.SnapshotInfo. The list's Count is read before
        /// the try, so a null list throws to the caller.
        /// </summary>
        public void UpdateSnapshotList(System.Collections.IList infoList)
        {
            log.Debug("UpdateSnapshotList(): Begin update snapshot list with snapshot count:" + infoList.Count.ToString());

            Web.Services.Proxy.StudyOpsWebService studyOpsWebService =
                new Web.Services.Proxy.StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri studyOpsServiceUri = ApplicationConfiguration.Current.GetUri("StudyOpsService");
            try
            {
                if(studyOpsWebService != null)
                {
                    studyOpsWebService.Url = studyOpsServiceUri.ToString();
                    // Builds one service record per list element, in list order. For three
                    // snapshots with indexes 0, 1 and 2, the array holds three records that carry
                    // only ref, Index and GSID; name and comment are not copied.
                    ZenlaDex.Pacs.Data.StudySnapshotInfo[] snapshotList =
                        new Data.StudySnapshotInfo[infoList.Count];
                    for(int i = 0; i < infoList.Count; i++)
                    {
                        snapshotList[i] = new Data.StudySnapshotInfo();
                        // The as-cast yields null for an element of another type. The next line
                        // then throws NullReferenceException, the catch below logs it, and no
                        // records are sent.
                        Framework.SnapshotInfo info = infoList[i] as Framework.SnapshotInfo;
                        snapshotList[i].StudySnapshotRef = info.StudySnapshotRef;
                        snapshotList[i].Index = info.Index;
                        snapshotList[i].GSID = info.MainStudy.GlobalStudyId;
                    }

                    bool result = studyOpsWebService.UpdateSnapshotIndex(snapshotList);

                    if(result == false)
                    {
                        log.Error("UpdateSnapshotList(): Update snapshot index failed. " +
                            "Study snapshot list count: " + snapshotList.Length);
                    }
                    else
                    {
                        log.Debug("UpdateSnapshotList(): Successfully update snapshot index. " +
                            "Study snapshot list count: " + snapshotList.Length);
                    }


                }
            }
            catch (Exception ex)
            {
                // This log message carries no snapshot details, only that the batch failed.
                ExceptionLogger.LogException(ex, 
                    "UpdateSnapshotList(): Could not update snapshot list: ", true, true);
                return;
            }
            log.Debug("UpdateSnapshotList(): Complete update snapshot list");
        }

        /// <summary>
        /// Deletes one snapshot on the server, found by the main study's GlobalStudyId and the
        /// snapshot's StudySnapshotRef. The local snapshot list is not touched here. A null
        /// snapshotInfo throws in the first log line, outside the try.
        /// </summary>
        public void DeleteSnapshot(SnapshotInfo snapshotInfo)
        {
            log.Debug("DeleteSnapshot(): Begin delete snapshot list reference:" + snapshotInfo.StudySnapshotRef.ToString());
            Web.Services.Proxy.StudyOpsWebService studyOpsWebService =
                new Web.Services.Proxy.StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri studyOpsServiceUri = ApplicationConfiguration.Current.GetUri("StudyOpsService");
            try
            {
                if(studyOpsWebService != null)
                {
                    studyOpsWebService.Url = studyOpsServiceUri.ToString();
                    bool result = studyOpsWebService.DeleteSnapshot(snapshotInfo.MainStudy.GlobalStudyId,
                        snapshotInfo.StudySnapshotRef);

                    if(result == false)
                    {
                        log.Error("DeleteSnapshot(): Delete snapshot failed. " +
                            "StudySnapshotRef: " + snapshotInfo.StudySnapshotRef + ", " +
                            "StudyRef: " + snapshotInfo.MainStudy.GlobalStudyId.StudyRef);
                    }
                    else
                    {
                        log.Debug("DeleteSnapshot(): Successfully delete snapshot. " +
                            "StudySnapshotRef: " + snapshotInfo.StudySnapshotRef + ", " +
                            "StudyRef: " + snapshotInfo.MainStudy.GlobalStudyId.StudyRef);
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionLogger.LogException(ex, "DeleteSnapshot(): Could not delete snapshot. " +
                    "StudySnapshotRef: " + snapshotInfo.StudySnapshotRef, true, true);
                return;
            }
            log.Debug("DeleteSnapshot(): Complete delete snapshot");
        }

        /// <summary>
        /// Unlike the other model methods, this one reports back. It returns false when the service
        /// replies false or when anything throws, and true after a successful call.
        /// </summary>
        public bool AddSnapshot(SnapshotInfo snapshotInfo)
        {
            log.Debug("AddSnapshot(): Begin add snapshot list reference:" + 
                snapshotInfo.StudySnapshotRef.ToString());
            ZenlaDex.Pacs.Data.StudySnapshotInfo[] snapshotList = null;
            Web.Services.Proxy.StudyOpsWebService studyOpsWebService =
                new Web.Services.Proxy.StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri studyOpsServiceUri = ApplicationConfiguration.Current.GetUri("StudyOpsService");
            try
            {
                if(studyOpsWebService != null)
                {
                    studyOpsWebService.Url = studyOpsServiceUri.ToString();
                    // The array always has exactly one slot, so the counts logged below are always
                    // 1.
                    snapshotList = new Data.StudySnapshotInfo[1];
                    // Searches the snapshot's Studies for the entry whose StudyRef equals
                    // snapshotInfo.StudyRef. Each match overwrites slot 0, so with duplicates the
                    // last match wins. If nothing matches, the slot stays null and the array is
                    // still passed to the service.
                    for(int i = 0; i < snapshotInfo.Studies.Length; i++)
                    {
                        if(snapshotInfo.Studies[i].GlobalStudyId.StudyRef == 
                            snapshotInfo.StudyRef)
                        {
                            snapshotList[0] = new Data.StudySnapshotInfo();
                            snapshotList[0].StudyRef = 
                                snapshotInfo.Studies[i].GlobalStudyId.StudyRef;
                            snapshotList[0].Name = snapshotInfo.Name;
                            snapshotList[0].Index = snapshotInfo.Index;
                            snapshotList[0].Comment = snapshotInfo.Comments;
                            snapshotList[0].SnapshotXML = snapshotInfo.XMLSnapshot;
                            // GSID is taken from MainStudy while StudyRef comes from the matched
                            // study, so the two values can name different studies.
                            snapshotList[0].GSID = snapshotInfo.MainStudy.GlobalStudyId;
                        }
                    }

                    bool result = studyOpsWebService.AddSnapshotsToStudies(snapshotList);

                    if(result == false)
                    {
                        log.Error("AddSnapshot(): Add snapshot to study failed. " +
                            "Study snapshot list count: " + snapshotList.Length);
                        return false;
                    }
                    else
                    {
                        log.Debug("AddSnapshot(): Successfully add snapshot. " +
                            "Study snapshot list count: " + snapshotList.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex,
                    "AddSnapshot(): Could not add snapshot: ", true, true);
                return false;
            }
            log.Debug("AddSnapshot(): Complete add snapshot");
            return true;
        }

        /// <summary>
        /// Fetches every stored snapshot of a study and turns them into a StudySnapshotList. It
        /// returns null for a null study, for a study on CD (no server call is made), on any
        /// exception, and when any snapshot's XML cannot be parsed. An empty list, not null, means
        /// the study has no snapshots.
        /// </summary>
        public Framework.StudySnapshotList LoadStudySnapshotList(Framework.PacsStudy study)
        {
            if(study == null)
            {
                log.Debug("LoadStudySnapshotList(): study can't be null.");
                return null;
            }

            if (study.StudyIsOnCD)
            {
                log.Debug("LoadStudySnapshotList(): Study is on CD.");
                return null;
            }

            log.Debug("LoadStudySnapshotList(): Given study ref is: " +
                study.GlobalStudyId.StudyRef);
            Framework.StudySnapshotList studySnapshotList = null;
            Web.Services.Proxy.StudyOpsWebService studyOpsWebService =
                new Web.Services.Proxy.StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri studyOpsServiceUri = ApplicationConfiguration.Current.GetUri("StudyOpsService");
            try
            {
                if (studyOpsWebService != null)
                {
                    // Reset is called before each of the two performance log steps around
                    // LoadSnapshots. The using block disposes the timer even when the service call
                    // throws.
                    using (Instrumentation.Timestamp stopWatch = new Instrumentation.Timestamp())
                    {
                        studyOpsWebService.Url = studyOpsServiceUri.ToString();

                        stopWatch.Reset();
                        ClientPerformanceLogger.LogOpenStudyImageDisplayedStep(stopWatch,
                            "studyOpsWebService.LoadSnapshots() Begin");
                        ZenlaDex.Pacs.Data.StudySnapshotInfo[] sshotList =
                            studyOpsWebService.LoadSnapshots(study.GlobalStudyId);
                        stopWatch.Reset();
                        ClientPerformanceLogger.LogOpenStudyImageDisplayedStep(stopWatch,
                            "studyOpsWebService.LoadSnapshots() End");

                        // The conversion keys the list by the requested study's StudyRef, not by
                        // any ref taken from the returned records.
                        studySnapshotList = SetSnapshotInfo(
                            study.GlobalStudyId.StudyRef, sshotList);
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionLogger.LogException(ex,
                    "LoadStudySnapshotList(): Could not load snapshots for study: " +
                    study.GlobalStudyId.StudyRef, true, true);
                return null;
            }
            // This line logs the whole GlobalStudyId through ToString, while the opening log shows
            // only its StudyRef.
            log.Debug("LoadStudySnapshotList(): Complete Load snapshots for the study: " +
                study.GlobalStudyId.ToString());
            return studySnapshotList;
        }

        /// <summary>
        /// Builds a StudySnapshotList for studyRef from the server records and keeps their order. A
        /// null or empty array gives an empty list. Each record's name, creator and XML go into a
        /// new SnapshotInfo, whose Valid flag decides whether the record is usable; the ref, study
        /// ref, index and comment are then copied across.
        /// </summary>
        private Framework.StudySnapshotList SetSnapshotInfo(long studyRef, ZenlaDex.Pacs.Data.StudySnapshotInfo[] snapshotList)
        {
            log.Debug("ParseSnapshots(): Given study ref is: " + studyRef);
            Framework.StudySnapshotList studySnapshotList =
                new Framework.StudySnapshotList(studyRef);
            
            if(snapshotList == null || snapshotList.Length == 0)
            {
                log.Debug("ParseSnapshots(): Emtpy snapshot list!");
                return studySnapshotList;
            }
            foreach(ZenlaDex.Pacs.Data.StudySnapshotInfo snapshotInfo in snapshotList)
            {
                Framework.SnapshotInfo current = new Framework.SnapshotInfo(
                    snapshotInfo.Name, snapshotInfo.Creator, snapshotInfo.SnapshotXML);

                // One bad record discards the whole result. With three records where the second
                // fails to parse, the first has already been added, but the method returns null
                // and LoadStudySnapshotList passes that null on.
                if (current.Valid == false)
                {
                    log.Error("ParseSnapshots(): Snapshot XML can't be parsed. " +
                        "Name: " + snapshotInfo.Name + ", " +
                        "Creator: " + snapshotInfo.Creator + ", " +
                        "Snapshot XML: " + snapshotInfo.SnapshotXML);
                    return null;
                }
                current.StudySnapshotRef = snapshotInfo.StudySnapshotRef;
                current.StudyRef = snapshotInfo.StudyRef;
                current.Index = snapshotInfo.Index;
                current.Comments = snapshotInfo.Comment;
                studySnapshotList.AddSnapshot(current);

                log.Debug("ParseSnapshots(): Add snapshot to list. " +
                    "StudySnapshotRef: " + current.StudySnapshotRef + ", " +
                    "StudyRef: " + current.StudyRef + ", " +
                    "Index: " + current.Index + ", " +
                    "Comments: " + current.Comments);
            }
            return studySnapshotList;
        }
    }
    /// <summary>
    /// Connects the snapshot popup menu, the shared SnapshotManager and the server-side
    /// SnapshotModel. Construct it with the manager, subscribe to its two events, and call ShutDown
    /// once when done.
    /// </summary>
    public class SnapshotController : BaseController
    {
        /// <summary>
        /// Created in the constructor and set to null by ShutDown, so every method that uses it
        /// must run before ShutDown.
        /// </summary>
        private PopupMenuContainer popMenu = null;
        private SnapshotModel snapshotModel = null;
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.SnapshotController");
        /// <summary>
        /// Supplied by the caller and also handed to the popup menu. The controller reads
        /// CurrentSnapshots from it and never replaces it.
        /// </summary>
        Framework.SnapshotManager snapshotManager = null;

        /// <summary>
        /// Backing delegate for popuMenuHideEvent. PopupMenuHideCallback invokes it when the menu
        /// reports that it was hidden.
        /// </summary>
        private PopupMenuHideDelegate popupMenuHideHandler;
        /// <summary>
        /// The custom accessors keep add and remove lock-free. Each reads the current delegate and
        /// builds a new combined delegate, since delegates are immutable. CompareExchange stores
        /// the new delegate only if the field still holds the value that was read. If another
        /// thread changed the field in between, the loop retries with the newer value, so no
        /// subscription is lost.
        /// </summary>
        public event PopupMenuHideDelegate popuMenuHideEvent
        {
            add
            {
                PopupMenuHideDelegate handler = popupMenuHideHandler;
                PopupMenuHideDelegate handlerToCompare;
                do
                {
                    handlerToCompare = handler;
                    PopupMenuHideDelegate finalHandler = (PopupMenuHideDelegate) System.Delegate.Combine(handlerToCompare, value);
                    handler = System.Threading.Interlocked.CompareExchange<PopupMenuHideDelegate>(ref popupMenuHideHandler, finalHandler, handlerToCompare);
                } while (!ReferenceEquals(handler, handlerToCompare));
            }

            // Delegate.Remove takes out the last matching invocation. Removing a handler that was
            // never added leaves the delegate unchanged, and the loop normally ends after one
            // pass.
            remove
            {
                PopupMenuHideDelegate handler = popupMenuHideHandler;
                PopupMenuHideDelegate handlerToCompare;
                do
                {
                    handlerToCompare = handler;
                    PopupMenuHideDelegate finalHandler = (PopupMenuHideDelegate) System.Delegate.Remove(handlerToCompare, value);
                    handler = System.Threading.Interlocked.CompareExchange<PopupMenuHideDelegate>(ref popupMenuHideHandler, finalHandler, handlerToCompare);
                } while (!ReferenceEquals(handler, handlerToCompare));
            }
        }

        /// <summary>
        /// Forwards the popup menu's hide notification, with the original sender and arguments, to
        /// the subscribers of popuMenuHideEvent. With no subscribers it only logs.
        /// </summary>
        public void PopupMenuHideCallback(object sender, PopupMenuHideEventArgs e)
        {
            log.Debug("PopupMenuHideCallback(): Starting PopupMenuHideCallback.");

            if (this.popupMenuHideHandler != null)
            {
                this.popupMenuHideHandler(sender, e);
            }

            log.Debug("PopupMenuHideCallback(): Finishing PopupMenuHideCallback.");
        }

        /// <summary>
        /// Relays the menu's bring-to-top request to the subscribers of bringToTopMostEvent. The
        /// else branch logs when nobody is listening, so an unanswered request shows up in the
        /// debug log.
        /// </summary>
        public void BringTopMostCallback(object sender)
        {
            log.Debug("BringTopMostCallback(): Starting BringTopMostCallback.");

            if (this.bringToTopMostHandler != null)
            {
                log.Debug("BringTopMostCallback(): Firing bringToTopMostEvent event.");

                this.bringToTopMostHandler(sender);
            }
            else
            {
                log.Debug("BringTopMostCallback(): Event handler bringToTopMostEvent is null.");
            }

            log.Debug("BringTopMostCallback(): Finishing BringTopMostCallback.");
        }

        private BringToTopMostDelegate bringToTopMostHandler;
        /// <summary>
        /// Uses the same compare-and-swap add and remove loop as popuMenuHideEvent, applied to
        /// bringToTopMostHandler.
        /// </summary>
        public event BringToTopMostDelegate bringToTopMostEvent
        {
            add
            {
                BringToTopMostDelegate handler = bringToTopMostHandler;
                BringToTopMostDelegate handlerToCompare;
                do
                {
                    handlerToCompare = handler;
                    BringToTopMostDelegate finalHandler = (BringToTopMostDelegate) System.Delegate.Combine(handlerToCompare, value);
                    handler = System.Threading.Interlocked.CompareExchange<BringToTopMostDelegate>(ref bringToTopMostHandler, finalHandler, handlerToCompare);
                } while (!ReferenceEquals(handler, handlerToCompare));
            }

            remove
            {
                BringToTopMostDelegate handler = bringToTopMostHandler;
                BringToTopMostDelegate handlerToCompare;
                do
                {
                    handlerToCompare = handler;
                    BringToTopMostDelegate finalHandler = (BringToTopMostDelegate) System.Delegate.Remove(handlerToCompare, value);
                    handler = System.Threading.Interlocked.CompareExchange<BringToTopMostDelegate>(ref bringToTopMostHandler, finalHandler, handlerToCompare);
                } while (!ReferenceEquals(handler, handlerToCompare));
            }
        }

        /// <summary>
        /// Starts true. The popup menu turns it off and on through its disable and enable events,
        /// and other code can also set it through AllowMouseMoveEffect.
        /// </summary>
        private bool allowMouseMoveEffect = true;

        /// <summary>
        /// Wires seven popup menu events to this controller, and ShutDown removes the same seven,
        /// so any new subscription here needs a matching removal there. The menu's
        /// bringTopMostEvent uses BringTopMostDelegate, while this class's own event uses
        /// BringToTopMostDelegate.
        /// </summary>
        public SnapshotController(Framework.SnapshotManager source)
        {
            this.snapshotManager = source;
            this.popMenu = new PopupMenuContainer(snapshotManager);
            this.snapshotModel = new SnapshotModel();
            this.popMenu.renameSnapshot +=
                new RenameSnapshot(this.popMenu_renameSnapshot);
            this.popMenu.deleteSnapshot +=
                new DeleteSnapshot(this.popMenu_deleteSnapshot);
            this.popMenu.commentSnapshot +=
                new CommentSnapshot(this.popMenu_comment);
            this.popMenu.bringTopMostEvent += 
                new BringTopMostDelegate(this.BringTopMostCallback);
            this.popMenu.disableMouseMoveEffect += new DisableMouseMoveEffect(popMenu_disableMouseMoveEffect);
            this.popMenu.enableMouseMoveEffect += new EnableMouseMoveEffect(popMenu_enableMouseMoveEffect);
            this.popMenu.popuMenuHideEvent += new PopupMenuHideDelegate(this.PopupMenuHideCallback);
        }

        /// <summary>
        /// Handlers are removed with newly created delegates. This works because delegate equality
        /// compares target and method, not the delegate instance. Afterwards the menu and the model
        /// are null, so later calls to ShowPopupMenu or to the rename, delete, comment or order
        /// handlers throw NullReferenceException.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown(): Starting snapshot controller shutdown.");

            this.popMenu.renameSnapshot -= new RenameSnapshot(this.popMenu_renameSnapshot);
            this.popMenu.deleteSnapshot -= new DeleteSnapshot(this.popMenu_deleteSnapshot);
            this.popMenu.commentSnapshot -= new CommentSnapshot(this.popMenu_comment);
            this.popMenu.disableMouseMoveEffect -= new DisableMouseMoveEffect(popMenu_disableMouseMoveEffect);
            this.popMenu.enableMouseMoveEffect -= new EnableMouseMoveEffect(popMenu_enableMouseMoveEffect);
            this.popMenu.popuMenuHideEvent -= new PopupMenuHideDelegate(this.PopupMenuHideCallback);
            this.popMenu.bringTopMostEvent -= new BringTopMostDelegate(this.BringTopMostCallback);

            this.popMenu.ShutDonw();
            this.popMenu = null;
            this.snapshotModel = null;

            log.Debug("ShutDown(): Finishing snapshot controller shutdown.");
        }

        /// <summary>
        /// Places the shared menu at location, attaches the snapshot it acts on, then shows the
        /// menu and brings it to the front. ssi must not be null, because its Name is read for
        /// logging first.
        /// </summary>
        public void ShowPopupMenu(Point location, Framework.SnapshotInfo ssi)
        {
            log.Debug("ShowPopupMenu(): Starting show popup menu. " +
                "location: " + location.ToString() + ", " +
                "SnapshotName: " + ssi.Name);

            popMenu.Location = location;
            popMenu.snapshotInfo = ssi;
            popMenu.Show();
            popMenu.BringToFront();

            log.Debug("ShowPopupMenu(): Finishing show popup menu.");
        }

        /// <summary>
        /// Applies the rename to the local SnapshotManager first and then to the server. A server
        /// failure is only logged, so the local name stays changed.
        /// </summary>
        public void popMenu_renameSnapshot(object sender, SnapshotEventArgs e)
        {
            log.Debug("popMenu_renameSnapshot(): Starting rename snapshot event. " +
                "SnapshotName: " + e.SnapshotInfo.Name);

            snapshotManager.UpdateSnapshot(e.SnapshotInfo);
            snapshotModel.UpdateSnapshotName(e.SnapshotInfo);

            log.Debug("popMenu_renameSnapshot(): Finishing rename snapshot event.");
        }

        /// <summary>
        /// Deletes the snapshot on the server, then sends the order of the manager's current
        /// snapshots so the stored indexes follow the list as the manager now holds it. Both steps
        /// log failures instead of throwing, so the second step still runs if the first fails.
        /// </summary>
        public void popMenu_deleteSnapshot(object sender, SnapshotEventArgs e)
        {
            log.Debug("popMenu_deleteSnapshot(): Starting delete snapshot event. " +
                "SnapshotName: " + e.SnapshotInfo.Name);

            this.snapshotModel.DeleteSnapshot(e.SnapshotInfo);
            this.snapshotModel.UpdateSnapshotList(this.snapshotManager.CurrentSnapshots.Snapshots);

            log.Debug("popMenu_deleteSnapshot(): Finishing delete snapshot event.");
        }

        /// <summary>
        /// Only the server is updated here. Unlike rename, nothing is passed to SnapshotManager.
        /// </summary>
        public void popMenu_comment(object sender, SnapshotEventArgs e)
        {
            log.Debug("popMenu_comment(): Starting comment snapshot event. " +
                "SnapshotName: " + e.SnapshotInfo.Name);

            this.snapshotModel.UpdateSnapshotComment(e.SnapshotInfo);

            log.Debug("popMenu_comment(): Finishing comment snapshot event.");
        }

        /// <summary>
        /// Pushes the current order of all the manager's snapshots to the server in one batch. The
        /// Count in the log is the number of records that batch will hold.
        /// </summary>
        public void popMenu_updateSnapshotOrder()
        {
            log.Debug("popMenu_updateSnapshotOrder(): Starting update current snapshots' order event. " +
                "Current snapshot count: " + this.snapshotManager.CurrentSnapshots.Snapshots.Count);

            this.snapshotModel.UpdateSnapshotList(this.snapshotManager.CurrentSnapshots.Snapshots);

            log.Debug("popMenu_updateSnapshotOrder(): Finishing update current snapshots' order event.");
        }

        /// <summary>
        /// Raised by the popup menu and ignores sender. It clears the flag that
        /// AllowMouseMoveEffect reads, and popMenu_enableMouseMoveEffect sets it again.
        /// </summary>
        public void popMenu_disableMouseMoveEffect(object sender)
        {
            log.Debug("popMenu_disableMouseMoveEffect(): Starting popMenu_disableMouseMoveEffect. ");
            this.allowMouseMoveEffect = false;
            log.Debug("popMenu_disableMouseMoveEffect(): Finishing popMenu_disableMouseMoveEffect.");
        }

        public void popMenu_enableMouseMoveEffect(object sender)
        {
            log.Debug("popMenu_enableMouseMoveEffect(): Starting popMenu_enableMouseMoveEffect. ");
            this.allowMouseMoveEffect = true;
            log.Debug("popMenu_enableMouseMoveEffect(): Finishing popMenu_enableMouseMoveEffect.");
        }

        /// <summary>
        /// The setter writes the same field as the two menu handlers, so whichever writes last
        /// decides the value.
        /// </summary>
        public bool AllowMouseMoveEffect
        {
            get
            {
                return this.allowMouseMoveEffect ;
            }
            set
            {
                this.allowMouseMoveEffect = value;
            }
        }
    }


}
