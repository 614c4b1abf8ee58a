using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.ContextServer;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Licensing.Data;
using ZenlaDex.LoginConstraints;
using ZenlaDex.Messaging;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.LanguageResources;
using lanrovel;
using ZenlaDex.User.Data;
using ZenlaDex.TextArea;
using ZenlaDex.TeachingFile;
using ZenlaDex.ConfigArea;
using ZenlaDex.ListArea;
using ZenlaDex.Pacs.ClientMessaging;
using ZenlaDex.Pacs.Application.DictationControllers;
using ZenlaDex.Scripting;
using ZenlaDex.Instrumentation;

namespace ZenlaDex.Pacs.Application
{
	public partial class ApplicationController : BaseController, IScriptApplication, 
		IHandle<PasswordChangeRequestedEvent>,
		IHandle<RunScriptEvent>,
		IHandle<ShowWorkListsDialogEvent>,
		IHandle<ReloadPersonalCycleWorkListEvent>,
		IHandle<ExportWorkListItemsEvent>,
		IHandle<SelectedStudiesInViewChangedEvent>,
		IHandle<ClaimOrUnclaimStudiesEvent>,
		IHandle<StudyListEvent>,
		IHandle<StudyListTabChangedEvent>,
		IHandle<StatusUpdateEvent>,
		IHandle<WorklistPatientRemovedEvent>,
		IHandle<WorklistClearedEvent>,
		IHandle<WorklistStudyRemovedEvent>
	{
		#region IPacsApplication Members

		private void OnStudyRetrievedMessageReceived(StudyRetrievedFromArchiveMessage msg)
		{
			wlog.InfoFormat("Message received: Study Retrieved for study_ref: {0}", msg.StudyRef);
			// Any failure is logged and rethrown, so the caller still sees the exception.
			try
			{
				IStudyRetrieveManager retrieveManager = StudyRetrieveManager.Instance;
				PacsStudyCache studyCache = PacsStudyCache.GetInstance();

				StudyRetrievedMessageHandler studyRetrievedMessageHandler
					= new StudyRetrievedMessageHandler(this.EventAggregator, applicationView, retrieveManager, studyCache,
				                                           displayController);
				studyRetrievedMessageHandler.Handle(msg);
				
				GlobalStudyId globalStudyId = new GlobalStudyId
				{
					StudyUid = msg.StudyUid
				};
				// The study may be missing from the cache, in which case retrieval is not
				// recorded.
				PacsStudy study = studyCache.GetCachedPacsStudy(globalStudyId);
				if (study != null)
				{
					RecordStudyRetrieval(study, retrieveManager);
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "OnStudyRetrievedMessageReceived: threw an exception. Logging and rethrowing...", true, true);
				throw;
			}
		}

		private void RecordStudyRetrieval(PacsStudy study, IStudyRetrieveManager studyRetrieveManager)
		{
			// The study is marked retrieved before the messaging check so that IsRetrievingStudies
			// already excludes this study.
			studyRetrieveManager.MarkRetrieved(study);
			if (this.msgController != null)
			{
				// The flag is true only when the user holds neither messaging permission.
				// Messaging is shut down just in that case, and only once no retrievals are still
				// in progress, so a retrieval finishing early does not stop messaging while others
				// run.
				bool msgAuthorized = !LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.MESSAGING.STUDY_MESSAGING") &&
					!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING");
				if (msgAuthorized && !studyRetrieveManager.IsRetrievingStudies)
				{
					ShutDownMessaging();
				}
			}
		}

		private void OnStudyPreparedMessageReceived(ImagesAvailableForWebMessage msg)
		{
			// With original images selected, this message is ignored; the client updates on the
			// images arrived message instead. The -1 values are passed for the counts this message
			// does not carry.
			if (UserPreferences.CompressionType == CompressionTypes.Web)
			{
				wlog.InfoFormat("Message received: Study Prepared for study_ref: {0}", msg.StudyRef);
				UpdateOnImagesArrived(msg.StudyUid, msg.StudyRef, -1, -1, msg.BestStudyLocation, -1);
			}
			else
			{
				log.Debug("OnStudyPreparedMessageReceived: User is viewing original images ignoring the new study prepared message. Client will update on the new images arrived message.");
			}
		}

		private void OnStudyStatusChangedMessageReceived(PacsStudy study, PacsStudyStatus status, string user, string station)
		{
			// Messages without a study or global id are dropped and no status event is published.
			if (study != null && study.GlobalStudyId != null)
			{
				wlog.InfoFormat("Message received: Study Status Changed for study_ref: {0}, new status: {1}, by user: {2}, on station: {3}", study.GlobalStudyId.StudyRef, status, user, station);
				log.Debug("OnStudyStatusChangedMessageReceived: status changed: " + study.GlobalStudyId.StudyUid + ", status: " + status + " by user: " + user + " on station: " + station);

				this.Publish(new StatusUpdateEvent(this.msgController, study, status, user, station));
			}
		}

		public void keyImageController_addToTeachingFileEvent(GlobalStudyId gsid, string imageId)
		{
			// An empty image id is ignored. A null image id is not checked and throws on Length.
			if (gsid == null || imageId.Length < 1)
			{
				return;
			}
			if (this.teachingFileController != null)
			{
				ArrayList images = new ArrayList();
				images.Add(imageId);
				this.teachingFileController.AddToTeachingFile(gsid, images);
				// show the teaching file tab in the text area
				this.textAreaController.ViewSchema = ViewSchemas.TeachingFile;
			}
		}

		public void keyImageController_exportKeyImageEvent(GlobalStudyId gsid, long koRef)
		{
			// Key image object references below 1 are ignored.
			if (null == gsid || koRef < 1)
			{
				return;
			}
			if (null != displayController)
			{
				string filenames;
				string patientInfo;
				displayController.GetImageXML(gsid, koRef, out filenames, out patientInfo);
				Uri webServiceUri = ApplicationConfiguration.GetServiceUri("PrintWebService");
				string serviceUri = webServiceUri.ToString();
				ExportDlg.ExportDlg dlg = new ExportDlg.ExportDlg(serviceUri, filenames, patientInfo,
				                                                   ExportDlg.ExportDlg.ClientSource.ImageArea,
				                                                   ExportDlg.ExportDlg.ExportViewType.Print |
				                                                   ExportDlg.ExportDlg.ExportViewType.CD |
				                                                   ExportDlg.ExportDlg.ExportViewType.Jpeg, gsid, koRef,
				                                                   PacsStudyCache.GetInstance(), LoginSessionStore.Instance,
				                                                   new ZenlaDex.CDDlg.CDDlgModel());
				dlg.burnRemoteEvent += new ExportDlg.ExportDlg.BurnRemoteEvent(dlg_burnRemoteEvent);
				dlg.SelectionInterface = DisplayController.GetISelection();
				dlg.AttachSelectionInterface();
				new ExceptionLogger(dlg);
				// The dialog is modal and blocks until closed; it is disposed right after.
				dlg.ShowDialog(this.applicationView);
				dlg.Dispose();
			}
		}

		/// <summary>
		/// Login module tells us to do a forced application lockout. 
		/// </summary>
		/// <param name="typeIn">Type of lockout to enforce</param>
		/// <param name="timeOut">Application lockout timeout in seconds. 0 to stay locked out. -1 to terminate now.</param>
		private void LoginModule_ApplicationForcedLockout(LockOutType typeIn, int timeOut)
		{
			// Lockouts can come from a non-UI thread. BeginInvoke only queues the lockout, so this
			// method returns before the lockout has been applied.
			if (this.applicationView.InvokeRequired)
			{
				// We are on a different thhread.  Let the UI thread to the GUI work.
				ApplicationView.ApplicationForcedLockoutHandler appLockHdlr =
					new ApplicationView.ApplicationForcedLockoutHandler(this.applicationView.ApplicationForcedLockout);

				object[] lockOutTypes = new object[] { typeIn, timeOut };
				this.applicationView.BeginInvoke(appLockHdlr, lockOutTypes);
				return;
			}

			// do this if we are on the application view UI thread
			this.applicationView.ApplicationForcedLockout(typeIn, timeOut);
		}

		/// <summary>
		/// works as an event callback sent off from the displayController
		/// </summary>
		private void displayController_showListEvent(object sender)
		{
			log.Debug("displayController_showListEvent: Showing list area");
			if (this.applicationView != null)
			{
				applicationView.ShowListArea();
			}
		}

		private void scriptController_compileErrorsEvent(object sender, ArrayList errors)
		{
			string output="scriptController_compileErrorsEvent: script errors: "+ errors.Count;
			log.Debug(output);
			foreach (string str in errors)
			{
				log.Debug("scriptController_compileErrorsEvent: script error: " + str);
			}
			GenericDialog.Show(
				applicationView,
				LR.GetString("LR_ERROR_RUNNING_WIZARD") + ".",
				LR.GetString("LR_ERROR"),
				GenericDialog.GenericDialogButtons.OK,
				MessageBoxIcon.Error);
		}

		public void HandleEvent(RunScriptEvent e)
		{
			this.RunScript(e.ScriptName);
		}

		/// <summary>
		/// Runs a script
		/// </summary>
		/// <param name="script">The script to run</param>
		public void RunScript(string script)
		{
			log.Debug("RunScript: setting up script controller");
			try
			{
				// Order matters: the script text is set and the controller initialized before the
				// script interfaces are added, and all interfaces are in place before the script
				// runs.
				SetupScripting();
				
				this.scriptController.Script = script;
				this.scriptController.Initialize();
				if (this.workListContainerController != null)
				{
					this.scriptController.AddScriptInterface("ScriptListArea",
					                                         this.workListContainerController.ScriptImplementor);
				}
				if (this.displayController != null)
				{
					// The display controller is initialized before being exposed to the script so
					// that script calls find it ready.
					this.InitializeDisplayController();
					this.scriptController.AddScriptInterface("ScriptDisplay", this.displayController);
				}
				if (dictationController != null)
				{
					this.scriptController.AddScriptInterface("ScriptDictation", dictationController.ScriptImplementor);
				}
				this.scriptController.AddScriptInterface("ScriptApplication", this);
				log.Debug("RunScript: running script");
				this.scriptController.RunScript(false);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "RunScript: error executing script: " + Environment.NewLine  + script + Environment.NewLine, true, true);
				GenericDialog.Show(
					applicationView,
					LR.GetString("LR_ERROR_RUNNING_WIZARD") + ".",
					LR.GetString("LR_ERROR"),
					GenericDialog.GenericDialogButtons.OK,
					MessageBoxIcon.Error);
			}
			}

