/*
 * Runs the report options dialog that is shown before dictating or typing a report or addendum.
 * Initialize loads the exams of the service request and the template, reviewer, priority, context
 * and typist lists into the view, fills the model from the current dictation in edit mode or from
 * stored user preferences otherwise, and copies the model into the view. While the dialog is open,
 * the states held by ReportOptionsDialogContext call the Enter…State methods to switch controls on
 * and off, and the view reports changes back through DataModified and ExamSelectionModified. Ok
 * and Normal copy the view back into the model and store the choices as per-department defaults in
 * user preferences. The controller reads shared state from the EmbeddedReportingContext,
 * ReportOptionsDialogContext and ControllerRegistry singletons, and Initialize has to run before
 * ShowDialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ZenlaDex.Framework;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.SpeechControl;
using ControlEventArgs = ZenlaDex.TextArea.EmbeddedReporting.SpeechControl.ControlEventArgs;
using System.Text;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.User.Data;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using Interactive;
using ZenlaDex.Instrumentation;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using log4net;
using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog
{
	public class ReportOptionsDialogController : TextAreaBaseController
	{
		#region Internals		

		/// <summary>
		/// Holds the localized captions for the three panel behaviour choices; the static
		/// constructor looks them up once, the first time the class is used.
		/// </summary>
		internal sealed class PanelBehaviours
		{
			private PanelBehaviours() { }
			public static readonly string MinimizeLabel;
			public static readonly string MaximizeLabel;
			public static readonly string LeaveLabel;
			
			static PanelBehaviours()
			{
				MinimizeLabel = LR.GetString("LR_MINIMIZE_REPORT_PANEL");
				MaximizeLabel = LR.GetString("LR_MAXIMIZE_REPORT_PANEL");
				LeaveLabel    = LR.GetString("LR_LEAVE_REPORT_PANEL");
			}
		}

		#endregion Internals

		#region Members

		/// <summary>
		/// Neither constant is read in this class. The station flag that is actually passed to
		/// UserPreferences is a literal at each call, and it is true only for the dialog position.
		/// </summary>
		protected const bool isStationSpecific = false;
		private const bool STATION_SPECIFIC = true;
		/// <summary>
		/// _log records the steps inside the controller, and wlog writes one line each time the
		/// user confirms or cancels the options.
		/// </summary>
		protected static readonly ILog _log = LogManager.GetLogger(typeof(ReportOptionsDialogController));
		private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

		protected ReportOptionsDialogModel model;
		protected ReportOptionsDialogView view;

		/// <summary>
		/// Set from the Initialize argument. In edit mode the model is filled from the dictation
		/// already open, not from the stored defaults.
		/// </summary>
		protected bool isInEditMode;
		/// <summary>
		/// Set by FillProcedureList. True when the study open in the text area is not in the
		/// request's procedure list, or when no list could be loaded. ShowDialog then warns and
		/// returns Cancel.
		/// </summary>
		protected bool examInTextAreaDoesnotRequireReport;
		/// <summary>
		/// Set by FillProcedureList when the study open in the text area already has a report and
		/// the dialog is not in edit mode. ShowDialog then warns and returns CancelAndForceRefresh.
		/// </summary>
		protected bool examInTextAreaGotReport;

		/// <summary>
		/// Result handed back by ShowDialog. The button handlers set it, and ResetClassMembers puts
		/// it back to Cancel.
		/// </summary>
		protected ReportOptionsDialogResult tempResult;

		/// <summary>
		/// All three are filled in one call to GetTemplatesAndTypes. Templates and TemplateTypes
		/// are keyed by reference number, and Links maps a template key to the keys of the report
		/// types linked to it.
		/// </summary>
		protected Dictionary<long, ReportTemplate> Templates;
		protected Dictionary<long, ReportTemplateType> TemplateTypes;
		protected Dictionary<long, int[]> Links;


		/// <summary>
		/// Per-user defaults loaded lazily from preferences. Templates, addendum templates and
		/// reviewers are keyed by department code, and report types by template key. A Get… method
		/// loads each dictionary the first time it is needed, the matching SetDefault… method
		/// changes that same instance, and the plural Set method writes it back.
		/// </summary>
		protected Dictionary<string, int> defaultTemplates;
		protected Dictionary<string, int> defaultAddendumTemplates;
		protected Dictionary<int, int> defaultTemplateTypes;
		protected Dictionary<string, int> defaultReviewers;

		protected bool isAddendum;

		/// <summary>
		/// Fingerprint of the view taken at the end of Initialize in edit mode. EnterCompleteState
		/// compares it with a fresh one to see whether the user changed anything.
		/// </summary>
		private byte[] originalModelHash;

		/// <summary>
		/// Exam-to-dictation priority table, read from the post-study model the first time
		/// GetMappedDictationPriority needs it.
		/// </summary>
		private Dictionary<int, int> mapping = null;

		#endregion Members

		#region Methods

		/// <summary>
		/// Returns every field to its starting value, so that a controller reused for another
		/// dialog keeps nothing from the previous one.
		/// </summary>
		private void ResetClassMembers()
		{
			model = null;
			view = null;
			isInEditMode = false;
			examInTextAreaDoesnotRequireReport = false;
			examInTextAreaGotReport = false;
			tempResult = ReportOptionsDialogResult.Cancel;
			Templates = null;
			TemplateTypes = null;
			Links = null;
			defaultTemplates = null;
			defaultAddendumTemplates = null;
			defaultTemplateTypes = null;
			defaultReviewers = null;
			isAddendum = false;
			originalModelHash = null;
			mapping = null;
		}

		/// <summary>
		/// Order matters here. The members are reset first. The edit and addendum flags are set
		/// before FillView, because FillProcedureList reads IsInEditMode. FillView runs before the
		/// check below, because it is what sets the two exam flags. When the dialog will only show
		/// a warning, the model is left unfilled and the state stays at initializing. The hash is
		/// taken last, so it covers the values that were just copied into the view.
		/// </summary>
		public void Initialize(bool editMode, bool isExtendedAddendum)
		{
			ResetClassMembers();

			// Registers this controller so that the dialog states can call back into it, and
			// starts in the initializing state.
			ReportOptionsDialogContext.Instance.Controller = this;
			isInEditMode = editMode;
			isAddendum = isExtendedAddendum;
			ReportOptionsDialogContext.Instance.CurrentState = new ReportOptionsInitializingState(ReportOptionsDialogContext.Instance);

			model = new ReportOptionsDialogModel();
			view = new ReportOptionsDialogView(isExtendedAddendum);
			FillView(); // Fill data in model

			if (isAddendum || !(examInTextAreaDoesnotRequireReport || examInTextAreaGotReport))
			{
				FillModel();
				UpdateViewFromModel();

				// The concurrent state tracks two things side by side: whether the report is new
				// or existing, and whether the entered data is complete. The Enter…State methods
				// below are called from these states.
				ReportOptionsDialogContext.Instance.CurrentState = new ReportOptionsConcurrentState(ReportOptionsDialogContext.Instance, new NewExistingState(ReportOptionsDialogContext.Instance), new CompleteIncompleteState(ReportOptionsDialogContext.Instance));
			}
			if (isInEditMode)
			{
				originalModelHash = CalculateViewHash(view);
			}
		}

		/// <summary>
		/// Serializes the whole view with BinaryFormatter and returns the MD5 digest of the bytes,
		/// used only to tell whether the dialog's values changed. If serialization throws, the
		/// message is shown in a message box and null is returned.
		/// </summary>
		private byte[] CalculateViewHash(ReportOptionsDialogView viewToCal)
		{
			try
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					formatter.Serialize(memoryStream, viewToCal);
					byte[] modelHash = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(memoryStream.ToArray());
					return modelHash;
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(x.Message);
			}
			return null;
		}

		/// <summary>
		/// Compares the two digests byte by byte. When either one is null the result is true,
		/// meaning "unchanged". For example, a failed hash in CalculateViewHash leaves the New
		/// button disabled in edit mode.
		/// </summary>
		private bool CompareHash(byte[] hash1, byte[] hash2)
		{
			if (hash1 == null || hash2 == null)
				return true;
			bool hashesEqual = false;
			if (hash1.Length == hash2.Length)
			{
				int i = 0;
				while ((i < hash1.Length) && hash1[i] == hash2[i])
				{
					++i;
				}
				if (i == hash1.Length)
				{
					hashesEqual = true;
				}
			}
			return hashesEqual;
		}

		/// <summary>
		/// Marks the model's dictation mode as Cancel so that callers can see the dialog was
		/// dismissed, then closes it without storing any preferences.
		/// </summary>
		public void ButtonCancelOnClick(object sender, EventArgs eventArgs)
		{
			_log.Info("CancelClick");

			tempResult = ReportOptionsDialogResult.Cancel;

			this.model.DictationMode = DictationMode.Cancel;
			wlog.Info("Cancelled Reporting options");
			CloseDialog();
		}

		/// <summary>
		/// When PerformPostChecks fails, for example because the template file is missing, nothing
		/// happens: the dialog stays open and the error shown by the view is the only feedback. The
		/// view is read into the model before PersistModel, because PersistModel stores the model's
		/// values. CloseDialog comes before ManageSizeReportPanel, but the panel behaviour is still
		/// read from the view object after it closes.
		/// </summary>
		public void ButtonOkOnClick(object sender, EventArgs eventArgs)
		{
			_log.Info("ButtonOkOnClick");
			
			if (PerformPostChecks())
			{
				tempResult = ReportOptionsDialogResult.Ok;

				// Get data from view
				UpdateModelFromView();

				// Make the system default model the current model (department specific)
				PersistModel();

				wlog.InfoFormat("Reporting options configured for {0} study", model.DictationMode);

				CloseDialog();
				ManageSizeReportPanel();
			}

			// The performance timing entry is written whether or not the checks passed. Modality
			// and image count are added only when the shown study is in the local study cache.
			if (ClientPerformanceLogger.IsEnabled())
			{
				string info = "Not available, study not in cache";
				var draftStudyId = new GlobalStudyId { StudyUid = TaskData.Instance.ShownStudyUid };
				if (PacsStudyCache.GetInstance().Contains(draftStudyId))
				{
					PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(draftStudyId);
					info = "modality=" + pacsStudy.Modality +
						   ";numberOfImagesInStudy=" + pacsStudy.Attributes["study.num_images"] +
						   ";study_uid=" + pacsStudy.Attributes["study.study_uid"];
				}

				//There is not ack for begin because when the user press Ok no prompt is done to the user
				using (Timestamp timestamp = new Timestamp())
				{
					ClientPerformanceLogger.TextAreaOnlineDictationBegin(timestamp, info);
				}
			}
		}

		/// <summary>
		/// Unlike Ok, this path skips PerformPostChecks and closes the dialog with the Normal
		/// result.
		/// </summary>
		public void ButtonNormalOnClick(object sender, EventArgs eventArgs)
		{
			_log.Info("ButtonNormalOnClick");

			tempResult = ReportOptionsDialogResult.Normal;

			// Get data from view
			UpdateModelFromView();

			// Make the system default model the current model (department specific)
			PersistModel();

			CloseDialog();
			ManageSizeReportPanel();
		}

		/// <summary>
		/// Handles button events from the speech device while the dialog has them (see
		/// WireUpSpeechMikeEvents). Insert acts as Ok on the current dialog state. A state that
		/// does not accept Ok throws StateCanNotHandleEventException, and that exception is only
		/// logged.
		/// </summary>
		private void speechController_ControlEvent(object sender, ControlEventArgs speechControlEventArgs)
		{
			// code here to respond to the microphone control events coming from SpeechMike controls in the dialog

			if (speechControlEventArgs.Action == ControlAction.Insert)
			{
				try
				{
					wlog.Info("Ins pressed");
					ReportOptionsDialogContext.Instance.CurrentState.Ok(new ZenlaDex.TextArea.EmbeddedReporting.ReportStates.OkEvent(sender, speechControlEventArgs));
				}
				catch (StateCanNotHandleEventException exc)
				{
					_log.Info("speechController_ControlEvent: event not handled: " + exc.Message);
				}
			}
		}

		/// <summary>
		/// Only the template combo is acted on. The report type list is rebuilt for the newly
		/// chosen template, and the type last stored for that template is selected.
		/// GetDefaultReportType returns 0 when no type is stored.
		/// </summary>
		public void DataModified(object sender, EventArgs eventArgs)
		{
			if (sender is System.Windows.Forms.ComboBox && ((ComboBox)sender).Name == "_reportTemplateCombo")
			{
				this.FillReportTypes(view.SelectedReportTemplateValue);
				view.SelectedReportTypeValue = this.GetDefaultReportType(view.SelectedReportTemplateValue);
			}
		}

		/// <summary>
		/// The cast assumes the concurrent state has already been entered. When the report is new,
		/// the selection is corrected by CheckExamsSelectionNew, and the suggested priority is
		/// recomputed unless sticky priority fixes it.
		/// </summary>
		public void ExamSelectionModified(object sender, EventArgs eventArgs)
		{
			if (((ReportOptionsConcurrentState)ReportOptionsDialogContext.Instance.CurrentState).NewExistingState is ExistingReportState)
			{
				CheckExamsSelectionEdit();
			}
			else
			{
				CheckExamsSelectionNew();

				if (!EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseStickyPriority)
				{
					CalculateMappedExamPriority();
				}
			}
		}

		/// <summary>
		/// The Enter…State methods only switch controls on or off. The dialog states call them when
		/// entering each state, and the more specific methods (online, digital, typed, offline) run
		/// in addition to the general new or existing one.
		/// </summary>
		public void EnterNewState()
		{
			view.ReportModeEnabled = true;
			// Addenda have no panel behaviour combo (FillReportPanelBehaviour fills nothing for
			// them), so the control stays disabled.
			if (!isAddendum)
			{
				view.PanelBehaviourEnabled = true;
			}
		}

		public void EnterNewOnlineState()
		{
			view.ReportReviewerEnabled = true;
			view.ReportTemplateEnabled = true;
			view.ReportTypeEnabled = true;
			view.StickyPriorityEnabled = true;
			view.DictationContextEnabled = true;
			// When sticky priority is on, the priority is fixed and can't be edited.
			view.DictationPriorityEnabled = !EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseStickyPriority;
			view.ExamSelectionEnabled = true;
			view.TranscriptionistEnabled = false;
		}

		public void EnterNewDigitalState()
		{
			view.ReportTemplateEnabled = true;
			view.StickyPriorityEnabled = true;
			view.DictationPriorityEnabled = true;
			view.ExamSelectionEnabled = true;
			view.ReportTypeEnabled = false;
			view.ReportReviewerEnabled = false;
			view.DictationContextEnabled = false;
			view.TranscriptionistEnabled = true;
		}

		public void EnterNewTypedState()
		{
			view.ReportReviewerEnabled = true;
			view.ReportTemplateEnabled = true;
			view.ReportTypeEnabled = true;
			view.ExamSelectionEnabled = true;

			view.StickyPriorityEnabled = false;
			view.DictationContextEnabled = false;
			view.DictationPriorityEnabled = false;
			view.TranscriptionistEnabled = false;
		}

		public void EnterNewOfflineState()
		{
			view.ReportReviewerEnabled = false;
			view.ReportTemplateEnabled = true;
			view.StickyPriorityEnabled = true;
			view.DictationContextEnabled = true;
			view.DictationPriorityEnabled = true;
			view.ExamSelectionEnabled = true;
			view.ReportTypeEnabled = false;
			view.TranscriptionistEnabled = false;
		}

		/// <summary>
		/// The template can't be changed for an existing report. For a regular report, exam
		/// reselection is allowed only when the post-study model allows it; for an addendum it is
		/// never allowed.
		/// </summary>
		public void EnterExistingState()
		{
			view.ReportTemplateEnabled = false;
			view.ReportTypeEnabled = true;
			view.ReportModeEnabled = false;

			view.PanelBehaviourEnabled = true;
			view.DictationContextEnabled = false;
			
			if (isAddendum)
			{
				view.ExamSelectionEnabled = false;
			}
			else
			{
				view.ExamSelectionEnabled = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.AllowExamReselection;
			}

			view.TranscriptionistEnabled = false;
		}

		public void EnterExistingOnlineState()
		{
			view.DictationPriorityEnabled = IsPriorityForOnlineEditStateEnabled();
			view.ReportReviewerEnabled = true;
		}

		public void EnterExistingOfflineState()
		{
			view.DictationPriorityEnabled = true;
			view.ReportReviewerEnabled = model.IsReportAvailable;
			// The template stays editable only while the embedded reporting model holds no report
			// yet.
			view.ReportTemplateEnabled = EmbeddedReportingContext.Instance.EmbeddedReportingModel.Report == null;
			view.ReportTypeEnabled = false;
		}

		public void EnterExistingDigitalState()
		{
			view.DictationPriorityEnabled = true;
			view.ReportReviewerEnabled = model.IsReportAvailable;
			view.ReportTemplateEnabled = EmbeddedReportingContext.Instance.EmbeddedReportingModel.Report == null;
			view.TranscriptionistEnabled = true;
			view.ReportTypeEnabled = false;
		}

		public void EnterExistingTypedState()
		{
			view.DictationPriorityEnabled = false;
			view.ReportReviewerEnabled = true;
		}
		/// <summary>
		/// Decides whether the priority can be edited for an existing online dictation. That is the
		/// case in three situations: the view was reached from a suspended online dictation; a
		/// pending-correction online dictation has the status "PND_CORR"; or an online addendum
		/// dictation has that same status.
		/// </summary>
		private Boolean IsPriorityForOnlineEditStateEnabled()
		{
			EmbeddedReportingContext context = EmbeddedReportingContext.Instance;
			// If we can come back to TextArea by interrupt a previous process (Suspend), then we should be able to
			// change priority
			if (EmbeddedReportingContext.Instance.CurrentState is ViewSuspendedOnlineDictationState)
			{
				return true;
			}

			// If it is in PendingCorrection, then we should be able to change priority
			if (context.CurrentState is ViewPendingCorrectionOnlineDictationState && context.EmbeddedReportingModel.DictationStatus == "PND_CORR")
			{
				return true;
			}

			// For an addendum in online dictation, the priority can be changed while its dictation is pending correction
			if (context.CurrentState is ViewOnlineAddendumDictationState && context.EmbeddedReportingModel.DictationStatus == "PND_CORR")
			{
				return true;
			}
			return false;
		}

		public void EnterIncompleteState()
		{
			view.NewButtonEnabled = false;
		}

		/// <summary>
		/// Outside edit mode the New button is always enabled once the data is complete. In edit
		/// mode it is enabled only if the current view hash differs from originalModelHash, so a
		/// dialog reopened and left untouched can't resubmit the same settings.
		/// </summary>
		public void EnterCompleteState()
		{
			bool fireNewEvent = true;
			if (isInEditMode)
			{
				byte[] currentModelHash = CalculateViewHash(view);
				fireNewEvent = !CompareHash(originalModelHash, currentModelHash);
			}

			view.NewButtonEnabled = fireNewEvent;
		}

		public bool CheckDictationNew()
		{
			return !isInEditMode;
		}

		/// <summary>
		/// Combines every rule that must hold before the dialog counts as complete. A dictation
		/// context is required for any mode other than Typed when interactive or recognition speech
		/// is in use. A template above 0 is needed, so the "&lt;select a template&gt;" item with
		/// value 0 fails the check. The post checks must pass, and for addenda a reviewer above 0
		/// is also needed.
		/// </summary>
		public bool CheckDataComplete()
		{
			bool complete = true;
			if(EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive || EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseRecognition)
			{
				complete &= (SelectedDictationMode == DictationMode.Typed) || (view.SelectedDictationContextValue != null);
			}

			if (isAddendum)
			{
				complete &= view.SelectedReportTemplateValue > 0;
				complete &= PerformPostChecks();
				complete &= view.SelectedReportReviewerValue > 0;
			}
			else
			{
				NewExistingState nes = ((ReportOptionsConcurrentState)ReportOptionsDialogContext.Instance.CurrentState).NewExistingState;
				// Digital and offline dictations do not need a reviewer; every other new or
				// existing mode does.
				if (!(nes is DigitalExistingState || nes is DigitalNewState ||
				      nes is OfflineExistingState || nes is OfflineNewState))
				{
					complete &= view.SelectedReportReviewerValue > 0;
				}

				complete &= view.SelectedReportTemplateValue > 0;

				// For a new report, CheckExamsSelectionNew also deselects rows that already carry
				// a report or dictation and selects the exam that is open in the text area.
				if (!(nes is ExistingReportState))
				{
					complete &= CheckExamsSelectionNew();
				}
				else
				{
					complete &= CheckExamsSelectionEdit();
				}

				complete &= PerformPostChecks();
			}
			return complete;
		}

        /// <summary>
        /// Returns false as soon as two selected rows have different StudyCode values. Returns true
        /// when all selected rows share one code or when no row is selected.
        /// </summary>
        public bool CheckSameExamsSelected()
        {
            string selectedCode = "";

            foreach (Row row in view.ExamsTable.Rows)
            {
                if (row.Selected)
                {
                    if (selectedCode == "")
                    {
                        selectedCode = row["StudyCode"].ToString();
                    }
                    else if(selectedCode != row["StudyCode"].ToString())
                        return false;
                }
            }

            return true;
        }

		/// <summary>
		/// A key counts as present only if it is neither null nor DBNull, and its text is neither
		/// empty nor "0". FillProcedureList leaves the cell empty when the key is 0 or negative.
		/// </summary>
		private bool HasReportKey(Row row)
		{
			return (((row["ReportKey"] != DBNull.Value) && (row["ReportKey"] != null)) && (row["ReportKey"].ToString() != "") && (row["ReportKey"].ToString() != "0"));
		}

		private bool HasDictationKey(Row row)
		{
			return (((row["DictationKey"] != DBNull.Value) && (row["DictationKey"] != null)) && (row["DictationKey"].ToString() != "") && (row["DictationKey"].ToString() != "0"));
		}

		/// <summary>
		/// Rows with a DataIndex below 0 (rows not bound to a table row) and rows whose StudyKey
		/// can't be parsed both count as not open in the text area. The cell is cast to string
		/// because the exam table columns are created without a data type, so they default to
		/// string.
		/// </summary>
		private bool IsExamInTextArea(Row row)
		{
			try
			{
				if (row.DataIndex > -1)
				{
					return int.Parse((string)row["StudyKey"]) == ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.StudyKey;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Unparseable priority text is logged and treated as priority 0.
		/// </summary>
		private int GetExamPriority(Row row)
		{
			try
			{
				return int.Parse(row["StudyPriority"].ToString());
			}
			catch (Exception e)
			{
				_log.Error("GetExamPriority: ", e);
				return 0;
			}
		}

		/// <summary>
		/// Looks the exam priority up in the mapping and returns -1 when there is no entry. The
		/// mapping is read once and cached in the field. An exception, for example when the
		/// post-study model returns no mapping, is logged and also gives -1.
		/// </summary>
		private int GetMappedDictationPriority(int examPriority)
		{
			try
			{
				if (mapping == null)
				{
					mapping = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.ExamToDictationPriorityMapping;
				}
				if (mapping.Count > 0 && mapping.ContainsKey(examPriority))
				{
					return mapping[examPriority];
				}
			}
			catch (Exception e)
			{
				_log.Error("ProcessHighestExamPriority: ", e);
			}
			return -1;
		}

		/// <summary>
		/// Walks all rows. A selected row that already has a report key, or failing that a
		/// dictation key, is deselected. An unselected row for the exam open in the text area is
		/// selected. The result is true if any row was selected on entry, even if every such row
		/// has now been deselected. For example, with only a selected row holding report key 7 and
		/// the current exam's row unselected, the method deselects the first row, selects the
		/// current one and returns true.
		/// </summary>
		public bool CheckExamsSelectionNew()
		{
			bool result = false;
			foreach (Row row in view.ExamsTable.Rows)
			{
				if (row.Selected)
				{
					result = true;
					if (HasReportKey(row))
					{
						row.Selected = false;
						continue;
					}
					if (HasDictationKey(row))
					{
						row.Selected = false;
						continue;
					}
				}
				else if (IsExamInTextArea(row))
				{
					row.Selected = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Suggests the highest priority among the selected exams, starting from the model's
		/// priority. For example, with a model priority of 2 and selected exams mapping to 4 and to
		/// -1 (no mapping), the result is 4. The view is updated only when the result is above -1.
		/// </summary>
		private void CalculateMappedExamPriority()
		{
			int highestPriority = this.ReportOptionsDialogModel.DictationPriority;
			int mappedPriority;
			foreach (Row row in this.view.ExamsTable.Rows)
			{
				if (row.Selected)
				{
					mappedPriority = GetMappedDictationPriority(GetExamPriority(row));
					if (mappedPriority > highestPriority) 
					{
						highestPriority = mappedPriority;
					}
				}
			}
			if (highestPriority > -1)
			{
				this.view.SelectedDictationPriorityValue = highestPriority;
			}
		}

		/// <summary>
		/// For an existing report, keeps only the selected rows that belong to it. The current key
		/// is the original report key for an addendum and the report key otherwise. A row with a
		/// different report key is deselected. A row with no report but a different dictation key
		/// is deselected. Rows with neither key are kept. For example, with current report 10,
		/// selected rows with report keys 10 and 11 and one row with no keys, the row with key 11
		/// is deselected and the method returns true with a count of 2.
		/// </summary>
		public bool CheckExamsSelectionEdit()
		{
			int currentKey;
			if (isAddendum)
			{
				currentKey = EmbeddedReportingContext.Instance.EmbeddedReportingModel.OriginalReportKey;
			}
			else
			{
				currentKey = EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey;
			}
			int currentDictationKey = EmbeddedReportingContext.Instance.EmbeddedReportingModel.DictationKey;
			int count = 0;
			foreach (Row row in view.ExamsTable.Rows)
			{
				if (row.Selected)
				{
					//Check for reports
					int rowReportKey;
					if (HasReportKey(row))
					{
						rowReportKey = int.Parse((string)row["ReportKey"]);
						if (rowReportKey != 0 && rowReportKey != currentKey)
						{
							row.Selected = false;
						}
						else
						{
							count++;
						}
					}
						//Check for dictations without report
					else if (HasDictationKey(row))
					{
						int rowDictationKey = int.Parse((string)row["DictationKey"]);
						if (rowDictationKey != 0 && rowDictationKey != currentDictationKey)
						{
							row.Selected = false;
						}
						else
						{
							count++;
						}
					}
					else
					{
						count++;
					}
				}
			}
			return count > 0;
		}

		public DictationMode SelectedDictationMode
		{
			get { return view.SelectedDictationMode; }
		}

		/// <summary>
		/// Fills the model in order: mode, priority, user and context, exams, panel behaviour,
		/// typist, template, type and reviewer. The type default depends on the template chosen
		/// just before it. Outside edit mode the stored defaults are used and the mode is stepped
		/// down to match what is enabled.
		/// </summary>
		private void FillModel()
		{
			if (isInEditMode)
			{
				this.ReportOptionsDialogModel.DictationMode = EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode;
			}
			else
			{
				// The stored or derived mode is then downgraded step by step. Without the speech
				// flag it becomes Typed. Without recognition, Interactive or Recognition becomes
				// Typed. Interactive also becomes Typed when interactive is not allowed for an
				// addendum or for the current report. For example, a stored Recognition with
				// UseRecognition off ends up as Typed.
				this.ReportOptionsDialogModel.DictationMode = GetDefaultDictationMode();

				if (!EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
				{
					this.ReportOptionsDialogModel.DictationMode = DictationMode.Typed;
				}

				if (!EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseRecognition)
				{
					if (this.ReportOptionsDialogModel.DictationMode == DictationMode.Interactive || this.ReportOptionsDialogModel.DictationMode == DictationMode.Recognition)
						this.ReportOptionsDialogModel.DictationMode = DictationMode.Typed;
				}

				if (isAddendum)
				{
					if (!(EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive) && this.ReportOptionsDialogModel.DictationMode == DictationMode.Interactive)
						this.ReportOptionsDialogModel.DictationMode = DictationMode.Typed;
				}	
				else if (!(EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractiveForCurrent) && this.ReportOptionsDialogModel.DictationMode == DictationMode.Interactive)
				{
					this.ReportOptionsDialogModel.DictationMode = DictationMode.Typed;
				}
            }

			if (isInEditMode)
			{
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation != null)
					this.ReportOptionsDialogModel.DictationPriority = EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation.DictationPriority;
			}
			else if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseStickyPriority)
			{
				this.ReportOptionsDialogModel.DictationPriority = EmbeddedReportingContext.Instance.EmbeddedReportingModel.StickyPriority;
			}
			else
			{
				this.ReportOptionsDialogModel.DictationPriority = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.DictationPriority;
			}
			this.ReportOptionsDialogModel.DictationUser = EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechUser;
			this.ReportOptionsDialogModel.DictationContext = EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechContext;
			ArrayList infos = GetSelectedStudyReportInfos();
			this.ReportOptionsDialogModel.StudyReportInfos = (StudyReportInfo[])infos.ToArray(typeof(StudyReportInfo));
			this.ReportOptionsDialogModel.CurrentPanelBehaviour = GetDefaultPanelBehaviour();

			if (isInEditMode)
			{
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation != null)
					this.ReportOptionsDialogModel.Typist = EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation.DictationTypist;
			}
			else
			{
				this.ReportOptionsDialogModel.Typist = GetDefaultTypist();
			}

			if (isInEditMode)
			{
				this.ReportOptionsDialogModel.ReportTemplate = EmbeddedReportingContext.Instance.EmbeddedReportingModel.TemplateKey;
			}
			else
			{
				this.ReportOptionsDialogModel.ReportTemplate = !isAddendum ? this.GetDefaultReportTemplate() : this.GetDefaultAddendumTemplate();
			}

			if (isInEditMode)
			{
				this.ReportOptionsDialogModel.ReportType = EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportTypeKey;
			}
			else
			{
				this.ReportOptionsDialogModel.ReportType = this.GetDefaultReportType(this.ReportOptionsDialogModel.ReportTemplate);
			}

			if (isInEditMode)
			{
				this.ReportOptionsDialogModel.IsReportAvailable = EmbeddedReportingContext.Instance.EmbeddedReportingModel.Report != null &&
				                                                  EmbeddedReportingContext.Instance.EmbeddedReportingModel.Report.Value != null;
				// A digital or offline dictation has its author shown in the reviewer field; other
				// states use the stored reviewer key.
				if (EmbeddedReportingContext.Instance.CurrentState is AbstractViewDigitalOrOfflineDictationState)
				{
					this.ReportOptionsDialogModel.ReportReviewerKey = EmbeddedReportingContext.Instance.EmbeddedReportingModel.AuthorKey;
				}
				else
				{
					this.ReportOptionsDialogModel.ReportReviewerKey = EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReviewerKey;
				}
			}
			else
			{
				// GetDefaultReviewer returns -1 when no reviewer is stored for the department, and
				// the current author is used instead.
				int defaultReviewer = this.GetDefaultReviewer();
				if (defaultReviewer < 0)
				{
					defaultReviewer = EmbeddedReportingContext.Instance.EmbeddedReportingModel.AuthorKey;
				}
				this.ReportOptionsDialogModel.ReportReviewerKey = defaultReviewer;
			}
		}

		/// <summary>
		/// Picks the exams that start out selected. An addendum takes the exam with the original
		/// report key when editing, or the current report key otherwise. Editing an online
		/// dictation or a report takes the exam with the current report key, and editing a digital
		/// or offline dictation takes the exam with the current dictation key. A new report takes
		/// every exam without a report or dictation when DictationIncludeAllExams is set, or else
		/// only the current study.
		/// </summary>
		private ArrayList GetSelectedStudyReportInfos()
		{
			ArrayList result = new ArrayList();
			foreach (StudyReportInfo info in this.ReportOptionsDialogModel.StudyReportInfosForRequest)
			{
				if (isAddendum)
				{
					if (isInEditMode)
					{
						if (info.ReportKey == EmbeddedReportingContext.Instance.EmbeddedReportingModel.OriginalReportKey)
						{
							result.Add(info);
						}
					}
					else
					{
						if (info.ReportKey == EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey)
						{
							result.Add(info);
						}
					}
				}
				else
				{
					if (isInEditMode)
					{
						if ((EmbeddedReportingContext.Instance.CurrentState is AbstractViewOnlineDictationState) ||
						    (EmbeddedReportingContext.Instance.CurrentState is ViewReportState))
						{
							if (info.ReportKey == EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey)
							{
								result.Add(info);
							}
						}
						else if (EmbeddedReportingContext.Instance.CurrentState is
						         AbstractViewDigitalOrOfflineDictationState)
						{
							if (info.DictationKey == EmbeddedReportingContext.Instance.EmbeddedReportingModel.DictationKey)
							{
								result.Add(info);
							}
						}
					}
					else
					{
						if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.DictationIncludeAllExams)
						{
							if (info.ReportKey <= 0 && info.DictationKey <= 0 )
							{
								result.Add(info);
							}
						}
						else
						{
							if (info.StudyKey == EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentStudyKey)
							{
								result.Add(info);
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Copies the view into the model. The template combo value is looked up in Templates, so
		/// an exception there, for example with the placeholder value 0 selected, is logged and
		/// ends the copy early: the priority, context, exams and typist keep their earlier values.
		/// </summary>
		private void UpdateModelFromView()
		{
			try
			{
				this.ReportOptionsDialogModel.DictationMode = view.SelectedDictationMode;

				this.ReportOptionsDialogModel.ReportReviewerKey = view.SelectedReportReviewerValue;
				this.ReportOptionsDialogModel.ReportTemplate = (int) Templates[view.SelectedReportTemplateValue].ReportTemplateRef;
				this.ReportOptionsDialogModel.ReportTemplateCode = Templates[view.SelectedReportTemplateValue].Code;
				this.ReportOptionsDialogModel.ReportType = view.SelectedReportTypeValue;
				
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
				{
					this.ReportOptionsDialogModel.DictationPriority = view.SelectedDictationPriorityValue;
				}
				
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseRecognition)
				{
					this.ReportOptionsDialogModel.DictationContext = view.SelectedDictationContextValue;
				}

				ArrayList newStudyRepInfos = new ArrayList();
				// Each selected row's CacheIndex is the position of its exam in
				// StudyReportInfosForRequest (see FillProcedureList), and that position turns the
				// selection back into StudyReportInfo objects.
				foreach (Row row in view.ExamsTable.Rows.Selected) 
				{
					newStudyRepInfos.Add(int.Parse(row["CacheIndex"].ToString()));
				}
				this.ReportOptionsDialogModel.StudyReportInfos = new StudyReportInfo[newStudyRepInfos.Count];
				for (int i = 0; i < newStudyRepInfos.Count; i++)
				{
					this.ReportOptionsDialogModel.StudyReportInfos[i] = this.ReportOptionsDialogModel.StudyReportInfosForRequest[(int) newStudyRepInfos[i]];

					// Set only when a new dictation has at least one exam selected, because the
					// flag is assigned inside the loop.
					if (!isInEditMode)
					{
						// The IsInteractiveInitialised flag is only set for new dicatations!!
						EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsInteractiveInitialised = true;
					}
				}

				this.ReportOptionsDialogModel.Typist = view.SelectedTypistValue;
				if (!isAddendum)
				{
					this.ReportOptionsDialogModel.CurrentPanelBehaviour = view.SelectedPanelBehaviourValue;
				}
			}
			catch (Exception x)
			{
				_log.Error("UpdateModelFromView", x);
			}
		}

		/// <summary>
		/// The template is set before FillReportTypes so that the type list belongs to that
		/// template before the type is selected. The exams are selected before
		/// CalculateMappedExamPriority, because the priority depends on which rows are selected.
		/// Exceptions are logged and stop the remaining updates.
		/// </summary>
		private void UpdateViewFromModel()
		{
			try 
			{
				view.SelectedDictationMode = this.ReportOptionsDialogModel.DictationMode;
				view.SelectedReportReviewerValue = this.ReportOptionsDialogModel.ReportReviewerKey;
				view.SelectedReportTemplateValue = this.ReportOptionsDialogModel.ReportTemplate;
				this.FillReportTypes(view.SelectedReportTemplateValue);
				view.SelectedReportTypeValue = this.ReportOptionsDialogModel.ReportType;

				if (!isAddendum)
				{
					view.SelectedPanelBehaviourValue = this.ReportOptionsDialogModel.CurrentPanelBehaviour;
				}
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
				{
					view.SelectedDictationPriorityValue = this.ReportOptionsDialogModel.DictationPriority;
				}
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseRecognition)
				{
					view.SelectedDictationContextValue = this.ReportOptionsDialogModel.DictationContext;
				}
				view.SelectedTypistValue = this.ReportOptionsDialogModel.Typist;

				//reset selected exams from view
				{
					// Each model exam is matched to its position in the request list with
					// ArrayList.IndexOf. Every grid row whose CacheIndex is in that list is
					// selected, and all others are deselected. Exams that are not found are
					// skipped.
					ArrayList selectedStudyIndexList = new ArrayList();
					// Convert StudyReportInfos to an arraylist that is easier to check
					ArrayList allStudies = new ArrayList(this.ReportOptionsDialogModel.StudyReportInfosForRequest);
					// Based on the info from the model the StudyIndex should be correct also in the view :)
					foreach (StudyReportInfo modelStudy in this.ReportOptionsDialogModel.StudyReportInfos)
					{
						int index = allStudies.IndexOf(modelStudy);
						if (index >= 0)
						{
							selectedStudyIndexList.Add(index);
						}
					}
					// Now we have the list of indexes for the selected studies and can use this to select the same studies in the view, the CacheIndex is the same as the arraylist, in case we need to do even more checks
					for (int i = 1; i < view.ExamsTable.Rows.Count; i++)
					{
						Row row = view.ExamsTable.Rows[i];
						if (selectedStudyIndexList.Contains(int.Parse(row["CacheIndex"].ToString())))
						{
							row.Selected = true;
						}
						else
						{
							row.Selected = false;
						}
					}
				}

				if (!isInEditMode)
				{
					if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive)
					{
						view.SelectedDictationContextValue = this.ReportOptionsDialogModel.DictationContext;
					}

					if (!EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseStickyPriority)
					{
						CalculateMappedExamPriority();
					}
				}
				else if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode == DictationMode.Interactive)
				{
					view.SelectedDictationContextValue = EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechContext;
				}
				else
				{
					view.SelectedDictationContextValue = this.ReportOptionsDialogModel.DictationContext;				
				}

				view.StickyPriorityButtonPressed = EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseStickyPriority;
				view.ChangeLanguageStrings();
			} 
			catch (Exception x) 
			{
				_log.Error("UpdateViewFromModel", x);
			}
		}

		/// <summary>
		/// Preferences are written only when the author key is -1, the report is a validated
		/// report, or the current physician is the author. Otherwise the method returns without
		/// storing anything. Each singular setter updates the cached dictionary before the plural
		/// setter serializes it, so that order must be kept.
		/// </summary>
		private void PersistModel()
		{
			if (((EmbeddedReportingContext.Instance.EmbeddedReportingModel.AuthorKey != -1) &&
			     (!(EmbeddedReportingContext.Instance.CurrentState is ViewValidatedReportState)) &&
			     (EmbeddedReportingContext.Instance.EmbeddedReportingModel.AuthorKey !=
			      EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentPhysicianKey)))
				return;
			try
			{
				SetDefaultDictationMode(model.DictationMode);

				SetDefaultReviewer(model.ReportReviewerKey);
				SetDefaultReviewers();

				if (!isAddendum)
				{
					// Addenda keep their own template defaults, and they do not store a panel
					// behaviour because they have none.
					SetPanelBehaviour(model.CurrentPanelBehaviour);
					SetDefaultReportTemplate(model.ReportTemplate);
					SetDefaultReportTemplates(defaultTemplates);
				}
				else
				{
					SetDefaultAddendumTemplate(model.ReportTemplate);
					SetDefaultAddendumTemplates(defaultAddendumTemplates);
				}

				SetDefaultReportType(model.ReportTemplate, model.ReportType);
				SetDefaultReportTypes(defaultTemplateTypes);

				SetDefaultTypist(model.Typist);
				
			}
			catch (Exception x)
			{
				_log.Error("PersistModel", x);
			}
		}

		// Read user prefs
		#region User Defaults
		private DictationMode GetDefaultDictationMode()
		{
			// Reads the last mode used, stored separately for reports and addenda. A stored
			// Interactive is replaced by Typed when online speech is disabled in the post-study
			// model. A user with no stored mode gets one derived from the system speech settings.
			_log.Info("GetDefaultDictationMode");
			XmlElement defaultInteractive = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", isAddendum ? "ReportOptionsDialogAddendumDictType" : "ReportOptionsDialogDictationType", false);
			if (defaultInteractive != null)
			{
				DictationMode result = (DictationMode) Enum.Parse(typeof (DictationMode), defaultInteractive.InnerText, false);
				if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.OnlineSpeechEnabled || result != DictationMode.Interactive)
				{
					return result;
				}

				// fallback to typed if online speech is not enabled
				return DictationMode.Typed;
			}

			// fallback to system configured user preferences if the user does not have preferences
			return GetDictationModeForNewUser();					
		}

		/// <summary>
		/// Speech together with recognition gives Interactive if the embedded model allows
		/// interactive, otherwise Recognition. Speech without recognition gives Normal. Anything
		/// else gives Typed.
		/// </summary>
		private static DictationMode GetDictationModeForNewUser()
		{
			SpeechInteractive speeach_settings  = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.getSpeechUserSettings();

			if (speeach_settings.UseSpeechMagic && speeach_settings.Recognition) 
			{
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive)
					return DictationMode.Interactive;
				return DictationMode.Recognition;
			}

			if (speeach_settings.UseSpeechMagic && !speeach_settings.Recognition)
			{
				return DictationMode.Normal;
			}
			return DictationMode.Typed;
		}


		private bool GetDialogCollapsed()
		{
			_log.Info("GetDialogCollapsed");
			XmlElement defaultCollapsed = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                  "ReportOptionsDialogCollapsed", false);
			if (defaultCollapsed != null)
			{
				return bool.Parse(defaultCollapsed.InnerText);
			}
			return false;
		}

		/// <summary>
		/// Parses text of the form "name:width;name:width". For example, "Code:80;Name:200" gives
		/// {Code=80, Name=200}. If any entry is malformed, the whole preference is ignored and an
		/// empty table is returned.
		/// </summary>
		public Hashtable GetDefaultColumnWidths()
		{
			_log.Info("GetDefaultColumnWidth");
			XmlElement defaultColumnWidth = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                    "ReportOptionsDialogColumnWidth", false);
			if (defaultColumnWidth != null)
			{
				try
				{
					Hashtable htColumnWidths = new Hashtable();
					string[] colWidths = defaultColumnWidth.InnerText.Split(';');
					foreach (string s in colWidths)
					{
						string[] colWidth = s.Split(':');
						htColumnWidths[colWidth[0]] = int.Parse(colWidth[1]);
					}
					return htColumnWidths;
				}
				catch (Exception x)
				{
					_log.Info("GetDefaultColumnWidth: ", x);
					//fall through;
				}
			}
			return new Hashtable();
		}

		/// <summary>
		/// int.MinValue means "no stored position". ShowDialog places the dialog manually only when
		/// both X and Y are found.
		/// </summary>
		private static int GetDefaultPositionX()
		{
			XmlElement defaultPositionX = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                  "ReportOptionsDialogPositionX", true);
			if (defaultPositionX != null)
			{
				try
				{
					return int.Parse(defaultPositionX.InnerText);
				}
				catch (Exception x)
				{
					_log.Error("GetDefaultPositionX: ", x);
				}
			}
			return int.MinValue;
		}

		private static int GetDefaultPositionY()
		{
			XmlElement defaultPositionY = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                  "ReportOptionsDialogPositionY", true);
			if (defaultPositionY != null)
			{
				try
				{
					return int.Parse(defaultPositionY.InnerText);
				}
				catch (Exception x)
				{
					_log.Error("GetDefaultPositionY: ", x);
				}
			}
			return int.MinValue;
		}

		private static bool GetInvertColors()
		{
			XmlElement defaultInvertColors = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                     "ReportOptionsDialogExamTableColorScheme",
			                                                     false);
			if (defaultInvertColors != null)
			{
				try
				{
					return bool.Parse(defaultInvertColors.InnerText);
				}
				catch (Exception x)
				{
					_log.Error("GetInvertColors: ", x);
				}
			}
			return false;
		}

		/// <summary>
		/// Falls back to LeavePanel when nothing is stored or the stored text is not a
		/// PanelBehaviour name.
		/// </summary>
		private static PanelBehaviour GetDefaultPanelBehaviour()
		{
			XmlElement defaultPanelBehaviour = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                       "ReportOptionsDialogPanelBehaviour", false);
			if (defaultPanelBehaviour != null)
			{
				try
				{
					return (PanelBehaviour) Enum.Parse(typeof (PanelBehaviour), defaultPanelBehaviour.InnerText);
				}
				catch (Exception x)
				{
					_log.Error("GetDefaultPanelBehaviour: ", x);
				}
			}
			return PanelBehaviour.LeavePanel;
		}

		private static int GetDefaultTypist()
		{
			XmlElement defaultTypist = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                               "ReportOptionsDialogTypist", false);
			if (defaultTypist != null)
			{
				try
				{
					return int.Parse(defaultTypist.InnerText);
				}
				catch (Exception x)
				{
					_log.Error("GetDefaultTypist: ", x);
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the template stored for the current request department, or 0 when there is none
		/// or on error. Because 0 is the "&lt;select a template&gt;" value, a user with no default
		/// starts with no template chosen.
		/// </summary>
		private int GetDefaultReportTemplate()
		{
			try
			{
				if (this.defaultTemplates == null)
				{
					defaultTemplates = GetDefaultReportTemplates();
				}
				if (defaultTemplates.ContainsKey(CurrentDepartmentCode))
				{
					return defaultTemplates[CurrentDepartmentCode];
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}

			return 0;
		}

		private int GetDefaultAddendumTemplate()
		{
			try
			{
				if (this.defaultAddendumTemplates == null)
				{
					defaultAddendumTemplates = GetDefaultAddendumTemplates();
				}
				if (defaultAddendumTemplates.ContainsKey(CurrentDepartmentCode))
				{
					return defaultAddendumTemplates[CurrentDepartmentCode];
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
			return 0;
		}

		/// <summary>
		/// The stored text is split by KeyValueConverter, with ";" passed as the pair separator and
		/// ":" as the key/value separator. Parse errors are logged and give an empty dictionary.
		/// </summary>
		private static Dictionary<string, int> GetDefaultReportTemplates()
		{
			XmlElement defaultReportTemplates = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                        "ReportOptionsDialogReportTemplates", false);
			if (defaultReportTemplates != null)
			{
				try
				{
					return KeyValueConverter.GetKeyValues<string, int>(";", ":", defaultReportTemplates.InnerText);
				}
				catch (Exception x)
				{
					_log.Error(x);
				}
			}
			return new Dictionary<string, int>();
		}

		/// <summary>
		/// Report type defaults are keyed by template key, not by department, so each template
		/// remembers its own type.
		/// </summary>
		private int GetDefaultReportType(int templateKey)
		{
			try
			{
				if (this.defaultTemplateTypes == null)
				{
					defaultTemplateTypes = GetDefaultReportTypes();
				}
				if (defaultTemplateTypes.ContainsKey(templateKey))
				{
					return defaultTemplateTypes[templateKey];
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}

			return 0;
		}

		private Dictionary<int, int> GetDefaultReportTypes()
		{
			XmlElement defaultReportTypes = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
			                                                    "ReportOptionsDialogReportTypes", false);
			if (defaultReportTypes != null)
			{
				try
				{
					return KeyValueConverter.GetKeyValues<int, int>(";", ":", defaultReportTypes.InnerText);
				}
				catch (Exception x)
				{
					_log.Error(x);
				}
			}
			return new Dictionary<int, int>();
		}
		/*
		 * Method for setting the default reviewer of the current study report
		 * */
		private int GetDefaultReviewer() 
		{
			// Returns -1, not 0, when the department has no stored reviewer, so that FillModel can
			// tell "none stored" apart from a stored key.
			try 
			{
				if (defaultReviewers == null)
				{
					defaultReviewers = GetDefaultReviewers();
				}
				if (defaultReviewers.ContainsKey(CurrentDepartmentCode))
				{
					return defaultReviewers[CurrentDepartmentCode];
				}
			} 
			catch (Exception e) 
			{
				_log.Error("GetDefaultReviewer: ", e);
			}
			return -1;
		}
		
		/*
		 * Method to read out the latest used reviewers from the user preferences.
		 * */
		private Dictionary<string, int> GetDefaultReviewers() 
		{
			// Department-keyed reviewer defaults, read in the same separator format as the
			// template defaults.
			XmlElement defaultReviewersXmlElement = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogReportReviewers", false);
			if (defaultReviewersXmlElement != null) 
			{
				try 
				{
					return KeyValueConverter.GetKeyValues<string, int>(";", ":", defaultReviewersXmlElement.InnerText);
				} 
				catch (Exception x) 
				{
					_log.Error("GetDefaultReviewers: ", x);
				}
			}
			return new Dictionary<string, int>();
		}

		#endregion

		// Write user prefs
		#region SetUserDefault
		private void SetDefaultDictationMode(DictationMode mode)
		{
			// The key depends on isAddendum, matching GetDefaultDictationMode, so report and
			// addendum modes are remembered separately.
			UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", isAddendum ? "ReportOptionsDialogAddendumDictType" : "ReportOptionsDialogDictationType", mode.ToString(), false);
		}

		private void SetDialogCollapsed(bool collapsed)
		{
			UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogCollapsed", collapsed.ToString(), false);
		}

		private void SetPanelBehaviour(PanelBehaviour panelBehaviour)
		{
			UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogPanelBehaviour", panelBehaviour.ToString(), false);
		}

		private void SetDefaultTypist(int typist)
		{
			UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogTypist", typist.ToString(), false);
		}

		/// <summary>
		/// Adds or replaces the entry for the current department in the cached dictionary, loading
		/// it first if needed. Nothing is written until SetDefaultReviewers runs.
		/// </summary>
		private void SetDefaultReviewer(int defaultReviewer)
		{
			try
			{
				if (this.defaultReviewers == null)
				{
					this.defaultReviewers = GetDefaultReviewers();
				}

				if (defaultReviewers.ContainsKey(CurrentDepartmentCode))
				{
					this.defaultReviewers[CurrentDepartmentCode] = defaultReviewer;
				}
				else
				{
					this.defaultReviewers.Add(CurrentDepartmentCode, defaultReviewer);
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
		}

		/// <summary>
		/// Serializes the cached reviewer dictionary. When serialization fails or gives an empty
		/// string, for example from an empty dictionary, the stored preference is left unchanged.
		/// </summary>
		private void SetDefaultReviewers()
		{
			string reportReviewers = string.Empty;
			try
			{
				reportReviewers = KeyValueConverter.SetKeyValues<string, int>(";", ":", this.defaultReviewers);
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
			if (!String.IsNullOrEmpty(reportReviewers))
			{
				UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogReportReviewers", reportReviewers, false);
			}
		}

		private void SetDefaultReportTemplate(int defaultReportTemplate)
		{
			try
			{
				if (this.defaultTemplates == null)
				{
					this.defaultTemplates = GetDefaultReportTemplates();
				}

				if (defaultTemplates.ContainsKey(CurrentDepartmentCode))
				{
					this.defaultTemplates[CurrentDepartmentCode] = defaultReportTemplate;
				}
				else
				{
					this.defaultTemplates.Add(CurrentDepartmentCode, defaultReportTemplate);
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
		}

		private void SetDefaultAddendumTemplate(int defaultAddendumTemplate)
		{
			try
			{
				if (this.defaultAddendumTemplates == null)
				{
					this.defaultAddendumTemplates = GetDefaultAddendumTemplates();
				}

				if (defaultAddendumTemplates.ContainsKey(CurrentDepartmentCode))
				{
					this.defaultAddendumTemplates[CurrentDepartmentCode] = defaultAddendumTemplate;
				}
				else
				{
					this.defaultAddendumTemplates.Add(CurrentDepartmentCode, defaultAddendumTemplate);
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
		}

		private Dictionary<string, int> GetDefaultAddendumTemplates()
		{
			try
			{
				XmlElement defaultReportTemplates = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogAddendumTemplates", false);
				if (defaultReportTemplates != null)
				{
					try
					{
						return KeyValueConverter.GetKeyValues<string, int>(";", ":", defaultReportTemplates.InnerText);
					}
					catch (Exception x)
					{
						_log.Error(x);
					}
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}

			return new Dictionary<string, int>();
		}

		/// <summary>
		/// Static; it takes the dictionary as an argument. PersistModel passes the field that
		/// SetDefaultReportTemplate has just updated.
		/// </summary>
		private static void SetDefaultReportTemplates(Dictionary<string, int> defaultReportTemplates)
		{
			string reportTemplates = string.Empty;
			try
			{
				reportTemplates = KeyValueConverter.SetKeyValues<string, int>(";", ":", defaultReportTemplates);
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
			if (!String.IsNullOrEmpty(reportTemplates))
			{
				UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogReportTemplates", reportTemplates, false);
			}
		}

		private static void SetDefaultAddendumTemplates(Dictionary<string, int> defaultAddendumTemplates)
		{
			string reportTemplates = string.Empty;
			try
			{
				reportTemplates = KeyValueConverter.SetKeyValues<string, int>(";", ":", defaultAddendumTemplates);
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
			if (!String.IsNullOrEmpty(reportTemplates))
			{
				UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogAddendumTemplates", reportTemplates, false);
			}
		}

		private void SetDefaultReportType(int reportTemplate, int reportType)
		{
			try
			{
				if (this.defaultTemplateTypes == null)
				{
					this.defaultTemplateTypes = GetDefaultReportTypes();
				}

				if (defaultTemplateTypes.ContainsKey(reportTemplate))
				{
					this.defaultTemplateTypes[reportTemplate] = reportType;
				}
				else
				{
					this.defaultTemplateTypes.Add(reportTemplate, reportType);
				}
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
		}

		/// <summary>
		/// Report types are serialized with integer keys, one entry per template.
		/// </summary>
		private void SetDefaultReportTypes(Dictionary<int, int> defaultReportTypes)
		{
			string reportTypes = string.Empty;
			try
			{
				reportTypes = KeyValueConverter.SetKeyValues<int, int>(";", ":", defaultReportTypes);
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
			if (!String.IsNullOrEmpty(reportTypes))
			{
				UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogReportTypes", reportTypes, false);
			}
		}

		/// <summary>
		/// Writes the widths back in the same "name:width;…" format that GetDefaultColumnWidths
		/// reads. An empty table gives an empty string, so nothing is written.
		/// </summary>
		public void SetDefaultColumnWidths(Hashtable columnWidths)
		{
			string colWidths = "";
			try
			{
				string[] newColWidths = new string[columnWidths.Count];
				int i = 0;
				foreach (string key in columnWidths.Keys)
				{
					newColWidths[i] = key + ":" + columnWidths[key];
					i++;
				}
				colWidths = String.Join(";", newColWidths);
			}
			catch (Exception e)
			{
				_log.Error(e);
			}
			if (!String.IsNullOrEmpty(colWidths))
			{
				UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogColumnWidth", colWidths, false);
			}
		}

		/// <summary>
		/// The dialog position is the only preference written with the last argument true; all the
		/// others pass false.
		/// </summary>
		private void SetDefaultPositionX(int position)
		{
			UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogPositionX", position.ToString(), true);
		}

		private void SetDefaultPositionY(int position)
		{
			UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogPositionY", position.ToString(), true);
		}

		private void SetInvertColors(bool invert)
		{
			UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogExamTableColorScheme", invert.ToString(), false);
		}

		#endregion

		// View
		#region Region View
		private void FillView()
		{
			// The exam list is always filled, because it sets the flags that decide whether
			// anything else is needed. The remaining lists are loaded only when the dialog will
			// really be used: for an addendum, or when the open exam is in the request and has no
			// report yet.
			FillProcedureList();
			if (isAddendum || !(examInTextAreaDoesnotRequireReport || examInTextAreaGotReport))
			{
				FillDictationContexts();
				FillDictationPriorities();
				FillReportAuthor();
				FillReportTemplates();
				this.FillReportReviewers();
				this.FillReportPanelBehaviour();
				this.FillTypists();
			}
		}

		/// <summary>
		/// Contexts come from the interactive query when interactive is enabled. When that yields
		/// nothing and recognition is enabled, the non-interactive query is used instead. When
		/// neither returns contexts, the view's context list is left as it is.
		/// </summary>
		private void FillDictationContexts()
		{
			string[] contexts = null;
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive)
			{
                contexts = FacadeInteractive.Instance().QueryContextsUserClient(EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechUser);
            }
            if (contexts == null && EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseRecognition)
			{
                contexts = FacadeInteractive.Instance().QueryContextsUserClientNoInteractive(EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechUser);
			}

			if (contexts != null)
			{
				SortableComboItem[] comboItems = new SortableComboItem[contexts.Length];
                for (int i = 0; i < contexts.Length; i++)
				{
                    comboItems[i] = new SortableComboItem(contexts[i], contexts[i]);
				}
				Array.Sort(comboItems);
				this.view.InitializeDictationContexts(comboItems);
			}
		}

		/// <summary>
		/// Offers the priorities 0 through 5.
		/// </summary>
		private void FillDictationPriorities()
		{
			SortableComboItem[] comboItems = new SortableComboItem[6];
			for (int i = 0; i < 6; i++)
			{
				comboItems[i] = new SortableComboItem(i.ToString(), i.ToString());
			}
			Array.Sort(comboItems);
			this.view.InitializeDictationPriorities(comboItems);
		}

		/// <summary>
		/// In edit mode the author comes from the loaded dictation, formatted by AuthorNameBuilder,
		/// and stays unchanged when no author is loaded. For a new report the current user's name
		/// is shown.
		/// </summary>
		private void FillReportAuthor()
		{
			if (isInEditMode)
			{
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.Author != null)
				{
					this.view.ReportAuthorText = new AuthorNameBuilder().GetFormattedAuthorName(EmbeddedReportingContext.Instance.EmbeddedReportingModel.Author);
				}
			}
			else
			{
				this.view.ReportAuthorText = EmbeddedReportingContext.Instance.EmbeddedReportingModel.UserName;
			}
		}

		/// <summary>
		/// Reviewers are listed by last name with their ID text as the value. The first item is
		/// "&lt;select a reviewer&gt;" with value "0", so the reviewer check in CheckDataComplete
		/// fails until a real reviewer is picked. If GetReviewers fails, the list is not
		/// initialized.
		/// </summary>
		private void FillReportReviewers()
		{
			PersonInfoType[] reviewers;
			if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetReviewers(out reviewers))
			{
				SortableComboItem[] comboItems = new SortableComboItem[reviewers.Length];
				for (int i = 0; i < reviewers.Length; i++)
				{
					comboItems[i] = new SortableComboItem(reviewers[i].Name.SingleByteName.LastName, reviewers[i].Id.IdText);
				}
				Array.Sort(comboItems);
                ZenlaDex.Framework.ComboItem[] comboItemList = new ZenlaDex.Framework.ComboItem[comboItems.Length + 1];
                comboItemList[0] = new ZenlaDex.Framework.ComboItem("<select a reviewer>", "0");
				Array.Copy(comboItems, 0, comboItemList, 1, comboItems.Length);
				this.view.InitializeReportReviewers(comboItemList);
			}
		}

		/// <summary>
		/// Loads addendum or extended dictation templates, depending on isAddendum. The same call
		/// also fills TemplateTypes and Links, which FillReportTypes needs later. The placeholder
		/// item has value "0", like the reviewer list. Errors are shown in a message box.
		/// </summary>
		private void FillReportTemplates()
		{
			try
			{
				TemplateType templateType = isAddendum ? TemplateType.Addendum : TemplateType.extended_dictation;
				if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetTemplatesAndTypes(templateType, out this.Templates, out this.TemplateTypes, out this.Links))
				{
					SortableComboItem[] comboItems = new SortableComboItem[this.Templates.Count];
					int i = 0;
					foreach (ReportTemplate template in this.Templates.Values)
					{
						comboItems[i] = new SortableComboItem(template.Description, template.ReportTemplateRef.ToString());
						i++;
					}
					Array.Sort(comboItems);
					ZenlaDex.Framework.ComboItem[] comboItemList = new ZenlaDex.Framework.ComboItem[comboItems.Length + 1];
					comboItemList[0] = new ZenlaDex.Framework.ComboItem("<select a template>", "0");
					Array.Copy(comboItems, 0, comboItemList, 1, comboItems.Length);
					this.view.InitializeReportTemplates(comboItemList);
				}
			}
			catch (Exception x)
			{
				System.Windows.Forms.MessageBox.Show("FillReportTemplates: " + x.Message);
			}
		}

		/// <summary>
		/// Addenda have no report type. A template key above 0 lists the types linked to it in
		/// Links; a template without an entry in Links throws and the message is shown in a message
		/// box.
		/// </summary>
		private void FillReportTypes(int selectedTemplate)
		{
			if (isAddendum)
			{
				return;
			}
			try
			{
				if (selectedTemplate > 0)
				{
					int[] linkedTypes = this.Links[selectedTemplate];
					SortableComboItem[] comboItems = new SortableComboItem[linkedTypes.Length];
					for (int i = 0; i < linkedTypes.Length; i++)
					{
						comboItems[i] = new SortableComboItem(this.TemplateTypes[linkedTypes[i]].Description, this.TemplateTypes[linkedTypes[i]].ReportTemplateTypeRef.ToString());
					}
					Array.Sort(comboItems);
					this.view.InitializeReportTypes(comboItems);
					// The combo is enabled only when there is at least one type and the state is
					// not a digital new or digital existing concurrent state. During
					// initialization it is enabled whenever there are types.
					this.view.ReportTypeEnabled = (comboItems.Length > 0 && (!(ReportOptionsDialogContext.Instance.CurrentState is ReportOptionsConcurrentState) || !(((ReportOptionsConcurrentState)ReportOptionsDialogContext.Instance.CurrentState).NewExistingState is DigitalExistingState) && !(((ReportOptionsConcurrentState)ReportOptionsDialogContext.Instance.CurrentState).NewExistingState is DigitalNewState)));
				}
				else
				{
					// A template of 0, the placeholder, clears the type list and disables the
					// combo.
					SortableComboItem[] comboItems = new SortableComboItem[0];
					if (!isAddendum)
					{
						this.view.InitializeReportTypes(comboItems);
					}
					this.view.ReportTypeEnabled = false;
				}
			}
			catch (Exception x)
			{
				System.Windows.Forms.MessageBox.Show("FillReportTypes: " + x.Message);
			}
		}

		private void FillReportPanelBehaviour()
		{
			if (isAddendum)
			{
				return;
			}
			SortableComboItem[] comboItems = new SortableComboItem[3];
			comboItems[0] = new SortableComboItem(PanelBehaviours.MaximizeLabel, PanelBehaviour.MaximizePanel.ToString());
			comboItems[1] = new SortableComboItem(PanelBehaviours.MinimizeLabel, PanelBehaviour.MinimizePanel.ToString());
			comboItems[2] = new SortableComboItem(PanelBehaviours.LeaveLabel, PanelBehaviour.LeavePanel.ToString());
			view.InitializePanelBehaviours(comboItems);
		}

		/// <summary>
		/// Builds the exam grid from the procedures of the service request and stores them in the
		/// model as StudyReportInfosForRequest. CacheIndex records each exam's position in that
		/// array, so grid rows can later be mapped back to it. Dictation and report columns are
		/// filled only for keys above 0. The same pass sets the two exam flags read by Initialize
		/// and ShowDialog.
		/// </summary>
		private void FillProcedureList()
		{
			examInTextAreaDoesnotRequireReport = false;
			StudyReportInfo[] studies;
			if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetProceduresForServiceRequest(out studies))
			{
				this.ReportOptionsDialogModel.StudyReportInfosForRequest = studies;

				DataTable examTable = new DataTable();

				DataColumn colStudyIndex = new DataColumn();
				colStudyIndex.ColumnName = "CacheIndex";
				examTable.Columns.Add(colStudyIndex);


				DataColumn colSkey = new DataColumn();
				colSkey.ColumnName = "StudyKey";
				examTable.Columns.Add(colSkey);

				DataColumn colScode = new DataColumn();
				colScode.ColumnName = "StudyCode";
				examTable.Columns.Add(colScode);

				DataColumn colSname = new DataColumn();
				colSname.ColumnName = "StudyName";
				examTable.Columns.Add(colSname);

				DataColumn colSpriority = new DataColumn();
				colSpriority.ColumnName = "StudyPriority";
				examTable.Columns.Add(colSpriority);

				DataColumn colDkey = new DataColumn();
				colDkey.ColumnName = "DictationKey";
				examTable.Columns.Add(colDkey);

				DataColumn colDstatus = new DataColumn();
				colDstatus.ColumnName = "DictationStatus";
				examTable.Columns.Add(colDstatus);

				DataColumn colRkey = new DataColumn();
				colRkey.ColumnName = "ReportKey";
				examTable.Columns.Add(colRkey);

				DataColumn colRcode = new DataColumn();
				colRcode.ColumnName = "ReportAuthorCode";
				examTable.Columns.Add(colRcode);

				DataColumn colRname = new DataColumn();
				colRname.ColumnName = "ReportAuthorName";
				examTable.Columns.Add(colRname);

				DataColumn colRinitials = new DataColumn();
				colRinitials.ColumnName = "ReportAuthorInitials";
				examTable.Columns.Add(colRinitials);

				DataColumn colAccessionNumber = new DataColumn();
				colAccessionNumber.ColumnName = "AccessionNumber";
				examTable.Columns.Add(colAccessionNumber);

				if (this.ReportOptionsDialogModel.StudyReportInfosForRequest != null)
				{
					bool examInStudyList = false;
					for (int i = 0; i < this.ReportOptionsDialogModel.StudyReportInfosForRequest.Length; i++)
					{
						StudyReportInfo sri = this.ReportOptionsDialogModel.StudyReportInfosForRequest[i];

						if (sri.StudyKey == ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.StudyKey)
						{
							examInStudyList = true;

							// This uses the IsInEditMode property, which Initialize sets before
							// FillView runs.
							if (!IsInEditMode && sri.ReportKey > 0)
							{
								examInTextAreaGotReport = true;
							}
						}

						DataRow examRow = examTable.NewRow();
					    examRow["AccessionNumber"] = sri.AccessionNumber;
                        examRow["CacheIndex"] = i;
                        examRow["StudyKey"] = sri.StudyKey;
                        examRow["StudyCode"] = sri.StudyCode;
					    examRow["StudyName"] = sri.StudyName;
					    examRow["StudyPriority"] = sri.StudyPriority;
						if (sri.DictationKey > 0)
						{
							examRow["DictationKey"] = sri.DictationKey;
							examRow["DictationStatus"] = sri.DictationStatus;
						}
						if (sri.ReportKey > 0)
						{
							examRow["ReportKey"] = sri.ReportKey;
							examRow["ReportAuthorCode"] = sri.ReportAuthorCode;
							examRow["ReportAuthorName"] = sri.ReportAuthorName;
							examRow["ReportAuthorInitials"] = sri.ReportAuthorInitials;
						}
						examTable.Rows.Add(examRow);
					}
					examInTextAreaDoesnotRequireReport = !examInStudyList;
				} //At least one exam must be performed to do a report
				else
				{
					examInTextAreaDoesnotRequireReport = true;
				}
				view.InitializeExamTable(examTable);
				return;
			}

			// Reached only when the procedures could not be fetched; no exam table is sent to the
			// view.
			examInTextAreaDoesnotRequireReport = true;
		}

		private void FillTypists()
		{
			// With no transcriptionist list, the view gets a single "All" entry with key 0, which
			// is also the GetDefaultTypist fallback.
			Transcriptionist[] transcriptionists = EmbeddedReportingContext.Instance.EmbeddedReportingModel.Transcriptionists;
			if (transcriptionists != null)
			{
				var comboItems = new SortableComboItem[transcriptionists.Length];
				for (int i = 0; i < transcriptionists.Length; i++)
				{
					comboItems[i] = new SortableComboItem(transcriptionists[i].Name, transcriptionists[i].Key.ToString());
				}
				view.InitializeTypists(comboItems);
			}
			else
			{
				var comboItems = new SortableComboItem[1];
				comboItems[0] = new SortableComboItem("All", "0");
				view.InitializeTypists(comboItems);
			}
		}

		/// <summary>
		/// Passes the chosen panel behaviour to the panel behaviour controller, which applies it to
		/// the report panel.
		/// </summary>
		private void ManageSizeReportPanel()
		{
			ControllerRegistry.Instance.PanelBehaviourController.CurrentPanelBehaviour = view.SelectedPanelBehaviourValue;
		}
		#endregion

		public void InvertColors()
		{
			view.InvertedColors = !view.InvertedColors;
		}

		/// <summary>
		/// Turning sticky priority on locks the priority combo and stores the priority currently
		/// shown as the sticky value. Turning it off unlocks the combo and resets the sticky value
		/// to 0.
		/// </summary>
		public void ToggleStickyPriority()
		{
			EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseStickyPriority = view.StickyPriorityButtonPressed;

			if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseStickyPriority)
			{
				view.DictationPriorityEnabled = false;
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.StickyPriority = view.SelectedDictationPriorityValue;
			}
			else
			{
				view.DictationPriorityEnabled = true;
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.StickyPriority = 0;
			}
		}

		/// <summary>
		/// Returns at once with a warning when the open exam needs no report or already has one;
		/// addenda skip both checks. When the skip-options flag is set, the view's values are first
		/// copied into the model and checked. The dialog is skipped, returning Ok with the panel
		/// behaviour applied, only if the state is NoReportState, the skip flag is set, and it is
		/// either an addendum or both checks passed. Otherwise the dialog is shown at the stored
		/// position and colours, and tempResult, which the button handlers set, is returned after
		/// DoShow.
		/// </summary>
		public ReportOptionsDialogResult ShowDialog()
		{
			// check for studies
			if (!isAddendum && examInTextAreaDoesnotRequireReport)
			{
				GenericDialog.Show(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_NO_REPORT_REQUIRED"), LR.GetString("LR_WARNING"));
				return ReportOptionsDialogResult.Cancel;
			}

			// check for report
			if (!isAddendum && examInTextAreaGotReport)
			{
				GenericDialog.Show(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_DETECTED"), LR.GetString("LR_WARNING"));
				return ReportOptionsDialogResult.CancelAndForceRefresh;
			}

			bool isEmpty = (EmbeddedReportingContext.Instance.CurrentState is NoReportState);
			bool skipRepOptions = EmbeddedReportingContext.Instance.EmbeddedReportingModel.SkipReportingOptionsDialog;
			bool dataComplete = false;
			bool postChecks = false;

			if (skipRepOptions && !isAddendum)
			{
				this.UpdateModelFromView();
				if (this.CheckDataComplete())
				{
					dataComplete = true;
				}
				if (this.PerformPostChecks())
				{
					postChecks = true;
				}
			}

			// For example, with NoReportState, the skip flag set, not an addendum, and a missing
			// template file, postChecks is false, so the dialog is shown anyway for the user to
			// fix the template.
			if (!isEmpty || (isEmpty && !skipRepOptions) || (skipRepOptions && !isAddendum && (!dataComplete || !postChecks)))
			{
				WireUpSpeechMikeEvents();
				view.Collapsed = GetDialogCollapsed();
				int defaultPositionX = GetDefaultPositionX();
				int defaultPositionY = GetDefaultPositionY();
				if (defaultPositionX != int.MinValue && defaultPositionY != int.MinValue)
				{
					view.StartPosition = FormStartPosition.Manual;
					view.Left = defaultPositionX;
					view.Top = defaultPositionY;
				}
				else
				{
					view.StartPosition = FormStartPosition.CenterParent;
				}
				view.InvertedColors = GetInvertColors();
				view.DoShow();
			}
			else
			{
				ManageSizeReportPanel();
				tempResult = ReportOptionsDialogResult.Ok;
			}
			return tempResult;
		}

		/// <summary>
		/// Disables the online, digital and offline modes and forces Typed. CheckDataComplete runs
		/// PerformPostChecks, which sets or clears the missing-template error on the view.
		/// </summary>
		public void AllowOnlyTypedReporting()
		{
			view.OnlineReportingEnabled = false;
			view.DigitalReportingEnabled = false;
			view.OfflineReportingEnabled = false;
			view.SelectedDictationMode = DictationMode.Typed;
			CheckDataComplete();
		}

		#region Helper Methods

		/// <summary>
		/// The department of the current request is the key for the template, addendum template and
		/// reviewer defaults.
		/// </summary>
		protected static string CurrentDepartmentCode
		{
			get
			{
				return ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.RequestDepartment.Code;
			}
		}

		/// <summary>
		/// Brings the main form back to the front, stores the dialog's position, collapsed state
		/// and colour scheme, gives the speech device events back to the embedded reporting view,
		/// and then closes the dialog.
		/// </summary>
		internal void CloseDialog()
		{
            TextArea.Views.ViewRegistry.Instance.ApplicationForm.Activate();

			view.Hide();
			SetDefaultPositionX(view.Left);
			SetDefaultPositionY(view.Top);
			SetDialogCollapsed(view.Collapsed);
			SetInvertColors(view.InvertedColors);
			UnWireSpeechMikeEvents();
			view.Close();
		}

		/// <summary>
		/// While initializing, or while the report is new, checks that the selected template has a
		/// file named after its code with ".DOT" appended in the report editor's template path. For
		/// example, code ABC needs ABC.DOT. A missing file or a missing template entry makes the
		/// result false. For an existing report the result is true. An exception is logged, and the
		/// result keeps the value it had when the exception was thrown.
		/// </summary>
		public bool PerformPostChecks()
		{
			bool result = true;
			try
			{
				if (ReportOptionsDialogContext.Instance.CurrentState is ReportOptionsInitializingState)
				{
					string templatePath = ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.TemplatePath;
					if (Templates.ContainsKey(view.SelectedReportTemplateValue))
					{
						if (Templates[view.SelectedReportTemplateValue] != null)
						{
							string templateName = Templates[view.SelectedReportTemplateValue].Code + ".DOT";
							if (!File.Exists(Path.Combine(templatePath, templateName)))
							{
								view.SetErrorProvider(LR.GetString("LR_TEMPLATE_MISSING"));
								result = false;
								_log.Error("Selected template does not exist on disk.  Expected path is: " + Path.Combine(templatePath, templateName));
							}
							else
							{
								view.SetErrorProvider(String.Empty);
							}
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
				}
				else if (!(((ReportOptionsConcurrentState)ReportOptionsDialogContext.Instance.CurrentState).NewExistingState is ExistingReportState))
				{
					string templatePath = ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.TemplatePath;
					if (Templates.ContainsKey(view.SelectedReportTemplateValue))
					{
						if (Templates[view.SelectedReportTemplateValue] != null)
						{
							string templateName = Templates[view.SelectedReportTemplateValue].Code + ".DOT";
							if (!File.Exists(Path.Combine(templatePath, templateName)))
							{
								view.SetErrorProvider(LR.GetString("LR_TEMPLATE_MISSING"));
								result = false;
								_log.Error("Selected template does not exist on disk.  Expected path is: " + Path.Combine(templatePath, templateName));
							}
							else
							{
								view.SetErrorProvider(String.Empty);
							}
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
				}
			}
			catch (Exception ex)
			{
				_log.Error("Error in PerformPostChecks", ex);
			}
			return result;
		}
		#endregion

		#endregion Methods

		#region Properties

		/// <summary>
		/// Writing this property changes the mode without refilling the model or recomputing
		/// originalModelHash.
		/// </summary>
		public bool IsInEditMode
		{
			get { return isInEditMode; }
			set { isInEditMode = value; }
		}

		public ReportOptionsDialogModel ReportOptionsDialogModel
		{
			get { return this.model; }
			set { this.model = value; }
		}

		public ReportOptionsDialogView ReportOptionsDialogView
		{
			get { return this.view; }
			set { this.view = value; }
		}

		#endregion Properties

		#region Event listeners and related methods

		/// <summary>
		/// While the dialog is open, the embedded reporting view's handler is detached and this
		/// controller's handler attached, so device buttons act on the dialog.
		/// UnWireSpeechMikeEvents swaps them back. Both methods do nothing without the speech flag,
		/// so that flag has to have the same value at show and close.
		/// </summary>
		private void WireUpSpeechMikeEvents()
		{
			if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
			{
				ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent -= ViewRegistry.Instance.EmbeddedReportingView.speechController_ControlEvent;
				ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent += speechController_ControlEvent;
			}
		}

		private void UnWireSpeechMikeEvents()
		{
			if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
			{
				ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent += ViewRegistry.Instance.EmbeddedReportingView.speechController_ControlEvent;
				ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent -= speechController_ControlEvent;
			}
		}

		#endregion Event listeners and related methods
	}
}
