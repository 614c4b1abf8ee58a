/*
 * Holds the key image notes of one study and keeps them in step with a key object web service.
 * ChangeStudy clears the model, records the study and starts an asynchronous query. The query's
 * callback replaces the note list only when the reply still belongs to the current study, then
 * raises KeyImageUpdatedEvent. UpdateKeyImageNote goes through SaveKeyImageModel, which checks the
 * note, the user's permission and, when publishing, a job identifier, then starts the service call
 * that matches the operation. Those callbacks re-query the study and raise events for the viewer,
 * while an auto-reset event lets a caller block in SynchEventWaitOne until a save finishes or is
 * rejected.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using System.Security.Cryptography;
using System.ServiceModel;
using ZenlaDex.Pacs.Web.Services.Proxy;
using System.Threading;
using ZenlaDex.Pacs.Instrumentation;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// The service callbacks can run after ChangeStudy has moved to another study, which is why
    /// each request carries its own study id in its state object.
    /// </summary>
    public class KeyImageModel : BaseModel
    {
        public delegate void KeyImageUpdatedEventHandler();
        public delegate void RefreshStudy(string studyUid);
        public delegate void RemoveDeletedKeyImageNoteMarkupDoc(KeyImageNote kin);
        /// <summary>
        /// The flag is passed as false after an insert or add, and as true after a description edit
        /// or an image removal.
        /// </summary>
        public delegate void NotifyViewerWithKosdPublishing(string studyUid, long kosdRef, bool publishRequired);
        public delegate void ModelCleared();
        public delegate void AccumulateKoPresStateInfo(string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme,
                                                       string kosdDocumentTitleModifierValue);

        /// <summary>
        /// Raised from GetKeyImageNotesForStudyCallback after the note list of the current study
        /// has been replaced.
        /// </summary>
        public event KeyImageUpdatedEventHandler KeyImageUpdatedEvent;
        /// <summary>
        /// Raised with the study uid after inserts, adds and deletions, and after edits or removals
        /// when the viewer is to be refreshed.
        /// </summary>
        public event RefreshStudy refreshStudy;
        /// <summary>
        /// Raised when an insert or add call fails, so the viewer can drop the markup of the note
        /// that was not stored.
        /// </summary>
        public event RemoveDeletedKeyImageNoteMarkupDoc removeDeletedKeyImageNoteMarkupDoc;
        public event NotifyViewerWithKosdPublishing notifyViewerWithKosdPublishing;
        /// <summary>
        /// Raised by ClearModel after the list is emptied but before the current study id is reset.
        /// </summary>
        public event ModelCleared modelCleared;

        /// <summary>
        /// Replaced as a whole when a query for the current study returns, and emptied in place by
        /// ClearModel.
        /// </summary>
        private List<KeyImageNote> keyImageNotes;
        /// <summary>
        /// Null until the first ChangeStudy or ClearModel. After ClearModel it holds an id with
        /// StudyRef -1, a value ChangeStudy rejects as input.
        /// </summary>
        private GlobalStudyId currentStudyGsid;
        private KeyImageView keyImageView;

        public GlobalStudyId CurrentStudyGsid
        {
            get
            {
                return currentStudyGsid;
            }
        }
        /// <summary>
        /// Starts signalled, so the first SynchEventWaitOne returns at once. Each Set releases one
        /// waiter and the event resets itself, so the next wait blocks until a later save finishes
        /// or is rejected.
        /// </summary>
        private readonly AutoResetEvent keyInsertSynchAutoEvent = new AutoResetEvent(true);

        // PRIVATE CLASS DATA

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.KeyImageModel");

        // CONSTRUCTOR

        public KeyImageModel() :
            base()
        {
            // Note: we do not access the data base until needed
            keyImageNotes = new List<KeyImageNote>();
        }

        /// <summary>
        /// Switches the model to the given study and starts loading its key image notes.
        /// </summary>
        /// <param name="globalStudyId"></param>
        /// <returns></returns>
        public KeyImageStudyChangeStatus ChangeStudy(GlobalStudyId globalStudyId)
        {
            try
            {
                // A missing id or a StudyRef of zero or less clears the model, so a failed change
                // leaves no notes of the previous study on show.
                if ((globalStudyId == null) || (globalStudyId.StudyRef <= 0))
                {
                    ClearModel();
                    return KeyImageStudyChangeStatus.UnsuccessfulChange;
                }

                // The cache lookup also decides whether the study is usable; a study that is not
                // found or is on CD is treated like an invalid id.
                PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId, new string[] { "study.accession_number" });

                if ((pacsStudy == null) || (pacsStudy.StudyIsOnCD))
                {
                    ClearModel();
                    return KeyImageStudyChangeStatus.UnsuccessfulChange;
                }

                // This is checked only after the study is known to be valid, so asking again for
                // the shown study keeps its notes and starts no new query.
                if (globalStudyId == currentStudyGsid)
                {
                    // No change needed.
                    return KeyImageStudyChangeStatus.NoChange;
                }

                // ClearModel must run before the assignment because it overwrites currentStudyGsid
                // with an invalid id. It also makes late query replies for the old study fail the
                // study check in GetKeyImageNotesForStudyCallback.
                ClearModel();
                currentStudyGsid = globalStudyId;

                // The query is asynchronous, so SuccessfulChange is returned before the notes
                // arrive; KeyImageUpdatedEvent marks their arrival.
                GetKeyImageNotesForStudy(currentStudyGsid, GetKeyImageNotesForStudyCallback);
                return KeyImageStudyChangeStatus.SuccessfulChange;


            }
            catch (Exception exception)
            {
                // Depending on which step threw, currentStudyGsid may already hold the new study
                // here.
                string exString = "KeyImageModel::ChangeStudy(): Error loading the key images for study uid " + GetCurrentStudyUid();
                
                ExceptionLogger.LogException(exception,
                    exString,
                    true);

                return KeyImageStudyChangeStatus.UnsuccessfulChange;
            }
        }


        /// <summary>
        /// Save the key image note in the database
        /// </summary>
        /// <param name="keyImageNote"></param>
        /// <param name="operation"></param>
        /// <param name="publishKosdImmediately"></param>
        private void SaveKeyImageModel(KeyImageNote keyImageNote, KeyImageNoteOperations operation, bool publishKosdImmediately)
        {
            // Check for valid KeyImageNote.
            if (ReferenceEquals(keyImageNote, null))
            {
                log.Debug("KeyImageModel::SaveKeyImageModel(): KeyImageNote is null.");
                // Every early exit signals the event, so a thread waiting in SynchEventWaitOne is
                // released even when nothing is sent.
                SignalSynchEventForWaitingThreads();
                return;
            }

            // KeyImageNote.GSID must be set for everything else to work...
            if (ReferenceEquals(keyImageNote.GSID, null))
            {
                log.Debug("KeyImageModel::SaveKeyImageModel(): KeyImageNote.GSID is null.");
                SignalSynchEventForWaitingThreads();
                return;
            }

            string jobIdentifier = "";
            if (publishKosdImmediately)
            {
                // An empty identifier aborts a publishing save. GetIdentifierForKosdJob also
                // returns one when its study lookup throws.
                jobIdentifier = GetIdentifierForKosdJob(keyImageNote.GSID);
                if (string.IsNullOrEmpty(jobIdentifier))
                {
                    log.Debug("KeyImageModel::SaveKeyImageModel(): jobIdentifier is required when publishKosdImmediately is true.");
                    SignalSynchEventForWaitingThreads();
                    return;
                }
            }

            try
            {
                // * Get study GSID.
                // * Check that user has permission to modify the study exposures using that study
                //   GSID and the permission "ZENLADEX.PACS_CLIENT.KEY_IMAGES"
                if (!LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEY_IMAGES",
                    keyImageNote.GSID))
                {
                    // The permission is checked against the note's own study id, not
                    // currentStudyGsid, so a note of another study is judged by that study.
                    log.Error("KeyImageModel::SaveKeyImageModel(): Error saving the key images for study uid " + GetCurrentStudyUid()
                        + ": user does not have appropriate permission.");
                    
                    SignalSynchEventForWaitingThreads();
                    return;
                }

                KeyObjectService imageService;
                try
                {
                    // A new proxy is built for each save, using the default session and the
                    // configured service URL. If it cannot be built, the save ends without any
                    // call.
                    imageService = new KeyObjectService(
                            LoginSessionManager.GetDefaultSession())
                            {
                                Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
                            };
                }
                catch (Exception exception)
                {
                    log.Error("KeyImageModel::SaveKeyImageModel(): could not connect to key object service proxy", exception);

                    SignalSynchEventForWaitingThreads();

                    return;
                }

                try
                {
                    // Need the GlobalStudyId to requery the database for key image note updates...
                    AsyncKeyImageState keyImageState = new
                        AsyncKeyImageState(imageService, keyImageNote.GSID, keyImageNote, publishKosdImmediately);

                    // The state carries the proxy, the note's study id, the note and the publish
                    // flag, and it comes back to the callback as AsyncState. An operation with no
                    // matching case starts no call.
                    switch (operation)
                    {
                        case KeyImageNoteOperations.AddKeyImages:
                            // A KosdRef of 0 means the note has no stored reference yet, so it is
                            // inserted; otherwise the images are added to the existing one.
                            if (keyImageNote.KosdRef == 0)
                            {
                                imageService.BeginInsertKeyImageNotes(keyImageNote, publishKosdImmediately,
                                    jobIdentifier, InsertKeyImageNotesCallback, keyImageState);
                            }
                            else
                            {
                                imageService.BeginAddImagesToKeyImageNotes(keyImageNote, publishKosdImmediately,
                                    jobIdentifier, AddKeyImageNotesCallback, keyImageState);
                            }
                            break;
                        case KeyImageNoteOperations.EditKeyImageNoteDescription:
                            // Description edits and image removals each end their own call, then
                            // share the same update handling.
                            imageService.BeginModifyDescription(keyImageNote, ModifyDescriptionCallback, keyImageState);
                            break;

                        case KeyImageNoteOperations.RemoveKeyImages:
                            imageService.BeginDeleteImagesFromKeyImageNote(keyImageNote, DeleteImagesFromKeyImageNoteCallback, keyImageState);
                            break;

                        case KeyImageNoteOperations.RemoveKeyImageNote:
                            imageService.BeginDeleteKeyImageNote(keyImageNote, DeleteKeyImageNoteCallback, keyImageState);
                            break;
                    }

                }
                catch (Exception exception)
                {
                    // A failure to start the call is logged and signals the event, because no
                    // callback will run for it.
                    ExceptionLogger.LogException(exception,
                        "KeyImageModel::SaveKeyImageModel(): Error modifying the key image note for study uid "
                        + GetCurrentStudyUid(),
                        true);

                    SignalSynchEventForWaitingThreads();

                    return;
                }
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, "KeyImageModel::SaveKeyImageModel(): Error saving the key images for study_uid " +
                                             GetCurrentStudyUid(), true);
                SignalSynchEventForWaitingThreads();
            }
        }

        /// <summary>
        /// Runs after a successful insert, when KosdRef has already been set from the service
        /// reply.
        /// </summary>
        private void PostInsertKeyImageNotes(KeyImageNote kin, bool publishKosdImmediately)
        {
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("KeyImageModel::PostInsertKeyImageNotes():  entering callback after saving key images.");
                }

                // A reference below 1 means the insert produced nothing usable, so neither the
                // re-query nor any event happens.
                if (kin.KosdRef < 1)
                {
                    log.Error("KeyImageModel::PostInsertKeyImageNotes():  invalid kosdRef: " + kin.KosdRef);
                    return;
                }

                if ((kin.GSID != null) && (kin.GSID.StudyUid != null))
                {
                    // The re-query uses the note's study; its callback keeps the result only if
                    // that is still the current study.
                    GetKeyImageNotesForStudy(kin.GSID, GetKeyImageNotesForStudyCallback);

                    if (refreshStudy != null)
                    {
                        refreshStudy(kin.GSID.StudyUid);
                    }

                    if (notifyViewerWithKosdPublishing != null)
                    {
                        // The viewer is notified with false as the third argument, and only when
                        // the save asked to publish.
                        if (publishKosdImmediately)
                        {
                            notifyViewerWithKosdPublishing(kin.GSID.StudyUid, kin.KosdRef, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                log.Error("PostInsertKeyImageNotes failed " + exception);
                // The exception is rethrown into InsertKeyImageNotesCallback, whose catch removes
                // the note's markup and logs the error.
                throw exception;

            }
        }

        /// <summary>
        /// Completes an insert by storing the returned reference on the note and then running the
        /// post-insert steps. The finally block signals the event on every path, failures included.
        /// </summary>
        private void InsertKeyImageNotesCallback(IAsyncResult result)
        {
            try
            {
                try
                {

                    if (log.IsInfoEnabled)
                    {
                        log.Info("KeyImageModel::InsertKeyImageNotesCallback():  entering callback after inserting key image note.");
                    }

                    AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;

                    if ((asyncState != null) && (asyncState.KeyObjectService != null) && (asyncState.KeyImageNote != null))
                    {
                        // The reference is written onto the caller's own note object. A later
                        // AddKeyImages save of the same note, now with a nonzero reference,
                        // therefore adds to it instead of inserting again.
                        asyncState.KeyImageNote.KosdRef = asyncState.KeyObjectService.EndInsertKeyImageNotes(result);
                        PostInsertKeyImageNotes(asyncState.KeyImageNote, asyncState.PublishKosdImmediately);
                    }
                    else
                    {
                        log.Error("KeyImageModel::InsertKeyImageNotesCallback():  Invalid asyncState or asyncState data members");
                    }
                }
                catch (Exception exception)
                {
                    //remove no longer applicable image note from viewer as error callback won't
                    AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;
                    // The note is dropped from the viewer only when the state and the note are
                    // present and a handler is attached.
                    if ((asyncState != null) && (asyncState.KeyImageNote != null) && (removeDeletedKeyImageNoteMarkupDoc != null))
                        removeDeletedKeyImageNoteMarkupDoc(asyncState.KeyImageNote);

                    ExceptionLogger.LogException(exception, " could not InsertKeyImageNotesCallback for study uid: " + GetCurrentStudyUid(), true);
                }
            }
            finally
            {
                this.SignalSynchEventForWaitingThreads();
            }
        }

        /// <summary>
        /// Follows the same steps as PostInsertKeyImageNotes without the reference check, since the
        /// note already had a nonzero KosdRef when the add path was chosen.
        /// </summary>
        private void PostAddKeyImageNotes(KeyImageNote kin, bool publishKosdImmediately)
        {
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("KeyImageModel::PostAddKeyImageNotes():  entering callback after saving key images.");
                }

                if ((kin.GSID != null) && (kin.GSID.StudyUid != null))
                {
                    GetKeyImageNotesForStudy(kin.GSID, GetKeyImageNotesForStudyCallback);

                    if (refreshStudy != null)
                    {
                        refreshStudy(kin.GSID.StudyUid);
                    }

                    if (notifyViewerWithKosdPublishing != null)
                    {
                        if (publishKosdImmediately)
                        {
                            notifyViewerWithKosdPublishing(kin.GSID.StudyUid, kin.KosdRef, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                log.Error("PostAddKeyImageNotes failed: " + exception);
                throw exception;
            }
        }
        /// <summary>
        /// Completes an add. Like the insert callback, it removes the note's markup on failure and
        /// signals the event in its finally block.
        /// </summary>
        private void AddKeyImageNotesCallback(IAsyncResult result)
        {
            try
            {
                try
                {

                    if (log.IsInfoEnabled)
                    {
                        log.Info("KeyImageModel::AddKeyImageNotesCallback():  entering callback after adding key images to a key image note.");
                    }

                    AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;

                    if ((asyncState != null) && (asyncState.KeyObjectService != null) && (asyncState.KeyImageNote != null))
                    {
                        // The return value is not read; KosdRef keeps the value it already had.
                        asyncState.KeyObjectService.EndAddImagesToKeyImageNotes(result);
                        PostAddKeyImageNotes(asyncState.KeyImageNote, asyncState.PublishKosdImmediately);
                    }
                    else
                    {
                        log.Error("KeyImageModel::AddKeyImageNotesCallback():  Invalid asyncState or asyncState data members");
                    }
                }
                catch (Exception exception)
                {
                    //remove no longer applicable image note from viewer as error callback won't
                    AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;
                    if ((asyncState != null) && (asyncState.KeyImageNote != null) && (removeDeletedKeyImageNoteMarkupDoc != null))
                        removeDeletedKeyImageNoteMarkupDoc(asyncState.KeyImageNote);

                    ExceptionLogger.LogException(exception, " could not AddKeyImageNotesCallback study uid: " + GetCurrentStudyUid(), true);
                }
            }
            finally
            {
                this.SignalSynchEventForWaitingThreads();
            }
        }

        /// <summary>
        /// This variant re-queries and notifies the viewer but does not raise refreshStudy.
        /// </summary>
        private void KeyImageNotesUpdatedNoReDisplayCallback(IAsyncResult result)
        {
            KeyImageNotesUpdated(result, false);
        }

        /// <summary>
        /// Forwards with refreshViewer set to true.
        /// </summary>
        private void KeyImageNotesUpdatedCallback(IAsyncResult result)
        {
            KeyImageNotesUpdated(result, true);
        }

        /// <summary>
        /// Ends the description edit and runs the shared update steps only if that succeeds; a
        /// failed End call is logged and the re-query is skipped.
        /// </summary>
        private void ModifyDescriptionCallback(IAsyncResult result)
        {
            try
            {
                AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;
                // When the state is null, the End call is skipped and KeyImageNotesUpdated then
                // logs the error.
                if ((asyncState != null) && (asyncState.KeyObjectService != null))
                {
                    asyncState.KeyObjectService.EndModifyDescription(result);
                }
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, " ModifyDescriptionCallback() failed for study uid: " + GetCurrentStudyUid(), true);
                return;
            }
            KeyImageNotesUpdated(result, true);
        }

        /// <summary>
        /// Same pattern as ModifyDescriptionCallback, used for removing images from a note.
        /// </summary>
        private void DeleteImagesFromKeyImageNoteCallback(IAsyncResult result)
        {
            try
            {
                AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;
                if ((asyncState != null) && (asyncState.KeyObjectService != null))
                {
                    asyncState.KeyObjectService.EndDeleteImagesFromKeyImageNote(result);
                }
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, " DeleteImagesFromKeyImageNoteCallback() failed for study uid: " + GetCurrentStudyUid(), true);
                return;
            }
            KeyImageNotesUpdated(result, true);
        }

        /// <summary>
        /// Does not call an End method itself; the edit and remove callbacks end their calls
        /// first. Only the re-query and the notifications run.
        /// </summary>
        private void KeyImageNotesUpdated(IAsyncResult result, bool refreshViewer)
        {
            try
            {

                if (log.IsInfoEnabled)
                {
                    log.Info("KeyImageModel::KeyImageNotesUpdated():  entering callback after updating a key image note.");
                }


                AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;

                if (asyncState != null)
                {
                    // Without a study id nothing happens, and nothing is logged.
                    if (!ReferenceEquals(asyncState.GlobalStudyId, null))
                    {
                        GetKeyImageNotesForStudy(asyncState.GlobalStudyId, GetKeyImageNotesForStudyCallback);

                        if (refreshStudy != null)
                        {
                            // refreshViewer is true when this is reached through the edit and
                            // remove callbacks.
                            if (refreshViewer)
                            {
                                refreshStudy(asyncState.GlobalStudyId.StudyUid);
                            }
                        }

                        // The viewer is notified with true after every update that carries a note,
                        // whatever refreshViewer says. The study uid is read from the note's own
                        // id, which SaveKeyImageModel also stored as GlobalStudyId.
                        if ((notifyViewerWithKosdPublishing != null) && (asyncState.KeyImageNote != null))
                        {
                            notifyViewerWithKosdPublishing(asyncState.KeyImageNote.GSID.StudyUid, asyncState.KeyImageNote.KosdRef, true);
                        }

                    }
                }
                else
                {
                    log.Error("KeyImageModel::KeyImageNotesUpdated():  could not properly convert result to service object.");
                }
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, " KeyImageNotesUpdated() failed for : " + GetCurrentStudyUid(), true);
            }
        }

        /// <summary>
        /// Completes a note deletion. It re-queries the study and raises refreshStudy, but it does
        /// not raise notifyViewerWithKosdPublishing.
        /// </summary>
        private void DeleteKeyImageNoteCallback(IAsyncResult result)
        {
            try
            {

                if (log.IsInfoEnabled)
                {
                    log.Info("KeyImageModel::DeleteKeyImageNoteCallback():  entering callback after deleting a key image note.");
                }

                AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;

                if ((asyncState != null) && (asyncState.KeyObjectService != null))
                {
                    asyncState.KeyObjectService.EndDeleteKeyImageNote(result);

                    // The study uid must be present as well, because refreshStudy is called with
                    // it.
                    if ((asyncState.GlobalStudyId != null) && (asyncState.GlobalStudyId.StudyUid != null))
                    {
                        GetKeyImageNotesForStudy(asyncState.GlobalStudyId, GetKeyImageNotesForStudyCallback);

                        if (refreshStudy != null)
                        {
                            refreshStudy(asyncState.GlobalStudyId.StudyUid);
                        }
                    }
                }
                else
                {
                    log.Error("KeyImageModel::DeleteKeyImageNoteCallback():  could not properly convert result to service object.");
                }
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, " DeleteKeyImageNoteCallback() failed for study uid: " + GetCurrentStudyUid(), true);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. ClearModel empties this same object, while a
        /// completed query replaces the field and leaves earlier holders with the old list.
        /// </summary>
        public List<KeyImageNote> GetKeyImageNotes()
        {
            return keyImageNotes;
        }

        /// <summary>
        /// Property for the current number of key images
        /// </summary>
        public int KeyImageCount
        {
            get
            {
                // Sums NumberOfImages over the non-null notes. For example, notes of 3 and 2
                // images plus one null entry give 5, and an empty or null list gives 0.
                int ki = 0;
                if (keyImageNotes != null)
                {
                    foreach (KeyImageNote note in keyImageNotes)
                    {
                        if (note != null)
                        {
                            ki += note.NumberOfImages;
                        }
                    }
                }
                return ki;
            }
        }

        public void SetView(KeyImageView view)
        {
            keyImageView = view;
        }

        public void UpdateKeyImageNote(KeyImageNote keyImageNote, KeyImageNoteOperations operation)
        {
            // Saves without publishing.
            UpdateKeyImageNote(keyImageNote, operation, false);
        }

        public void UpdateKeyImageNote(KeyImageNote keyImageNote, KeyImageNoteOperations operation, bool publishKosd)
        {
            // Check for valid KeyImageNote.
            if ((null == keyImageNote) || (ReferenceEquals(keyImageNote.GSID, null)))
            {
                log.Error("KeyImageModel::UpdateKeyImageNote(): cannot perform operation on an invalid key image note object.");
                SignalSynchEventForWaitingThreads();
                return;
            }

            try
            {
                SaveKeyImageModel(keyImageNote, operation, publishKosd);
            }
            catch (Exception exception)
            {
                 SignalSynchEventForWaitingThreads();
                 ExceptionLogger.LogException(exception, " could not perform key image note operation.", true);
            }
        }


        /// <summary>
        /// Gets the key image notes for the study identified by gsid.
        /// 
        /// </summary>
        /// <param name="gsid"></param>
        /// <param name="callback"></param>
        private void GetKeyImageNotesForStudy(GlobalStudyId gsid, AsyncCallback callback)
        {
            // Errors here are only logged, so a failed query leaves keyImageNotes as it was and
            // raises no event.
            if (ReferenceEquals(gsid, null))
            {
                log.Error("KeyImageModel::GetKeyImageNotesForStudy(): 'gsid' is NULL.");
                return;
            }

            KeyObjectService imageService;
            try
            {
                imageService = new KeyObjectService(
                        LoginSessionManager.GetDefaultSession())
                        {
                            Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
                        };
            }
            catch (Exception exception)
            {
                log.Error("KeyImageModel::GetKeyImageNotesForStudy(): could not connect to query service proxy", exception);
                return;
            }

            try
            {
                // The state holds no note and no publish request; its study id is what the
                // callback compares against the current study.
                AsyncKeyImageState keyImageState = new AsyncKeyImageState(imageService, gsid, null, false);
                imageService.BeginGetKeyImageNotesForStudy(gsid, callback, keyImageState);
            }
            catch (Exception exception)
            {
                log.Error("KeyImageModel::GetKeyImageNotesForStudy(): Error getting the key image notes for study with study uid " + GetCurrentStudyUid()
                          + ": " + exception.Message);
            }
        }

        private string GetCurrentStudyUid()
        {
            // Used in log messages, so it falls back to fixed text when no study or uid is set.
            return currentStudyGsid != null && currentStudyGsid.StudyUid != null
                ? currentStudyGsid.StudyUid
                : "UnknownStudyUid";
        }

        private void GetKeyImageNotesForStudyCallback(IAsyncResult result)
        {
            if (log.IsInfoEnabled)
            {
                log.Info("KeyImageModel::GetKeyImageNotesForStudyCallback():  entering callback after refresh of key images.");
            }

            AsyncKeyImageState asyncState = result.AsyncState as AsyncKeyImageState;

            if ((asyncState != null) && (asyncState.KeyObjectService != null))
            {
                try
                {
                    //Keep what was requested
                    GlobalStudyId gsidCopy = asyncState.GlobalStudyId;

                    // A result that belongs to an older study is dropped. The list, the event and
                    // the timing log are limited to the current study.
                    var notes = asyncState.KeyObjectService.EndGetKeyImageNotesForStudy(result);

                    // The End call above runs before this check, so every query is completed, even
                    // one whose result is dropped. For example, if study A is queried and
                    // ChangeStudy moves to B before A's reply arrives, gsidCopy is A, the check
                    // fails and A's notes are discarded.
                    if (null != gsidCopy && gsidCopy == currentStudyGsid)
                    {
                        keyImageNotes = notes;
                        using (Timestamp kiTimestamp = new Timestamp())
                        {
                            string extraInfo = "numberOfKeyObjects=" + KeyImageCount;
                            ClientPerformanceLogger.TextAreaReportInfo(kiTimestamp, extraInfo);
                        }

                        if (KeyImageUpdatedEvent != null)
                        {
                            KeyImageUpdatedEvent();
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A failed End call leaves the list unchanged and raises no event.
                    log.Error("KeyImageModel::GetKeyImageNotesForStudyCallback(): could not refresh key image notes: " + exception.Message);
                }
            }
            else
            {
                log.Error("KeyImageModel::GetKeyImageNotesForStudyCallback():  could not properly convert result to service object.");
            }
        }

        /// <summary>
        /// Picks the first non-empty value among accession number, patient id and study id,
        /// otherwise "SR# " followed by the study ref. For example, an empty accession number and a
        /// patient id of P100 give P100.
        /// </summary>
        private static string GetIdentifierForKosdJob(GlobalStudyId gsid)
        {
            string jobIdentifier = "";

            try
            {
                PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(gsid, new string[]
                    {"study.accession_number", "study.study_id", "study.study_ref"});

                if (!(string.IsNullOrEmpty(pacsStudy.ColumnData["study.accession_number"] as string)))
                {
                    jobIdentifier = pacsStudy.ColumnData["study.accession_number"] as string;
                }
                else if (!(string.IsNullOrEmpty(pacsStudy.PatientId.PatientId)))
                {
                    jobIdentifier = pacsStudy.PatientId.PatientId;
                }
                else if (!(string.IsNullOrEmpty(pacsStudy.ColumnData["study.study_id"] as string)))
                {
                    jobIdentifier = pacsStudy.ColumnData["study.study_id"] as string;
                }
                else
                {
                    jobIdentifier = "SR# " + pacsStudy.ColumnData["study.study_ref"];
                }
            }
            catch (Exception exception)
            {
                // A failed lookup, including a null study, leaves the empty result, which
                // SaveKeyImageModel treats as a reason to abort a publishing save.
                log.Error("GetIdentifierForKosdJob: Exception while determining job identifier. Exception is: " + exception);
            }

            return jobIdentifier;
        }

        /// <summary>
        /// Called from ChangeStudy for every invalid or new study, and open to callers directly.
        /// </summary>
        public void ClearModel()
        {
            if (keyImageNotes != null)
            {
                keyImageNotes.Clear();
            }

            if (modelCleared != null)
            {
                modelCleared();
            }

            // This is done last, after modelCleared, so handlers still see the old study id.
            currentStudyGsid = new GlobalStudyId {StudyRef = -1}; // Set to invalid Gsid.
        }

        /// <summary>
        /// Signal a thread waiting at the synchronization point.
        /// </summary>
        public void SignalSynchEventForWaitingThreads()
        {
            keyInsertSynchAutoEvent.Set();
        }

        /// <summary>
        /// Wait for a signal from a thread that has hit the synchronization point.
        /// </summary>
        public void SynchEventWaitOne()
        {
            keyInsertSynchAutoEvent.WaitOne();
        }

    }


    /// <summary>
    /// Carries a service proxy, study id, note and publish flag through a Begin call to its
    /// callback, which reads it back from AsyncState with a cast that yields null for any other
    /// type.
    /// </summary>
    class AsyncKeyImageState
    {
        private readonly KeyObjectService keyObjectService;
        private readonly GlobalStudyId gsid;
        private readonly KeyImageNote keyImageNote;
        private bool publishKosdImmediately;

        public KeyObjectService KeyObjectService
        {
            get { return keyObjectService; }
        }

        public GlobalStudyId GlobalStudyId
        {
            get { return gsid; }
        }

        public KeyImageNote KeyImageNote
        {
            get { return keyImageNote; }
        }

        public bool PublishKosdImmediately
        {
            get { return publishKosdImmediately; }
            set { publishKosdImmediately = value; }
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="globalId"></param>
        /// <param name="note"></param>
        /// <param name="publishKosdImmediatelyParam"></param>
        public AsyncKeyImageState(KeyObjectService service, GlobalStudyId globalId, KeyImageNote note,
                                  bool publishKosdImmediatelyParam)
        {
            keyObjectService = service;
            gsid = globalId;
            keyImageNote = note;
            publishKosdImmediately = publishKosdImmediatelyParam;
        }
    }
}
