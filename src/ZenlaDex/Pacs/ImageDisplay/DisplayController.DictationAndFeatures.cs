/*
 * Routes dictation requests, mapped keystrokes, snapshot navigation, study attribute updates,
 * conflict display and archive arrivals from the image display to the image viewer, the report
 * controller, the cycle controller and the application event bus. Dictation keeps state between
 * calls in multiStudyDictateList and studyPendingDictationSync. A multi-study selection made while
 * a study is New is remembered, so a later dictate on any study of that group rebuilds the whole
 * group. DisplayFeatureStateProvider holds registered feature states and a study index for each
 * screen, and is installed as FeatureStateProvider.Provider by Initialize and removed by Cleanup.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
	public partial class DisplayController : ZenlaDex.Framework.BaseController, ZenlaDex.Framework.IKeyImage, ZenlaDex.Framework.ISyncReport, ZenlaDex.Pacs.ImageDisplay.IImageAreaStudies, ZenlaDex.Pacs.ImageDisplay.IDisplayController, ZenlaDex.Scripting.IScriptDisplay, ZenlaDex.Framework.IController, ZenlaDex.Framework.IHandle<ZenlaDex.Framework.CycleItemsEvent>, ZenlaDex.Framework.IHandle<ZenlaDex.Pacs.ImageDisplay.NextPatientChangedEvent>, ZenlaDex.Framework.IHandle<ZenlaDex.Framework.StudyRetrievedFromArchiveEvent>, ZenlaDex.Framework.IHandle<ZenlaDex.Framework.UpdateStudyAttributeEvent>
	{
		public delegate void HelpActionEvent(object sender);
		public delegate void ShowListEvent(object sender);
		public delegate void ShowConflictDialog(object windowInfo, bool show);
		public delegate void ImageViewerIsEnabled(object sender, bool viewerIsEnabled);
		public delegate void StudyHighlightedHandler(object sender, int screenNumber, ZenlaDex.Clinical.Data.GlobalStudyId gsid);

		/// <summary>
		/// Looks up the study in the shared study cache and fires a context-server update that
		/// pairs it with the model's current patient. Nothing is fired when the id is null, the
		/// cache has no such study, or there is no display model.
		/// </summary>
		private void scripting_UpdateContextServer(ZenlaDex.Clinical.Data.GlobalStudyId gsid)
		{
			if (gsid != null)
			{
				ZenlaDex.Pacs.Framework.PacsStudy study = ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().GetPacsStudy(gsid);
				if (study != null && displayModel != null)
				{
					base.FireApplicationEvent(this, new ZenlaDex.Framework.ContextServerUpdateEventArgs(displayModel.CurrentPatient, study));
				}
			}
		}
		/// <summary>
		/// Converts the study to a ClientStudyId and asks the viewer to navigate to it. Negative
		/// screen numbers are clamped, so -1 becomes screen 0.
		/// </summary>
		private void displayCycleController_showStudyOnScreen(object sender, ZenlaDex.Pacs.Framework.PacsStudy study, int screenNumber)
		{
			if (study != null && ImageViewer != null)
			{
				ClientStudyId clientStudyId = new ClientStudyId();
				ClientStudyIdFromPacsStudy(study, clientStudyId);
				if (screenNumber < 0)
				{
					screenNumber = 0;
				}
				log.Debug("displayCycleController_showStudyOnScreen: studyImageViewer.DoStudyNavigation " + clientStudyId.StudyUid + ", " + screenNumber + ", false");
				ImageViewer.DoStudyNavigation(clientStudyId, screenNumber, false);
			}
		}
		/// <summary>
		/// Forgets the study's id in the multi-study dictation list, so a later dictate no longer
		/// gathers it into the group. A null study, a null id or a missing list is ignored.
		/// </summary>
		public void removeStudyFromMultiDictateList(ZenlaDex.Pacs.Framework.PacsStudy study)
		{
			if (study == null || study.GlobalStudyId == null)
			{
				return;
			}
			if (multiStudyDictateList != null)
			{
				multiStudyDictateList.Remove(study.GlobalStudyId);
			}
		}
		/// <summary>
		/// Builds the list of studies to dictate and fires DictationEventArgs, unless it must first
		/// wait for the text area to show the study. It stops early for a null button, when
		/// NotificationOfUnviewedImages returns false, or when the button has no context study.
		/// </summary>
		private void dictate(DisplayToolbarButtonDictation dictationButton)
		{
			if (dictationButton == null)
			{
				return;
			}
			if (!ImageViewer.NotificationOfUnviewedImages())
			{
				return;
			}
			bool waitForSync = false;
			if (dictationButton.ContextStudy == null)
			{
				return;
			}
			System.Collections.Generic.List<ZenlaDex.Pacs.Framework.PacsStudy> studies;
			// For a New study the current selection decides the list, and an empty selection falls
			// back to the context study. The multi-study list is rebuilt on every dictate of a New
			// study.
			if (dictationButton.ContextStudy.Status == ZenlaDex.Clinical.Data.PacsStudyStatus.New)
			{
				studies = dictationButton.GetSelectedStudies();
				if (studies.Count == 0)
				{
					studies.Add(dictationButton.ContextStudy);
				}
				if (multiStudyDictateList == null)
				{
					multiStudyDictateList = new System.Collections.ArrayList();
				}
				else if (multiStudyDictateList.Count > 0)
				{
					multiStudyDictateList.Clear();
				}
				// With two or more selected studies, all their ids are stored. A later dictate on
				// any of them whose status is no longer New then recovers the whole group. For
				// example, selecting A, B and C stores three ids. This path never waits for a
				// sync.
				if (studies.Count > 1)
				{
					foreach (ZenlaDex.Pacs.Framework.PacsStudy selectedStudy in studies)
					{
						multiStudyDictateList.Add(selectedStudy.GlobalStudyId);
					}
					if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.AlwaysSync)
					{
						toolbar_SyncTextAreaReportEvent(dictationButton.ContextStudy);
					}
				}
				else if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility == ZenlaDex.Framework.TextAreaGuiConfiguration.TaReportingFacilities.QdSpeech && !risThirdPartyDictation)
				{
					// A single New study, reported with the QdSpeech facility and no third-party
					// RIS dictation, may have to wait until the text area shows it.
					log.Debug("DisplayController::dictate: asking the text area to sync with the study we're dictating");
					// When the text area already shows this study, a study still waiting from an
					// earlier sync is dropped here; waitForSync stays false, so the event at the
					// end fires once, with the current studies.
					if (dictationButton.ContextStudy.GlobalStudyId == reportController.ShownStudy)
					{
						if (studyPendingDictationSync != null)
						{
							studyPendingDictationSync = null;
						}
					}
					else
					{
						// Deferred path: the study is remembered as pending and a sync is
						// requested. This call then does not fire the dictation event.
						waitForSync = true;
						studyPendingDictationSync = dictationButton.ContextStudy;
						toolbar_SyncTextAreaReportEvent(dictationButton.ContextStudy);
					}
				}
				else if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.AlwaysSync)
				{
					// Without QdSpeech, AlwaysSync still syncs the text area, but dictation goes
					// ahead at once.
					toolbar_SyncTextAreaReportEvent(dictationButton.ContextStudy);
				}
			}
			else
			{
				// For a study that is not New, the list comes either from the remembered group or
				// from the context study alone.
				studies = new System.Collections.Generic.List<ZenlaDex.Pacs.Framework.PacsStudy>();
				// Every remembered id is resolved again through the study cache. Ids whose study
				// is no longer cached are skipped, so the event can carry fewer studies than were
				// selected.
				if (multiStudyDictateList != null && multiStudyDictateList.Contains(dictationButton.ContextStudy.GlobalStudyId))
				{
					ZenlaDex.Pacs.Framework.PacsStudyCache studyCache = ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance();
					foreach (ZenlaDex.Clinical.Data.GlobalStudyId globalStudyId in multiStudyDictateList)
					{
						ZenlaDex.Pacs.Framework.PacsStudy cachedStudy = studyCache.GetPacsStudy(globalStudyId);
						if (cachedStudy != null)
						{
							studies.Add(cachedStudy);
						}
					}
				}
				else
				{
					if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility == ZenlaDex.Framework.TextAreaGuiConfiguration.TaReportingFacilities.QdSpeech && !risThirdPartyDictation)
					{
						log.Debug("DisplayController::dictate: asking the text area to sync with the study we're dictating");
						// Unlike the New-study path, this path does not check whether the text
						// area already shows the study, so it always waits here.
						waitForSync = true;
						studyPendingDictationSync = dictationButton.ContextStudy;
						toolbar_SyncTextAreaReportEvent(dictationButton.ContextStudy);
					}
					else if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.AlwaysSync)
					{
						toolbar_SyncTextAreaReportEvent(dictationButton.ContextStudy);
					}
					// The context study is added even when waiting, but the list is only used if
					// the event fires in this call.
					studies.Add(dictationButton.ContextStudy);
				}
			}
			// Firing clears any pending study, so a request deferred by an earlier dictate is
			// dropped once dictation fires directly.
			if (!waitForSync)
			{
				log.Debug("DisplayController::dictate: firing dictation event");
				studyPendingDictationSync = null;
				base.FireApplicationEvent(this, new ZenlaDex.Framework.DictationEventArgs(studies));
			}
		}
		/// <summary>
		/// Maps the cursor's horizontal position to one image-display monitor and steps that
		/// monitor's snapshot manager. whichOne 0 means next and 1 means previous. Any other value
		/// navigates nothing but still runs the rollback check.
		/// </summary>
		private void studyImageViewer_SnapshotNavigation(ZenlaDex.Pacs.Instrumentation.Timestamp inTS, int whichOne)
		{
			if (ImageViewer == null || ImageViewer.IsDisposed)
			{
				log.Error("studyImageViewer_SnapshotNavigation: studyImageViewer is null or is disposed ");
				return;
			}
			if (displayView == null)
			{
				return;
			}
			System.Drawing.Rectangle viewRectangle = displayView.RectangleToScreen(displayView.ClientRectangle);
			int monitorCount = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay;
			// Example: view left 0, width 3840, 2 monitors, cursor X 2500 gives 2500*2/3840 ≈
			// 1.30, which truncates to monitor 1. A cursor left or right of the view falls outside
			// 0..monitorCount and is ignored.
			float screenPosition = (float)(System.Windows.Forms.Cursor.Position.X - viewRectangle.Left) * (float)monitorCount / displayView.Width;
			if (screenPosition < 0f || screenPosition >= monitorCount)
			{
				return;
			}
			ZenlaDex.Pacs.Framework.SnapshotManager snapshotManager = ZenlaDex.Pacs.Framework.SnapshotManager.GetInstance((int)screenPosition);
			// Navigation is skipped while that monitor's snapshot menu is open.
			if (snapshotManager.SnapshotMenuShowing)
			{
				return;
			}
			// The snapshot in use is saved before navigating, so it can be restored if the manager
			// asks for a rollback.
			ZenlaDex.Pacs.Framework.SnapshotInfo originalSnapshot = snapshotManager.SnapshotInUse;
			if (whichOne == 0)
			{
				snapshotManager.NavigateSnapshot(ZenlaDex.Pacs.Framework.SnapshotManager.SnapshotNavigation.NextSnapshot);
			}
			else if (whichOne == 1)
			{
				snapshotManager.NavigateSnapshot(ZenlaDex.Pacs.Framework.SnapshotManager.SnapshotNavigation.PreviousSnapshot);
			}
			// When the manager flags a rollback, the saved snapshot is put back, the flag is
			// reset, and list listeners are notified.
			if (snapshotManager.RollBackOrginalSnapshotInUse)
			{
				snapshotManager.CurrentSnapshots.CurrentSnapshot = originalSnapshot;
				snapshotManager.RollBackOrginalSnapshotInUse = false;
				snapshotManager.RaiseListChangedEvent();
			}
		}
		/// <summary>
		/// Publishes a request to open the worklists dialog with this study preset as the one to
		/// add.
		/// </summary>
		public void studyImageViewer_AddStudyToWorklist(ZenlaDex.Clinical.Data.GlobalStudyId globalStudyId)
		{
			base.Publish(new ZenlaDex.Framework.ShowWorkListsDialogEvent { StudyToAddToWorkList = globalStudyId });
		}
		/// <summary>
		/// Checks whether the key is mapped to the dictate command and, if so, dictates with the
		/// active dictation button, then passes the key to the viewer. It returns false on every
		/// path. Keys are ignored while any open form is modal, when the cursor is off the image
		/// display, or while that monitor's snapshot menu is open.
		/// </summary>
		public bool MappedKeystrokeProcessed(System.IntPtr wParam, int lParam)
		{
			if (ImageViewer == null || ImageViewer.IsDisposed)
			{
				log.Error("DisplayController::MappedKeystrokeProcessed: studyImageViewer is null or is disposed ");
				return false;
			}
			bool modalDialogShown = false;
			foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
			{
				if (form.Modal)
				{
					modalDialogShown = true;
					break;
				}
			}
			if (modalDialogShown)
			{
				log.Debug("DisplayController::MappedKeystrokeProcessed: Modal dialog exists. Image Viewer will ignore keystroke.");
				return false;
			}
			// With no displayView the monitor checks are skipped and the key is still processed.
			if (displayView != null)
			{
				System.Drawing.Rectangle viewRectangle = displayView.RectangleToScreen(displayView.ClientRectangle);
				int monitorCount = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay;
				float screenPosition = (float)(System.Windows.Forms.Cursor.Position.X - viewRectangle.Left) * (float)monitorCount / displayView.Width;
				if (screenPosition < 0f || screenPosition >= monitorCount)
				{
					return false;
				}
				ZenlaDex.Pacs.Framework.SnapshotManager snapshotManager = ZenlaDex.Pacs.Framework.SnapshotManager.GetInstance((int)screenPosition);
				if (snapshotManager.SnapshotMenuShowing)
				{
					return false;
				}
			}
			try
			{
				// Parses the viewer's settings XML with no resolver, so external resources are not
				// fetched. A parse or lookup failure is logged, and the key still goes on to the
				// viewer.
				System.Xml.XmlDocument settings = new System.Xml.XmlDocument();
				settings.XmlResolver = null;
				settings.LoadXml(ImageViewer.GetSettings());
				System.Xml.XmlElement groups = settings.DocumentElement["groups"];
				if (groups == null)
				{
					log.Error("DisplayController::MappedKeystrokeProcessed: couldn't find groups node");
					return false;
				}
				System.Xml.XmlNode shortcutGroup = groups.SelectSingleNode("//group[@name='zenlaDex-PreferencesImpaxDisplayKeyboardShortcuts']");
				if (shortcutGroup != null)
				{
					// The path begins with //, so it is evaluated against the whole settings
					// document. The shortcut group's presence only decides whether the search
					// runs.
					System.Xml.XmlNodeList dictateMaps = shortcutGroup.SelectNodes("//group/item/map[contains(text(),'dictate')]/text()");
					foreach (System.Xml.XmlNode mapText in dictateMaps)
					{
						string command = mapText.Value;
						System.Xml.XmlElement mapElement = (System.Xml.XmlElement)mapText.ParentNode;
						string key = mapElement.GetAttribute("key");
						string flags = mapElement.GetAttribute("flags");
						System.Windows.Forms.Keys modifiers = System.Windows.Forms.Keys.None;
						log.Debug("DisplayController::MappedKeystrokeProcessed: Got keyboad shortcut: " + key + " " + flags);
						// Each map gives at most one modifier, taken from its flags attribute. Any
						// other value, including empty, means none. Because the held modifiers
						// must match exactly, a Ctrl+Shift press never matches.
						if (flags == "alt")
						{
							modifiers |= System.Windows.Forms.Keys.Alt;
						}
						else if (flags == "ctrl")
						{
							modifiers |= System.Windows.Forms.Keys.Control;
						}
						else if (flags == "shift")
						{
							modifiers |= System.Windows.Forms.Keys.Shift;
						}
						// A map matches when its key attribute equals wParam's decimal text and
						// its command is exactly the dictate-mode command. Each matching map
						// dictates once, so duplicate mappings dictate more than once.
						if (command != null && key == wParam.ToString() && System.Windows.Forms.Control.ModifierKeys == modifiers && command == "wizard set_operating_mode \"dictate\";")
						{
							DisplayToolbarButtonDictation dictationButton = displayView.GetActiveDictationButton();
							dictate(dictationButton);
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				log.Error("DisplayController::MappedKeystrokeProcessed: could not parse keyboard shortcut data from Image Area ", ex);
			}
			// The key always reaches the viewer, even after a dictate; the viewer's result only
			// affects logging.
			if (ImageViewer.MappedKeystrokeProcessed(wParam, lParam))
			{
				log.Debug("DisplayController::MappedKeystrokeProcessed: keyboard shortcuts are done in studyImageViewer  ");
			}
			return false;
		}
		/// <summary>
		/// Reading-physician updates refresh the view and the cycled and tabbed studies. Status
		/// updates apply e.Value, cast to PacsStudyStatus, to each item. Other attributes are
		/// ignored.
		/// </summary>
		public void HandleEvent(ZenlaDex.Framework.UpdateStudyAttributeEvent e)
		{
			switch (e.Attribute)
			{
			case ZenlaDex.Pacs.Framework.StudyUpdateAttributes.PhysicianReadingStudy:
				// OfType drops any item that is not a PacsStudy.
				RefreshRadiologist(System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<ZenlaDex.Pacs.Framework.PacsStudy>(e.Items)));
				return;
			case ZenlaDex.Pacs.Framework.StudyUpdateAttributes.Status:
				foreach (ZenlaDex.Framework.IWorkListItem item in e.Items)
				{
					UpdateStatus(item, (ZenlaDex.Clinical.Data.PacsStudyStatus)e.Value);
				}
				return;
			}
		}
		/// <summary>
		/// Pushes the studies to the view, then copies each study's reading-physician attribute
		/// onto every cycle-list and tab-list study with the same StudyUid, adding the key where it
		/// is absent. Matching uses only the StudyUid, not the study reference.
		/// </summary>
		public void RefreshRadiologist(System.Collections.Generic.List<ZenlaDex.Pacs.Framework.PacsStudy> studies)
		{
			if (displayView != null)
			{
				displayView.RefreshRadiologist(studies);
			}
			foreach (ZenlaDex.Pacs.Framework.PacsStudy updatedStudy in studies)
			{
				object readingPhysicians = updatedStudy.Attributes["study.name_of_physicians_reading_study"];
				foreach (ZenlaDex.Pacs.Framework.PacsStudy cycledStudy in displayCycleController.CycleList)
				{
					if (cycledStudy.GlobalStudyId.StudyUid == updatedStudy.GlobalStudyId.StudyUid)
					{
						if (cycledStudy.Attributes.Contains("study.name_of_physicians_reading_study"))
						{
							cycledStudy.Attributes["study.name_of_physicians_reading_study"] = readingPhysicians;
						}
						else
						{
							cycledStudy.Attributes.Add("study.name_of_physicians_reading_study", readingPhysicians);
						}
					}
				}
				foreach (ZenlaDex.Pacs.Framework.PacsStudy tabStudy in displayCycleController.TabList)
				{
					if (tabStudy.GlobalStudyId.StudyUid == updatedStudy.GlobalStudyId.StudyUid)
					{
						if (tabStudy.Attributes.Contains("study.name_of_physicians_reading_study"))
						{
							tabStudy.Attributes["study.name_of_physicians_reading_study"] = readingPhysicians;
						}
						else
						{
							tabStudy.Attributes.Add("study.name_of_physicians_reading_study", readingPhysicians);
						}
					}
				}
			}
		}
		/// <summary>
		/// Whatever the change type, tells the report controller whether the voice controller
		/// should follow the model's current study.
		/// </summary>
		private void model_ModelChanged(ZenlaDex.Pacs.ImageDisplay.DisplayModel.ModelChangeType changeType)
		{
			if (ReportController != null)
			{
				ReportController.StudyInSync(displayModel.SyncVoiceControllerToCurrentStudy);
			}
		}
		/// <summary>
		/// For a SourceConflict, checks its study id (non-empty UID, reference above 0), brings
		/// that study into the cycle and shows the conflicting image. For a plain Conflict, shows
		/// the image within the current study. Any other conflict type does nothing.
		/// </summary>
		public void ShowConflictImage(ZenlaDex.Pacs.Framework.PacsStudy currentStudy, ZenlaDex.Clinical.Data.BaseConflict baseConflict)
		{
			if (currentStudy == null || baseConflict == null)
			{
				log.Error("ShowConflictImage: current study or conflict is null");
				return;
			}
			if (ImageViewer == null)
			{
				log.Error("ShowConflictImage: studyImageViewer is null, returning.");
				return;
			}
			// Every cycle change made here carries this context object with this controller.
			ZenlaDex.Framework.EventContext eventContext = new ZenlaDex.Framework.DontShowStudyFromWorklistContextClass(this);
			ZenlaDex.Clinical.Data.SourceConflict sourceConflict = baseConflict as ZenlaDex.Clinical.Data.SourceConflict;
			if (sourceConflict != null)
			{
				if (sourceConflict.GlobalStudyId == null || string.IsNullOrEmpty(sourceConflict.GlobalStudyId.StudyUid) || sourceConflict.GlobalStudyId.StudyRef <= 0L)
				{
					log.Error("ShowConflictImage:  conflict study is not valid ");
					return;
				}
				if (displayCycleController != null)
				{
					ZenlaDex.Pacs.Framework.PacsStudy conflictStudy = displayCycleController.GetStudy(sourceConflict.GlobalStudyId);
					// A study that is not yet cycled is fetched from the cache with only the
					// patient name, patient id and accession number. It is added in its own
					// activated tab, unless it belongs to the current patient and that patient is
					// already cycled; then it is only activated.
					if (conflictStudy == null)
					{
						conflictStudy = ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().GetPacsStudy(sourceConflict.GlobalStudyId, new string[] { "patient.patient_name", "patient.patient_id", "study.accession_number" });
						if (conflictStudy == null)
						{
							log.Error("ShowConflictImage:  can't get study for study ref = " + sourceConflict.GlobalStudyId.StudyRef);
							return;
						}
						ZenlaDex.CycleControl.AddItemAction addAction = ZenlaDex.CycleControl.AddItemAction.InSeparateTab | ZenlaDex.CycleControl.AddItemAction.Activate;
						if (conflictStudy.PatientId.Equals(currentStudy.PatientId) && displayCycleController.IsPatientCycled(currentStudy.PatientId))
						{
							addAction = ZenlaDex.CycleControl.AddItemAction.Activate;
						}
						displayCycleController.AddItem(conflictStudy, addAction, eventContext);
					}
					else if (!conflictStudy.PatientId.Equals(currentStudy.PatientId) && displayCycleController.IsPatientCycled(conflictStudy.PatientId))
					{
						// A cycled study of another patient whose patient is cycled is removed and
						// added again in its own activated tab.
						displayCycleController.RemoveItem(conflictStudy);
						displayCycleController.AddItem(conflictStudy, ZenlaDex.CycleControl.AddItemAction.InSeparateTab | ZenlaDex.CycleControl.AddItemAction.Activate, eventContext);
					}
					else
					{
						// Otherwise the study is already where it belongs and is only activated.
						displayCycleController.ActivateItem(conflictStudy, eventContext);
					}
				}
				// The image is shown by series and object reference even when there is no cycle
				// controller.
				ImageViewer.ShowImage(sourceConflict.GlobalStudyId, sourceConflict.SeriesRef, sourceConflict.ObjectRef, 0);
				ShowImageArea();
				return;
			}
			ZenlaDex.Clinical.Data.Conflict conflict = baseConflict as ZenlaDex.Clinical.Data.Conflict;
			if (conflict != null)
			{
				// A plain Conflict points into the current study, so that study is activated and
				// its series and object shown.
				displayCycleController.ActivateItem(currentStudy, eventContext);
				ImageViewer.ShowImage(currentStudy.GlobalStudyId, conflict.SeriesRef, conflict.ObjectRef, 0);
				ShowImageArea();
			}
		}
		/// <summary>
		/// Passes the next patient's id and study ids straight to the viewer.
		/// </summary>
		public void HandleEvent(ZenlaDex.Pacs.ImageDisplay.NextPatientChangedEvent e)
		{
			log.DebugFormat("HandleEvent(NextPatientChangedEvent): Informing image viewer of next patient, with patientID of {0} and {1} studies", e.PatientId, e.GlobalStudyIds.Length);
			ImageViewer.SetStudiesForNextPatient(e.PatientId, e.GlobalStudyIds);
		}
		/// <summary>
		/// New-image handling and availability run only when the study's best location is fully web
		/// or the compression preference is Original. The cycle layout is redone in every case.
		/// </summary>
		public void HandleEvent(ZenlaDex.Framework.StudyRetrievedFromArchiveEvent e)
		{
			ZenlaDex.Pacs.Framework.PacsStudy study = e.Study;
			if (ZenlaDex.Clinical.Data.StudyLocationExtensions.IsFullyWeb(study.BestLocation) || ZenlaDex.Framework.UserPreferences.CompressionType == ZenlaDex.Pacs.Framework.CompressionTypes.Original)
			{
				OnNewImageArrived(study, study.GlobalStudyId.StudyUid);
				displayCycleController.OnStudyAvailable(study);
			}
			displayCycleController.LayoutCycleView();
		}
		private static ZenlaDex.Clinical.Data.GlobalStudyId GetParentGlobalStudyId(ZenlaDex.Pacs.Framework.PacsStudy parent)
		{
			return parent.GlobalStudyId;
		}
		private static ZenlaDex.Clinical.Data.GlobalStudyId GetPriorGlobalStudyId(ZenlaDex.Pacs.Framework.PacsStudy prior)
		{
			return prior.GlobalStudyId;
		}
		private static string preferencesLevelId = "";
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.DisplayController");
		private static readonly log4net.ILog wlog = log4net.LogManager.GetLogger("ImpaxClientWorkflow");
		private static System.Collections.ArrayList m_listAllowedModalities = new System.Collections.ArrayList();
		private static System.Collections.ArrayList m_listBodyParts = new System.Collections.ArrayList();
		/// <summary>
		/// Built once, when the type is first used, by InitGroupsMap; the static lists are shared
		/// by all controllers.
		/// </summary>
		private static readonly System.Collections.Hashtable m_groupsThatUseModalityBodyPart = InitGroupsMap();
		/// <summary>
		/// Tracks feature ids whose viewer state follows the selection feature's state on screen 0.
		/// Add ignores duplicates; the capacity of 5 is only the starting size.
		/// </summary>
		private sealed class SelectionMapperToButton
		{
			private readonly ZenlaDex.Pacs.ImageDisplay.StudyImageViewer studyImageViewer;
			private readonly System.Collections.ArrayList featureList = new System.Collections.ArrayList(5);
			public SelectionMapperToButton(ZenlaDex.Pacs.ImageDisplay.StudyImageViewer studyImageViewerIn)
			{
				studyImageViewer = studyImageViewerIn;
			}
			public void Add(int featureId)
			{
				if (!featureList.Contains(featureId))
				{
					featureList.Add(featureId);
				}
			}
			public void Remove(int featureId)
			{
				featureList.Remove(featureId);
			}
			public void RemoveAll()
			{
				featureList.Clear();
			}
			public void OnFeatureStateChange()
			{
				// Applies the selection's state index to each tracked feature, passing -1 for the
				// first two arguments. At index 0 each feature is also dropped, so tracking ends
				// once the selection returns to state 0. Looping over a ToArray copy lets Remove
				// run inside the loop.
				FeatureState selectionState = FeatureStateProvider.GetFeature(IDC_SELECTION);
				ScreenFeatureState screenState = selectionState.GetStateForScreen(0);
				int stateIndex = screenState.StateIndex;
				foreach (int featureId in featureList.ToArray())
				{
					studyImageViewer.SetFeatureState(-1, -1, (uint)featureId, stateIndex);
					if (stateIndex == 0)
					{
						Remove(featureId);
					}
				}
			}
		}
	}
	/// <summary>
	/// Carries the next patient's id and study ids to HandleEvent(NextPatientChangedEvent), which
	/// hands both to the viewer.
	/// </summary>
	public class NextPatientChangedEvent
	{
		public string PatientId
		{
			get;
			set;
		}
		public ZenlaDex.Clinical.Data.GlobalStudyId[] GlobalStudyIds
		{
			get;
			set;
		}
		public NextPatientChangedEvent()
		{
		}
	}
	/// <summary>
	/// Keeps registered feature states keyed by id and a study index for each screen. It is built
	/// only through Initialize, which also sizes the screen array, and Cleanup detaches it from
	/// FeatureStateProvider.
	/// </summary>
	public class DisplayFeatureStateProvider : ZenlaDex.Pacs.ImageDisplay.IFeatureStateProvider
	{
		private int numberOfScreens;
		private readonly System.Collections.Hashtable featureMap;
		private int[] screenStudyIx;
		private DisplayFeatureStateProvider()
		{
			numberOfScreens = 0;
			featureMap = new System.Collections.Hashtable();
		}
		public static void Initialize(int numberOfScreens)
		{
			DisplayFeatureStateProvider provider = new DisplayFeatureStateProvider { NumberOfScreens = numberOfScreens };
			FeatureStateProvider.Provider = provider;
		}
		public static void Cleanup()
		{
			FeatureStateProvider.Provider = null;
		}
		public int NumberOfScreens
		{
			get
			{
				return numberOfScreens;
			}
			// Setting the count allocates a new index array with every screen at -1, discarding
			// earlier indices.
			set
			{
				numberOfScreens = value;
				screenStudyIx = new int[numberOfScreens];
				for (int screen = 0; screen < numberOfScreens; screen++)
				{
					screenStudyIx[screen] = -1;
				}
			}
		}
		/// <summary>
		/// Disables the feature on every screen it has; an unknown id is ignored.
		/// </summary>
		public void DisableFeature(int featureId)
		{
			ZenlaDex.Pacs.ImageDisplay.FeatureState featureState = GetFeature(featureId);
			if (featureState != null)
			{
				for (int screen = 0; screen < featureState.NumberOfScreens; screen++)
				{
					featureState.GetStateForScreen(screen).Enabled = false;
				}
			}
		}
		/// <summary>
		/// The first registration wins: a later call with the same id returns the stored state and
		/// ignores the new one. A USER-mode feature with an access function is enabled only if the
		/// session is authorized for it; any other feature is enabled on all screens.
		/// </summary>
		public ZenlaDex.Pacs.ImageDisplay.FeatureState RegisterFeature(int featureId, ZenlaDex.Pacs.ImageDisplay.FeatureState featureState)
		{
			ZenlaDex.Pacs.ImageDisplay.FeatureState registered = featureMap[featureId] as ZenlaDex.Pacs.ImageDisplay.FeatureState;
			if (registered != null)
			{
				return registered;
			}
			bool enabled = true;
			if (featureState.AccessMode == FeatureAccessMode.USER && featureState.AccessFunction != null)
			{
				enabled = ZenlaDex.Framework.LoginSessionManager.IsAuthorized(featureState.AccessFunction);
			}
			for (int screen = 0; screen < featureState.NumberOfScreens; screen++)
			{
				featureState.GetStateForScreen(screen).Enabled = enabled;
			}
			featureMap[featureId] = featureState;
			return featureState;
		}
		/// <summary>
		/// Returns null for an unknown id; removing a missing key does nothing.
		/// </summary>
		public ZenlaDex.Pacs.ImageDisplay.FeatureState UnregisterFeature(int featureId)
		{
			ZenlaDex.Pacs.ImageDisplay.FeatureState featureState = featureMap[featureId] as ZenlaDex.Pacs.ImageDisplay.FeatureState;
			featureMap.Remove(featureId);
			return featureState;
		}
		public ZenlaDex.Pacs.ImageDisplay.FeatureState GetFeature(int featureId)
		{
			return featureMap[featureId] as ZenlaDex.Pacs.ImageDisplay.FeatureState;
		}
		public System.Collections.ICollection AllFeatures
		{
			get
			{
				// Hashtable.Values is a live view, so later registrations and removals show
				// through it.
				return featureMap.Values;
			}
		}
		/// <summary>
		/// Indices for screens outside 0..NumberOfScreens-1 are ignored when set, and read back as
		/// -1, the same as an unset screen.
		/// </summary>
		public void SetStudyNumber(int screen, int index)
		{
			if (screen >= 0 && screen < numberOfScreens)
			{
				screenStudyIx[screen] = index;
			}
		}
		public int GetStudyNumber(int screen)
		{
			if (screen >= 0 && screen < numberOfScreens)
			{
				return screenStudyIx[screen];
			}
			return -1;
		}
	}
}