		private static string LoadTextFromFile(string fileName)
		{
			// The Trim check catches names made only of whitespace, which IsNullOrEmpty lets
			// through.
			if (string.IsNullOrEmpty(fileName) || fileName.Trim().Length == 0)
			{
				throw new ArgumentException("Given file name is null or blank.");
			}

			StringBuilder aSB = new StringBuilder();
			using (System.IO.StreamReader aReader = System.IO.File.OpenText(fileName))
			{
				string aLine;
				// Each line is ended with Environment.NewLine, so mixed line endings are
				// normalized and the result always ends with a newline unless the file is empty,
				// in which case an empty string is returned.
				while ((aLine = aReader.ReadLine()) != null)
				{
					aSB.Append(aLine);
					aSB.Append(Environment.NewLine);
				}

				aReader.Close();
			}
			return aSB.ToString();
		}

		/// <summary>
		/// Display the Case in the Text Area by giving the study UID
		/// </summary>
		/// <param name="studyUid">The given study UID</param>
		public void AddToTextArea(string studyUid)
		{
			// Callers may be script or messaging threads. The call is posted to the UI thread and
			// returns at once, before the text area is updated.
			if (this.applicationView.InvokeRequired)
			{
				AddToTextAreaWithUidDelegate addToTA =
					new AddToTextAreaWithUidDelegate(this.AddToTextArea);

				object[] paramsArr = new object[] { studyUid };
				this.applicationView.BeginInvoke(addToTA, paramsArr);
				return;
			}
			log.Debug("AddToTextArea(string): opening item in text area with study uid: " + studyUid);
			// A double quote would end the quoted literal in the query built below, so such input
			// is dropped without opening anything. A null uid is not rejected here and becomes an
			// empty literal in the query.
			if (studyUid != null && studyUid.Contains("\""))
			{
				return;
			}
			List<PacsStudy> studyResults = PacsStudyCache.GetInstance().GetPacsStudies(
				"study.study_uid = \"" + studyUid + "\"", PacsStudy.StudyQueryAttributes);
			if (studyResults != null && studyResults.Count > 0)
			{
				OpenTextItems(studyResults.Cast<IWorkListItem>().ToList());
			}
		}

