using System;
using System.Collections;
using System.Data;
using System.Xml;
using log4net;
using System.Globalization;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.TeachingFile
{
    /// <summary>
    /// Encapsulates the data and business logic pertaining to the the teaching file feature
    /// </summary>
    public class TeachingFileModel: BaseModel
    {
        /// <summary>
        /// Matched as a substring anywhere in the exception message, not as an exact error code;
        /// any message that contains this text gets the "study not fully cached" wording.
        /// </summary>
        private const string StudyNotInCache = "20501";

        /// <summary>
        /// Only used for logging; the name is a fixed string, so renaming the class does not change
        /// the logger category.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TeachingFile.TeachingFileModel");

        /// <summary>
        /// The kind of folder call made to the web service
        /// </summary>
        private enum CallState
        {
            /// <summary>
            /// Add calls AddFolder with the parent id; Update calls UpdateFolder without one.
            /// </summary>
            Add,
            Update
        }

        #region Events

        #region RefreshFolderEvent - when just the folder list needs refreshing.

        /// <summary>
        /// Defines the RefreshFolderEvent type
        /// </summary>
        /// <param name="folder">Folder information</param>
        /// <param name="folderItems">Folder item information</param>
        public delegate void RefreshFolderEvent(DataTable folder, DataTable folderItems);
        /// <summary>
        /// Backing delegate for refreshFolderEvent. It is raised only from RefreshFolders, after a
        /// new study, series or image item has been added.
        /// </summary>
        private RefreshFolderEvent refreshFolderHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event RefreshFolderEvent refreshFolderEvent
        {
            // Lock-free subscribe. It reads the current delegate, builds the combined one, and
            // publishes it only if no other thread swapped the field in between. Otherwise it
            // loops and retries, so concurrent add and remove calls never lose a subscriber.
            add
            {

                RefreshFolderEvent prevHandler;
                RefreshFolderEvent newHandler;
                do
                {
                    prevHandler = refreshFolderHandler;
                    // Delegate.Combine with a null previous value returns the new handler itself,
                    // so the first subscription needs no special case.
                    newHandler = (RefreshFolderEvent) System.Delegate.Combine(prevHandler, value);
                }
                // CompareExchange returns the value the field held before the call. A mismatch
                // with prevHandler means another thread won the race, and the loop runs again.
                while (System.Threading.Interlocked.CompareExchange(ref refreshFolderHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                RefreshFolderEvent prevHandler;
                RefreshFolderEvent newHandler;
                do
                {
                    prevHandler = refreshFolderHandler;
                    // Delegate.Remove drops the last matching occurrence. If the handler was never
                    // added, the delegate comes back unchanged, so removing an unknown handler is
                    // harmless.
                    newHandler = (RefreshFolderEvent) System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref refreshFolderHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion

        #region FolderDataLoadedEvent - loads the folder model with the folder info

        /// <summary>
        /// Defines the FolderDataLoadedEvent type
        /// </summary>
        /// <param name="folders">Folder information</param>
        /// <param name="folderItems">Folder item information</param>
        /// <param name="foldersLoadedState">State of the folder list loading</param>
        public delegate void FolderDataLoadedEvent(DataTable folders, DataTable folderItems, TeachingFileController.ListLoadedState foldersLoadedState);
        /// <summary>
        /// Backing delegate for folderDataLoadedEvent. It receives Started, Completed or Failed
        /// from the default folder load.
        /// </summary>
        private FolderDataLoadedEvent folderDataLoadedHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event FolderDataLoadedEvent folderDataLoadedEvent
        {
            add
            {
                
                FolderDataLoadedEvent prevHandler;
                FolderDataLoadedEvent newHandler;
                do
                {
                    prevHandler = folderDataLoadedHandler;
                    newHandler = (FolderDataLoadedEvent) System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref folderDataLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                FolderDataLoadedEvent prevHandler;
                FolderDataLoadedEvent newHandler;
                do
                {
                    prevHandler = folderDataLoadedHandler;
                    newHandler = (FolderDataLoadedEvent) System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref folderDataLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion

        #region StationDataLoadedEvent - loads the station service info for the banned stations.

        /// <summary>
        /// Defines the StationDataLoadedEvent type
        /// </summary>
        /// <param name="stationList">List of stations loaded</param>
        /// <param name="stationDataLoadedState">State of the station data loading</param>
        public delegate void StationDataLoadedEvent(Hashtable stationList, TeachingFileController.ListLoadedState stationDataLoadedState);
        /// <summary>
        /// Backing delegate for stationDataLoadedEvent. The Hashtable it carries is keyed as built
        /// in GetStationDetails.
        /// </summary>
        private StationDataLoadedEvent stationDataLoadedHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event StationDataLoadedEvent stationDataLoadedEvent
        {
            add
            {

                StationDataLoadedEvent prevHandler;
                StationDataLoadedEvent newHandler;
                do
                {
                    prevHandler = stationDataLoadedHandler;
                    newHandler = (StationDataLoadedEvent)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref stationDataLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                StationDataLoadedEvent prevHandler;
                StationDataLoadedEvent newHandler;
                do
                {
                    prevHandler = stationDataLoadedHandler;
                    newHandler = (StationDataLoadedEvent)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref stationDataLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion

        #region FolderAndItemsLoadedEvent - loads the folder model with the folder and folder item info

        /// <summary>
        /// Defines the FolderAndItemsLoadedEvent type
        /// </summary>
        /// <param name="folders">Folder information</param>
        /// <param name="folderItems">Folder item information</param>
        public delegate void FolderAndItemsLoadedEvent(DataTable folders, DataTable folderItems);
        /// <summary>
        /// Backing delegate for folderAndItemsLoadedEvent. It is raised after direct loads and
        /// after copy and move reloads of a parent folder.
        /// </summary>
        private FolderAndItemsLoadedEvent folderAndItemsLoadedHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event FolderAndItemsLoadedEvent folderAndItemsLoadedEvent
        {
            add
            {

                FolderAndItemsLoadedEvent prevHandler;
                FolderAndItemsLoadedEvent newHandler;
                do
                {
                    prevHandler = folderAndItemsLoadedHandler;
                    newHandler = (FolderAndItemsLoadedEvent) System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref folderAndItemsLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                FolderAndItemsLoadedEvent prevHandler;
                FolderAndItemsLoadedEvent newHandler;
                do
                {
                    prevHandler = folderAndItemsLoadedHandler;
                    newHandler = (FolderAndItemsLoadedEvent) System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref folderAndItemsLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion
        #region FamilyTreeLoadedEvent - loads the folder model with the family trees info

        /// <summary>
        /// Defines the FamilyTreeLoadedEvent type
        /// </summary>
        /// <param name="folders">Folder information</param>
        /// <param name="folderItems">Folder item information</param>
        public delegate void FamilyTreeLoadedEvent(DataTable folders, DataTable folderItems);

        /// <summary>
        /// Backing delegate for familyTreeLoadedEvent. It is raised only by GetFamilyTree.
        /// </summary>
        private FamilyTreeLoadedEvent familyTreeLoadedHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event FamilyTreeLoadedEvent familyTreeLoadedEvent
        {
            add
            {

                FamilyTreeLoadedEvent prevHandler;
                FamilyTreeLoadedEvent newHandler;
                do
                {
                    prevHandler = familyTreeLoadedHandler;
                    newHandler = (FamilyTreeLoadedEvent)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref familyTreeLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                FamilyTreeLoadedEvent prevHandler;
                FamilyTreeLoadedEvent newHandler;
                do
                {
                    prevHandler = familyTreeLoadedHandler;
                    newHandler = (FamilyTreeLoadedEvent)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref familyTreeLoadedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }
        #endregion

        #region DataUpdatedEvent - teaching file data (folders or folder items) have been updated
        /// <summary>
        /// Defines the DataUpdatedEvent type
        /// </summary>
        /// <param name="updatedData">The data that has been updated</param>
        /// <param name="dataNode">The tree view node of the updated data</param>
        public delegate void DataUpdatedEvent(DataRow updatedData, TreeNode dataNode);
        /// <summary>
        /// Backing delegate for dataUpdatedEvent. It is raised only after a folder add or update
        /// has written the returned ids into the row.
        /// </summary>
        private DataUpdatedEvent dataUpdatedHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event DataUpdatedEvent dataUpdatedEvent
        {
            add
            {

                DataUpdatedEvent prevHandler;
                DataUpdatedEvent newHandler;
                do
                {
                    prevHandler = dataUpdatedHandler;
                    newHandler = (DataUpdatedEvent) System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref dataUpdatedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                DataUpdatedEvent prevHandler;
                DataUpdatedEvent newHandler;
                do
                {
                    prevHandler = dataUpdatedHandler;
                    newHandler = (DataUpdatedEvent) System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref dataUpdatedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion

        #region ItemUpdatedEvent - teaching file item data has been updated
        /// <summary>
        /// Defines the ItemUpdatedEvent type
        /// </summary>
        /// <param name="updatedData">The item data that has been updated</param>
        public delegate void ItemUpdatedEvent(DataRow updatedData);
        /// <summary>
        /// Backing delegate for itemUpdatedEvent. UpdateFolderItem raises it whether or not the
        /// service reported changes.
        /// </summary>
        private ItemUpdatedEvent itemUpdatedHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event ItemUpdatedEvent itemUpdatedEvent
        {
            add
            {

                ItemUpdatedEvent prevHandler;
                ItemUpdatedEvent newHandler;
                do
                {
                    prevHandler = itemUpdatedHandler;
                    newHandler = (ItemUpdatedEvent) System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref itemUpdatedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                ItemUpdatedEvent prevHandler;
                ItemUpdatedEvent newHandler;
                do
                {
                    prevHandler = itemUpdatedHandler;
                    newHandler = (ItemUpdatedEvent) System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref itemUpdatedHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion

        #region TeachingFileUpdatedAsynchEvent - teaching file data has been updated
        /// <summary>
        /// Defines the TeachingFileUpdatedAsynchEvent type
        /// </summary>
        /// <param name="updatedTeachingFileData">The teaching file data that has been updated</param>
        /// <param name="updatedItemNode">the updated item node</param>
        public delegate void TeachingFileUpdatedAsynchEvent(DataRow updatedTeachingFileData, TreeNode updatedItemNode);
        /// <summary>
        /// Backing delegate for teachingFileUpdatedAsynchEvent. It is raised from the
        /// add-to-existing callbacks together with the node stored when the call started.
        /// </summary>
        private TeachingFileUpdatedAsynchEvent teachingFileUpdatedAsynchHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event TeachingFileUpdatedAsynchEvent teachingFileUpdatedAsynchEvent
        {
            add
            {

                TeachingFileUpdatedAsynchEvent prevHandler;
                TeachingFileUpdatedAsynchEvent newHandler;
                do
                {
                    prevHandler = teachingFileUpdatedAsynchHandler;
                    newHandler = (TeachingFileUpdatedAsynchEvent)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref teachingFileUpdatedAsynchHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                TeachingFileUpdatedAsynchEvent prevHandler;
                TeachingFileUpdatedAsynchEvent newHandler;
                do
                {
                    prevHandler = teachingFileUpdatedAsynchHandler;
                    newHandler = (TeachingFileUpdatedAsynchEvent)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref teachingFileUpdatedAsynchHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion
        #region ExceptionOccurredEvent - occurs when an exception occurs during a call to the web service

        /// <summary>
        /// Defines the ExceptionOccurredEvent type
        /// </summary>
        /// <param name="refreshViews">A bool stating if views need to be refreshed or not</param>
        /// <param name="msg">The message of the exception that occurred</param>
        public delegate void ExceptionOccurredEvent(bool refreshViews, string msg);
        /// <summary>
        /// Backing delegate for exceptionOccurredEvent. Its first argument tells subscribers
        /// whether views should be refreshed.
        /// </summary>
        private ExceptionOccurredEvent exceptionOccurredHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event ExceptionOccurredEvent exceptionOccurredEvent
        {
            add
            {

                ExceptionOccurredEvent prevHandler;
                ExceptionOccurredEvent newHandler;
                do
                {
                    prevHandler = exceptionOccurredHandler;
                    newHandler = (ExceptionOccurredEvent) System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref exceptionOccurredHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                ExceptionOccurredEvent prevHandler;
                ExceptionOccurredEvent newHandler;
                do
                {
                    prevHandler = exceptionOccurredHandler;
                    newHandler = (ExceptionOccurredEvent) System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref exceptionOccurredHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }

        #endregion

        #region StatusCompleteEvent - occurs when the teaching file service call is complete

        /// <summary>
        /// Defines the StatusCompleteEvent type
        /// </summary>
        public delegate void StatusCompleteEvent();
        /// <summary>
        /// Backing delegate for statusCompleteEvent. It is raised after deletes and at the end of
        /// the add callbacks on both success and failure.
        /// </summary>
        private StatusCompleteEvent statusCompleteHandler;

        /// <summary>
        /// Event handler. The controller layer attaches an event handler to be notified.
        /// </summary>
        public event StatusCompleteEvent statusCompleteEvent
        {
            add
            {

                StatusCompleteEvent prevHandler;
                StatusCompleteEvent newHandler;
                do
                {
                    prevHandler = statusCompleteHandler;
                    newHandler = (StatusCompleteEvent) System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref statusCompleteHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
            remove
            {

                StatusCompleteEvent prevHandler;
                StatusCompleteEvent newHandler;
                do
                {
                    prevHandler = statusCompleteHandler;
                    newHandler = (StatusCompleteEvent) System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref statusCompleteHandler,
                                                                    newHandler,
                                                                    prevHandler) !=
                                                                        prevHandler);
            }
        }


        #endregion

        #region AsynchExceptionOccurredEvent - called when an exception occurs outside of a known state

        /// <summary>
        /// Carries a message ready for the user. ThrowAsynchExceptionOccurredEvent chooses between
        /// a localized detail and the caller's text.
        /// </summary>
        public delegate void AsynchExceptionOccurredEvent(string errMsg);

        private AsynchExceptionOccurredEvent asynchExceptionOccurredHandler;

        public event AsynchExceptionOccurredEvent asynchExceptionOccurredEvent
        {
            add
            {
                AsynchExceptionOccurredEvent prevHandler;
                AsynchExceptionOccurredEvent newHandler;
                do
                {
                    prevHandler = asynchExceptionOccurredHandler;
                    newHandler = (AsynchExceptionOccurredEvent)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref asynchExceptionOccurredHandler, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                AsynchExceptionOccurredEvent prevHandler;
                AsynchExceptionOccurredEvent newHandler;
                do
                {
                    prevHandler = asynchExceptionOccurredHandler;
                    newHandler = (AsynchExceptionOccurredEvent)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref asynchExceptionOccurredHandler, newHandler, prevHandler) != prevHandler);
            }
        }

        #endregion

        #endregion

        #region BaseModel Overrides

        /// <summary>
        /// ShutDown must be overridden such that when the framework is shutting down the
        /// teaching file model gets a chance to cleanup, unregister for events or any other clean up needed.
        /// The derived class must manually remove its event handlers.
        /// </summary>
        public override void ShutDown()
        {
            // Clearing the backing fields drops every subscriber at once, so the model keeps no
            // references to controller objects after shutdown.
            log.Debug("ShutDown(): shutting down Teaching File Model");

            // Setting the fields directly bypasses the add and remove accessors. This is meant for
            // shutdown only, when no new subscriptions are expected.
            refreshFolderHandler = null;
            folderDataLoadedHandler = null;
            stationDataLoadedHandler = null;
            folderAndItemsLoadedHandler = null;
            familyTreeLoadedHandler = null;
            dataUpdatedHandler = null;
            itemUpdatedHandler = null;
            teachingFileUpdatedAsynchHandler = null;
            exceptionOccurredHandler = null;
            statusCompleteHandler = null;
            asynchExceptionOccurredHandler = null;
        }


        #endregion
        #region private/protected methods

        /// <summary>
        /// Update item
        /// </summary>
        /// <param name="teachingFileDataRow">A teaching file folder item with its new values</param>
        /// <param name="parentFolderId">The id of the owning folder</param>
        /// <returns>Did the update occur</returns>
        private bool UpdateFolderItem(DataRow teachingFileDataRow, GlobalFolderId parentFolderId)
        {
            // A new proxy is built per call with the default login session. The URL is read from
            // configuration each time, so a configuration change applies to the next call.
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
            TeachingFileData teachingFileData = new TeachingFileData();

            // ImportRow copies the row into a fresh dataset that is sent to the service. The
            // caller's row is not attached to that dataset.
            teachingFileData.DALTALIA_FOLDER_ITEM.ImportRow(teachingFileDataRow);

            // An exception here propagates to the public caller, and that caller rolls back the
            // edited fields.
            bool changesMade;
            using (teachingFileService)
            {
                changesMade = teachingFileService.UpdateFolderItem(teachingFileData, parentFolderId);
            }

            // The handler fires even when the service returns false, so the view always redraws
            // with the locally edited row.
            if (itemUpdatedHandler != null)
            {
                itemUpdatedHandler(teachingFileDataRow);
            }

            return changesMade;
        }


        /// <summary>
        /// Update folder data
        /// </summary>
        /// <param name="webCall">The state that this function is being called to check (add or update)</param>
        /// <param name="teachingFileData">New teaching file data</param>
        /// <param name="parentFolderId">The id of the parent folder</param>
        /// <param name="folderNode">The tree view node of the updated object</param>
        /// <returns>Returns true if any records were updated else false</returns>
        /// <exception cref="ZenlaDex.Web.Services.Proxy.SoapProxyBaseException">Thrown when an error occurs while connecting to the web service and session</exception>
        private bool UpdateFolder(CallState webCall, TeachingFileData teachingFileData, GlobalFolderId parentFolderId, TreeNode folderNode)
        {
            // Stays false for an unknown CallState, so the caller sees a failed update without an
            // exception.
            bool result = false;
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            // The CallState is logged so the log shows whether an add or an update was sent.
            log.Debug("UpdateFolder(): WebService CallState is " + webCall);
            GlobalFolderId globalFolderRef;
            using (teachingFileService)
            {
                switch (webCall)
                {
                    case CallState.Add:
                        {
                            //add a new folder
                            globalFolderRef = teachingFileService.AddFolder(teachingFileData, parentFolderId);

                            //update the dataset
                            result = ProcessGlobalFolderInfo(globalFolderRef, teachingFileData, folderNode);
                        }
                        break;
                    case CallState.Update:
                        {
                            // Returns the folder's global id. It may be null or have an empty
                            // FolderRef, and ProcessGlobalFolderInfo treats both as failure.
                            globalFolderRef = teachingFileService.UpdateFolder(teachingFileData);

                            //update the dataset
                            result = ProcessGlobalFolderInfo(globalFolderRef, teachingFileData, folderNode);
                        }
                        break;
                    default:
                        // Only reachable if a new CallState value is added without a matching case.
                        log.Debug("UpdateFolder(): Recieved an unknown CallState " + webCall);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the returned globalFolderRef and updates the teaching file datatable with the proper updated information
        /// </summary>
        /// <param name="globalFolderRef">The global folder id that was returned from the WebService call</param>
        /// <param name="teachingFileData">The teaching file data to add or update</param>
        /// <param name="folderNode">The tree view node of the updated object</param>
        /// <returns>Returns whether the global folder id was able to be processed</returns>
        private bool ProcessGlobalFolderInfo(GlobalFolderId globalFolderRef, TeachingFileData teachingFileData, TreeNode folderNode)
        {
            // A null id and an empty FolderRef both return false, and in both cases no
            // dataUpdatedEvent is raised.
            if (globalFolderRef != null)
            {
                if(!String.IsNullOrEmpty(globalFolderRef.FolderRef))
                {
                    // Only the first folder row is updated, so the data passed in must hold
                    // exactly the folder being added or renamed at index 0.
                    teachingFileData.DALTALIA_FOLDER[0].FOLDER_REF = globalFolderRef.FolderRef;
                    teachingFileData.DALTALIA_FOLDER[0].CLUSTER_ID = globalFolderRef.ClusterId;
                    // GLOBAL_FOLDER_ID stores the id's ToString form, so later code that parses
                    // this column depends on GlobalFolderId's string format.
                    teachingFileData.DALTALIA_FOLDER[0].GLOBAL_FOLDER_ID = globalFolderRef.ToString();
                    // AcceptChanges marks the rows Unchanged, so the row handed to subscribers
                    // does not look like a pending edit.
                    teachingFileData.AcceptChanges();

                    if (this.dataUpdatedHandler != null)
                    {
                        dataUpdatedHandler(teachingFileData.DALTALIA_FOLDER[0], folderNode);
                    }
                }
                else
                {
                    log.Error("ProcessGlobalFolderInfo(): Folder Ref returned was an empty string");
                    return false;
                }
              
                return true;
            }
            else
            {
                log.Error("ProcessGlobalFolderInfo(): did not return a valid global folder id");
                return false;
            }
        }

        /// <summary>
        /// Returns an XML string that represents the item comments for a teaching file
        /// </summary>
        /// <param name="itemComments">The actual comments for a teaching file</param>
        /// <param name="referenceLinksList">A list of Reference links</param>
        /// <returns>The XML that represents the teaching file comments, reference links and their associated data</returns>
        private static string GenerateItemComments(string itemComments, ArrayList referenceLinksList)
        {
            // The document is only a factory for elements. The returned string is the root's
            // OuterXml, so it has no XML declaration.
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement("TEACHING_FILE");
            // These elements are reused on every loop pass; each pass creates new instances before
            // appending.
            XmlElement teachingFile, author, title, urlElement;

            // COMMENTS always comes first, even when itemComments is empty. Example: comments "a"
            // and no links give <TEACHING_FILE><COMMENTS VALUE="a" /></TEACHING_FILE>.
            XmlElement comments = doc.CreateElement("COMMENTS");

            // SetAttribute escapes quotes, ampersands and angle brackets, so free-form comment
            // text cannot break the XML.
            comments.SetAttribute("VALUE", itemComments);

            root.AppendChild(comments);

            // A null list produces only the COMMENTS element. An empty list gives the same result.
            if (referenceLinksList != null)
            {

                foreach (object theReferenceLink in referenceLinksList)
                {
                    teachingFile = doc.CreateElement("REFERENCE_LINK");
                    // The cast throws InvalidCastException if the list holds anything other than
                    // ReferencLinkStruct, and the caller's catch then reports the failure.
                    ReferencLinkStruct currentLink = (ReferencLinkStruct)theReferenceLink;

                    if (!currentLink.Equals(null))
                    {
                        // Null fields are turned into empty strings so the Length checks and
                        // SetAttribute below always get a string.
                        string theAuthor = "", theTitle = "", theUrl = "";
                        if (currentLink.author != null)
                        {
                            theAuthor = currentLink.author;
                        }

                        if (currentLink.title != null)
                        {
                            theTitle = currentLink.title;
                        }

                        if (currentLink.url != null)
                        {
                            theUrl = currentLink.url;
                        }

                        // A link whose author, title and url are all empty is left out. One
                        // non-empty field is enough to write all three elements, with empty VALUE
                        // attributes for the rest.
                        if ((theAuthor.Length > 0) || (theTitle.Length > 0) || (theUrl.Length > 0))
                        {
                            // AUTHOR, TITLE and URL are always written together and in this order,
                            // so code reading this XML can rely on all three being present.
                            author = doc.CreateElement("AUTHOR");
                            title = doc.CreateElement("TITLE");
                            urlElement = doc.CreateElement("URL");

                            author.SetAttribute("VALUE", theAuthor);
                            title.SetAttribute("VALUE", theTitle);
                            urlElement.SetAttribute("VALUE", theUrl);

                            teachingFile.AppendChild(author);
                            teachingFile.AppendChild(title);
                            teachingFile.AppendChild(urlElement);
                            root.AppendChild(teachingFile);
                        }
                    }
                }
            }
            // Because the output is compared as a string in UpdateTeachingFileItemInformation,
            // changing the element order or attribute names makes every existing item look
            // modified.
            return root.OuterXml;
        }

        /// <summary>
        /// Builds a one-row dataset for a new study, series or image item. The callbacks read the
        /// service's reply at index 0 of the item table.
        /// </summary>
        private static TeachingFileData CreateNewFolderItem(string folderRef, string itemName, string itemObjectType)
        {
            TeachingFileEntity theTeachingFileEntities = new TeachingFileEntity();
            TeachingFileData.DALTALIA_FOLDER_ITEMRow teachingFileFolderItemRow = theTeachingFileEntities.teachingFileData.DALTALIA_FOLDER_ITEM.NewDALTALIA_FOLDER_ITEMRow();


            // Zero refs and an empty patient id fill the typed row's columns before the call. The
            // refs used afterwards come from the data the service returns.
            teachingFileFolderItemRow.ITEM_REF = 0;
            teachingFileFolderItemRow.FOLDER_REF = folderRef;
            teachingFileFolderItemRow.ITEM_NAME = itemName;
            teachingFileFolderItemRow.OBJECT_TYPE = itemObjectType;
            teachingFileFolderItemRow.ITEM_ORDINAL = 0;
            teachingFileFolderItemRow.OBJECT_REF = 0;
            teachingFileFolderItemRow.ORIGINAL_REF = 0;
            teachingFileFolderItemRow.ORIGINAL_PATIENT_ID = "";

            // The row must be added to the table, or the dataset sent to the service would have no
            // item in it.
            theTeachingFileEntities.teachingFileData.DALTALIA_FOLDER_ITEM.AddDALTALIA_FOLDER_ITEMRow(teachingFileFolderItemRow);

            return theTeachingFileEntities.teachingFileData;
        }

        /// <summary>
        /// Transverses the returned data of banned station information and creates objects of banned stations
        /// </summary>
        /// <param name="bannedStations">Customized BANNED_STATION_DATA table containing the station detail data</param>
        /// <returns>a Hashtable of banned stations with keys to each BannedStation object</returns>
        public Hashtable GetStationDetails(DataTable bannedStations)
        {
            // Keys are concatenated names, and the first row with a given key wins. Later
            // duplicates are only logged.
            Hashtable listOfStations= new Hashtable();
            BannedStation station;
            string key;
            foreach (DataRow stationDetail  in bannedStations.Rows)
            {
                station = CreateBannedStationObject(stationDetail);
                // There is no separator. For example, "CT1" + "RAD" + "MAIN" and "CT" + "1RAD" +
                // "MAIN" both give "CT1RADMAIN", so the second station would be dropped as a
                // duplicate.
                key = station.StationName + station.DepartmentName + station.InstitutionName;
                // Contains is checked first because Hashtable.Add throws ArgumentException on a
                // duplicate key, which would abort the whole list.
                if (!listOfStations.Contains(key))
                {
                    listOfStations.Add(key, station);
                }
                else
                {
                    log.Debug("GetStationDetails(): station with key: " + key + " already exists");
                }
                
            }

            return listOfStations;
        }

        /// <summary>
        /// Generate a BannedStation object from the given data
        /// </summary>
        /// <param name="stationDetail">A station data row</param>
        /// <returns>Return a BannedStation object with filled out data</returns>
        private static BannedStation CreateBannedStationObject(DataRow stationDetail)
        {
            BannedStation station = new BannedStation();
            // Uses the invariant culture, so the conversion does not depend on the user's locale.
            // A null or non-numeric STATION_REF throws, and the callback then reports Failed.
            station.StationRef = Convert.ToInt32(stationDetail["STATION_REF"], NumberFormatInfo.InvariantInfo);
            // ToString on a DBNull value gives an empty string, so missing names become "" rather
            // than null.
            station.StationName = stationDetail["STATION_NAME"].ToString();
            station.Alias = stationDetail["ALIAS"].ToString();
            station.DepartmentName = stationDetail["DEPARTMENT_NAME"].ToString();
            station.InstitutionName = stationDetail["INSTITUTION_NAME"].ToString();
            station.ClusterId = stationDetail["CLUSTER_ID"].ToString();
            // Only the exact string "T" means banned. Null, empty, DBNull, lowercase "t" or any
            // other value all count as not banned.
            if (stationDetail["IS_BANNED"] != null && !stationDetail["IS_BANNED"].Equals(string.Empty))
            {
                if (stationDetail["IS_BANNED"].Equals("T"))
                {
                    station.IsBanned = true;
                }
                else
                {
                    station.IsBanned = false;
                }
            }
            else
            {
                station.IsBanned = false;
            }
            return station;
        }

        /// <summary>
        /// Analyzes the exception message for a known exception that has an known exception message
        /// </summary>
        /// <param name="ex">The exception to check</param>
        /// <returns>Exception message in teh event of a bad local cache</returns>
        private static string CheckExceptionMessage(Exception ex)
        {
            string message = "";

            // An unmatched exception passes its raw message through unchanged. Example: a message
            // containing the StudyNotInCache text becomes the localized "not fully cached" text.
            if (ex.Message.IndexOf(StudyNotInCache) >= 0)
            {
                message += LR.GetString("LR_TEACHING_FILE_CREATION_FAILED_STUDY_NOT_FULLY_CACHED");
            }
            else
            {
                message += ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Checks the SOAP exception details in case of known exceptions and figures out if the exception has a locally specified message
        /// </summary>
        /// <param name="ex">The exception to check</param>
        /// <returns>Detailed message in case there are local language resources</returns>
        private static string CheckExceptionDetails(Exception ex)
        {
            string message = "";

            // Only proxy SOAP exceptions carry a detail. Any other exception gives an empty
            // string, so the caller's message is used.
            if (ex is ZenlaDex.Web.Services.Proxy.SoapProxyBaseException)
            {
                ZenlaDex.Web.Services.Proxy.SoapProxyBaseException soapEx = ex as ZenlaDex.Web.Services.Proxy.SoapProxyBaseException;
                // Matched by the server-side exception type name. If that type is renamed on the
                // service, this localized message stops appearing.
                if ((soapEx.SoapExceptionDetail != null) && (soapEx.SoapExceptionDetail.ExceptionType.Equals("ZenlaDex.Pacs.Data.CloningExceptionNoObjectsCloned")))
                {
                    message = LR.GetString("LR_NO_OBJECTS_CLONED_FOR_STUDY");
                }
            }

            return message;
        }

        /// <summary>
        /// Centralized method for throwing an AsynchExceptionOccurredEvent
        /// </summary>
        /// <param name="message">The message to send with the event</param>
        private void ThrowAsynchExceptionOccurredEvent(string message)
        {
            // No exception is passed, so no SOAP detail lookup happens and the given message is
            // always used.
            ThrowAsynchExceptionOccurredEvent(null, message);
        }

        /// <summary>
        /// Centralized method for throwing an AsynchExceptionOccurredEvent
        /// </summary>
        /// <param name="ex">The exception encountered</param>
        /// <param name="message">The message to display</param>
        private void ThrowAsynchExceptionOccurredEvent(Exception ex, string message)
        {

            string errorMessage = "";
            if (ex != null)
            {
                errorMessage = CheckExceptionDetails(ex);
            }

            if (this.asynchExceptionOccurredHandler != null)
            {
                // A recognized SOAP detail replaces the caller's message entirely rather than
                // being added to it.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    this.asynchExceptionOccurredHandler(errorMessage);
                }
                else
                {
                    this.asynchExceptionOccurredHandler(message);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Get default information for the folder chooser, including the folders and their items that aren't
        /// organized by folder and the banned stations.
        /// <exception cref="Exception">Thrown when executed </exception>
        /// </summary>
        public void GetDefaultFoldersAndItems()
        {
            // The method returns as soon as the request is started; results arrive through
            // GetDefaultFoldersAndItemsCallback.
            log.Info("GetDefaultFoldersAndItems(): loading default folders and items");

            // make a call to the web service proxy to see if teaching files are available
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            //load empty tables before calling the web service to ensure the logic works for empty datasets
            if (folderDataLoadedHandler != null)
            {
                // Subscribers first see Started with empty tables, so their code must cope with
                // empty data before any reply comes back.
                folderDataLoadedHandler(new DataTable(), new DataTable(), TeachingFileController.ListLoadedState.Started);
            }

            // newing up an SoapWebService token to pass in so that the webservice proxy
            // can manage how we are sending and recieving information.
            using (teachingFileService)
            {
                try
                {
                    // The proxy is passed as async state so the callback can recover the same
                    // instance to call EndGetDefaultFoldersAndItems.
                    teachingFileService.BeginGetDefaultFoldersAndItems(GetDefaultFoldersAndItemsCallback,
                                                                  teachingFileService);
                }
                catch (Exception ex)
                {
                    log.Error("GetDefaultFoldersAndItems(): Could not load folder list.", ex);

                    if (folderDataLoadedHandler != null)
                    {
                        // A failure to start the request is reported as Failed with empty tables,
                        // the same shape the callback uses for its failures.
                        folderDataLoadedHandler(new DataTable(), new DataTable(), TeachingFileController.ListLoadedState.Failed);
                    }
                }
            }
            log.Info("GetDefaultFoldersAndItems(): finished loading default folders and items");
        }

        /// <summary>
        /// Callback that is used for getting the default folder and items for a user
        /// </summary>
        /// <param name="result">Asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void GetDefaultFoldersAndItemsCallback(IAsyncResult result)
        {
            log.Info("GetDefaultFoldersAndItemsCallback(): loading default folders and items (callback)");

            // The as-cast yields null if the state is not the proxy, and that case is reported as
            // Failed instead of throwing.
            TeachingFileWebService teachingFileService = result.AsyncState as TeachingFileWebService;
            if (teachingFileService != null)
            {
                using (teachingFileService)
                {
                    try
                    {
                        // EndGetDefaultFoldersAndItems rethrows any error from the remote call
                        // here, so a service fault lands in the catch below.
                        TeachingFileData teachingFileData = teachingFileService.EndGetDefaultFoldersAndItems(result);

                        DataTable folders = teachingFileData.DALTALIA_FOLDER;
                        DataTable folderItems = teachingFileData.DALTALIA_FOLDER_ITEM;

                        if (folderDataLoadedHandler != null)
                        {
                            folderDataLoadedHandler(folders, folderItems, TeachingFileController.ListLoadedState.Completed);
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = "GetDefaultFoldersAndItemsCallback(): Could not get the default folders and items: " + ex.Message;
                        log.Error(msg);

                        if (folderDataLoadedHandler != null)
                        {
                            // Every failure path sends empty tables with Failed, so a subscriber
                            // never receives null tables.
                            folderDataLoadedHandler(new DataTable(), new DataTable(), TeachingFileController.ListLoadedState.Failed);
                        }
                    }
                }
            }
            else
            {
                log.Debug("GetDefaultFoldersAndItemsCallback(): The teaching file service is null, couldn't get default folders and items");

                if (folderDataLoadedHandler != null)
                {
                    folderDataLoadedHandler(new DataTable(), new DataTable(), TeachingFileController.ListLoadedState.Failed);
                }
            }

            log.Info("GetDefaultFoldersAndItemsCallback(): finished loading default folders and items (callback)");
        }

        /// <summary>
        /// Load the banned stations
        /// </summary>
        /// <exception cref="Exception">Thrown when executed </exception>
        public void LoadBannedStations()
        {
            log.Info("LoadBannedStations(): loading banned stations");

            // make a call to the web service proxy to see if teaching files are available
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            //load empty tables before calling the web service to ensure the logic works for empty datasets
            if (stationDataLoadedHandler != null)
            {
                // Mirrors the folder load: an empty table is sent with Started before the
                // asynchronous call begins.
                stationDataLoadedHandler(new Hashtable(), TeachingFileController.ListLoadedState.Started);
            }

            // newing up an SoapWebService token to pass in so that the webservice proxy
            // can manage how we are sending and recieving information.
            using (teachingFileService)
            {
                try
                {
                    // The proxy travels as async state for use in LoadBannedStationsCallback.
                    teachingFileService.BeginGetBannedStations(LoadBannedStationsCallback,
                                                                  teachingFileService);
                }
                catch (Exception ex)
                {
                    log.Error("LoadBannedStations(): Could not load banned stations.", ex);

                    if (stationDataLoadedHandler != null)
                    {
                        stationDataLoadedHandler(new Hashtable(), TeachingFileController.ListLoadedState.Failed);
                    }
                }
            }
            log.Info("LoadBannedStations(): finished loading banned stations");
        }

        /// <summary>
        /// Callback used to get the banned stations
        /// </summary>
        /// <param name="result">Asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void LoadBannedStationsCallback(IAsyncResult result)
        {
            log.Info("LoadBannedStationsCallback(): loading banned stations (callback)");

            TeachingFileWebService teachingFileService = result.AsyncState as TeachingFileWebService;
            if (teachingFileService != null)
            {
                using (teachingFileService)
                {
                    try
                    {
                        TeachingFileData teachingFileData = teachingFileService.EndGetBannedStations(result);
                        // BANNED_STATION_DATA is used for the event. The full reply also goes to
                        // the shared station cache.
                        DataTable stationDetails = teachingFileData.BANNED_STATION_DATA;

                        //update the station data overall cache
                        StaticDataCache.Instance.DataUpdated(StaticDataTypes.StationData, teachingFileData);
                        
                        //get the banned station list from the returned datatable
                        Hashtable bannedStations = GetStationDetails(stationDetails);

                        if (stationDataLoadedHandler != null)
                        {
                            //populate the banned station list in the teaching file controller as well as in the teaching files
                            //folder model
                            stationDataLoadedHandler(bannedStations, TeachingFileController.ListLoadedState.Completed);
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = "LoadBannedStationsCallback(): Could not get the banned station list: " + ex.Message;
                        log.Error(msg);

                        if (stationDataLoadedHandler != null)
                        {
                            stationDataLoadedHandler(new Hashtable(), TeachingFileController.ListLoadedState.Failed);
                        }
                    }
                }
            }
            else
            {
                log.Debug("LoadBannedStationsCallback(): The teaching file service is null, couldn't get banned station data");

                if (stationDataLoadedHandler != null)
                {
                    stationDataLoadedHandler(new Hashtable(), TeachingFileController.ListLoadedState.Failed);
                }
            }

            log.Info("LoadBannedStationsCallback(): finished loading banned stations (callback)");
        }

        /// <summary>
        /// Get the folders and the items within the given folder
        /// </summary>
        /// <param name="folderId">The id of the parent folder</param>
        /// <returns>Returns boolean stating whether or not a folder and folder items were successfully passed back</returns>
        public bool GetFoldersAndItems(GlobalFolderId folderId)
        {
            // This method is synchronous, unlike the default folder load, and blocks the caller
            // until the service replies.
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            // newing up an SoapWebService token to pass in so that the webservice proxy
            // can manage how we are sending and recieving information.
            using (teachingFileService)
            {
                try
                {
                    TeachingFileData itemData = teachingFileService.GetFoldersAndItems(folderId);
                    // A null reply is only logged and the method still returns true. False means
                    // an exception was thrown.
                    if (itemData != null)
                    {
                        DataTable folders = itemData.DALTALIA_FOLDER;
                        DataTable folderItems = itemData.DALTALIA_FOLDER_ITEM;
                        
                        if (this.folderAndItemsLoadedHandler != null)
                        {
                            folderAndItemsLoadedHandler(folders, folderItems);
                        }
                    }
                    else
                    {
                        log.Error("GetFoldersAndItems(): Call returned null");
                    }
                }
                catch (Exception ex)
                {
                    log.Error("GetFoldersAndItems(): could not load folders and items", ex);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Get the item details for the given item ref
        /// </summary>
        /// <param name="itemRef">The id for the object to retrieve the details for</param>
        /// <returns>Returns the item row, or null if no item was found</returns>
        public static DataRow GetItemDetails(long itemRef)
        {
            // Starts out as an empty dataset, so if the call throws, the count check below sees
            // zero rows and null is returned.
            TeachingFileData itemData = new TeachingFileData();

            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            // newing up an SoapWebService token to pass in so that the webservice proxy
            // can manage how we are sending and recieving information.
            using (teachingFileService)
            {
                try
                {
                    itemData = teachingFileService.GetItemDetail(itemRef);
                }
                //Return itemData regardless, but record the error if it happens.
                catch (Exception ex)
                {
                    // The exception is swallowed here, so callers cannot tell a failed call from
                    // an item that does not exist; both give null.
                    log.Error("GetItemDetailsCould not load item details.", ex);
                }
            }

            if (0 >= itemData.DALTALIA_FOLDER_ITEM.Count)
            {
                return null;
            }
            else
            {
                // Only the first item row is returned; any further rows in the reply are ignored.
                return itemData.DALTALIA_FOLDER_ITEM[0];
            }
        }

        /// <summary>
        /// Get the family tree structure below the current folder
        /// </summary>
        /// <param name="folderId">The id of the owning folder</param>
        /// <returns>Returns boolean stating whether or not a folder and folder items were successfully passed back</returns>
        public bool GetFamilyTree(GlobalFolderId folderId)
        {
            // Same contract as GetFoldersAndItems: a null reply still returns true, and only an
            // exception returns false.
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            // newing up an SoapWebService token to pass in so that the webservice proxy
            // can manage how we are sending and recieving information.
            using (teachingFileService)
            {
                try
                {
                    TeachingFileData itemData = teachingFileService.GetFamilyTree(folderId);
                    if (itemData!=null)
                    {
                        DataTable folders = itemData.DALTALIA_FOLDER;
                        DataTable folderItems = itemData.DALTALIA_FOLDER_ITEM;

                        if (this.familyTreeLoadedHandler != null)
                        {
                            familyTreeLoadedHandler(folders, folderItems);
                        }
                    }
                    else
                    {
                        log.Error("GetFamilyTree(): Call returned null");
                    }
                }
                catch (Exception ex)
                {
                    log.Error("GetFamilyTree(): could not load folders and items", ex);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Update a teaching file folder item to a new set of teaching file item comments and reference links
        /// </summary>
        /// <param name="itemToUpdate">The Teaching File Folder Item to update</param>
        /// <param name="itemFolderId">The parent folder id for the item</param>
        /// <param name="teachingFileComments">The new teaching file item comment</param>
        /// <param name="referenceLinksList">The new list of reference links</param>
        /// <returns>Returns boolean stating whether or not the update was successful</returns>
        public bool UpdateTeachingFileItemInformation(DataRow itemToUpdate, GlobalFolderId itemFolderId, string teachingFileComments, ArrayList referenceLinksList)
        {
            // The old values are kept so the catch can put the row back the way it was if the
            // service call fails.
            string oldComment = "";
            string oldItemComment = "";
            // Set only after both old values are read. If GenerateItemComments throws first, the
            // catch leaves the row alone instead of writing empty strings into it.
            bool oldValuesTouched = false;
            try
            {
                //generate the new XMLreflecting the new comments
                string newItemCommentsXml = GenerateItemComments(teachingFileComments, referenceLinksList);

                //compare the teaching file data with the values that are going to be stored there
                //and update accordingly
                oldComment = itemToUpdate["ITEM_COMMENTS"].ToString();
                oldItemComment = itemToUpdate["TF_COMMENT"].ToString();
                oldValuesTouched = true;

                // Compares the stored XML with the freshly generated XML. If comments and links
                // are unchanged, there is no service call and the result is true.
                if (!oldComment.Equals(newItemCommentsXml))
                {
                    //set the tf_comment equal to the raw teaching file text
                    itemToUpdate["ITEM_COMMENTS"] = newItemCommentsXml;
                    // TF_COMMENT keeps the plain comment text, and ITEM_COMMENTS keeps the XML
                    // that also holds the reference links.
                    itemToUpdate["TF_COMMENT"] = teachingFileComments;
                    
                    log.Debug("UpdateTeachingFileItemInformation(): Updating (" + itemToUpdate["ITEM_NAME"] + ") ITEM_COMMENTS: " + newItemCommentsXml);
                    //update the web service and the resulting dataset
                    bool result = UpdateFolderItem(itemToUpdate, itemFolderId);
                  
                    return result;
                }

                return true;
            }
            catch (Exception ex)
            {
                log.Error("UpdateTeachingFileItemInformation(): could not update teaching file item information", ex);

                //undo any changes to the teaching file data
                if (oldValuesTouched)
                {
                    // Restores both columns together so the XML and the plain text stay consistent
                    // after a failed update.
                    itemToUpdate["ITEM_COMMENTS"] = oldComment;
                    itemToUpdate["TF_COMMENT"] = oldItemComment;
                    // AcceptChanges after restoring keeps the row from showing as Modified with
                    // its original values.
                    itemToUpdate.AcceptChanges();
                }

                if (this.exceptionOccurredHandler != null)
                {
                    // This is the only error path that asks subscribers to refresh views; the
                    // other update paths pass false.
                    exceptionOccurredHandler(true, ex.Message);
                }

                return false;
            }
        }

        
        /// <summary>
        /// Update teaching file item name
        /// </summary>
        /// <param name="rowToUpdate">The teaching file item folder to update</param>
        /// <param name="newItemName">The new name of the item</param>
        /// <param name="parentFolderId">The id of the owning folder</param>
        /// <returns>Returns boolean stating whether or not the update was successful</returns>
        public bool UpdateTeachingFileItemName(DataRow rowToUpdate, string newItemName, GlobalFolderId parentFolderId)
        {
            string oldName = "";
            bool touchedOldName = false;

            try
            {
                //compare the teaching file data with the values that are going to be stored there
                //and update accordingly
                if (!rowToUpdate["ITEM_NAME"].Equals(newItemName))
                {
                    log.Debug("UpdateTeachingFileItemName(): Updating (" + rowToUpdate["ITEM_NAME"] + ") item name to " + newItemName);
                    
                    // The old name is captured only on the changing path. The flag keeps the catch
                    // from restoring a name that was never changed.
                    oldName = rowToUpdate["ITEM_NAME"].ToString();
                    touchedOldName = true;
                    rowToUpdate["ITEM_NAME"] = newItemName;

                    //update the web service and the resulting dataset
                    bool result = UpdateFolderItem(rowToUpdate, parentFolderId);
                    
                    return result;
                }
                
                return true;
            }
            catch(Exception ex)
            {
                log.Error("UpdateTeachingFileItemName(): could not update teaching file folder item name to " + newItemName, ex);

                //reset the item name that was passed in
                if (touchedOldName)
                {
                    rowToUpdate["ITEM_NAME"] = oldName;
                    // Marks the restored row Unchanged so a later save does not resend the
                    // rolled-back name.
                    rowToUpdate.AcceptChanges();
                }

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }

                return false;
            }
        }

        /// <summary>
        /// Update teaching file folder
        /// </summary>
        /// <param name="rowToUpdate">The teaching file folder to update</param>
        /// <param name="newFolderName">The new name of the folder</param>
        /// <param name="folderNode">The tree view node of the updated object</param>
        /// <returns>Returns boolean stating whether or not the update was successful</returns>
        public bool UpdateTeachingFileFolderName(DataRow rowToUpdate, string newFolderName, TreeNode folderNode)
        {
            string oldName = "";
            bool touchedOldName = false;

            try
            {
                //compare the teaching file data with the values that are going to be stored there
                //and update accordingly
                if (!rowToUpdate["FOLDER_NAME"].Equals(newFolderName))
                {
                    log.Debug("UpdateTeachingFileFolder(): Update folder name from " + rowToUpdate["FOLDER_NAME"] + " to " + newFolderName);
                    oldName = rowToUpdate["FOLDER_NAME"].ToString();
                    touchedOldName = true;
                    rowToUpdate["FOLDER_NAME"] = newFolderName;

                    // Only a copy of the row is sent. The ids written back by
                    // ProcessGlobalFolderInfo land in that copy, not in the caller's row.
                    TeachingFileData folderData = new TeachingFileData();
                    folderData.DALTALIA_FOLDER.ImportRow(rowToUpdate);

                    //update the web service and the resulting dataset
                    bool result = UpdateFolder(CallState.Update, folderData, null, folderNode);
                    
                    return result;
                }

                return true;
            }
            catch (Exception ex)
            {
                log.Error("UpdateTeachingFileFolder(): could not update teaching file folder with folder name " + newFolderName, ex);

                //undo changes
                if (touchedOldName)
                {
                    rowToUpdate["FOLDER_NAME"] = oldName;
                    // Clears the Modified state after rolling back the folder name.
                    rowToUpdate.AcceptChanges();
                }

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Add a folder to the given parentFolderId
        /// </summary>
        /// <param name="parentFolderId">The parent folder id that will own the folder</param>
        /// <param name="folderName">The name of the folder to create</param>
        /// <param name="folderNode">The tree view node of the updated object</param>
        /// <returns>Returns boolean stating whether or not the add was successful</returns>
        public bool AddTeachingFileFolder(GlobalFolderId parentFolderId, string folderName, TreeNode folderNode)
        {
            try
            {
                TeachingFileEntity theTeachingFileEntity = new TeachingFileEntity();

                //create a new TeachingFileData object that will be passed into the web service for addition
                //of a new folder
                if (parentFolderId == null)
                {
                    parentFolderId = new GlobalFolderId();
                    parentFolderId.FolderRef = "INVISIBLE ROOT";
                }

                TeachingFileData.DALTALIA_FOLDERRow teachingFileFolderRow = theTeachingFileEntity.teachingFileData.DALTALIA_FOLDER.NewDALTALIA_FOLDERRow();

                // Left empty because the folder has no reference yet; ProcessGlobalFolderInfo
                // fills FOLDER_REF, CLUSTER_ID and GLOBAL_FOLDER_ID from the service's reply.
                teachingFileFolderRow.FOLDER_REF = "";
                teachingFileFolderRow.PARENT_FOLDER_REF = parentFolderId.FolderRef;
                teachingFileFolderRow.FOLDER_NAME = folderName;
                // An empty owner id is sent for a new folder; no owner is set on the client.
                teachingFileFolderRow.OWNER_ID = "";

                theTeachingFileEntity.teachingFileData.DALTALIA_FOLDER.AddDALTALIA_FOLDERRow(teachingFileFolderRow);

                log.Debug("AddTeachingFileFolder(): Adding teaching file folder to " + teachingFileFolderRow.PARENT_FOLDER_REF + " with name " + folderName);
                //update the web service and the resulting dataset
                bool result = UpdateFolder(CallState.Add, theTeachingFileEntity.teachingFileData, parentFolderId, folderNode);

                
                return result;
            }
            catch (Exception ex)
            {
                log.Error("AddTeachingFileFolder(): could not add a teaching file folder", ex);

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Copy the selected teaching file folder to the given parent folder id
        /// </summary>
        /// <param name="rowToUpdate">The teaching file folder to copy</param>
        /// <param name="newParentFolderId">The parent folder id that will own the folder</param>
        public void CopyTeachingFileFolder(DataRow rowToUpdate, GlobalFolderId newParentFolderId)
        {
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
            try
            {
                TeachingFileEntity theTeachingFileEntity = new TeachingFileEntity();
                TeachingFileData.DALTALIA_FOLDERRow teachingFileFolderRow = theTeachingFileEntity.teachingFileData.DALTALIA_FOLDER.NewDALTALIA_FOLDERRow();

                // The copy request keeps the source folder's own references and changes only the
                // parent. The service is asked to copy an existing folder, not to create a new
                // one.
                teachingFileFolderRow.FOLDER_REF = rowToUpdate["FOLDER_REF"].ToString();
                teachingFileFolderRow.PARENT_FOLDER_REF = newParentFolderId.FolderRef;
                teachingFileFolderRow.OWNER_ID = rowToUpdate["OWNER_ID"].ToString();
                teachingFileFolderRow.TEAM_ID = rowToUpdate["TEAM_ID"].ToString();
                teachingFileFolderRow.FOLDER_NAME = rowToUpdate["FOLDER_NAME"].ToString();
                // Always sent as 0, whatever value the source folder has.
                teachingFileFolderRow.IDENTITY_ENCRYPTION_LEVEL = 0;
                teachingFileFolderRow.FOLDER_COMMENTS = rowToUpdate["FOLDER_COMMENTS"].ToString();
                teachingFileFolderRow.CLUSTER_ID = rowToUpdate["CLUSTER_ID"].ToString();
                teachingFileFolderRow.GLOBAL_FOLDER_ID = rowToUpdate["GLOBAL_FOLDER_ID"].ToString();

                theTeachingFileEntity.teachingFileData.DALTALIA_FOLDER.AddDALTALIA_FOLDERRow(teachingFileFolderRow);

                log.Debug("CopyTeachingFileFolder(): Copied (" + rowToUpdate["FOLDER_NAME"] + ") teaching file folder to " + newParentFolderId.FolderRef);
                //Make the CopyFolder call, then reload the contents of the new parent folder
                teachingFileService.CopyFolder(theTeachingFileEntity.teachingFileData, newParentFolderId);

                // After copying, the new parent is reloaded so subscribers see the copy under its
                // new parent.
                TeachingFileData itemData = teachingFileService.GetFoldersAndItems(newParentFolderId);
                if (itemData!=null)
                {
                    DataTable folders = itemData.DALTALIA_FOLDER;
                    DataTable folderItems = itemData.DALTALIA_FOLDER_ITEM;

                    if (this.folderAndItemsLoadedHandler != null)
                    {
                        folderAndItemsLoadedHandler(folders, folderItems);
                    }
                }
                else
                {
                    log.Debug("CopyTeachingFileFolder(): Call returned null TeachingFileData");
                    // The fallback runs a second reload. GetFoldersAndItems only logs if that
                    // reply is null too.
                    GetFoldersAndItems(newParentFolderId);
                }
            }
            catch (Exception ex)
            {
                log.Error("CopyTeachingFileFolder(): could not copy the the teaching file folder to the parent with ref " + newParentFolderId.FolderRef, ex);

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }
                // Subscribers are notified first, then the exception is rethrown, so the caller
                // must also handle it.
                throw;
            }
            finally
            {
                teachingFileService.Dispose();
            }
        }

        /// <summary>
        /// Delete the selected teaching file folder
        /// </summary>
        /// <param name="folderId">The id of the folder to remove</param>
        /// <returns>Returns boolean stating whether or not the delete was successful</returns>
        public bool DeleteTeachingFileFolder(GlobalFolderId folderId)
        {
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            try
            {
                bool isSuccessful = teachingFileService.DeleteFolder(folderId);
                
                // Logged whatever DeleteFolder returned; the boolean result goes back to the
                // caller.
                log.Debug("DeleteTeachingFileFolder(): Deleted " + folderId.FolderRef + " folder");
                
                // statusCompleteEvent fires even when the service reports false; only an exception
                // skips it.
                if (this.statusCompleteHandler != null)
                {
                    statusCompleteHandler();
                }

                return isSuccessful;
            }
            catch (Exception ex)
            {
                log.Error("DeleteTeachingFileFolder(): could not delete teaching file folder with folder ref " + folderId.FolderRef, ex);

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }

                return false;
            }
            finally
            {
                // Disposed in finally, so the proxy is released on success, on false and on
                // exceptions.
                teachingFileService.Dispose();
            }
        }

        /// <summary>
        /// Move the teaching file folder to the new parent folder
        /// </summary>
        /// <param name="rowToUpdate">The folder to move</param>
        /// <param name="originalParentId">The id of the original parent folder</param>
        /// <param name="newParentId">The id of the new parent folder</param>
        public void MoveTeachingFileFolder(DataRow rowToUpdate, GlobalFolderId originalParentId, GlobalFolderId newParentId)
        {
            string oldParentRef = "";
            bool oldParentRefTouched = false;
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
            try
            {
                TeachingFileData folderData = new TeachingFileData();

                log.Debug("MoveTeachingFileFolder(): Updating the parent from " + rowToUpdate["PARENT_FOLDER_REF"] + " to " + newParentId.FolderRef);
                oldParentRef = rowToUpdate["PARENT_FOLDER_REF"].ToString();
                oldParentRefTouched = true;
                // The row is changed before the call so the copy sent to the service already has
                // the new parent. The catch reverts it if anything fails.
                rowToUpdate["PARENT_FOLDER_REF"] = newParentId.FolderRef;
                folderData.DALTALIA_FOLDER.ImportRow(rowToUpdate);

                // Both parents are sent so the service knows where the folder is moved from and
                // where it goes.
                teachingFileService.MoveFolder(folderData, originalParentId, newParentId);
                
                // Only the new parent is reloaded; the old parent's view is not refreshed here.
                TeachingFileData itemData = teachingFileService.GetFoldersAndItems(newParentId);
                if (itemData != null)
                {
                    DataTable folders = itemData.DALTALIA_FOLDER;
                    DataTable folderItems = itemData.DALTALIA_FOLDER_ITEM;

                    if (this.folderAndItemsLoadedHandler != null)
                    {
                        folderAndItemsLoadedHandler(folders, folderItems);
                    }
                }
                else
                {
                    log.Debug("MoveTeachingFileFolder(): The call returned null TeachingFileData");
                    GetFoldersAndItems(newParentId);
                }
            }
            catch (Exception ex)
            {
                if (oldParentRefTouched)
                {
                    // Restores the original parent and accepts changes so the row matches the
                    // server's unchanged state.
                    rowToUpdate["PARENT_FOLDER_REF"] = oldParentRef;
                    rowToUpdate.AcceptChanges();
                }

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }
                throw;
            }
            finally
            {
                teachingFileService.Dispose();
            }
        }

        /// <summary>
        /// Copy the teaching file folder item to a new folder
        /// </summary>
        /// <param name="copiedRow">The folder item row to copy</param>
        /// <param name="updatedParentFolderId">The id of the folder to place the copied row in</param>
        /// <returns>Returns boolean stating whether or not the copy was successful</returns>
        public bool CopyFolderItem(DataRow copiedRow, GlobalFolderId updatedParentFolderId)
        {
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            try
            {
                log.Debug("CopyFolderItem(): Copied (" + copiedRow["ITEM_NAME"] + ") teaching file folder to " + updatedParentFolderId.FolderRef);

                // ITEM_REF is converted to Int32 with the invariant culture. A value outside the
                // Int32 range throws OverflowException, which is reported and rethrown.
                teachingFileService.CopyFolderItem(Convert.ToInt32(copiedRow["ITEM_REF"], NumberFormatInfo.InvariantInfo), updatedParentFolderId);

                TeachingFileData itemData = teachingFileService.GetFoldersAndItems(updatedParentFolderId);

                //make sure the folder didn't come back null
                DataRow row = itemData.DALTALIA_FOLDER_ITEM[0];
                // Reaching this check means the first item row was read. In that case a blank
                // message is sent to exceptionOccurredEvent and false is returned.
                if (row == null) 
                {
                    if (this.exceptionOccurredHandler != null)
                    {
                        exceptionOccurredHandler(false, "");
                    }
                    return false;
                }

                // The parent folder is reloaded a second time to raise folderAndItemsLoadedEvent
                // for subscribers.
                GetFoldersAndItems(updatedParentFolderId);
                
                return true;
            }
            catch (Exception ex)
            {
                
                log.Error("CopyFolderItem(): could not copy " + copiedRow["ITEM_NAME"] + " to folder with ref " + updatedParentFolderId.FolderRef, ex);

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }
                throw;
            }
            finally
            {
                teachingFileService.Dispose();
            }
        }

        /// <summary>
        /// Delete the teaching file folder item from the given parent folder
        /// </summary>
        /// <param name="folderItemRef">The id of the folder item to remove</param>
        /// <param name="parentFolderId">The id of the parent to remove it from</param>
        /// <returns>Returns boolean stating whether or not the delete was successful</returns>
        public bool DeleteTeachingFileItem(int folderItemRef, GlobalFolderId parentFolderId)
        {
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();

            try
            {
                // The int item ref is widened to Int64 for the service; widening never loses a
                // value.
                bool isSuccessful = teachingFileService.DeleteFolderItem((Int64)folderItemRef, parentFolderId);
                log.Debug("DeleteTeachingFileItem(): Deleted " + folderItemRef + " folder item");
                if (this.statusCompleteHandler != null)
                {
                    statusCompleteHandler();
                }
                return isSuccessful;
            }
            catch (Exception ex)
            {

                // Invariant formatting keeps the logged item ref free of culture-specific group
                // separators.
                log.Error("DeleteTeachingFileItem(): could not delete the folder item with item ref " + folderItemRef.ToString(NumberFormatInfo.InvariantInfo), ex);

                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }
                return false;
            }
            finally
            {
                teachingFileService.Dispose();
            }
        }

        /// <summary>
        /// Move the teaching file item from the original parent folder id to the new id
        /// </summary>
        /// <param name="folderItemToUpdate">The folder item to move</param>
        /// <param name="originalFolderId">The id of the original folder id</param>
        /// <param name="newFolderId">The id of the new folder to move the item to</param>
        public void MoveTeachingFileItem(DataRow folderItemToUpdate, GlobalFolderId originalFolderId, GlobalFolderId newFolderId)
        {
            string originalFolderRef = "";
            bool originalFolderRefTouched = false;
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
            try
            {
                //the database call will take care of updating the parent folder ref
                if (!folderItemToUpdate["FOLDER_REF"].ToString().Equals(newFolderId.FolderRef))
                {
                    log.Debug("MoveTeachingFileItem(): Moving " + folderItemToUpdate["ITEM_REF"] + " to live in folder ref " + newFolderId.FolderRef);
                    originalFolderRef = folderItemToUpdate["FOLDER_REF"].ToString();
                    originalFolderRefTouched = true;
                    // The row's folder is changed before the call so the imported copy carries the
                    // destination. The catch puts the original back on failure.
                    folderItemToUpdate["FOLDER_REF"] = newFolderId.FolderRef;

                    TeachingFileData itemData = new TeachingFileData();
                    itemData.DALTALIA_FOLDER_ITEM.ImportRow(folderItemToUpdate);

                    bool success = teachingFileService.MoveFolderItem(itemData, originalFolderId, newFolderId);

                    //update the dataset
                    if (success)
                    {
                        GetFoldersAndItems(newFolderId);
                    }
                    else
                    {
                        // A false result is turned into an exception so it goes through the same
                        // rollback, notification and rethrow as a thrown error.
                        throw new Exception("MoveFolderItem call to the web service returned false");
                    }

                }
            }
            catch (Exception ex)
            {
                if (originalFolderRefTouched)
                {
                    folderItemToUpdate["FOLDER_REF"] = originalFolderRef;
                    folderItemToUpdate.AcceptChanges();
                }
                if (this.exceptionOccurredHandler != null)
                {
                    exceptionOccurredHandler(false, ex.Message);
                }
                throw;
            }
            finally
            {
                teachingFileService.Dispose();
            }
        }

        /// <summary>
        /// Adds a new teaching file study item under the given folder, and assigns the given study uid to the item
        /// </summary>
        /// <param name="folderRef">The string representation of the parent folder ref</param>
        /// <param name="itemName">The text of the of the new item</param>
        /// <param name="studyUid">The uid of the study to add</param>
        /// <param name="parentFolderId">The parent folder id that owno the folder item</param>
        /// <param name="parentNode">The tree view node of the updated object</param>
        public void AddNewStudyItem(string folderRef, string itemName, string studyUid, GlobalFolderId parentFolderId, TreeNode parentNode)
        {
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
            try
            {
                // The item type string sent to the service is "STUDY" here, "SERIES" and "IMAGE"
                // in the sibling methods.
                TeachingFileData teachingFileData = TeachingFileModel.CreateNewFolderItem(folderRef, itemName, "STUDY");

                log.Debug("AddNewStudyItem(): About to call the WebService to add a study as a new folder item");
                // The proxy and the parent node travel together as async state. The callback uses
                // the proxy from this state to end the call and then reload the folder.
                TeachingFileAsyncResults state = new TeachingFileAsyncResults(teachingFileService, parentNode);

                // Returns at once; errors from the remote work surface in AddNewStudyItemCallback
                // through EndAddFolderItem.
                teachingFileService.BeginAddFolderItem(teachingFileData, studyUid, parentFolderId, AddNewStudyItemCallback, state);
            }
            catch (Exception ex)
            {
                log.Error("AddNewStudyItem(): Error creating new study item", ex);
                // Start-up failures include the item name and the raw exception text. A recognized
                // SOAP detail from CheckExceptionDetails still replaces this whole message.
                string errorMessage = LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY") + ": " + itemName+"\r\n\r\n"+ex.Message;

                ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
            }
            finally
            {
                teachingFileService.Dispose();
            }
        }

        /// <summary>
        /// Take the added teaching file study item and update the display
        /// </summary>
        /// <param name="result">The asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void AddNewStudyItemCallback(IAsyncResult result)
        {
            TeachingFileAsyncResults state = result.AsyncState as TeachingFileAsyncResults;
            if (state != null)
            {
                try
                {
                    TeachingFileWebService teachingFileService = state.TeachingService;

                    // Remote faults are rethrown here and reach the catch, where a cache-miss
                    // message gets its localized wording.
                    TeachingFileData teachingFileData = teachingFileService.EndAddFolderItem(result);

                    if (teachingFileData != null)
                    {
                        // Only the first returned item is used. Its FOLDER_REF chooses which
                        // folder RefreshFolders reloads.
                        DataRow addedRow = teachingFileData.DALTALIA_FOLDER_ITEM[0];
                        RefreshFolders(addedRow, teachingFileService);
                    }
                    else
                    {
                        log.Error("AddNewStudyItemCallback(): Null data was returned from the AddFolderItem call");
                        ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_CREATE_TEACHING_STUDY"));
                    }
                }
                catch (Exception ex)
                {
                    log.Error("AddNewStudyItemCallback(): Could not add a new study to the teaching files", ex);

                    string errorMessage = LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY");
                    // The catch message is built in two layers: CheckExceptionMessage maps a
                    // not-cached study to its localized text, then
                    // ThrowAsynchExceptionOccurredEvent may swap in a SOAP detail message.
                    string msg = CheckExceptionMessage(ex);
                    errorMessage = errorMessage + ".\r\n\r\n" + msg;
                    
                    ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                }
            }
            else
            {
                log.Error("AddNewStudyItemCallback(): The results from the EndAddFolderItem call is null, couldn't add teaching file");
                ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY"));
            }

            // Raised on every path, including null state, null data and exceptions, so subscribers
            // can always clear their busy status.
            if (this.statusCompleteHandler != null)
            {
                statusCompleteHandler();
            }
        }

        /// <summary>
        /// Refresh the folders and folder items with the given folder and folder item data
        /// </summary>
        /// <param name="newFolderItem">The folder item to add</param>
        /// <param name="teachingFileService">The Web service token used to call the service</param>
        private void RefreshFolders(DataRow newFolderItem, TeachingFileWebService teachingFileService)
        {
            // With no refresh subscriber, the folder reload call is skipped entirely.
            if (refreshFolderHandler != null)
            {
                GlobalFolderId globalRef = new GlobalFolderId();
                // The as-cast gives null if FOLDER_REF is not a string value, such as DBNull.
                globalRef.FolderRef = newFolderItem["FOLDER_REF"] as string;
                // The cluster id comes from the local site configuration, not from the returned
                // item.
                globalRef.ClusterId = ApplicationConfiguration.Current.SiteInformation.ClusterId;

                TeachingFileData folderInfo = teachingFileService.GetFoldersAndItems(globalRef);

                // A null reply from GetFoldersAndItems throws NullReferenceException here, and the
                // calling callback's catch reports it.
                refreshFolderHandler(folderInfo.DALTALIA_FOLDER, folderInfo.DALTALIA_FOLDER_ITEM);
            }
        }

        /// <summary>
        /// Adds the given uid to the given existing teaching file study item
        /// </summary>
        /// <param name="existingItem">The existing item, in its DataRow form</param>
        /// <param name="studyUid">The uid of the study to add</param>
        /// <param name="parentFolderId">The parent folder id that owno the folder item</param>
        /// <param name="existingItemNode">The tree view node of the update object</param>
        public void AddStudyToExistingItem(DataRow existingItem, string studyUid, GlobalFolderId parentFolderId, TreeNode existingItemNode)
        {
            TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
            teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
            try
            {
                TeachingFileData updatedItem = new TeachingFileData();
                updatedItem.DALTALIA_FOLDER_ITEM.ImportRow(existingItem);
                log.Debug("AddStudyToExistingItem(): About to call the WebService to add a study to an existing folder item");

                // The node is kept in a field rather than in the async state. A second add to an
                // existing study started before the first completes replaces it, and both
                // callbacks then use the later node.
                this.existingStudyNode = existingItemNode;

                // The proxy itself is the async state, which is why this callback casts AsyncState
                // to TeachingFileWebService rather than TeachingFileAsyncResults.
                teachingFileService.BeginAddFolderItem(updatedItem, studyUid, parentFolderId, AddStudyToExistingItemCallback, teachingFileService);
            }
            catch (Exception ex)
            {
                log.Error("AddStudyToExistingItem(): Error adding study to an existing item", ex);
                string errorMessage = LR.GetString("LR_ERROR_UPDATING_TEACHING_STUDY")+": " + existingItem["ITEM_NAME"] + "\r\n\r\n" + ex.Message;

                ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
            }
            finally
            {
                teachingFileService.Dispose();
            }
        }
        /// <summary>
        /// These three fields hold the node for the add-to-existing operation that is currently
        /// running. They are read when the callback runs, not when the call starts.
        /// </summary>
        private TreeNode existingStudyNode;
        private TreeNode existingSeriesNode;
        private TreeNode existingImageNode;

        /// <summary>
        /// Take the added study data and update the given item to have the study added
        /// </summary>
        /// <param name="result">The asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void AddStudyToExistingItemCallback(IAsyncResult result)
        {
            TeachingFileWebService teachingService = result.AsyncState as TeachingFileWebService;
            if (teachingService != null)
            {
                // The proxy is disposed once the callback has finished with it, whether the call
                // succeeded or failed.
                using (teachingService)
                {
                    try
                    {
                        TeachingFileData teachingFileData = teachingService.EndAddFolderItem(result);

                        if (teachingFileData != null)
                        {
                            // The returned row is the updated existing item. It goes to
                            // subscribers together with the node captured when the call started.
                            DataRow addedRow = teachingFileData.DALTALIA_FOLDER_ITEM[0];

                            //update the dataset to reflect the change
                            if (teachingFileUpdatedAsynchHandler != null)
                            {
                                this.teachingFileUpdatedAsynchHandler(addedRow, existingStudyNode);
                            }
                        }
                        else
                        {
                            log.Error("AddStudyToExistingItemCallback(): Null data was returned from the AddFolderItem (add to existing study) call");
                            ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_UPDATE_TEACHING_STUDY"));
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("AddStudyToExistingItemCallback(): Could not add the study to an existing teaching file", ex);

                        string errorMessage = LR.GetString("LR_ERROR_UPDATING_TEACHING_STUDY");
                        string msg = CheckExceptionMessage(ex);
                        errorMessage = errorMessage + ".\r\n\r\n" + msg;
                        ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                    }
                }
            }
            else
            {
                log.Error("AddStudyToExistingItemCallback(): The teaching file service is null, couldn't add to existing teaching file");
                ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_ERROR_UPDATING_TEACHING_STUDY"));
            }

            if (this.statusCompleteHandler != null)
            {
                statusCompleteHandler();
            }
        }

        /// <summary>
        /// Create a teaching file item that is scoped by series and add that series item to the given folder 
        /// </summary>
        /// <param name="folderRef">The string representation of the parent folder ref</param>
        /// <param name="itemName">The text of the of the new item</param>
        /// <param name="studyUid">The uid of the parent study to add</param>
        /// <param name="seriesList">The set of series to add to the teaching file</param>
        /// <param name="parentFolderId">The parent folder id that owno the folder item</param>
        /// <param name="parentNode">The tree view node of the updated object</param>
        public void AddNewSeriesItem(string folderRef, string itemName, string studyUid, ArrayList seriesList, GlobalFolderId parentFolderId, TreeNode parentNode)
        {
            // A null or empty series list never reaches the service. It is reported as a creation
            // error that includes the item name.
            if ((seriesList != null) && (seriesList.Count > 0))
            {
                TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
                teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
                try
                {
                    TeachingFileData teachingFileData = TeachingFileModel.CreateNewFolderItem(folderRef, itemName, "SERIES");
                    log.Debug("AddNewSeriesItem(): About to call the WebService to add " + seriesList.Count + " series as a new folder item");

                    // Like the study case, the proxy and parent node are paired as async state for
                    // AddNewSeriesItemCallback.
                    TeachingFileAsyncResults state = new TeachingFileAsyncResults(teachingFileService, parentNode);
                    teachingFileService.BeginAddSeriesToFolderItem(teachingFileData, seriesList, parentFolderId, AddNewSeriesItemCallback, state);
                }
                catch (Exception ex)
                {
                    log.Error("AddNewSeriesItem(): Error creating new series item", ex);
                    string errorMessage = LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY") + ": " + itemName+"\r\n\r\n"+ex.Message;

                    ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                }
                finally
                {
                    teachingFileService.Dispose();
                }
            }
            else
            {
                log.Error("AddNewSeriesItem(): The list of series to create a new teachingfile was either null or empty");
                // This is raised synchronously, before any service call. statusCompleteEvent is
                // not raised on this path.
                ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY")+": "+itemName);
            }
        }

        /// <summary>
        /// Take the added series folderitem data and update the display
        /// </summary>
        /// <param name="result">The asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void AddNewSeriesItemCallback(IAsyncResult result)
        {
            TeachingFileAsyncResults state = result.AsyncState as TeachingFileAsyncResults;
            if (state != null)
            {
                try
                {
                    TeachingFileWebService teachingFileService = state.TeachingService;

                    // EndAddSeriesToFolderItem rethrows remote errors here, so they go through the
                    // same message mapping as the study callback.
                    TeachingFileData teachingFileData = teachingFileService.EndAddSeriesToFolderItem(result);

                    if (teachingFileData != null)
                    {
                        DataRow addedRow = teachingFileData.DALTALIA_FOLDER_ITEM[0];

                        //update the folders and folder items 
                        RefreshFolders(addedRow, teachingFileService);
                    }
                    else
                    {
                        log.Error("AddNewSeriesItemCallback(): Incorrect NULL data returned while trying to add a new teaching file from a series");
                        ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_CREATE_TEACHING_STUDY"));
                    }
                }
                catch (Exception ex)
                {
                    log.Error("AddNewSeriesItemCallback(): There was an error trying to add a new series folder item. ", ex);
                    string errorMessage = LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY");
                    string msg = CheckExceptionMessage(ex);

                    errorMessage = errorMessage + ".\r\n\r\n" + msg;
                    ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                }
            }
            else
            {
                log.Error("AddNewSeriesItemCallback(): The results from the EndAddSeriesToFolderItem call is null, couldn't add teaching file");
                // A missing async state is reported with the invalid-data message instead of a
                // plain creation error.
                ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_CREATE_TEACHING_STUDY"));
            }

            if (this.statusCompleteHandler != null)
            {
                statusCompleteHandler();
            }
        }

        /// <summary>
        /// Update an existing teaching file folder item with additional series information
        /// </summary>
        /// <param name="existingItem">The folder item to update</param>
        /// <param name="seriesList">The set of series to add to the teaching file</param>
        /// <param name="parentFolderId">The parent folder id that owno the folder item</param>
        /// <param name="selectedSeriesNode">The tree view node of the update object</param>
        public void AddSeriesToExistingItem(DataRow existingItem, ArrayList seriesList, GlobalFolderId parentFolderId, TreeNode selectedSeriesNode)
        {
            if ((seriesList != null) && (seriesList.Count > 0))
            {
                TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
                teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
                try
                {
                    TeachingFileData updatedItem = new TeachingFileData();
                    updatedItem.DALTALIA_FOLDER_ITEM.ImportRow(existingItem);
                    log.Debug("AddSeriesToExistingItem(): About to call the WebService to add " + seriesList.Count + " series to an existing folder item");

                    // Same rule as existingStudyNode: the last AddSeriesToExistingItem call
                    // decides which node every pending callback receives.
                    this.existingSeriesNode = selectedSeriesNode;

                    teachingFileService.BeginAddSeriesToFolderItem(updatedItem, seriesList, parentFolderId, AddSeriesToExistingItemCallback, teachingFileService);
                }
                catch (Exception ex)
                {
                    log.Error("AddSeriesToExistingItem(): Error adding series to an existing item: " + existingItem["ITEM_NAME"].ToString(), ex);
                    string errorMessage = LR.GetString("LR_ERROR_UPDATING_TEACHING_STUDY")+": " + existingItem["ITEM_NAME"] + "\r\n\r\n" + ex.Message;

                    ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                }
                finally
                {
                    teachingFileService.Dispose();
                }
            }
            else
            {
                // An empty series list for an existing item is only logged. No error event and no
                // statusCompleteEvent are raised.
                log.Debug("AddSeriesToExistingItem(): The list of series to add to the existingteaching file was either null or empty");
            }
        }

        /// <summary>
        /// Add the added series to the given folder item
        /// </summary>
        /// <param name="result">The asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void AddSeriesToExistingItemCallback(IAsyncResult result)
        {
            TeachingFileWebService teachingService = result.AsyncState as TeachingFileWebService;
            if (teachingService != null)
            {
                using (teachingService)
                {
                    try
                    {
                        TeachingFileData teachingFileData = teachingService.EndAddSeriesToFolderItem(result);

                        if (teachingFileData != null)
                        {
                            DataRow addedRow = teachingFileData.DALTALIA_FOLDER_ITEM[0];

                            if (this.teachingFileUpdatedAsynchHandler != null)
                            {
                                teachingFileUpdatedAsynchHandler(addedRow, existingSeriesNode);
                            }
                        }
                        else
                        {
                            log.Error("AddSeriesToExistingItemCallback(): Null data was returned from the method call.");
                            ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_UPDATE_TEACHING_STUDY"));
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("AddSeriesToExistingItemCallback(): There was an error trying to update a folder item with new series information. ", ex);
                        string errorMessage = LR.GetString("LR_ERROR_UPDATING_TEACHING_STUDY");
                        string msg = CheckExceptionMessage(ex);
                        errorMessage = errorMessage + ".\r\n\r\n" + msg;

                        ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                    }
                }
            }
            else
            {
                // A missing proxy is only logged here, and the user gets no error event.
                // statusCompleteEvent is still raised below.
                log.Debug("AddSeriesToExistingItemCallback(): The teaching file service is null, couldn't update a teaching file with new series scoped images");
            }

            if (this.statusCompleteHandler != null)
            {
                statusCompleteHandler();
            }
        }

        /// <summary>
        /// Create teaching file scoped by image
        /// </summary>
        /// <param name="folderRef">The string representation of the parent folder ref</param>
        /// <param name="itemName">The text of the of the new item</param>
        /// <param name="studyUid">The uid of the parent study to add</param>
        /// <param name="imageList">The list of images that is part of the new teaching file</param>
        /// <param name="parentFolderId">The parent folder id that owns the folder item</param>
        /// <param name="parentNode">The tree view node of the updated object</param>
        public void AddNewImageItem(string folderRef, string itemName, string studyUid, ArrayList imageList, GlobalFolderId parentFolderId, TreeNode parentNode)
        {
            // A null or empty image list is refused before any service call, the same as for new
            // series items.
            if ((imageList != null) && (imageList.Count > 0))
            {
                TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
                teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
                try
                {
                    TeachingFileData teachingFileData = TeachingFileModel.CreateNewFolderItem(folderRef, itemName, "IMAGE");

                    log.Debug("AddNewImageItem(): About to call the WebService to add " + imageList.Count + " image(s) as a new folder item");

                    TeachingFileAsyncResults state = new TeachingFileAsyncResults(teachingFileService, parentNode);
                    // The image list is sent with the new item in one call;
                    // AddNewImageItemCallback then refreshes the parent folder.
                    teachingFileService.BeginAddImagesToFolderItem(teachingFileData, imageList, parentFolderId, AddNewImageItemCallback, state);
                }
                catch (Exception ex)
                {
                    log.Error("AddNewImageItem(): Error creating new image item", ex);
                    string errorMessage = LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY") + ": " + itemName+"\r\n\r\n"+ex.Message;

                    ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                }
                finally
                {
                    teachingFileService.Dispose();
                }
            }
            else
            {
                log.Error("AddNewImageItem(): The list of images to create a new teachingfile was either null or empty");
                ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY")+": "+itemName);
            }
        }

        /// <summary>
        /// Take the added image folderitem data and update the display
        /// </summary>
        /// <param name="result">The asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void AddNewImageItemCallback(IAsyncResult result)
        {
            TeachingFileAsyncResults state = result.AsyncState as TeachingFileAsyncResults;
            if (state != null)
            {
                try
                {
                    TeachingFileWebService teachingFileService = state.TeachingService;

                    TeachingFileData teachingFileData = teachingFileService.EndAddImagesToFolderItem(result);

                    if (teachingFileData != null)
                    {
                        DataRow addedRow = teachingFileData.DALTALIA_FOLDER_ITEM[0];

                        //update the dataset
                        RefreshFolders(addedRow, teachingFileService);
                    }
                    else
                    {
                        log.Error("AddNewImageItemCallback(): Null data was returned from the method call.");
                        ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_CREATE_TEACHING_STUDY"));
                    }
                }
                catch (Exception ex)
                {
                    log.Error("AddNewImageItemCallback(): There was an error trying to create a new image scope teaching file item. ", ex);
                    string errorMessage = LR.GetString("LR_ERROR_CREATING_TEACHING_STUDY");
                    string msg = CheckExceptionMessage(ex);
                    errorMessage = errorMessage + ".\r\n\r\n" + msg;

                    ThrowAsynchExceptionOccurredEvent(ex ,errorMessage);
                }
            }
            else
            {
                // Logged at Debug level, while the series and study callbacks log this case as
                // Error. The user still gets the invalid-data message.
                log.Debug("AddNewImageItemCallback(): The results from the EndAddImagesToFolderItem call is null, couldn't add teaching file");
                ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_CREATE_TEACHING_STUDY"));
            }

            if (this.statusCompleteHandler != null)
            {
                statusCompleteHandler();
            }
        }

        /// <summary>
        /// Add additional image scopes to an existing folder item
        /// </summary>
        /// <param name="existingItem">The folder item to update</param>
        /// <param name="imageList">The list of images that is part of the new teaching file</param>
        /// <param name="parentFolderId">The parent folder id that owns the folder item</param>
        /// <param name="selectedItemNode">The tree view node of the updated object</param>
        public void AddImageToExistingItem(DataRow existingItem, ArrayList imageList, GlobalFolderId parentFolderId, TreeNode selectedItemNode)
        {
            if ((imageList != null) && (imageList.Count > 0))
            {
                TeachingFileWebService teachingFileService = new TeachingFileWebService(LoginSessionManager.GetDefaultSession());
                teachingFileService.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
                try
                {
                    TeachingFileData updatedItem = new TeachingFileData();
                    updatedItem.DALTALIA_FOLDER_ITEM.ImportRow(existingItem);
                    log.Debug("AddImageToExistingItem(): About to call the WebService to add " + imageList.Count + " image(s) to an existing folder item");

                    // Same rule as the other node fields: a later image add replaces the node that
                    // earlier pending callbacks will use.
                    this.existingImageNode = selectedItemNode;

                    teachingFileService.BeginAddImagesToFolderItem(updatedItem, imageList, parentFolderId, AddImageToExistingItemCallback, teachingFileService);
                }
                catch (Exception ex)
                {
                    log.Error("AddImageToExistingItem(): Error adding image to existing item", ex);
                    string errorMessage = LR.GetString("LR_ERROR_UPDATING_TEACHING_STUDY")+": " + existingItem["ITEM_NAME"] + "\r\n\r\n" + ex.Message;

                    ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                    if (this.statusCompleteHandler != null)
                    {
                        statusCompleteHandler();
                    }
                }
                finally
                {
                    teachingFileService.Dispose();
                }
            }
            else
            {
                log.Debug("AddImageToExistingItem(): The list of images to add to an existing teaching file was either null or empty");

                // Raised here only when the request is refused; a started request is completed by
                // AddImageToExistingItemCallback.
                if (this.statusCompleteHandler != null)
                {
                    statusCompleteHandler();
                }
            }
        }

        /// <summary>
        /// Add the image scope to the given folder item
        /// </summary>
        /// <param name="result">The asynchronous result</param>
        /// <exception cref="Exception">Thrown when executed </exception>
        private void AddImageToExistingItemCallback(IAsyncResult result)
        {
            TeachingFileWebService teachingService = result.AsyncState as TeachingFileWebService;
            if (teachingService != null)
            {
                using (teachingService)
                {
                    try
                    {
                        TeachingFileData teachingFileData = teachingService.EndAddImagesToFolderItem(result);

                        if (teachingFileData != null)
                        {
                            DataRow addedRow = teachingFileData.DALTALIA_FOLDER_ITEM[0];

                            if (this.teachingFileUpdatedAsynchHandler != null)
                            {
                                // Subscribers receive the updated item row together with the node
                                // most recently stored by AddImageToExistingItem.
                                teachingFileUpdatedAsynchHandler(addedRow, existingImageNode);
                            }
                        }
                        else
                        {
                            log.Error("AddImageToExistingItemCallback(): Null data was returned from the method call.");
                            ThrowAsynchExceptionOccurredEvent(LR.GetString("LR_INVALID_DATA_RETURNED")+" "+LR.GetString("LR_COULD_NOT_UPDATE_TEACHING_STUDY"));
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("AddImageToExistingItemCallback(): There was an error trying to add images to an existing folder item. ", ex);
                        string errorMessage = LR.GetString("LR_ERROR_UPDATING_TEACHING_STUDY");
                        string msg = CheckExceptionMessage(ex);
                        errorMessage = errorMessage + ".\r\n\r\n" + msg;

                        ThrowAsynchExceptionOccurredEvent(ex, errorMessage);
                    }
                }
            }
            else
            {
                // As with series, a missing proxy is only logged and raises no error event for the
                // user.
                log.Debug("AddImageToExistingItemCallback(): The teaching file service is null, couldn't create a teaching file with image scope");
            }

            if (this.statusCompleteHandler != null)
            {
                statusCompleteHandler();
            }
        }
        #endregion
    }
}
