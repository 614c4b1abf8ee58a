using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using log4net;
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Instrumentation;


namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// DisplayController prepares & supervises the image display.
    /// </summary>
    public partial class DisplayController : BaseController, IKeyImage, ISyncReport, IImageAreaStudies, IDisplayController, ZenlaDex.Scripting.IScriptDisplay
    {
        #region UpdateStatus And Priority
        private void UpdateStatus(IWorkListItem item, PacsStudyStatus status)
        {
            // notify image viewer that the status of a study has changed
            // so that it can change the ribbons
            try
            {
                if (ImageViewer != null)
                {
                    PacsStudy studyItem = item as PacsStudy;
                    if (studyItem != null)
                    {
                        log.Debug("UpdateStatus: studyImageViewer.StudyStatusChanged " + studyItem.GlobalStudyId.StudyUid + ", " + studyItem.Status);
                        PACSStudyStatusElement statusElement = PACSStudyStatusElement.GetElement(status);
                        ImageViewer.StudyStatusChanged(studyItem.GlobalStudyId, statusElement.DatabaseValue);
                    }
                }
            }
            catch (Exception e)
            {
                // A viewer failure is logged and does not stop the dictation tool and the cycle
                // controller from being updated.
                ExceptionLogger.LogException(e, "UpdateStatus: could not update status", true, true);
            }

            UpdateDictationToolStatus(item, status);

            // update status in cycle controller model
            if (displayCycleController != null)
            {
                // Both casts assume the item is a PacsStudy. A different item type throws
                // InvalidCastException, which is not caught here.
                PacsStudy study = displayCycleController.GetStudy(((PacsStudy)item).GlobalStudyId);
                if (study != null)
                {
                    // The status is written to the shared cache before the cycle controller is
                    // updated, so anything the update triggers reads the new status.
                    study.Status = status;

                    PacsStudyCache.GetInstance().UpdatePacsStudy(study);

                    displayCycleController.UpdateStudy(study);
                }
            }
        }

        public void UpdateDictationToolStatus(IWorkListItem item, PacsStudyStatus status)
        {
            if (displayView != null)
            {
                displayView.UpdateDictationToolStatus(item, status);
            }
        }

        public void UpdateStudyPriority(PacsStudy study)
        {
            bool studyUpdated = false;

            if (displayCycleController != null)
            {
                 studyUpdated = displayCycleController.UpdateStudyPriority(study);

                 if (studyUpdated)
                    log.Debug("UpdateStudyPriority: study priority updated in the cycle control");
                 else
                    log.Debug("UpdateStudyPriority: study priority NOT updated in the cycle control");
            }

            if (displayView != null)
            {
                // The view is updated even when the cycle controller is absent or rejected the
                // update.
                displayView.UpdateStudyPriority(study);
            }
        }

        #endregion

        public void ReportingListLoaded(ArrayList workListItemList)
        {
            StudiesInTalk = workListItemList;
        }

        #region StudyRemoval
        /// <summary>
        /// Removed all patients check to see if the PatientStudyListView is empty.
        /// </summary>
        private void displayCycleController_AllPatientsRemoved(object sender)
        {
            CheckForEmptyCycleList();

            //This handles the clearing of the UID Conflict window if it was left open.
            mUidConflictController?.ClearUidConflicts();
        }
        /// <summary>
        /// It has been determined that all studies for one patient have been removed.
        /// </summary>
        private void displayCycleController_patientRemovedEvent(object sender, PatientStudyList patient)
        {
            if (patient == null)
                return;

            // The current snapshot is captured before any state is cleared. After the patient is
            // removed, the viewer can no longer return it.
            if (displayModel.CurrentPatient != null &&
                displayModel.CurrentPatient.ThisPatient.PatientId.Equals(ImageViewer.GetCurrentPatient()))
            {
                displayModel.CurrentPatient.CurrentSnapshot = GetSnapshot(displayModel.CurrentPatient.ThisPatient.PatientId);
            }

            //Clear the default snapshot of all studies of the removed patient whether this is the
            //current patient or not.
            foreach (PacsStudy study in patient.StudyList)
            {
                study.DefaultSnapshot = null;
                study.FirstApplySnapshot = false;
            }

            // This is a reference comparison. Snapshot and dictation state is reset only when the
            // removed list object is the one being displayed.
            if (displayModel.CurrentPatient == patient)
            {
                displayModel.CurrentPatient = null;
                SnapshotManager.ClearCurrentSnapshots();
                SnapshotManager.ClearStudySnapshotLists();
                multiStudyDictateList = null;
            }

            //Do not publish if patient is null.
            if (patient.ThisPatient != null &&
                patient.ThisPatient.PatientId != null &&
                patient.ThisPatient.PatientId.PatientId.Length > 0)
            {
                patientChangeOccurred = true;
                //Update the Speechmagic Model with the current list of studies in the display and worklist.
                Publish(new WorklistPatientRemovedEvent(patient));
            }

            //See if any of the conflicted studies still exist in the display.
            if (mUidConflictController.IsUidConflictWindowUp())
            {
                // The conflict window is cleared only if none of the removed patient's studies is
                // still conflicted.
                bool studiesExist = false;
                if (patient.StudyList != null)
                {
                    foreach (PacsStudy study in patient.StudyList)
                    {
                        if (mUidConflictController.IsConflicted(study))
                        {
                            studiesExist = true;
                            break;
                        }
                    }
                }
                //None of the conflicting studies exist anymore, clear all the conflicts.
                if (!studiesExist)
                {
                    ClearUidConflictWindow();
                }
            }
            // The empty check runs last, after the current patient has been reset and the removal
            // has been published.
            CheckForEmptyCycleList();
        }

        public void ClearUidConflictWindow()
        {
            mUidConflictController?.ClearUidConflicts();
        }

        #endregion

        void displayStudyNavToolbar_ShowTextAreaEvent(object sender)
        {
            FireApplicationEvent(this, new ShowTextAreaEventArgs());
        }

        #region Image Viewer Event Dispatch
        /// <summary> Public method which allows an object external to the DisplayController to ask the DisplayController to
        /// refresh a study in the viewer which may already be in the viewer with the last loaded snapshot.  If the study is in
        /// one of the screens of the viewer it will be reloaded. </summary> <param name="studyUid"> The globally unique study
        /// uid of the study of interest. <returns> void, nothing is returned. </returns>
        public void RefreshStudy(string studyUid)
        {
            if (ImageViewer == null)
            {
                log.Error("RefreshStudy: studyImageViewer is null, returning.");
                return;
            }

            PacsStudy study = GetStudyByStudyUid(studyUid);

            if (study != null && study.GlobalStudyId != null)
            {
                if (displayModel.CurrentPatient != null && displayModel.CurrentPatient.ContainsStudy(study))
                {
                    log.Debug("RefreshStudy: studyImageViewer.RefreshStudyInDisplay " + studyUid);
                    // The last argument is true only for the study the cycle controller is waiting
                    // for.
                    if (displayCycleController.PendingStudyUID == studyUid)
                        ImageViewer.RefreshStudyInDisplay(study.GlobalStudyId, displayModel.VisibleStudies.Count == 0, true);
                    else
                        ImageViewer.RefreshStudyInDisplay(study.GlobalStudyId, displayModel.VisibleStudies.Count == 0, false);
                }
                else // clear uid conflicts because studies were moved to the set aside cycle
                    ImageViewer.ClearUidConflicts(study.GlobalStudyId);
            }
        }

        public void RefreshStudies(List<string> studyUidList)
        {
            foreach (string studyUid in studyUidList)
            {
                // Studies are refreshed one at a time, in the order given. Each UID is checked on
                // its own.
                RefreshStudy(studyUid);
            }
        }

        public void NotifyViewerWithKosdPublishing(string studyUid, long kosdRef, bool publishRequired)
        {
            if (ImageViewer != null)
            {
                PacsStudy study = GetStudyByStudyUid(studyUid);

                if (study != null &&
                    study.GlobalStudyId != null &&
                    displayModel != null &&
                    displayModel.CurrentPatient != null &&
                    displayModel.CurrentPatient.ContainsStudy(study))
                {
                    log.Debug("NotifyViewerWithKosdPublishing: studyImageViewer.NotifyViewerWithKosdPublishing " + studyUid);
                    ImageViewer.NotifyViewerWithKosdPublishing(study.GlobalStudyId, kosdRef, publishRequired);
                }
            }
        }

        public void AccumulateKoPresStateInfo(string kosdDocumentTitleScheme, string kosdDocumentTitleValue,
                                              string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue)
        {
            if (ImageViewer != null)
            {
                ImageViewer.accumulateKoPresStateInformation(SelectionModeEnum.SM_BY_CODE_TITLE_VALUE_OR_KOSD_REF,
                                                             kosdDocumentTitleScheme, kosdDocumentTitleValue,
                                                             kosdDocumentTitleModifierScheme, kosdDocumentTitleModifierValue);
            }
        }


        public void GetImageXML(GlobalStudyId gsid, long koRef, out string selectionXML, out string descriptionXML)
        {
            // The out strings start empty, so callers get empty strings rather than null when
            // there is no viewer.
            selectionXML = "";
            descriptionXML = "";
            if (ImageViewer != null)
            {
                ImageViewer.GetKeyImageXML(gsid, koRef, ref selectionXML, ref descriptionXML);
            }
        }

        private void studyImageViewer_CustomizationComplete()
        {
            // The settings are cached here, so ExtractModifiedUserPreferences can export them even
            // if the viewer is gone by then.
            lastImageViewerSettings = ImageViewer.GetSettings();

            // Any other viewer order leaves the global PacsStudy sort order unchanged.
            switch (ImageViewer.StudyOrder)
            {
                case StudySortOrder.DATE_AND_TIME_DESCENDING:
                    PacsStudy.SortOrder = PacsStudy.StudySortOrder.DATE_AND_TIME_DESCENDING;
                    break;

                case StudySortOrder.DATE_AND_TIME_ASCENDING:
                    PacsStudy.SortOrder = PacsStudy.StudySortOrder.DATE_AND_TIME_ASCENDING;
                    break;
            }
        }

        /// <summary>
        /// From studyImageViewer.
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="infoFields"></param>
        protected static void studyImageViewer_ImageDisplayed(Timestamp ts, string infoFields)
        {
            // Every image is logged with its original info fields, including the first one.
            ClientPerformanceLogger.LogOpenStudyImageDisplayedStep(ts, infoFields);

            // Only the first image displayed in the session gets a second log line. In that line
            // the event field is renamed. For example, "event=X;t=5" is logged again as
            // "event=FIRST_IMAGE_DISPLAYED;t=5". Fields that do not start with "event" are passed
            // through unchanged.
            if (!FirstImageDisplayed)
            {
                FirstImageDisplayed = true;
                // A field counts as the event field when it starts with "event". More than one
                // such field would all be rewritten.
                string[] infoFieldsSplit = infoFields.Split(new[] { ';' });
                for (int j = 0; j < infoFieldsSplit.Length; j++)
                {
                    if (infoFieldsSplit[j].StartsWith("event"))
                    {
                        infoFieldsSplit[j] = "event=FIRST_IMAGE_DISPLAYED";
                    }
                }

                ClientPerformanceLogger.LogOpenStudyImageDisplayedStep(ts, String.Join(";", infoFieldsSplit));
            }
        }

        /// <summary>
        /// From studyImageViewer.
        ///   Logs a performance line with Begin to the client performance log level
        /// </summary>
        private void studyImageViewer_GenericEventBegin(Timestamp ts, string type)
        {
            ClientPerformanceLogger.LogGenericBegin(ts, type);
        }

        /// <summary>
        /// From studyImageViewer.
        ///   Logs a performance line with End to the client performance log level
        /// </summary>
        private void studyImageViewer_GenericEventEnd(Timestamp ts, string type)
        {
            ClientPerformanceLogger.LogGenericEnd(ts, type);
        }

        /// <summary>
        /// From studyImageViewer.
        ///   Logs a performance line with Step to the client performance log level
        /// </summary>
        private void studyImageViewer_GenericEventStep(Timestamp ts, string type, string generic_info)
        {
            ClientPerformanceLogger.LogGenericEventStep(ts, type, generic_info);
        }

        /// <summary>
        /// From studyImageViewer.
        /// </summary>
        private void studyImageViewer_NavigateStart()
        {
            ClientPerformanceLogger.Navigate = true;
        }

        /// <summary>
        /// From studyImageViewer.
        /// </summary>
        private void studyImageViewer_NavigateEnd()
        {
            ClientPerformanceLogger.Navigate = false;
        }
        #endregion

        private static Hashtable InitGroupsMap()
        {
            Hashtable r = new Hashtable
            {
                {"zenlaDex-PreferencesImpaxDisplayToolbars", "zenlaDex-PreferencesImpaxDisplayToolbars"},
                {"zenlaDex-PreferencesImpaxDisplayLayout", "zenlaDex-PreferencesImpaxDisplayLayout"},
                {"zenlaDex-PreferencesImpaxDisplayModality", "zenlaDex-PreferencesImpaxDisplayModality"},
                {"zenlaDex-PreferencesImpaxDisplayCine", "zenlaDex-PreferencesImpaxDisplayCine"}
            };
            return r;
        }

        private XmlDocument AddUserPreferencesToXMLTemplate(XmlDocument Template,
                                                            Preferences Preferences,
                                                            string LevelID)
        {
            // The allowed modalities are joined into a comma list with no trailing comma. For
            // example, CT and MR give "CT,MR". An empty list adds no element and is logged.
            string str_mod_list = "";
            foreach (string mod in m_listAllowedModalities)
            {
                str_mod_list += mod + ",";
            }

            str_mod_list = str_mod_list.TrimEnd(new char[] { ',' });

            if (str_mod_list.Length > 0)
            {
                XmlNode txt_node = Template.CreateNode(XmlNodeType.Text, "", "");
                txt_node.Value = str_mod_list;

                XmlNode mod_node = Template.CreateNode(XmlNodeType.Element, "allowed_modalities", "");
                mod_node.AppendChild(txt_node);

                Template.DocumentElement.AppendChild(mod_node);
            }
            else
            {
                log.Error("AddUserPreferencesToXMLTemplate: Modality list was not loaded from the ApplicationModel.");
            }

            string str_bod_list = "";
            foreach (string bod in m_listBodyParts)
            {
                str_bod_list += bod + ",";
            }

            str_bod_list = str_bod_list.TrimEnd(new char[] { ',' });

            if (str_bod_list.Length > 0)
            {
                XmlNode txt_node = Template.CreateNode(XmlNodeType.Text, "", "");
                txt_node.Value = str_bod_list;

                XmlNode bod_node = Template.CreateNode(XmlNodeType.Element, "body_parts", "");
                bod_node.AppendChild(txt_node);

                Template.DocumentElement.AppendChild(bod_node);
            }
            else
            {
                log.Error("AddUserPreferencesToXMLTemplate: Body part list was not loaded from the ApplicationModel.");
            }

            XmlNodeList groups = Template.GetElementsByTagName("group");

            foreach (XmlElement originalGroup in groups)
            {
                string originalGroupGroupName = originalGroup.GetAttribute("name");
                bool hideFromList = m_groupsThatUseModalityBodyPart.ContainsKey(originalGroupGroupName);

                // let's markup all entries in this group as default if in original template

                XmlNodeList originalIt = originalGroup.GetElementsByTagName("item");
                ArrayList originalItems = new ArrayList();

                foreach (XmlElement item in originalIt)
                {
                    originalItems.Add(item);
                }

                // Template items in modality and body part groups get isDefault="true", so they
                // can be told apart from the user items appended later. Each item gets its own
                // clone because one XmlAttribute can belong to only one element.
                if (hideFromList && originalItems.Count > 0)
                {
                    XmlAttribute isDefaultAttr = Template.CreateAttribute("isDefault");
                    isDefaultAttr.Value = "true";
                    foreach (XmlElement item in originalItems)
                    {
                        item.Attributes.Append((XmlAttribute)isDefaultAttr.Clone());
                    }
                }

                bool addEntryInMainForLevelId = true;
                XmlElement mergedGroup = Preferences.GetMergedGroup(originalGroupGroupName);
                bool exchangedOptionFromTemplateToUser = false;

                // if we have valid preferences
                if (mergedGroup != null && mergedGroup.InnerXml != string.Empty)
                {
                    XmlNodeList usrIt = mergedGroup.GetElementsByTagName("item");

                    // if this group applies to more than just the category defined by modality+bodypart
                    if (usrIt.Count > 0 && !hideFromList)
                    {
                        // User preferences replace the template's items for this group. This
                        // happens only when the server returned at least one item and the group is
                        // not one of the modality and body part groups. For those groups the
                        // template items stay in place, marked as defaults, and the user items are
                        // appended after them.
                        originalGroup.InnerXml = ""; // let's wipe out the base preferences
                        // This flag keeps the main entry below from being built out of template
                        // items that have just been wiped out of the group.
                        exchangedOptionFromTemplateToUser = true;
                    }

                    // fill in the new settings
                    foreach (XmlElement item in usrIt)
                    {
                        // Only the first item whose levelID equals LevelID matters. After that the
                        // check is skipped, and no extra main entry is added for this level.
                        if (addEntryInMainForLevelId)
                        {
                            string itemLevelId = item.GetAttribute("levelID");
                            if (itemLevelId == LevelID)
                            {
                                addEntryInMainForLevelId = false;
                            }
                        }

                        originalGroup.AppendChild(Template.ImportNode(item, true));
                    }
                }

                // add new settings for this LevelID in MAIN - even if we didn't have preferences
                // for this group on the server and we are in the category defined by modality+bodypart
                if (addEntryInMainForLevelId)
                {
                    XmlAttribute nameAttribute = Template.CreateAttribute("name");
                    nameAttribute.Value = "main";

                    XmlAttribute levelIDAttribute = Template.CreateAttribute("levelID");
                    levelIDAttribute.Value = LevelID;

                    // When the untouched template items are still in the group, they are turned
                    // into the main entry for LevelID by adding name="main" and levelID. Otherwise
                    // a new empty item carries these attributes.
                    if (originalItems.Count > 0 && !hideFromList && !exchangedOptionFromTemplateToUser)
                    {
                        foreach (XmlElement item in originalItems)
                        {
                            item.Attributes.Append((XmlAttribute)nameAttribute.Clone());
                            item.Attributes.Append((XmlAttribute)levelIDAttribute.Clone());
                        }
                        // The list is cleared so these items are not treated as still unclaimed
                        // template items.
                        originalItems.Clear();
                    }
                    else
                    {
                        // Add new element
                        XmlNode new_item = Template.CreateNode(XmlNodeType.Element, "item", "");
                        // These attributes were never cloned, so they can be attached directly to
                        // the single new element.
                        new_item.Attributes.Append(nameAttribute);
                        new_item.Attributes.Append(levelIDAttribute);
                        originalGroup.AppendChild(new_item);
                    }
                }
            }

            return Template;
        }


        public static void ExtractModifiedUserPreferences(XmlElement rootElement)
        {
            // Cached settings from CustomizationComplete take priority. Without them, the method
            // reads the viewer only if the viewer reports changes. If there is no viewer, or
            // nothing changed, nothing is exported.
            if (string.IsNullOrEmpty(lastImageViewerSettings))
            {
                if (ImageViewer == null || !ImageViewer.IsUpdated())
                {
                    return;
                }
            }

            XmlDocument doc = new XmlDocument();
            if (!string.IsNullOrEmpty(lastImageViewerSettings))
            {
                doc.LoadXml(lastImageViewerSettings);
                // The cache is used once. The next call reads the live viewer settings, unless a
                // new customization fills the cache again.
                lastImageViewerSettings = null;
            }
            else
            {
                if (ImageViewer == null)
                {
                    // This point can only be reached when the cache is empty and the viewer
                    // reported changes. A null viewer here means the viewer was released between
                    // the two checks.
                    throw new ApplicationException("ExtractModifiedUserPreferences - Unexpected null for studyimageviewer");
                }

                doc.LoadXml(ImageViewer.GetSettings());
            }
            // Without a groups element there is nothing to compare, so rootElement is left
            // unchanged.
            XmlElement groupsElement = doc.DocumentElement["groups"];
            if (groupsElement == null)
            {
                log.Error("DisplayController.ExtractModifiedUserPreferences couldn't find groups node");
                return;
            }

            foreach (XmlElement group in groupsElement.ChildNodes)
            {
                foreach (XmlElement item in group)
                {
                    // Only items the viewer flagged as dirty are exported. The flag is removed
                    // before the import, so the copy in rootElement has no dirty attribute.
                    if (item.GetAttribute("dirty") == "true")
                    {
                        item.RemoveAttribute("dirty");
                        // The group is imported shallowly, which copies only the element and its
                        // attributes. Every dirty item therefore gets its own group element. For
                        // example, two dirty items in one group produce two group elements with
                        // one item each.
                        XmlNode groupNode = rootElement.AppendChild(rootElement.OwnerDocument.ImportNode(group, false));
                        groupNode.AppendChild(rootElement.OwnerDocument.ImportNode(item, true));
                    }
                }
            }
        }
        #region IStudyImageViewerCallback Members
        /// <summary> 
        /// Called on by the study image viewer when it receives a new image for a study which is already
        /// in the viewer to display.  <param> <name> studyUid </name> Is the globaly
        /// unique study Uid of the new Image in the viewer. </param><returns> NONE </returns> 
        /// </summary>
        public void OnNewImageArrived(PacsStudy study, string studyUid)
        {
            // use the study to update the currently viewed study if necessary
            RefreshStudy(studyUid);

            bool Updated = displayCycleController.UpdateStudy(study);

            // If the cycle controller rejects the update, no pending archive retrieves are
            // finished for this study.
            if (Updated == false)
                return;

            // if it's retrieved from archive start to display associated studies also
            if (studyRetrieve != null && ImageViewer != null)
                studyRetrieve.FinishRetrieveRequests(study.GlobalStudyId.StudyUid);
        }

        public void OnStudyPrepared(PacsStudy study)
        {
            // UpdateStudy returning false means that only the priority changed. The study is then
            // not announced as available again.
            if (!displayCycleController.UpdateStudy(study))  // study's priority has changed, but no need to call DisplayModel.
                return;
            displayCycleController.OnStudyAvailable(study);
        }

        public string GetSnapshot(PatientIdentifier patient_id)
        {
            if (ImageViewer == null || ImageViewer.IsDisposed)
            {
                // Returns an empty string when there is no live viewer.
                return "";
            }

            // Screen 0 is used for the snapshot.
            string current = ImageViewer.GetSnapShot(0);
            SnapshotInfo info = SnapshotManager.PrepareSnapshot(current);

            if (info == null)
            {
                // Returns an empty string when the XML cannot be parsed. Returns an empty string
                // when the snapshot belongs to another patient, so that the wrong patient's layout
                // is never stored.
                log.Error("GetSnapshot: Can't parse snapshot XML for patient_id " + patient_id.PatientId + ". snapshotXML: " + current);
                return string.Empty;
            }
            else if (info.PatientID.Equals(patient_id))
            {
                return current;
            }
            else
            {
                log.Error("GetSnapshot: GetSnapShot for patient id " + patient_id.PatientId +
                             " returned snapshot for patient id " + info.PatientID.PatientId + ". Returning empty snapshot.");
                return string.Empty;
            }
        }
        #endregion

        #region Image Area Chooser
        private void chooser_OnSetWysiwygMarker(object sender, string sop_instance_uid, int visible)
        {
            ImageViewer.SetWysiwygMarker(sop_instance_uid, visible);
        }

        private void chooser_OnResetWysiwygMarkers(object sender)
        {
            ImageViewer.ResetWysiwygMarkers();
        }

        private void chooser_OnResetToDefaultMode(object sender)
        {
            ImageViewer.ResetToDefaultMode();
        }
        #endregion

        private void OnRollawayToolbarSettingChanged()
        {
            displayView.RefreshToolbarLayout();

            if (ImageViewer != null)
            {
                // The viewer needs one toolbar rectangle per screen, given in screen index order.
                Rectangle[] rects = new Rectangle[displayModel.NumberOfScreens];
                for (int i = 0; i < displayModel.NumberOfScreens; i++)
                {
                    rects[i] = displayView.GetTopToolbarBounds(i);
                }

                ImageViewer.SetTopToolbarRect(rects, displayModel.NumberOfScreens);
            }
        }

        public void InitializeImageViewerAuthorizationContext(ImpersonationModes impersonationModeIn)
        {
            // The mode is stored even when there is no live viewer, so it can be used later.
            impersonationMode = impersonationModeIn;
            if ((ImageViewer != null) && (!ImageViewer.IsDisposed))
            {
                // The three capabilities passed are the user, the impersonated user and the site
                // capability. NO_IMPERSONATION passes the login capability for all three. WEAK
                // keeps the login user and adds the impersonated user and site capabilities.
                // STRONG uses the impersonated user in place of the login user. Any other mode
                // leaves the viewer's authorization unchanged.
                switch (impersonationModeIn)
                {
                    case ImpersonationModes.None:
                        ImageViewer.InitializeAuthorization(
                          LoginSessionManager.AuthorizationContext,
                          LoginSessionManager.GetDefaultSession().LoginResult.Capability,
                          LoginSessionManager.GetDefaultSession().LoginResult.Capability,
                          LoginSessionManager.GetDefaultSession().LoginResult.Capability);
                        break;
                    case ImpersonationModes.Impersonating:
                        ImageViewer.InitializeAuthorization(
                          LoginSessionManager.AuthorizationContext,
                          LoginSessionManager.GetDefaultSession().LoginResult.Capability,
                          LoginSessionManager.ImpersonationUserCapability,
                          LoginSessionManager.SiteCapability);
                        break;
                    case ImpersonationModes.LoggedInAs:
                        ImageViewer.InitializeAuthorization(
                          LoginSessionManager.AuthorizationContext,
                          LoginSessionManager.ImpersonationUserCapability,
                          LoginSessionManager.ImpersonationUserCapability,
                          LoginSessionManager.SiteCapability);

                        break;
                }
            }
        }

        private void keystrokeMessageFilter_helpActionEvent(object sender)
        {
            if (helpActionEvent != null)
                helpActionEvent(this);
        }

        #region Display View
        private void displayView_ActiveStudyChanged(int screen, PacsStudy newStudy)
        {
            SnapshotManager manager = SnapshotManager.GetInstance(screen);

            //Reset the last study ref if different
            if (newStudy == null ||
                manager.StudyRef != newStudy.GlobalStudyId.StudyRef)
            {
                // -1 marks the manager as having no study. This forces the snapshot list to reload
                // below whenever the active study changes.
                manager.StudyRef = -1;
            }

            // Set this study's snapshot list not if null and has correct permisions.
            if (newStudy != null &&
                newStudy.GlobalStudyId != null &&
                LoginSessionManager.IsAuthorizedForStudy(
                "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT",
                newStudy.GlobalStudyId))
            {
                log.Debug("displayView_ActiveStudyChanged: " + newStudy.GlobalStudyId.StudyUid);
                // The list is reloaded when the study changed or when the manager holds no
                // snapshots for this study ref. Otherwise the list already loaded is reused.
                if (manager.StudyRef != newStudy.GlobalStudyId.StudyRef ||
                    !manager.SnapshotAvailableForStudy((int)newStudy.GlobalStudyId.StudyRef))
                {
                    SnapshotModel snapshotModel = new SnapshotModel();

                    newStudy.StudySnapshots = snapshotModel.LoadStudySnapshotList(newStudy);

                    manager.DefaultSnapshot = newStudy.DefaultSnapshot;
                    manager.CurrentSnapshots = newStudy.StudySnapshots;
                }
            }
            else
            {
                // Without SNAPSHOT_EDIT rights, or without a study, the screen has no snapshot
                // list.
                manager.CurrentSnapshots = null;
            }

            try
            {
                if (displayModel != null)
                {
                    displayModel.SelectedStudyOnScreen[screen] = newStudy;

                    // While toolbar events are still pending, the selection is recorded but the
                    // viewer is not shown, nothing is published and the report is not synced.
                    if (toolbarEvents.Count == 0)
                    {
                        ShowViewer(newStudy);

                        Publish(new SelectedStudiesInViewChangedEvent(displayModel.CurrentPatient,
                                                                      displayModel.SelectedStudyOnScreen));

                        if (ReportController != null)
                            ReportController.StudyInSync(displayModel.SyncVoiceControllerToCurrentStudy);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "displayView_ActiveStudyChanged: could not handle study changed", true, true);
            }

        }
        #endregion

        /// <summary>
        /// Invoked when Snapshot Rollback or Snapshot Forward occurs.
        /// If the preset was modified by the user do not navigate.
        /// Otherwise delay updating the Cycle Control or the WorklistLibraryController
        /// until the CustomizationComplete event is fired from the imageviewer.
        /// An exception occurs if a study was removed since the last snapshot navigation.
        /// </summary>
        /// <param name="source">The snapshot manager holding the snapshot to load</param>
        private void SnapshotManager_SnapshotNavigate(SnapshotManager source)
        {
            LoadSnapshot(displayModel.CurrentPatient, source);
        }

        /// <summary>
        /// Decodes the snapshot object, and opens the current snapshot to display in the viewer.
        /// Unpublishes the currrently viewed studies to the worklist and publishes the studies from the snapshot.
        /// Adds them to the cyclecontrol.
        /// Queues a load event.
        /// </summary>
        private void LoadSnapshot(PatientStudyList patient, SnapshotManager source)
        {
            SnapshotInfo selectedSnapshot = source.SnapshotInUse;

            if (selectedSnapshot == null || patient == null)
            {
                return;
            }

            List<PacsStudy> toBeRemoved = new List<PacsStudy>();
            List<PacsStudy> toBeAdded = new List<PacsStudy>();

            ArrayList studyImageViewerStudies = new ArrayList();

            //When loading a snapshot, we basically replace who(m/se) images are contained in the viewer.
            //Some patient images will be replaced by the snapshot studies.  The images we remove must leave
            //SpeechMagic's worklist, however, the ones we add later from the snapshot, should be added to SetAside.
            //As a workaround to this, I look at what cycle the patient is in and apply that to all the original studies
            //before they leave the DisplayModel.  When we later add the patient it will take on this state.
            bool setAside = (displayCycleController.FindPatient(displayModel.CurrentPatient) ==
                CycleType.SetAside);

            //Original studies in patient will be removed with setAside == false.
            WorkListItemOpenActions newOpenAction = WorkListItemOpenActions.OpenOtherPatientStudy;
            //if neccessary the snapshot studies will be added with setAside == true.
            if (setAside)
                newOpenAction = WorkListItemOpenActions.OpenStudy;

            //Save studies to be rolled back on missing studies.
            if (RollBackIfStudiesRemoved(source, selectedSnapshot.Studies, toBeRemoved))
            {
                // The user cancelled. The patient, the viewer and the cycle lists have not been
                // touched yet, so returning here leaves everything as it was.
                return;
            }

            //Clear the patient's studies without changing anything else and set the snapshot.
            patient.StudyList.Clear();
            // The lists are cleared in place, so other holders of this PatientStudyList see the
            // snapshot studies that are added below.
            patient.VisibleStudyList.Clear();
            // The snapshot XML is stored on the patient first, because the ShowSnapshot call below
            // reads it from there.
            patient.CurrentSnapshot = selectedSnapshot.XMLSnapshot;

            //Load the current studies from the selected snapshot.
            foreach (PacsStudy study in selectedSnapshot.Studies)
            {
                //Set the openAction using newOpenAction inside the studies.
                study.WorkListItemOpenAction = newOpenAction;
                //Add the studies to the patient's study list.
                patient.StudyList.Add(study);

                //Add a linkedPatient entry if required.  Used for adding Cross-study stacks.
                if (study.PatientId == patient.ThisPatient.PatientId)
                {
                    toBeAdded.Add(study);
                }
                else
                {
                    // A study from another patient needs a patient link to the displayed patient,
                    // so cross-patient stacks can be built.
                    AddLinkedPatient(study.PatientId, patient.ThisPatient.PatientId);
                    toBeAdded.Add(study);
                }

                //Add a structure to the array to send to the studyimageviewer in speech magic.
                ClientStudyId clientStudyId = new ClientStudyId();
                ClientStudyIdFromPacsStudy(study, clientStudyId);

                DisplayStudyInfo info = new DisplayStudyInfo(clientStudyId,
                                                             study.PatientId.PatientId,
                                                             study.PatientId.GlobalPatientId,
                                                             study.ColumnData["patient.patient_uid"] as string,
                                                             study.ColumnData["study.study_date"] as string,
                                                             study.ColumnData["study.study_time"] as string,
                                                             study.StudyIsOnCD ? study.ColumnData["study.status"] as string :
                                                                                PACSStudyStatusElement.GetElement(study.Status).DatabaseValue,
                                                             study.StudyIsOnCD ? study.CDDriveLetter : null);

                // The viewer receives the studies in snapshot order, one entry per study.
                studyImageViewerStudies.Add(info);
            }

            //Open the snapshot in the viewer.
                                            // current snapshot is last element in snapshot list
            ImageViewer.ShowSnapshot(studyImageViewerStudies,
                                     patient.CurrentSnapshot,
                                     3,
                                     true); //Do NOT draw a pie over the screen.

            //Remove/Add the publishing the original new/current study lists.
            EventContext context = new EventContext("NAVIGATING_SNAPSHOT");
            // The original studies are removed before the snapshot studies are added. A study that
            // is in both lists is not in toBeRemoved, because RollBackIfStudiesRemoved only
            // collects studies missing from the snapshot.
            displayCycleController.RemoveItemsForced( toBeRemoved, context );
            AddItems(toBeAdded, context);
        }

        private void AddLinkedPatient(PatientIdentifier newPatientId, PatientIdentifier originalPatientId)
        {
            IPatientLinkManager manager = PatientLinkManager.Instance;

            //Do not process the same patient twice.
            if (snapshotPatientIDTable.Contains(newPatientId)) return;

            List<PatientIdentifier> patientIDList = new List<PatientIdentifier>() { newPatientId };

            //Get original patient IDs link Id.
            int id = manager.GetPatientLinkId(originalPatientId);

            //Get a new link ID if the source patient is not already linked.
            if (id <= 0)
            {
                // If the displayed patient has no link id yet (id of zero or less), a new id is
                // taken. Both patients then share it.
                id = TeachingFileHandler.NextPatientLinkID;
            }

            //Queue the new ID for updating the server.
            snapshotPatientIDTable[newPatientId] = id;

            //Only add the originalPatientId if not already processed.
            //Note: id will not change for the originalPatientId.
            if (!snapshotPatientIDTable.Contains(originalPatientId))
            {
                //Make links from both studies.
                patientIDList.Add(originalPatientId);
                snapshotPatientIDTable[originalPatientId] = id;
            }

            //Tell the study receiver and worklist about the stack-able studies.
            manager.AddPatientLinks(id, patientIDList);
        }

        /// <summary>
        /// Checks if studies will be removed with studies from the snapshot.
        /// Prompts the user and canceles the snapshot load.
        /// Popuates the removed studies list with new studies.
        /// </summary>
        private bool RollBackIfStudiesRemoved(SnapshotManager source, IList snapshotStudies, IList removed)
        {
            string accessionNumberList = null;
            bool nothingToRemove = true;

            foreach (PacsStudy study in displayModel.CurrentPatient.StudyList)
            {
                // Studies of the current patient that are missing from the snapshot will leave the
                // display. Their accession numbers are listed in the warning, for example "A1,
                // A2".
                if (!snapshotStudies.Contains(study))
                {
                    if (string.IsNullOrEmpty(accessionNumberList))
                    {
                        accessionNumberList = study.Attributes["study.accession_number"] as string;
                    }
                    else
                    {
                        accessionNumberList += ", " + study.Attributes["study.accession_number"];
                    }

                    removed.Add(study);

                    //the snapshot will remove studies, ask user
                    nothingToRemove = false;
                }
            }

            // The warning is shown only if at least one study would be removed. Ignore continues
            // the load, and Cancel aborts it.
            if (!nothingToRemove)
            {
                string rollbackMessage = ZenlaDex.LanguageResources.LR.GetString("LR_STUDIES_IN_DISPLAY_CHANGED_WARNING") + " " +
                                         ZenlaDex.LanguageResources.LR.GetString("LR_REMOVED_ACCESSION_NUMBERS") + " " +
                                         accessionNumberList;
                if (GenericDialog.Show(displayView,
                                       ZenlaDex.LanguageResources.LR.GetString(rollbackMessage),
                                       ZenlaDex.LanguageResources.LR.GetString("LR_WARNING"),
                                       GenericDialog.GenericDialogButtons.IGNORE_CANCEL,
                                       MessageBoxIcon.Exclamation,
                                       true,
                                       Screen.FromPoint(Cursor.Position)) == GenericDialog.GenericDialogResult.Cancel)
                {
                    // The flag asks the snapshot manager to go back to the snapshot that was in
                    // use before the navigation.
                    source.RollBackOrginalSnapshotInUse = true;
                    return true;
                }
            }
            return false;
        }

        #region Private Setter-Getters
        /// <summary>
        /// This is used to set memor only compression when the user clicks the "Save copy..." button in preferences dialog.
        /// </summary>
        /// <param name="compressionType">Setting when the user chooses memory only compression, otherwise the same setting as SAD.COMPRESSION_TYPE</param>
        void UserPreferences_CompressionTypeChange(CompressionTypes compressionType)
        {
            SetStudyImageViewerCompressionType(compressionType);
        }
        #endregion
    }
}