		/// <summary>
		/// Display the Case in the Text Area given the patient id and acn
		/// </summary>
		/// <param name="patientId">Patient id</param>
		/// <param name="accessionNumber">Accession number</param>
		public void AddToTextArea(string patientId, string accessionNumber)
		{
			if (this.applicationView.InvokeRequired)
			{
				AddToTextAreaWithPidAcnDelegate addToTA = 
					new AddToTextAreaWithPidAcnDelegate(this.AddToTextArea);

				object[] paramsArr = new object[] { patientId, accessionNumber };
				this.applicationView.BeginInvoke(addToTA, paramsArr);
				return;
			}
			log.Debug("AddToTextArea(string, string): opening item in text area with patient id: " + patientId
			               + " and accession number: " + accessionNumber);
			// Either value containing a double quote would end its quoted literal in the query, so
			// the call is ignored. Null values are not rejected and become empty literals.
			if ((patientId != null && patientId.Contains("\"")) || (accessionNumber != null && accessionNumber.Contains("\"")))
			{
				return;
			}
			List<PacsStudy> studyResults;
			studyResults = PacsStudyCache.GetInstance().GetPacsStudies("patient.patient_id = \"" + patientId +
			                                                            "\" and study.accession_number = \"" +
			                                                            accessionNumber + "\"",
			                                                            PacsStudy.StudyQueryAttributes);
			if (studyResults != null && studyResults.Count > 0)
			{
				OpenTextItems(studyResults.Cast<IWorkListItem>().ToList());
			}
		}
		#endregion

