/*
 * Holds the state of one embedded reporting session: keys for the report, patient, author,
 * reviewer and studies; the current and prior dictation and report; status codes; and speech and
 * UI settings. Many properties read and write ApplicationContext.Current or
 * TaskData.Instance.RisParameters rather than fields, so their values are shared beyond this
 * instance and are not held in it. The constructor subscribes to ReportInfoLoaded to track the
 * original report key. CleanStudyData uses reflection to reset every public settable property that
 * lacks IgnoreForCleanStudyData, so that attribute alone decides what survives from one study to
 * the next. Derived properties build arrays from EditStudyReportInfo and compare keys to decide
 * the user's role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenlaDex.Clinical.Data;
using Report = ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Extensions;
using ZenlaDex.TextArea.Services.Shared.Context;

namespace ZenlaDex.TextArea.EmbeddedReporting.Models
{
	/// <summary>
	/// Any settable property without IgnoreForCleanStudyData counts as per-study data and is reset
	/// by CleanStudyData.
	/// </summary>
	[Serializable]
	public class EmbeddedReportingModel
	{
		#region constructors

		public EmbeddedReportingModel()
		{
			// To get the original report key for the report 
			// being edited in this environment 
			TaskData.Instance.TaskDataStore.ReportInfoLoaded +=
				delegate(object o, ReportInfoLoadedEventArgs args)
					{
						// Runs on each ReportInfoLoaded. When no report is shown, or it has no
						// original details, OriginalReportKey keeps its previous value, which may
						// be the default 0.
						if (TaskData.Instance.ShownReportInfo == null ||
						    TaskData.Instance.ShownReportInfo.OriginalReportDetails == null)
							return;
						OriginalReportKey = (int) TaskData.Instance.ShownReportInfo.OriginalReportDetails.ReportRef;
					};
		}

		#endregion

		#region properties

		[IgnoreForCleanStudyData]
		public IPostStudyModel PostStudyModel { get; set; }

		/// <summary>
		/// CleanStudyData resets the key properties to 0, not to this value.
		/// </summary>
		public const int NoReportKey = -1;
		public int OriginalReportKey { get; set; }

		public ReportInfo OriginalReportInfo { get; set; }

		[IgnoreForCleanStudyData]
		public bool NeedToRunAudioWizard { get; set; }

		/// <summary>
		/// Stored in ApplicationContext.Current, so every model instance sees the same value, and
		/// cleaning does not touch it.
		/// </summary>
		[IgnoreForCleanStudyData]
		public bool UseInteractive
		{
			get { return ApplicationContext.Current.UseInteractive; }
			set { ApplicationContext.Current.UseInteractive = value; }
		}

		public int ReportKey { get; set; }
		public int PatientKey { get; set; }

		public NameType PatientName { get; set; }

		[IgnoreForCleanStudyData]
		public string SpeechUser
		{
			get { return ApplicationContext.Current.SpeechUser; }
			set { ApplicationContext.Current.SpeechUser = value; }
		}

		[IgnoreForCleanStudyData]
		public string SpeechContext
		{
			get { return ApplicationContext.Current.SpeechContext; }
			set { ApplicationContext.Current.SpeechContext = value; }
		}

		public int AuthorKey { get; set; }
		public int ReviewerKey { get; set; }
		public int ReportTypeKey { get; set; }
		public int TemplateKey { get; set; }
		public string TemplateName { get; set; }
		public int CurrentStudyKey { get; set; }
		public Report.ReportDetailsContainerReportBody Report { get; set; }
		public Report.ReportStatusCode ReportStatus { get; set; }
		private DictationInfo _dictation;

		public DictationInfo Dictation
		{
			get { return _dictation; }
			set
			{
				// The model's DictationPriority is copied into the dictation only when it is
				// assigned here. Set DictationPriority first, because later changes to it are not
				// pushed into an existing dictation.
				_dictation = value;
				if (_dictation != null)
				{
					_dictation.DictationPriority = DictationPriority;
				}
			}
		}

		[IgnoreForCleanStudyData]
		public int VorLevel { get; set; }

		public int DictationKey
		{
			// Returns 0 when no dictation is attached.
			get { return Dictation != null ? Dictation.DictationKey : 0; }
		}

		[IgnoreForCleanStudyData]
		public int OutVolumeMaster { get; set; }

		[IgnoreForCleanStudyData]
		public int OutVolumeChannel { get; set; }

		[IgnoreForCleanStudyData]
		public int InVolumeChannel { get; set; }

		[IgnoreForCleanStudyData]
		public int InVolumeMaster { get; set; }

		[IgnoreForCleanStudyData]
		public bool UserIsResident { get; set; }

		[IgnoreForCleanStudyData]
		public int DictationPriority { get; set; }

		[IgnoreForCleanStudyData]
		public int CurrentPhysicianKey
		{
			get { return ApplicationContext.Current.CurrentPhysicianKey; }
			set { ApplicationContext.Current.CurrentPhysicianKey = value; }
		}

		[IgnoreForCleanStudyData]
		public string UserName
		{
			get { return ApplicationContext.Current.UserName; }
			set { ApplicationContext.Current.UserName = value; }
		}

		public bool UseInteractiveForCurrent
		{
			// Interactive use is off while recording, even when UseInteractive is true.
			get { return UseInteractive && (currentDictationMode != DictationMode.Recording); }
		}

		public Report.ReportDetailsContainerReportBody PriorReport { get; set; }
		public DictationInfo PriorDictation { get; set; }

		[IgnoreForCleanStudyData]
		public bool UseStickyPriority { get; set; }

		[IgnoreForCleanStudyData]
		public int StickyPriority { get; set; }

		public Framework.IWorkListItem WorkListItem
		{
			get { return  TaskData.Instance.WorkListItem; }
		}

		public bool AuthorIsResident { get; set; }

		public int PriorStudyKey { get; set; }

		public bool ViewReportPermitted { get; set; }

		public StudyReportInfo[] EditStudyReportInfo { get; set; }

		public StudyReportInfo[] ViewStudyReportInfo { get; set; }

		public int[] EditReportExamKeys
		{
			get
			{
				// Returns null when there is no info, whereas the study UID and physician key
				// arrays return empty arrays. Each result array keeps the order of
				// EditStudyReportInfo.
				if (EditStudyReportInfo == null)
					return null;
				var retVal = new int[EditStudyReportInfo.Length];
				for (int i = 0; i < EditStudyReportInfo.Length; i++)
				{
					retVal[i] = EditStudyReportInfo[i].StudyKey;
				}
				return retVal;
			}
		}

		public string[] EditingStudyUIDs
		{
			get
			{
				if (EditStudyReportInfo == null)
					return new string[0];
				var retVal = new string[EditStudyReportInfo.Length];
				for (int i = 0; i < EditStudyReportInfo.Length; i++)
				{
					retVal[i] = EditStudyReportInfo[i].StudyUID;
				}
				return retVal;
			}
		}

		public string[] ViewingStudyUIDs
		{
			get
			{
				if (ViewStudyReportInfo == null)
					return new string[0];
				var retVal = new string[ViewStudyReportInfo.Length];
				for (int i = 0; i < ViewStudyReportInfo.Length; i++)
				{
					retVal[i] = ViewStudyReportInfo[i].StudyUID;
				}
				return retVal;
			}
		}

		public int[] ExecutingPhysicianKeys
		{
			get
			{
				if (EditStudyReportInfo == null)
					return new int[0];
				var retVal = new int[EditStudyReportInfo.Length];
				for (int i = 0; i < EditStudyReportInfo.Length; i++)
				{
					retVal[i] = EditStudyReportInfo[i].ExecutingPhysicianKey;
				}
				return retVal;
			}
		}

		public bool IsCurrentlyDictating
		{
			get
			{
				// True only while the context's state is new or editable and no next state is
				// queued.
				return
					EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.CurrentState is
						EmbeddedReporting.ReportStates.INewOrEditable &&
					EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.CurrentState.NextState == null;
			}
		}

		[IgnoreForCleanStudyData]
		public string WordTemplate { get; set; }

		[IgnoreForCleanStudyData]
		public Framework.StatusUpdateEvent StatusUpdateEvent { get; set; }

		public bool HasPendingEvent
		{
			// A pending event exists whenever StatusUpdateEvent is non-null.
			get { return StatusUpdateEvent != null; }
		}

		[IgnoreForCleanStudyData]
		public bool SkipReportingOptionsDialog { get; set; }

		[IgnoreForCleanStudyData]
		public bool SkipEolDialog { get; set; }

		[IgnoreForCleanStudyData]
		public bool IsInteractiveInitialised { get; set; }

		public string LastChangeDateTime { get; set; }

		[IgnoreForCleanStudyData]
		public string[] ActiveDepartmentCodes { get; set; }

		public string PreviousReportRemark { get; set; }

		public int CharactersNoSpace { get; set; }

		public int CharactersSpace { get; set; }

		public int Words { get; set; }

		public bool IsCurrentUserReportAuthor
		{
			get
			{
				// Compares the session physician key held in ApplicationContext against the
				// report's keys. AuthorKey and ReviewerKey become 0 after CleanStudyData.
				return CurrentPhysicianKey == AuthorKey;
			}
		}

		public bool IsCurrentUserReportAuthorOrReviewer
		{
			get
			{
				return CurrentPhysicianKey == AuthorKey || CurrentPhysicianKey == ReviewerKey;
			}
		}

		[IgnoreForCleanStudyData]
		public PersonInfoType Author { get; set; }

		public PersonInfoType LastReportStatusDoneBy { get; set; }

		private PersonInfoType user;

		// this won't set CurrentPhysicianKey anymore, because this is managed by Framework.LoginSessionManager
		// this is just valid if upper layer sets the user for a specific reporting flow
		[IgnoreForCleanStudyData]
		public PersonInfoType User
		{
			get { return user; }
			set
			{
				// Author is overwritten on every set. It can still be set on its own later.
				user = value;
				Author = user;
			}
		}

		public bool HasReportKey
		{
			// Only positive keys count, so 0 and NoReportKey both mean no report.
			get { return ReportKey > 0; }
		}

		public string LastRecievedStudyUid { get; set; }

		[IgnoreForCleanStudyData]
		public List<int> ProxyFromList
		{
			get
			{
				// This getter creates an empty list in ApplicationContext when none exists, so it
				// never returns null. The proxy-list checks below read ApplicationContext directly
				// and test for null themselves.
				if (ApplicationContext.Current.ProxyFromList == null)
				{
					ApplicationContext.Current.ProxyFromList = new List<int>();
				}
				return ApplicationContext.Current.ProxyFromList;
			}
			set { ApplicationContext.Current.ProxyFromList = value; }
		}

		public int PriorReportKey { get; set; }

		public int PriorReviewerKey { get; set; }

		[IgnoreForCleanStudyData]
		public bool KeepLogoutDisabled { get; set; }

		[IgnoreForCleanStudyData]
		public bool PrintViewMode { get; set; }

		[IgnoreForCleanStudyData]
		public List<IACustomAction> CustomComandsList { get; set; }

		[IgnoreForCleanStudyData]
		public List<IANavigationField> FillInFieldsList { get; set; }

		[IgnoreForCleanStudyData]
		public bool UseSpeechMagic
		{
			get { return ApplicationContext.Current.UseSpeechMagic; }
			set { ApplicationContext.Current.UseSpeechMagic = value; }
		}

		[IgnoreForCleanStudyData]
		public bool UseRecognition
		{
			get { return ApplicationContext.Current.UseRecognition; }
			set { ApplicationContext.Current.UseRecognition = value; }
		}

		private DictationMode currentDictationMode;

		public DictationMode OriginalDictationMode { get; set; }

		/// <summary>
		/// Dictating is only stored when interactive mode is on; otherwise it is stored as
		/// Recording. Values other than None, Typing, Recording, Dictating and the recorder's modes
		/// (Digital, Offline) are ignored and leave the mode unchanged.
		/// </summary>
		public DictationMode CurrentDictationMode
		{
			get { return currentDictationMode; }
			set
			{
				switch (value)
				{
					case DictationMode.Dictating:
						// UseInteractive is read when the mode is set. Toggling it later does not
						// convert a stored Dictating or Recording value.
						currentDictationMode = UseInteractive ? DictationMode.Dictating : DictationMode.Recording;
						break;
					case DictationMode.None:
					case DictationMode.Typing:
					case DictationMode.Recording:
					case DictationMode.Digital:
					case DictationMode.Offline:
						currentDictationMode = value;
						break;
				}
			}
		}

		public bool DictationModeChangedForAdditionalVoiceEdit { get; set; }

		public DictationMode DictationModeBeforeAdditionalVoiceEdit { get; set; }

		public DictationMode PriorDictationMode { get; set; }

		public Report.ReportStatusCode PriorReportStatusCode { get; set; }

		[IgnoreForCleanStudyData]
		public Transcriptionist[] Transcriptionists { get; set; }

		public int Typist { get; set; }

		[IgnoreForCleanStudyData]
		public bool AssignToReportingRadiologist { get; set; }

		[IgnoreForCleanStudyData]
		public bool PopupReportRemark { get; set; }

		[IgnoreForCleanStudyData]
		public bool ReportRemarkOnSendBack { get; set; }

		public string OfflineContext { get; set; }

		public string InteractiveContext { get; set; }

		[IgnoreForCleanStudyData]
		public bool InsertAddendumAbovePreviousAddendum { get; set; }

		[IgnoreForCleanStudyData]
		public bool InsertAddendumStatusLineAtTop { get; set; }

		[IgnoreForCleanStudyData]
		public bool ShowStandardTexts { get; set; }

		#endregion

		#region public methods

		public bool CheckDictationModified()
		{
			// The attached dictation's RIS status takes precedence over the DictationStatus
			// string. A null status passes every check and returns true.
			string dictationStatus = Dictation != null ? Dictation.RisStatus : DictationStatus;
			if (dictationStatus == "IN_DICT")
			{
				// Shows a modal warning and refuses (returns false) while the dictation is still
				// being dictated.
				GenericDialog.Show(
					TextArea.Views.ViewRegistry.Instance.ApplicationForm,
					LanguageResources.LR.GetString("LR_WARNING_PENDING_C_T"),
					LanguageResources.LR.GetString("LR_WARNING"),
					GenericDialog.GenericDialogButtons.OK);
				return false;
			}
			// Statuses for pending or in-progress correction, recognition, grouping, assignment or
			// transcription also block, with a separate warning.
			string[] statuses = new string[] {"PND_CORR", "PND_RCG", "IN_RCG", "IN_CORR", "PND_GROUP", "PND_ASSIGN", "IN_TRAN"};
			foreach (string checkedStatus in statuses)
			{
				if (dictationStatus == checkedStatus)
				{
					GenericDialog.Show(
						TextArea.Views.ViewRegistry.Instance.ApplicationForm,
						LanguageResources.LR.GetString("LR_WARNING_PENDING_CORR_OR_TRANS"),
						LanguageResources.LR.GetString("LR_WARNING"),
						GenericDialog.GenericDialogButtons.OK);
					return false;
				}
			}

			return true;
		}

		public bool IsPreliminary { get; set; }

		public bool PriorIsPriliminary { get; set; }

		public string ReportRemark { get; set; }

		public string PriorReportRemark { get; set; }

		[IgnoreForCleanStudyData]
		public bool OutOfSyncDialogSignoffDoNotShow { get; set; }

		public bool SignOffDictationPutToOutOfSync { get; set; }

		public string LastReportingWorkstation { get; set; }

		public string LastDictationgWorkstation { get; set; }

		public string ReportLastChangedBy { get; set; }

		public string DictationLastChangedBy { get; set; }

		public bool EmptyReportChecked { get; set; }

		public bool IsDictationStudyKey(int key)
		{
			if (EditStudyReportInfo == null) return false;
			// True when any entry in EditStudyReportInfo has the given study key. Returns false
			// when the array is null.
			var list = from info in EditStudyReportInfo
					   where info.StudyKey == key
					   select info;
			return list.Count() > 0;
		}

		public void ClearEditStudyReportInfos()
		{
			// Assigns an empty array rather than null, so EditReportExamKeys then returns an empty
			// array too.
			EditStudyReportInfo = new StudyReportInfo[0];
		}

		public bool IsUserInSignOffProxyListOfAuthor
		{
			get 
			{ 
				// The current user counts as a proxy for the author when the author's key is in
				// the shared proxy list.
				return ApplicationContext.Current.ProxyFromList != null &&
					ApplicationContext.Current.ProxyFromList.Contains(AuthorKey); 
			}
		}

		public bool IsUserInSignOffProxyListOfReviewer
		{
			get { return ApplicationContext.Current.ProxyFromList != null && ApplicationContext.Current.ProxyFromList.Contains(ReviewerKey); }
		}

		public string DictationStatus { get; set; }

		public void SetVorLevel(int vorlevel)
		{
			TaskData.Instance.SetVorLevel(vorlevel);
		}

		public bool StorageFormatIsRTF
		{
			// Reads through ControllerRegistry, so it needs the typed-or-online controller and its
			// PostStudyModel to exist.
			get { return EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.StorageFormatIsRTF; }
		}

		public string TemplatePath
		{
			get { return EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.TemplatePath; }
		}

		public string TempPath
		{
			// Read-through values from the RIS parameters. They have no setter, so cleaning leaves
			// them alone.
			get { return TaskData.Instance.RisParameters.TempPath; }
		}

		public int InsertAddendum
		{
			get { return TaskData.Instance.RisParameters.InsertAddendum; }
		}

		public string TextDocVal
		{
			get { return TaskData.Instance.RisParameters.TextDocVal; }
		}

		public int TextDocFormat
		{
			get { return TaskData.Instance.RisParameters.TextDocFormat; }
		}

		public string StatuslineAddendumText
		{
			get { return TaskData.Instance.RisParameters.StatuslineAddendumText; }
		}

		public int ThresholdAudioQuality
		{
			get { return TaskData.Instance.RisParameters.ThresholdAudioQuality; }
		}

		#endregion

		#region reporting status information

		public Report.ReportingStatusInfo ReportingStatusInfo { get; set; }
		public Report.ReportingStatusInfo PriorReportingStatusInfo { get; set; }

		[IgnoreForCleanStudyData]
		public FinishReportingDialogModel FinishReportingDialogModel { get; set; }

		#endregion reporting status information

		[IgnoreForCleanStudyData]
		public bool RemoveHiddenText { get; set; }

		#region abnormal result flag states.
		public string AbnormalFlagCode { get; set; }

		public string PriorAbnormalFlagCode { get; set; }

		public string PriorOriginalReportAbnormalFlagCode { get; set; }
		#endregion

		public bool IsSameUserViewingReportingStudyOnDifferentWorkStation
		{
			get {
				// True only when the report is in Reporting status, the last reporting workstation
				// differs from this machine, and the last editor is this session's user. Both
				// comparisons ignore case. A null workstation counts as different.
				return this.ReportStatus == Clinical.Data.Report.ReportStatusCode.Reporting &&
					   !string.Equals(this.LastReportingWorkstation, Environment.MachineName, StringComparison.OrdinalIgnoreCase) &&
					   string.Equals(this.ReportLastChangedBy, Framework.LoginSessionManager.GetDefaultSession().UserId, StringComparison.OrdinalIgnoreCase);
			}
		}

		public void CleanStudyData()
		{
			// GetSetMethod() returns only public setters, so getter-only and privately settable
			// properties are skipped. The attribute must match the exact type
			// IgnoreForCleanStudyData.
			var properties = from property in GetType().GetProperties()
							 where property.GetCustomAttributes(false).Where(attribute =>
								 attribute.GetType() == typeof(IgnoreForCleanStudyData)).Count()
								   == 0 &&
							 property.GetSetMethod() != null
							 select property;
			properties.Each(property =>
				{
					// Value types get their default (0, false or the enum's zero value) and
					// reference types get null. The assignment goes through each setter, so
					// Dictation's setter runs with null.
					object value = property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null;
					property.SetValue(this, value, null);
				});
			
			// Set explicitly afterwards, so the status ends as None whatever the enum's zero value
			// is.
			ReportStatus = Clinical.Data.Report.ReportStatusCode.None;
		}

		public void CleanStudyDataForExtendedAddendum()
		{
			// Clears only the dictation and the abnormal flag and keeps all keys. The flag becomes
			// an empty string, whereas a full clean leaves it null.
			Dictation = null;
			AbnormalFlagCode = string.Empty;
		}

		public override string ToString()
		{
			StringBuilder retVal = new StringBuilder();
			// The dump starts with a line break and puts one key per line, including ShownStudyUid
			// from TaskData.
			retVal.AppendFormat("{1}ReportKey={0}{1}", ReportKey, Environment.NewLine);
			retVal.AppendFormat("CurrentStudyKey={0}{1}", CurrentStudyKey, Environment.NewLine);
			retVal.AppendFormat("ReportStatusCode={0}{1}", ReportStatus, Environment.NewLine);
			retVal.AppendFormat("OriginalReportKey={0}{1}", OriginalReportKey, Environment.NewLine);
			retVal.AppendFormat("ShownStudyUid={0}{1}", TaskData.Instance.ShownStudyUid, Environment.NewLine);
			return retVal.ToString();
		}

	}
	
	/// <summary>
	/// Marks properties that CleanStudyData must keep: session, device and UI settings, and values
	/// held in ApplicationContext.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class IgnoreForCleanStudyData : Attribute { }
}