		#region Script methods

		/// <summary>
		/// Shows the list area. Used by scripting
		/// </summary>
		public void ActivateListArea()
		{
			log.Debug("ActivateListArea: activating list area");
			if (this.applicationView != null)
			{
				if (this.applicationView.InvokeRequired)
				{
					this.applicationView.BeginInvoke(new ActivateAreaDelegate(this.ActivateListArea));
					return;
				}
				applicationView.ShowListArea();
			}
		}

		/// <summary>
		/// Shows the text area. Used by scripting
		/// </summary>
		public void ActivateTextArea()
		{
			log.Debug("ActivateTextArea: activating text area");
			if (this.applicationView != null)
			{
				if (this.applicationView.InvokeRequired)
				{
					this.applicationView.BeginInvoke(new ActivateAreaDelegate(this.ActivateTextArea));
					return;
				}
				applicationView.ShowTextArea();
			}
		}

		/// <summary>
		/// Places the mouse cursor on the form control with the given text. The main intent of this
		/// method is to place the cursor on a ListArea button. Used by scripting.
		/// </summary>
		/// <param name="text">The text contained in the desired control</param>
		public void PositionCursor(string text)
		{
			log.Debug("PositionCursor(string): positioning cursor to control with text: " + text);
			Control control = FindControlWithText(applicationView, text);
			if (control != null)
			{
				// PointToScreen adds Location once more, so it is subtracted back. The result is
				// the screen position of the control's client origin. For example, with Location
				// (10,20) and a screen result of (510,320), the cursor goes to (500,300).
				Point point = control.PointToScreen(control.Location);
				point.X -= control.Location.X;
				point.Y -= control.Location.Y;
				Cursor.Position = point;
			}
		}

		/// <summary>
		/// Depth-first search in Controls order that returns the first control whose Text contains
		/// the given text. An empty text matches the first child checked, and a null text makes
		/// Contains throw.
		/// </summary>
		private Control FindControlWithText(Control parent, string text)
		{
			Control foundControl = null;
			foreach (Control child in parent.Controls)
			{
				// A matching control is returned without searching its own children, so a parent
				// whose text matches wins over its descendants.
				if (child.Text.Contains(text))
				{
					return child;
				}
				else if (child.HasChildren)
				{
					foundControl = FindControlWithText(child, text);
					if (foundControl != null)
					{
						break;
					}
				}
			}
			return foundControl;
		}

		/// <summary>
		/// Positions the mouse cursor on specific places on the form. Used by scripting.
		/// </summary>
		/// <param name="location">The location</param>
		public void PositionCursor(ScriptCursorLocations location)
		{
			switch (location)
			{
				case ScriptCursorLocations.ProtocolViewSchema:
				case ScriptCursorLocations.QueryViewSchema:
				case ScriptCursorLocations.RadReportViewSchema:
				case ScriptCursorLocations.TemplateViewSchema:
				case ScriptCursorLocations.TeachingFileViewSchema:
					if (this.textAreaController != null)
					{
						this.textAreaController.PositionCursor(location);
					}
					break;
			}
		}

		/// <summary>
		/// Positions the mouse cursor at a specific Screen location
		/// </summary>
		/// <param name="location">The location to place the cursor</param>
		public void PositionCursor(Point location)
		{
			Cursor.Position = location;
		}

		private bool TransmitStudy(PacsStudy study, string aeTitle)
		{
			// The study is only a search template. The model resolves its global id from the
			// supplied fields, and the result replaces the template's id before transmission.
			GlobalStudyId gsid = applicationModel.GetGlobalStudyId(study);
			study.GlobalStudyId = gsid;
			return applicationModel.TransmitStudy(study, aeTitle);
		}

		/// <summary>
		/// Transmits a study given the search crieria. Study has to be available locally before it can be
		/// transmitted to the remote client. Used by scripting.
		/// </summary>
		/// <param name="accessionNumber">The Accesion Number</param>
		/// <param name="aeTitle">The remote client AETitle</param>
		/// <returns>true if study transmit succeeded; false otherwise</returns>
		public bool TransmitStudyWithAcn(string accessionNumber, string aeTitle)
		{
			log.Debug("TransmitStudyWithAcn: transmitting study with accession number: " + accessionNumber + " to station: " + aeTitle);
			PacsStudy study = new PacsStudy();
			study.ColumnData.Add("study.accession_number", accessionNumber);
			return this.TransmitStudy(study, aeTitle);
		}

		/// <summary>
		/// Transmits a study given the search crieria. Study has to be available locally before it can be
		/// transmitted to the remote client. Used by scripting.
		/// </summary>
		/// <param name="patientId">The Patient Id</param>
		/// <param name="accessionNumber">The Accesion Number</param>
		/// <param name="aeTitle">The remote client AETitle</param>
		/// <returns>true if study transmit succeeded; false otherwise</returns>
		public bool TransmitStudyWithPidAcn(string patientId, string accessionNumber, string aeTitle)
		{
			log.Debug("TransmitStudyWithPidAcn: transmitting study with accession number: " + accessionNumber + " and patient id: " + patientId + " to station: " + aeTitle);
			PacsStudy study = new PacsStudy();
			study.PatientId = new PatientIdentifier(patientId);
			study.ColumnData.Add("study.accession_number", accessionNumber);
			return this.TransmitStudy(study, aeTitle);
		}

		/// <summary>
		/// Transmits a study given the search crieria. Study has to be available locally before it can be
		/// transmitted to the remote client. Used by scripting.
		/// </summary>
		/// <param name="globalPatientId">The Global Patient Id</param>
		/// <param name="accessionNumber">The Accesion Number</param>
		/// <param name="aeTitle">The remote client AETitle</param>
		/// <returns>true if study transmit succeeded; false otherwise</returns>
		public bool TransmitStudyWithGlobalPidAcn(string globalPatientId, string accessionNumber, string aeTitle)
		{
			log.Debug("TransmitStudyWithGlobalPidAcn: transmitting study with accession number: " + accessionNumber + " and global patient id: " + globalPatientId + " to station: " + aeTitle);
			PacsStudy study = new PacsStudy();
			// The empty second argument builds the identifier from the global patient id alone.
			study.PatientId = new PatientIdentifier(globalPatientId, "");
			study.ColumnData.Add("study.accession_number", accessionNumber);
			return this.TransmitStudy(study, aeTitle);
		}

		/// <summary>
		/// Transmits a study given the search crieria. Study has to be available locally before it can be
		/// transmitted to the remote client. Used by scripting.
		/// </summary>
		/// <param name="studyUid">The Study Uid</param>
		/// <param name="aeTitle">The remote client AETitle</param>
		/// <returns>true if study transmit succeeded; false otherwise</returns>
		public bool TransmitStudyWithStudyUid(string studyUid, string aeTitle)
		{
			log.Debug("TransmitStudyWithStudyUid: transmitting study with study uid: " + studyUid + " to station: " + aeTitle);
			PacsStudy study = new PacsStudy();
			study.GlobalStudyId.StudyUid = studyUid;
			return this.TransmitStudy(study, aeTitle);
		}

		private bool AssociateKeyword(PacsStudy study, string keyword)
		{
			// Same as TransmitStudy: the template's fields are resolved into a global study id
			// before the keyword is associated.
			GlobalStudyId gsid = applicationModel.GetGlobalStudyId(study);
			study.GlobalStudyId = gsid;
			return applicationModel.AssociateKeyword(study, keyword);
		}

		/// <summary>
		/// Associates a study witha keyword given the search criteria. Study has to be available locally
		/// before the keyword can be associated with it. Used by scripting.
		/// </summary>
		/// <param name="patientId">The Patient Id</param>
		/// <param name="accessionNumber">The Accession Number</param>
		/// <param name="keyword">The keyword in English</param>
		/// <returns>true if the associatoin succeeded; false otherwise.</returns>
		public bool AssociateKeywordWithPidAcn(string patientId, string accessionNumber, string keyword)
		{
			PacsStudy study = new PacsStudy();
			study.PatientId = new PatientIdentifier(patientId);
			study.ColumnData.Add("study.accession_number", accessionNumber);
			log.Debug("AssociateKeywordWithPidAcn: associating keyword: " + keyword + " with patient id: " + patientId + " and accession number: " + accessionNumber);
			return AssociateKeyword(study, keyword);
		}

		/// <summary>
		/// Associates a study with a keyword given the search criteria. Study has to be available locally
		/// before the keyword can be associated with it. Used by scripting
		/// </summary>
		/// <param name="globalPid">The Global Patient Id</param>
		/// <param name="accessionNumber">The Accession Number</param>
		/// <param name="keyword">The keyword in English</param>
		/// <returns>true if the associatoin succeeded; false otherwise.</returns>
		public bool AssociateKeywordWithGlobalPidAcn(string globalPid, string accessionNumber, string keyword)
		{
			PacsStudy study = new PacsStudy();
			study.PatientId = new PatientIdentifier(globalPid, "");
			study.ColumnData.Add("study.accession_number", accessionNumber);
			log.Debug("AssociateKeywordWithGlobalPidAcn: associating keyword: " + keyword + " with global patient id: " + globalPid + " and accession number: " + accessionNumber);
			return AssociateKeyword(study, keyword);
		}

		/// <summary>
		/// Associates a study with a keyword given the search criteria. Study has to be available locally
		/// before the keyword can be associated with it. Used by scripting
		/// </summary>
		/// <param name="studyUid">The Study Uid</param>
		/// <param name="keyword">The keyword in English</param>
		/// <returns>true if the associatoin succeeded; false otherwise.</returns>
		public bool AssociateKeywordWithStudyUid(string studyUid, string keyword)
		{
			PacsStudy study = new PacsStudy();
			study.GlobalStudyId.StudyUid = studyUid;
			log.Debug("AssociateKeywordWithStudyUid: associating keyword: " + keyword + " with study uid: " + studyUid);
			return AssociateKeyword(study, keyword);
		}

		/// <summary>
		/// Associates a study with a keyword given the search criteria. Study has to be available locally
		/// before the keyword can be associated with it. Used by scripting
		/// </summary>
		/// <param name="accessionNumber">The Accession Number</param>
		/// <param name="keyword">The keyword in English</param>
		/// <returns>true if the associatoin succeeded; false otherwise.</returns>
		public bool AssociateKeywordWithAcn(string accessionNumber, string keyword)
		{
			PacsStudy study = new PacsStudy();
			study.ColumnData.Add("study.accession_number", accessionNumber);
			log.Debug("AssociateKeywordWithAcn: associating keyword: " + keyword + " with accession number: " + accessionNumber);
			return AssociateKeyword(study, keyword);
		}

		/// <summary>
		/// Gets the value from context server given the variable to obtain. Used by scripting.
		/// </summary>
		/// <param name="contextServerAttribute">The variable to obtain</param>
		/// <returns>The value if found; empty string otherwise.</returns>
		public string GetValueFromContextServer(ContextServerAttributes contextServerAttribute)
		{
			// Without the context server permission every read returns an empty string, the same
			// as when no controller exists or the attribute is not handled.
			if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
			{
				return "";
			}
			string val = "";
			if (contextServerController != null)
			{
				switch (contextServerAttribute)
				{
					case ContextServerAttributes.AccessionNumber:
						val = contextServerController.GetContextServerValue("AccessionNumber");
						break;
					case ContextServerAttributes.PatientId:
						val = contextServerController.GetContextServerValue("PatientId");
						break;
					case ContextServerAttributes.StudyStatus:
						val = contextServerController.GetContextServerValue("StudyStatus");
						break;
					case ContextServerAttributes.StudyUid:
						val = contextServerController.GetContextServerValue("StudyUid");
						break;
					case ContextServerAttributes.UserName:
						val = contextServerController.GetContextServerValue("UserName");
						break;
					case ContextServerAttributes.Password:
						val = contextServerController.GetContextServerValue("Password");
						break;
				}
			}
			return val;
		}

		/// <summary>
		/// Sets the value into context server given the variable name and the value to set. Used by scripting.
		/// </summary>
		/// <param name="contextServerAttribute">The variable name</param>
		/// <param name="valueToSet">The value to set</param>
		public void SetValueIntoContextServer(ContextServerAttributes contextServerAttribute, string valueToSet)
		{
			// Writes are skipped without the context server permission or without a controller; no
			// error is reported to the script.
			if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
			{
				return;
			}
			if (contextServerController != null)
			{
				switch (contextServerAttribute)
				{
					case ContextServerAttributes.AccessionNumber:
						contextServerController.CallContextServer("AccessionNumber", valueToSet);
						break;
					case ContextServerAttributes.PatientId:
						contextServerController.CallContextServer("PatientId", valueToSet);
						break;
					case ContextServerAttributes.StudyStatus:
						contextServerController.CallContextServer("StudyStatus", valueToSet);
						break;
					case ContextServerAttributes.StudyUid:
						contextServerController.CallContextServer("StudyId", valueToSet);
						break;
					case ContextServerAttributes.UserName:
						contextServerController.CallContextServer("UserName", valueToSet);
						break;
					case ContextServerAttributes.Password:
						contextServerController.CallContextServer("Password", valueToSet);
						break;
				}
			}
		}

		/// <summary>
		/// Performs the given task at the context server. Used by scripting.
		/// </summary>
		/// <param name="actionName">The action to perform</param>
		public void ContextServerDoAction(string actionName, string paramTwo, string paramThree, string paramFour)
		{
			if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
			{
				return;
			}
			if (contextServerController != null)
			{
				// The action name and up to three extra parameters are passed in this fixed order.
				string[] doActionParams = new string[] { actionName, paramTwo, paramThree, paramFour };
				//ContextServerAsyncWrapper is used so that if the context server tries to call back into the application it does not deadlock.
				ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", doActionParams);
			}
		}

		/// <summary>
		/// Invokes application event from the script.
		/// </summary>
		/// <param name="appEvent">The event to fire</param>
		public void FireApplicationEventFromScript(object appEvent)
		{
			// A null event is ignored.
			if (appEvent == null)
			{
				return;
			}
			// if appEvent is not a ApplicationEventArgs then it's a custom event
			ApplicationEventArgs e = appEvent as ApplicationEventArgs;
			if (e != null)
			{
				this.FireApplicationEvent(this, e);
			}
			else
			{
				this.EventAggregator.Publish(appEvent);
			}
		}

		/// <summary>
		/// Application.Run blocks the calling thread and runs a message loop until the form closes,
		/// so this must run on a thread set aside for the progress view.
		/// </summary>
		private static void StartLaunchProgressView()
		{
			// If we already have a LaunchProgressView we must be in two sessions and thus we return.
			if (LaunchProgressView != null)
			{
				return;
			}

			LaunchProgressView = new LaunchProgressView();
			LaunchProgressView.Initialize();
			// Assumes a default session with a login result and license ticket already exists;
			// this runs after login has returned them.
			LoginSession defaultSession = LoginSessionManager.GetDefaultSession();
			LaunchProgressView.ShowDemoLicenseMessage = defaultSession.LoginResult.LicenseTicket.LicenseType ==
				LicenseTypeType.Demo;
			System.Windows.Forms.Application.Run(LaunchProgressView);
		}

		private static void StopLaunchProgressView()
		{
			// If we don't have one, get out but it shouldn't fail,
			if (LaunchProgressView == null)
			{
				return;
			}
			try
			{
				// Invoke is synchronous, so the shutdown has finished on the view's thread before
				// the field is cleared. It throws when the form is already disposed, which is
				// caught below.
				LaunchProgressView.Invoke(new EventHandler(LaunchProgressView.ShutDown));
			}
			catch (Exception ex)
			{
				// If we got here we must have been disposed
				log.Debug("StopLaunchProgressView: Could not ShutDown the LaunchProgressView.  It may have already been disposed.", ex);
			}
			// Cleared even when the shutdown failed, so later updates are skipped and a new view
			// can be started.
			LaunchProgressView = null;
		}

		private static void UpdateLoginProgress(string message)
		{
			// Updates are queued asynchronously and are dropped when no progress view exists.
			if (LaunchProgressView != null)
			{
				LaunchProgressView.BeginInvoke(new UpdateLoginProgressHandler(LaunchProgressView.UpdateLoginProgress),
					                               new object[] { message }
				                               );
			}
		}

		private static void UpdateLoginSubProgress(string message)
		{
			if (LaunchProgressView != null)
			{
				LaunchProgressView.BeginInvoke(new UpdateLoginSubProgressHandler(LaunchProgressView.UpdateLoginSubProgress),
					                               new object[] { message }
				                               );
			}
		}

		private static void ShowSubProgressLoginProgress()
		{
			if (LaunchProgressView != null)
			{
				LaunchProgressView.BeginInvoke(
					new ShowSubProgressLoginProgressHandler(LaunchProgressView.ShowSubProgressLoginProgress));
			}
		}

		/// <summary>
		/// Sets the desired log level for the display controller
		/// </summary>
		public void SetDisplayLogLevel(string sLevel)
		{
			if (displayController != null)
			{
				displayController.SetStudyImageViewerLogLevel(Utilities.ConvertMtkLogLevel(sLevel));
			}
		}

		/// <summary>
		/// Sets the compression level for the display controller
		/// </summary>
		/// <param name="sRep">Params: "original" or "optimized" as a string</param>
		public void SetDisplayImageRepresentation(string sRep)
		{
			UserPreferences.SetCompressionType(sRep);
		}

		/// <summary>
		/// Sets the client's log level.
		/// </summary>
		/// <param name="level">Params: "debug" or "error" as a string</param>
		public void SetClientLogLevel(string level)
		{
			// Only "debug" or "error", in any letter case, is accepted. Anything else, including
			// null, leaves the level unchanged.
			if (level != null && (level.Equals("debug", StringComparison.InvariantCultureIgnoreCase) || level.Equals("error", StringComparison.InvariantCultureIgnoreCase)))
			{
				ImpaxSettings.ClientLogLevel = level;
			}
		}

		public void SetServerName(string serverName)
		{
			LoginSessionManager.GetDefaultSession().LoginModule.Settings.LoginServiceUrl = serverName;
		}
		
		/// <summary>
		/// Sets the license type for the display controller
		/// </summary>
		public bool SetDisplayLicenseType(string sType)
		{
			// Returns false when no configured license has the given admin name. Otherwise the
			// result of the license request is returned.
			ArrayList licenses = LicenseManager.GetConfiguredLicenses();
			LicenseManager.LicenseInfo info = LicenseManager.GetSpecificLicenseInfo(sType, licenses, LicenseManager.LicenseNameType.AdminName);
			if (info == null)
				return false;

			return LicenseManager.RequestLicense(info.Lwsid);
		}
		
		/// <summary>
		/// Sets the monitor on which launch page should show up
		/// </summary>
		public void SetSplashScreenLocation(int iMonitor)
		{
			// Static setting; it has effect only if set before the progress view is shown.
			LaunchProgressView.DefaultScreenToShowOn = iMonitor;
		}

		/// <summary>
		/// Shows the emergency access form in display controller.
		/// </summary>
		public void ShowEmergencyAccessFormInDisplay()
		{
			if (this.displayController != null)
			{
				this.displayController.ShowEmergencyAccessForm();
			}
		}
		#endregion

		void applicationView_showTextAreaEvent(object sender)
		{
			if (textAreaController != null)
			{
				textAreaController.IsVisible = true;
			}
			// Showing the text area also hides the image viewer popup.
			applicationView_showImageViewerPopupEvent(null, false);
		}

		private void dlg_burnRemoteEvent(IWorkListItem item, string aeTitle, string mediaparams)
		{
			log.Debug("dlg_burnRemoteEvent: caught a request to burn remote study on station: " + aeTitle);
			TransmitStudyForMediaExportEventArgs args = new TransmitStudyForMediaExportEventArgs(item, aeTitle, mediaparams);
			this.FireApplicationEvent(this, args);
		}

		private void applicationView_ConfigAreaChanging(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.configAreaController != null)
			{
				// Cancels the change when validation of any descendant fails, so the config area
				// keeps the invalid page open.
				e.Cancel = !this.configAreaController.ValidateDescendants();
			}
		}

		private void applicationView_ConfigAreaCollapsing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.configAreaController != null)
			{
				// Same validation as for a change: collapsing is refused while a descendant is
				// invalid.
				e.Cancel = !this.configAreaController.ValidateDescendants();
			}
		}

		void displayWindow_Activated(object sender, EventArgs e)
		{
			// Popups are hidden only when the application view is not top-most; the focus flag
			// records that the viewer is active.
			if (this.displayController != null && !applicationView.TopMost)
			{
				applicationView.WhatHasFocus = WhatHasFocusEnum.Display;
				displayController.ShowPopups(Popups.None);
				showingDisplayWindow = true;
			}
		}

		void displayWindow_Deactivated(object sender, EventArgs e)
		{
			// Popups come back only when focus has moved away from the image viewer.
			if (this.displayController != null &&
				applicationView.WhatHasFocus != WhatHasFocusEnum.Display)
			{
				displayController.ShowPopups(Popups.All);
				showingDisplayWindow = false;
			}
		}

		private void textAreaController_cycleComplete()
		{
			// The active item is cleared first, then the display is emptied, then signature
			// worklist cycling is turned off so no further item is loaded.
			textAreaController.ActiveWorkListItem = null;

			if (this.displayController != null)
			{
				this.displayController.ClearDisplay();
			}

			this.workListContainerController.TurnOffSignatureWorklistCycling();
		}
	}
}
