/*
 * Builds and runs the modal dialog in which the user picks how to finish a report: validate (one
 * button or a partial and full pair), submit, save, suspend or cancel. It also offers auto-print
 * options, a reviewer and, when enabled, an abnormal flag. Clicks, checks and combo changes are
 * passed as events to Context.CurrentState. Model updates come back through ModelChanged, which
 * detaches the input handlers while it writes into the controls. The dialog's size is computed at
 * layout time from measured text, and a static flag stops a second dialog from being shown while
 * one is open.
 */
#region Using directives

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.SpeechControl;
using ZenlaDex.TextArea.Views;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using Interactive;
using Drawing = System.Drawing;
using ControlEventArgs = ZenlaDex.TextArea.EmbeddedReporting.SpeechControl.ControlEventArgs;

#endregion

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Class FinishReportingDialogView represent the view (GUI) for the Finish Reporting Dialog.
	/// </summary>
	internal class FinishReportingDialogView : BaseFormView
	{
		/// <summary>
		/// Class logger; the SelectedReportReviewerValue and SelectedAbnormalFlagCode accessors
		/// write their caught exceptions here.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(FinishReportingDialogView));
		/// <summary>
		/// Separate named workflow logger, used when the speech device's EOL action presses OK.
		/// </summary>
		private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        /// <summary>
        /// Pixel gap placed between the two layout columns, between a label and its combo, and
        /// between the bottom buttons; it is also part of the dialog height margin.
        /// </summary>
        private const int SPACER = 10;

		private System.Windows.Forms.GroupBox groupBox;
		/// <summary>
		/// Only one validation set is created per dialog. radioButtonValidateReport and its label
		/// and checkbox exist in single mode, and the partial and full pair exist in two-button
		/// mode. The set that is not built stays null, so every access to these fields is guarded
		/// by enableTwoValidationButtons.
		/// </summary>
		private System.Windows.Forms.RadioButton radioButtonValidateReport;
		private System.Windows.Forms.RadioButton radioButtonPartiallyValidateReport;
		private System.Windows.Forms.RadioButton radioButtonFullyValidateReport;
		private System.Windows.Forms.RadioButton radioButtonSubmitReport;
		private System.Windows.Forms.RadioButton radioButtonSaveReport;
		private System.Windows.Forms.RadioButton radioButtonSuspendReport;
		private System.Windows.Forms.RadioButton radioButtonCancelReport;
		/// <summary>
		/// The action radio buttons in a fixed order, filled by InitRadioButtonGroup.
		/// SelectedAction, CheckedChanged and ModelChanged scan this array, so a new action button
		/// must be added here to take part.
		/// </summary>
		private System.Windows.Forms.RadioButton[] radioButtonGroupActions;
		private System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.Label labelStatusApproved;
		private System.Windows.Forms.Label labelStatusPartiallyValidated;
		private System.Windows.Forms.Label labelStatusFullyValidated;
		private System.Windows.Forms.Label labelStatusDictated;
		private System.Windows.Forms.Label labelStatusReported;
		private System.Windows.Forms.Label labelStatusDictationStarted;
		private System.Windows.Forms.Label labelStatusNew;
		private System.Windows.Forms.Label labelResultingStudyStatus;
        private AutoSizeLabel labelReportReviewer;
		private System.Windows.Forms.ComboBox reportReviewerCombo;
        private AutoSizeLabel labelAbnormalFlag;
		private NoMouseWheelComboBox abnormalFlagCombo;
		private CooperButton buttonSetAsDefault;
		private CooperButton buttonCancel;
		private CooperButton buttonOk;
		private System.Windows.Forms.CheckBox checkBoxAutomaticallyPrintReportForValidation;
		private System.Windows.Forms.CheckBox checkBoxAutoPrintReportForPartialValidation;
		private System.Windows.Forms.CheckBox checkBoxAutoPrintReportForFullValidation;
		private System.Windows.Forms.CheckBox checkBoxAutomaticallyPrintReportForSave;
		/// <summary>
		/// These three are assigned only through the Model, Context and TypedOrOnlineController
		/// properties, whose setters reject null.
		/// </summary>
		private FinishReportingDialogModel model;
		private TypedOrOnlineController typedOrOnlineController;
		private FinishReportingDialogContext context;
		// bool to register visibility state of Dialog
		static private bool isVisible = false;
		// bool to register if two validation buttons are shown
		readonly private bool enableTwoValidationButtons;

		/// <summary>
		/// Cursor save
		/// </summary>
		private Cursor oldCursor = Cursor.Current;

		/// <summary>
		/// Initializes a new instance of the FinishReportingDialogView class.
		/// </summary>
		public FinishReportingDialogView(FinishReportingDialogModel model, FinishReportingDialogController controller, TypedOrOnlineController typedOrOnlineController, FinishReportingDialogContext context, bool enableReviewerCombo, bool enableTwoValidationbuttons)
		{
			// These assignments must come before InitializeComponent, because it calls
			// AbnormalFlagEnabled, which reads typedOrOnlineController and Controller. A null
			// argument throws ArgumentNullException before any control is built.
			Context = context;

			Model = model;

			Controller = controller;

			TypedOrOnlineController = typedOrOnlineController;

            // Stored before InitializeComponent, which uses it to decide whether to create the
            // single validation controls or the partial and full pair.
            enableTwoValidationButtons = enableTwoValidationbuttons;

			InitializeComponent();

			// Runs after InitializeComponent because it needs the created radio buttons. It
			// replaces their designer Name with the SelectedRadioButton enum names that the state
			// objects receive.
			InitRadioButtonGroup();

			InitLookAndFeel();
			    
			InitButtonProperties();

			// Takes over the speech device's control events for this dialog; Form_Closing hands
			// them back.
			WireUpSpeechMikeEvents();

			SetLanguageStrings();

			// The reviewer list must be bound before SelectedReportReviewerValue is set below,
			// since that setter searches the combo items.
			FillReportReviewers();

            // With the combo disabled, the reviewer is forced to 0, except in an inline addendum
            // state, where the model's reviewer is kept. If 0 is not among the items, the setter
            // falls back to the first item.
            if (!controller.IsInReportingMode() || !enableReviewerCombo)
            {
                reportReviewerCombo.Enabled = false;
                SelectedReportReviewerValue = TypedOrOnlineController.Context.CurrentState is AbstractNewInlineAddendumState ? model.CurrentSelectedReportReviewer : 0;
            }
            else
            {
                SelectedReportReviewerValue = model.CurrentSelectedReportReviewer;
            }

			if (  AbnormalFlagEnabled)
			{
				TypedOrOnlineController.FillAbnormalFlags(this.abnormalFlagCombo);
				SelectedAbnormalFlagCode = model.SelectedAbnormalFlag;
				// This reads the SelectedReportReviewerValue set just above, so it must stay after
				// the reviewer block. The flag combo is editable only when full validation is on
				// and the selected reviewer may fully validate.
				this.abnormalFlagCombo.Enabled = TaskData.Instance.RisServerParameters.FullValidationEnabled && AuthorizationManager.Instance.FullyValidateAllowed(SelectedReportReviewerValue);
			}

			// Subscribing last means ModelChanged cannot run against half-built controls. The
			// input handlers are first attached when ModelChanged runs or a caller invokes
			// WireUpEventHandlers.
			SubscribeToModelNotifications();

			SubscribeToEvents();
		}

		public void SetButtonOkState(bool isEnabled)
		{
			// While Cancel is the selected action, OK stays enabled whatever isEnabled says.
			this.buttonOk.Enabled = isEnabled || radioButtonCancelReport.Checked;
		}

		public void SetButtonCancelState(bool isEnabled)
		{
			this.buttonCancel.Enabled = isEnabled;
		}

		public void SetButtonSetAsDefaultState(bool isEnabled)
		{
			this.buttonSetAsDefault.Enabled = isEnabled;
		}

		/// <summary>
		/// Disabling also unchecks the button, so a disabled action cannot remain selected. While
		/// the handlers are wired, that uncheck raises CheckedChanged and can move the state to
		/// NoActionSelectedState.
		/// </summary>
		public void SetRadioButtonSubmitReportState(bool isEnabled)
		{
			radioButtonSubmitReport.Enabled = isEnabled;

			if (!isEnabled) radioButtonSubmitReport.Checked = false;
		}

		public void SetRadioButtonSuspendReportState(bool isEnabled)
		{
			radioButtonSuspendReport.Enabled = isEnabled;

			if (!isEnabled) radioButtonSuspendReport.Checked = false;
		}

		public void SetRadioButtonSaveReportState(bool isEnabled)
		{
			radioButtonSaveReport.Enabled = isEnabled;

			if (!isEnabled) radioButtonSaveReport.Checked = false;
		}

		public void SetRadioButtonPartiallyValidateReportState(bool isEnabled)
		{
			radioButtonPartiallyValidateReport.Enabled = isEnabled;

			if (!isEnabled) radioButtonPartiallyValidateReport.Checked = false;
		}

		public void SetRadioButtonFullyValidateReportState(bool isEnabled)
		{
			radioButtonFullyValidateReport.Enabled = isEnabled;

			if (!isEnabled) radioButtonFullyValidateReport.Checked = false;
		}

		public void SetRadioButtonValidateReportState(bool isEnabled)
		{
			radioButtonValidateReport.Enabled = isEnabled;

			if (!isEnabled) radioButtonValidateReport.Checked = false;
		}

		public void ManageAutomaticallyPrintReportForSave(bool isEnabled)
		{
			// For an extended addendum the save print checkbox is disabled regardless of
			// isEnabled.
			checkBoxAutomaticallyPrintReportForSave.Enabled = model.IsExtendedAddendum ? false : isEnabled;
		}

		public void ManageAutomaticallyPrintReportForValidate(bool isEnabled)
		{
			if (this.enableTwoValidationButtons)
			{
				// This parses as (!IsExtendedAddendum && partial checked) ? isEnabled : false.
				// Each print checkbox can therefore only be enabled while its own validation radio
				// is selected.
				this.checkBoxAutoPrintReportForPartialValidation.Enabled = !this.model.IsExtendedAddendum && this.radioButtonPartiallyValidateReport.Checked ? isEnabled : false;
				this.checkBoxAutoPrintReportForFullValidation.Enabled = this.radioButtonFullyValidateReport.Checked ? isEnabled : false;
			}
			else
			{
				this.checkBoxAutomaticallyPrintReportForValidation.Enabled = isEnabled;
			}
		}

		/// <summary>
		/// In two-button mode the result is true only when the selected validation radio's own
		/// checkbox is ticked; partial validation of an extended addendum never prints. For
		/// example, full validation selected with its box ticked gives true, whatever the partial
		/// box says.
		/// </summary>
		public bool AutomaticallyPrintReportForValidation
		{
			get 
			{
				if (this.enableTwoValidationButtons)
				{
					return (!this.model.IsExtendedAddendum && this.radioButtonPartiallyValidateReport.Checked && this.checkBoxAutoPrintReportForPartialValidation.Checked) || (this.radioButtonFullyValidateReport.Checked && this.checkBoxAutoPrintReportForFullValidation.Checked);
				}
				else
				{
					return this.checkBoxAutomaticallyPrintReportForValidation.Checked;
				}
			}
            set
            {
				// Only the checkbox of the currently selected validation radio is written. If
				// neither radio is selected, the value is dropped; this is why ModelChanged
				// applies the sticky action before calling this setter.
				if (this.enableTwoValidationButtons)
				{
					if (this.radioButtonPartiallyValidateReport.Checked)
					{
						this.checkBoxAutoPrintReportForPartialValidation.Checked = this.model.IsExtendedAddendum ? false : value;
					}

					if (this.radioButtonFullyValidateReport.Checked)
					{
						this.checkBoxAutoPrintReportForFullValidation.Checked = value;
					}
				}
				else
				{
					this.checkBoxAutomaticallyPrintReportForValidation.Checked = value;
				}
            }
		}

		public bool AutomaticallyPrintReportForSave
		{
			// True only when Save is the selected action, its box is ticked and this is not an
			// extended addendum. The setter never ticks the box for an extended addendum.
			get { return !this.model.IsExtendedAddendum && this.radioButtonSaveReport.Checked && this.checkBoxAutomaticallyPrintReportForSave.Checked; }
            set { this.checkBoxAutomaticallyPrintReportForSave.Checked = this.model.IsExtendedAddendum ? false : value; }
		}

		/// <summary>
		/// Returns the Name of the first checked button in radioButtonGroupActions, which is an
		/// enum name set by InitRadioButtonGroup, or null when none is checked.
		/// </summary>
		public string SelectedAction
		{
		    get
		    {
		        foreach (RadioButton radioButtonAction in radioButtonGroupActions)
		        {
		            if (radioButtonAction.Checked)
		            {
		                return radioButtonAction.Name;
		            }
		        }
		        return null;
		    }
		}

		/// <summary>
		/// Gets or sets the typedOrOnlineController for this instance
		/// </summary>
		private TypedOrOnlineController TypedOrOnlineController
		{
			get { return typedOrOnlineController; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "iaSpeechReportingController can not be null");
				}

				typedOrOnlineController = value;
			}
		}

		/// <summary>
		/// Gets or sets the context for this instance
		/// </summary>
		internal FinishReportingDialogContext Context
		{
			get { return context; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "context can not be null");
				}

				context = value;
			}
		}

		/// <summary>
		/// Gets or sets the model for this instance
		/// </summary>
		public FinishReportingDialogModel Model
		{
			get { return model; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("model can not be null");
				}

				model = value;
			}
		}

		/// <summary>
		/// Reads the static flag maintained by DoShow and OnClose; it is shared by every instance
		/// of the dialog.
		/// </summary>
		public static bool IsVisible
		{
			get { return FinishReportingDialogView.isVisible; }
		}

		public FormStartPosition StartUpPosition
		{
			set { StartPosition = value; }
		}

		public int LeftPosition
		{
			get { return Left; }
			set { Left = value; }
		}

		public int TopPosition
		{
			get { return Top; }
			set { Top = value; }
		}



		/// <summary>
		/// True only when the abnormal flag mode is not Disabled and the controller is in reporting
		/// mode. InitializeComponent evaluates it to decide whether the flag label and combo are
		/// added at all.
		/// </summary>
		public bool AbnormalFlagEnabled
		{
			get
			{
				//AbnormalFlagMode.Disabled = 0
				return (typedOrOnlineController.PostStudyModel.AbnormalFlagMode != AbnormalFlagMode.Disabled 
					&& ((FinishReportingDialogController)Controller).IsInReportingMode());
			}
		}

		public bool AbnormalFlagComboEnabled
		{
			set { abnormalFlagCombo.Enabled = value; }
		}

		private void ButtonSetAsDefault_Click(object sender, EventArgs eventArgs)
		{
			// Each bottom button wraps its click in an event object and hands it to the current
			// state, which decides what happens.
			this.Context.CurrentState.SetAsDefault(new SetAsDefaultEvent(sender, eventArgs));
		}

		private void ButtonCancel_Click(object sender, EventArgs eventArgs)
		{
			this.Context.CurrentState.Cancel(new CancelEvent(sender, eventArgs));
			// After the state has handled Cancel, the embedded reporting view is flagged to
			// refresh its user interface.
			ViewRegistry.Instance.EmbeddedReportingView.UpdateUserInterface = true;
		}

		private void ButtonOk_Click(object sender, EventArgs eventArgs)
		{
			this.Context.CurrentState.Ok(new OkEvent(sender, eventArgs));
		}

		/// <summary>
		/// A radio change fires this both for the button losing the check and for the one gaining
		/// it, and print checkbox toggles also land here. Each call rescans the group, so the
		/// outcome depends only on which radio is checked at that moment.
		/// </summary>
		private void CheckedChanged(object sender, EventArgs eventArgs)
		{
			string selectedButtonName = string.Empty;
			RadioButton radioButtonAction = null;

			foreach (RadioButton radioButton in this.radioButtonGroupActions)
			{
				if (radioButton.Checked)
				{
					selectedButtonName = radioButton.Name;
					// The action radio buttons are direct children of groupBox, so the lookup
					// finds them at its first level.
					radioButtonAction = (RadioButton)FindControlByName(selectedButtonName, this.groupBox.Controls);
					break;
				}
			}

            // When nothing is checked, for example after a Set...State call unchecked the
            // selection, the state becomes the shared NoActionSelectedState instance and Select is
            // not called.
            if (string.IsNullOrEmpty(selectedButtonName) || radioButtonAction == null)
            {
                this.Context.CurrentState = FlyweightStateFactory<NoActionSelectedState>.GetFlyweight(this.Context);
            }
            else
            {
                this.Context.CurrentState.Select(new SelectArgument(selectedButtonName, eventArgs, radioButtonAction.Checked, radioButtonAction.Enabled));
            }
		}

		private Control FindControlByName(string name, Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				if (control.Name == name)
				{
					return control;
				}

				if (control.Controls.Count > 0)
				{
					// Recurse.
					FindControlByName(name, control.Controls);	
				}
			}

			return null;
		}


		/// <summary>
		/// Handles the speech device's control events while the dialog owns them. With no action
		/// selected every event is ignored; otherwise EOL acts like clicking OK.
		/// </summary>
		void SpeechController_ControlEvent(object sender, ControlEventArgs speechControlEventArgs)
		{
			if (this.Context.CurrentState is NoActionSelectedState)
			{
				return;
			}

			if (speechControlEventArgs.Action == ControlAction.EOL)
			{
                wlog.Info("EOL pressed");
				ButtonOk_Click(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Handler for closing the FinishReportingDialogView form
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="cancelEventArgs">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void Form_Closing(object sender, CancelEventArgs cancelEventArgs)
		{
			// Gives the speech events back to the main reporting view before the form closes.
			UnwireSpeechMikeEvents();
		}

		/// <summary>
		/// Initializes and fills the look and feel for the FinishReportingDialog box.
		/// </summary>
		private void InitLookAndFeel()
		{
			this.ForeColor = GuiColors.TextareaText;
	  
			this.BackColor = GuiColors.TextareaBackground;

			// A fixed border with no minimize or maximize box; the actual size is set by
			// FinishReportingDialogView_Layout.
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;

			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

			this.buttonSetAsDefault.ForeColor = this.buttonOk.ForeColor  = this.buttonCancel.ForeColor = CooperColors.Grey4;
			this.buttonSetAsDefault.BackColor = this.buttonOk.BackColor = this.buttonCancel.BackColor = CooperColors.Grey1;
		}

		/// <summary>
		/// Handler for if a property on the Model was changed
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ModelChanged(object sender, EventArgs eventArgs)
		{
			// Input handlers are detached while model values are pushed into the controls, so the
			// programmatic Checked changes below do not reach CheckedChanged and the state
			// machine. The finally block reattaches them even if a step throws. Removing a handler
			// that was never attached does nothing, so the first call is harmless.
			try
			{
				// Look'in for Sticky setting?
				UnWireEventHandlers();
				if (this.Model.IsStickySettingPresent)
				{
					// The sticky default is applied only if that button is enabled; a disabled
					// default leaves the current selection as it is.
					foreach (RadioButton radioButton in this.radioButtonGroupActions)
					{
						if ((radioButton.Name == this.Model.DefaultActionName) && (radioButton.Enabled))
						{
							radioButton.Checked = true;
						}
					}

				}

				// This runs after the sticky action has been applied, because the validation print
				// setter writes only to the checkbox of the selected validation radio.
				this.AutomaticallyPrintReportForSave = this.Model.AutomaticallyPrintReportForSave;
				this.AutomaticallyPrintReportForValidation = this.Model.AutomaticallyPrintReportForValidation;

				// Each print checkbox is enabled only while its own action is selected.
				if (this.enableTwoValidationButtons)
				{
					this.checkBoxAutoPrintReportForPartialValidation.Enabled = this.radioButtonPartiallyValidateReport.Checked;
					this.checkBoxAutoPrintReportForFullValidation.Enabled = this.radioButtonFullyValidateReport.Checked;
				}
				else
				{
					this.checkBoxAutomaticallyPrintReportForValidation.Enabled = this.radioButtonValidateReport.Checked;
				}
				
				this.checkBoxAutomaticallyPrintReportForSave.Enabled = this.radioButtonSaveReport.Checked;

				// With the reviewer combo active, OK needs a selected action, a reviewer above 0
				// and a passing abnormal flag check. For an inline addendum with the flag shown,
				// only the flag check applies. In every other case OK is left as it was.
				if (this.reportReviewerCombo.Enabled)
				{
					buttonOk.Enabled = !(context.CurrentState is NoActionSelectedState)
						&& Model.CurrentSelectedReportReviewer > 0
						&& ((FinishReportingDialogController)Controller).AbnormalFlagIsSetForValidation();
				}
				else if (TypedOrOnlineController.Context.CurrentState is AbstractNewInlineAddendumState && AbnormalFlagEnabled)
				{
					buttonOk.Enabled = ((FinishReportingDialogController)Controller).AbnormalFlagIsSetForValidation();
				}
			}
			finally
			{
				WireUpEventHandlers();
			}
		}

		private void InitButtonProperties()
		{
			// Enter triggers OK and Escape triggers Cancel, both through their Click handlers.
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.buttonOk.Select();
		}

		/// <summary>
		/// Initializes the radio button group.
		/// </summary>
		private void InitRadioButtonGroup()
		{
			// Fill in validate button into or button-list..
            this.radioButtonGroupActions = this.enableTwoValidationButtons ?
                                            new RadioButton[] { this.radioButtonCancelReport, this.radioButtonSaveReport, this.radioButtonSubmitReport, this.radioButtonSuspendReport, this.radioButtonPartiallyValidateReport, this.radioButtonFullyValidateReport } :
                                            new RadioButton[] { this.radioButtonCancelReport, this.radioButtonSaveReport, this.radioButtonSubmitReport, this.radioButtonSuspendReport, this.radioButtonValidateReport };

			// Which buttons join the group depends on enableTwoValidationButtons. The names
			// assigned here replace the designer names, and they are what SelectedAction returns
			// and what Select receives.
			this.radioButtonCancelReport.Name = SelectedRadioButton.radioButtonCancelReport.ToString();
			this.radioButtonSaveReport.Name = SelectedRadioButton.radioButtonSaveReport.ToString();
			this.radioButtonSubmitReport.Name = SelectedRadioButton.radioButtonSubmitReport.ToString();
			this.radioButtonSuspendReport.Name = SelectedRadioButton.radioButtonSuspendReport.ToString();

            if (this.enableTwoValidationButtons)
            {
                this.radioButtonPartiallyValidateReport.Name = SelectedRadioButton.radioButtonPartiallyValidateReport.ToString();
                this.radioButtonFullyValidateReport.Name = SelectedRadioButton.radioButtonFullyValidateReport.ToString();
            }
            else
            {
                this.radioButtonValidateReport.Name = SelectedRadioButton.radioButtonValidateReport.ToString();
            }
		}

		/// <summary>
		/// Binds a caller-supplied reviewer list; a null list throws before binding. The
		/// ValueMember strings are later parsed as integers by SelectedReportReviewerValue. Binding
		/// errors are shown in a message box rather than thrown.
		/// </summary>
		public void InitializeReportReviewers(ZenlaDex.Framework.ComboItem[] reportReviewers)
		{
			ArgumentValidation.ThrowIfNull("reportReviewers", reportReviewers);

			try
			{
				this.reportReviewerCombo.DataSource = reportReviewers;
				this.reportReviewerCombo.DisplayMember = "DisplayMember";
				this.reportReviewerCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
                MessageBox.Show("InitializeReportReviewers: " + ex.Message);
			}

		}



		/// <summary>
		/// Wire's up speechMike's events to use this.
		/// </summary>
		private void WireUpSpeechMikeEvents()
		{
			// Detaches the main reporting view's handler and attaches this dialog's, so the
			// device's buttons drive the dialog while it is open. UnwireSpeechMikeEvents reverses
			// the swap, and both methods do nothing unless UseSpeechMagic is set.
			if (typedOrOnlineController.Context.EmbeddedReportingModel.UseSpeechMagic)
			{
                ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent -= ViewRegistry.Instance.EmbeddedReportingView.speechController_ControlEvent; 
                ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent += SpeechController_ControlEvent;
			}
		}

		public void UnwireSpeechMikeEvents()
		{
			if (typedOrOnlineController.Context.EmbeddedReportingModel.UseSpeechMagic)
			{
                ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent += ViewRegistry.Instance.EmbeddedReportingView.speechController_ControlEvent; 
				ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent -= SpeechController_ControlEvent;
			}
		}

		/// <summary>
		/// Subscribes to the model notifications.
		/// </summary>
		private void SubscribeToModelNotifications()
		{
			// UnSubscribeToModelNotifications removes this subscription again.
			Model.ModelChanged += this.ModelChanged;
		}

		/// <summary>
		/// Subscribes to events.
		/// </summary>
		private void SubscribeToEvents()
		{
			// On Closed, OnClose clears the static visibility flag.
			this.Closed += this.OnClose;
		}

		/// <summary>
		/// Unsubscribes from the model notifications.
		/// </summary>
		private void UnSubscribeToModelNotifications()
		{
			Model.ModelChanged -= this.ModelChanged;
		}

		/// <summary>
		/// Sets the language strings.
		/// </summary>
		private void SetLanguageStrings()
		{
			// The title uses GetOriginalString while the other texts use GetString. Each button
			// has AutoSizeWidth switched on only while its text is assigned.
			this.Text  = LanguageResources.LR.GetOriginalString("LR_FINISH_REPORTING");
			this.buttonOk.AutoSizeWidth = true;
			this.buttonOk.Text = LanguageResources.LR.GetString("LR_OK");
			this.buttonOk.AutoSizeWidth = false;
			this.buttonCancel.AutoSizeWidth = true;
			this.buttonCancel.Text = LanguageResources.LR.GetString("LR_CANCEL");
			this.buttonCancel.AutoSizeWidth = false;
			this.buttonSetAsDefault.AutoSizeWidth = true;
			this.buttonSetAsDefault.Text = LanguageResources.LR.GetString("LR_REPORT_SET_AS_DEFAULT");
			this.buttonSetAsDefault.AutoSizeWidth = false;
			this.labelStatusDictated.Text = LanguageResources.LR.GetString("LR_DICTATED");
            // Only the controls that exist in the current validation mode get texts. In two-button
            // mode the partial and full status labels reuse the reported and approved strings.
            if(this.enableTwoValidationButtons)
            {
                this.labelStatusPartiallyValidated.Text = LanguageResources.LR.GetString("LR_REPORTED");
                this.labelStatusFullyValidated.Text = LanguageResources.LR.GetString("LR_APPROVED");
                this.radioButtonPartiallyValidateReport.Text = LanguageResources.LR.GetString("LR_PARTIALLY_VALIDATE_REPORT");
                this.radioButtonFullyValidateReport.Text = LanguageResources.LR.GetString("LR_VALIDATE_REPORT");
				this.checkBoxAutoPrintReportForPartialValidation.Text = LanguageResources.LR.GetString("LR_REPORT_AUTOMATICALLY_PRINT");
				this.checkBoxAutoPrintReportForFullValidation.Text = LanguageResources.LR.GetString("LR_REPORT_AUTOMATICALLY_PRINT");
            }
            else
            {
			    this.labelStatusApproved.Text = LanguageResources.LR.GetString("LR_APPROVED");
			    this.radioButtonValidateReport.Text = LanguageResources.LR.GetString("LR_VALIDATE_REPORT");
			    this.checkBoxAutomaticallyPrintReportForValidation.Text = LanguageResources.LR.GetString("LR_REPORT_AUTOMATICALLY_PRINT");
            }
			this.labelStatusReported.Text = LanguageResources.LR.GetString("LR_REPORTED");
			this.labelStatusDictationStarted.Text = LanguageResources.LR.GetString("LR_DICTATION_STARTED");
			this.labelStatusNew.Text = LanguageResources.LR.GetString("LR_NEW");
			this.labelHint.Text = LanguageResources.LR.GetString("LR_REPORT_HINT");
			this.labelResultingStudyStatus.Text = LanguageResources.LR.GetString("LR_REPORT_RESULTING_STUDY_STATUS");
			this.labelReportReviewer.Text = LanguageResources.LR.GetString("LR_REPORT_REVIEWER");
			this.radioButtonSaveReport.Text = LanguageResources.LR.GetString("LR_SAVE_REPORT");
			this.labelAbnormalFlag.Text = LanguageResources.LR.GetString("LR_ABNORMAL_FLAG");

			// The submit text depends on whether the current dictation mode is Transcribe.
			if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode == DictationMode.Transcribe)
			{
				this.radioButtonSubmitReport.Text = LanguageResources.LR.GetString("LR_SUBMIT_TRANSCRIPTION");
			}
			else
			{
				this.radioButtonSubmitReport.Text = LanguageResources.LR.GetString("LR_REPORT_SUBMIT_FOR_CORRECTION");
			}

			this.radioButtonSuspendReport.Text = LanguageResources.LR.GetString("LR_REPORT_SUSPEND");

			// For a new online dictation or a new typed report, Cancel and the lowest status label
			// use LR_REPORT_CANCEL and LR_NEW. Any other state uses LR_REPORT_CANCEL_NO_DELETE and
			// LR_REPORTED.
			if (EmbeddedReportingContext.Instance.CurrentState is NewOnlineDictationState || EmbeddedReportingContext.Instance.CurrentState is NewTypedReportState)
			{
				this.radioButtonCancelReport.Text = LanguageResources.LR.GetString("LR_REPORT_CANCEL");
				this.labelStatusNew.Text = LanguageResources.LR.GetString("LR_NEW");
			}
			else
			{
				this.radioButtonCancelReport.Text = LanguageResources.LR.GetString("LR_REPORT_CANCEL_NO_DELETE");
				this.labelStatusNew.Text = LanguageResources.LR.GetString("LR_REPORTED");
			}

			this.checkBoxAutomaticallyPrintReportForSave.Text = LanguageResources.LR.GetString("LR_REPORT_AUTOMATICALLY_PRINT");
			// The addendum texts are set last, so they overwrite the report texts assigned above.
			if (model.IsExtendedAddendum)
			{
				SetLanguageStringsForExtendedAddendum();
			}
		}

		private void SetLanguageStringsForExtendedAddendum()
		{
			// Every status label is set to the approved text here, so an addendum shows the same
			// resulting status on every row.
			this.Text = LanguageResources.LR.GetOriginalString("LR_FINISH_ADDENDUM_REPORTING");
			this.labelStatusDictated.Text = LanguageResources.LR.GetString("LR_APPROVED");

            if (this.enableTwoValidationButtons)
            {
                this.labelStatusPartiallyValidated.Text = LanguageResources.LR.GetString("LR_APPROVED");
                this.labelStatusFullyValidated.Text = LanguageResources.LR.GetString("LR_APPROVED");
                this.radioButtonPartiallyValidateReport.Text = LanguageResources.LR.GetString("LR_PARTIALLY_VALIDATE_ADDENDUM");
                this.radioButtonFullyValidateReport.Text = LanguageResources.LR.GetString("LR_VALIDATE_ADDENDUM");
				this.checkBoxAutoPrintReportForPartialValidation.Text = LanguageResources.LR.GetString("LR_REPORT_AUTOMATICALLY_PRINT");
				this.checkBoxAutoPrintReportForFullValidation.Text = LanguageResources.LR.GetString("LR_REPORT_AUTOMATICALLY_PRINT");
            }
            else
            {
                this.labelStatusApproved.Text = LanguageResources.LR.GetString("LR_APPROVED");
                this.radioButtonValidateReport.Text = LanguageResources.LR.GetString("LR_VALIDATE_REPORT");
                this.checkBoxAutomaticallyPrintReportForValidation.Text = LanguageResources.LR.GetString("LR_REPORT_AUTOMATICALLY_PRINT");
            }

			this.labelStatusReported.Text = LanguageResources.LR.GetString("LR_APPROVED");
			this.labelStatusDictationStarted.Text = LanguageResources.LR.GetString("LR_APPROVED");
			this.labelStatusNew.Text = LanguageResources.LR.GetString("LR_APPROVED");
			this.labelHint.Text = LanguageResources.LR.GetString("LR_REPORT_HINT");
			this.labelResultingStudyStatus.Text = LanguageResources.LR.GetString("LR_REPORT_RESULTING_STUDY_STATUS");
			this.labelReportReviewer.Text = LanguageResources.LR.GetString("LR_ADDENDUM_REVIEWER");
			this.radioButtonSaveReport.Text = LanguageResources.LR.GetString("LR_SAVE_ADDENDUM");
			if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode == DictationMode.Transcribe)
			{
				this.radioButtonSubmitReport.Text = LanguageResources.LR.GetString("LR_SUBMIT_ADDENDUM_TRANSCRIPTION");
			}
			else
			{
				this.radioButtonSubmitReport.Text = LanguageResources.LR.GetString("LR_SUBMIT_ADDENDUM_CORRECTION");
			}

			// Both branches give labelStatusNew the same text; only the cancel text depends on
			// whether the state is a new typed addendum.
			if (EmbeddedReportingContext.Instance.CurrentState is NewTypedAddendumState)
			{
				this.radioButtonCancelReport.Text = LanguageResources.LR.GetString("LR_ADDENDUM_CANCEL");
				this.labelStatusNew.Text = LanguageResources.LR.GetString("LR_APPROVED");
			}
			else
			{
				this.radioButtonCancelReport.Text = LanguageResources.LR.GetString("LR_ADDENDUM_CANCEL_NO_DELETE");
				this.labelStatusNew.Text = LanguageResources.LR.GetString("LR_APPROVED");
			}
		}
		#region Custom Buildin
		/// <summary>
		/// Creates the controls and places them vertically from two values. firstRowTop is 96 in
		/// two-button mode (full validate at 48, partial at 96) and 48 otherwise.
		/// abnormalFlagOffset is 36 when the flag row is shown. For example, single mode without
		/// the flag puts Save at 96, the Cancel radio at 232 and the bottom buttons at 344;
		/// two-button mode with the flag puts the buttons at 96+344+36-48 = 428. Horizontal
		/// positions are rewritten later by groupBox_Layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.labelStatusDictationStarted = new System.Windows.Forms.Label();
			this.radioButtonCancelReport = new System.Windows.Forms.RadioButton();
			this.buttonOk = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this.buttonCancel = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this.buttonSetAsDefault = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this.labelStatusNew = new System.Windows.Forms.Label();
			this.labelStatusReported = new System.Windows.Forms.Label();
			this.labelStatusDictated = new System.Windows.Forms.Label();
			this.labelResultingStudyStatus = new System.Windows.Forms.Label();
			this.checkBoxAutomaticallyPrintReportForSave = new System.Windows.Forms.CheckBox();
			this.labelHint = new AutoSizeLabel();
			this.radioButtonSuspendReport = new System.Windows.Forms.RadioButton();
			this.radioButtonSaveReport = new System.Windows.Forms.RadioButton();
			this.radioButtonSubmitReport = new System.Windows.Forms.RadioButton();
			this.labelReportReviewer = new AutoSizeLabel();
			this.reportReviewerCombo = new System.Windows.Forms.ComboBox();
			this.labelAbnormalFlag = new AutoSizeLabel();
			this.abnormalFlagCombo = new NoMouseWheelComboBox();
			this.groupBox.SuspendLayout();
            this.SuspendLayout();

			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.labelStatusDictationStarted);
			this.groupBox.Controls.Add(this.radioButtonCancelReport);
			this.groupBox.Controls.Add(this.buttonOk);
			this.groupBox.Controls.Add(this.buttonCancel);
			this.groupBox.Controls.Add(this.buttonSetAsDefault);
			this.groupBox.Controls.Add(this.labelStatusNew);
			this.groupBox.Controls.Add(this.labelStatusReported);
			this.groupBox.Controls.Add(this.labelStatusDictated);
			this.groupBox.Controls.Add(this.labelResultingStudyStatus);
			this.groupBox.Controls.Add(this.checkBoxAutomaticallyPrintReportForSave);
			this.groupBox.Controls.Add(this.labelHint);
			this.groupBox.Controls.Add(this.radioButtonSuspendReport);
			this.groupBox.Controls.Add(this.radioButtonSaveReport);
			this.groupBox.Controls.Add(this.radioButtonSubmitReport);
			this.groupBox.Controls.Add(this.labelReportReviewer);
			this.groupBox.Controls.Add(this.reportReviewerCombo);
			if (AbnormalFlagEnabled)
			{
				this.groupBox.Controls.Add(this.labelAbnormalFlag);
				this.groupBox.Controls.Add(this.abnormalFlagCombo);
			}
			this.groupBox.Location = new System.Drawing.Point(8, 4);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(100, 100);
			this.groupBox.TabIndex = 12;
			this.groupBox.TabStop = false;
			this.groupBox.Layout += new System.Windows.Forms.LayoutEventHandler(this.groupBox_Layout);

			int firstRowTop;

            #region 'Hide' some validation controls for partial validation
            if (this.enableTwoValidationButtons)
            {
                this.labelStatusPartiallyValidated = new System.Windows.Forms.Label();
                this.labelStatusFullyValidated = new System.Windows.Forms.Label();
                this.checkBoxAutoPrintReportForPartialValidation = new System.Windows.Forms.CheckBox();
                this.checkBoxAutoPrintReportForFullValidation = new System.Windows.Forms.CheckBox();
                this.radioButtonPartiallyValidateReport = new System.Windows.Forms.RadioButton();
                this.radioButtonFullyValidateReport = new System.Windows.Forms.RadioButton();
                this.groupBox.Controls.Add(this.labelStatusPartiallyValidated);
                this.groupBox.Controls.Add(this.labelStatusFullyValidated);
                this.groupBox.Controls.Add(this.checkBoxAutoPrintReportForPartialValidation);
                this.groupBox.Controls.Add(this.checkBoxAutoPrintReportForFullValidation);
                this.groupBox.Controls.Add(this.radioButtonPartiallyValidateReport);
                this.groupBox.Controls.Add(this.radioButtonFullyValidateReport);
                // 
                // checkBoxAutoPrintReportForPartialValidation
                // 
                this.checkBoxAutoPrintReportForPartialValidation.Location = new System.Drawing.Point(32, 120);
                this.checkBoxAutoPrintReportForPartialValidation.Name = "checkBoxAutoPrintReportForPartialValidation";
                this.checkBoxAutoPrintReportForPartialValidation.Size = new System.Drawing.Size(360, 24);
                this.checkBoxAutoPrintReportForPartialValidation.TabIndex = 17;
                this.checkBoxAutoPrintReportForPartialValidation.Text = "checkBoxAutoPrintReportForPartialValidation";
                this.checkBoxAutoPrintReportForPartialValidation.AutoSize = true;
                // 
                // checkBoxAutoPrintReportForFullValidation
                // 
                this.checkBoxAutoPrintReportForFullValidation.Location = new System.Drawing.Point(32, 72);
                this.checkBoxAutoPrintReportForFullValidation.Name = "checkBoxAutoPrintReportForFullValidation";
                this.checkBoxAutoPrintReportForFullValidation.Size = new System.Drawing.Size(360, 24);
                this.checkBoxAutoPrintReportForFullValidation.TabIndex = 18;
                this.checkBoxAutoPrintReportForFullValidation.Text = "checkBoxAutoPrintReportForFullValidation";
                this.checkBoxAutoPrintReportForFullValidation.AutoSize = true;
                // 
                // labelStatusPartiallyValidated
                // 
                this.labelStatusPartiallyValidated.Location = new System.Drawing.Point(265, 48 + 96 - 48);
                this.labelStatusPartiallyValidated.Name = "labelStatusPartiallyValidated";
                this.labelStatusPartiallyValidated.Size = new System.Drawing.Size(150, 20);
                this.labelStatusPartiallyValidated.TabIndex = 22;
                this.labelStatusPartiallyValidated.Text = "labelStatusPartiallyValidated";
                this.labelStatusPartiallyValidated.TextAlign = System.Drawing.ContentAlignment.TopRight;
                this.labelStatusPartiallyValidated.AutoSize = true;
                // 
                // labelStatusFullyValidated
                // 
                this.labelStatusFullyValidated.Location = new System.Drawing.Point(265, 48);
                this.labelStatusFullyValidated.Name = "labelStatusFullyValidated";
                this.labelStatusFullyValidated.Size = new System.Drawing.Size(150, 20);
                this.labelStatusFullyValidated.TabIndex = 23;
                this.labelStatusFullyValidated.Text = "labelStatusFullyValidated";
                this.labelStatusFullyValidated.TextAlign = System.Drawing.ContentAlignment.TopRight;
                this.labelStatusFullyValidated.AutoSize = true;
                // 
                // radioButtonPartiallyValidateReport
                // 
                this.radioButtonPartiallyValidateReport.Location = new System.Drawing.Point(16, 48 + 96 - 48);
                this.radioButtonPartiallyValidateReport.Name = "radioButtonPartiallyValidateReport";
                this.radioButtonPartiallyValidateReport.Size = new System.Drawing.Size(232, 24);
                this.radioButtonPartiallyValidateReport.TabIndex = 13;
                this.radioButtonPartiallyValidateReport.Text = "radioButtonPartiallyValidateReport";
                this.radioButtonPartiallyValidateReport.AutoSize = true;
                // 
                // radioButtonFullyValidateReport
                // 
                this.radioButtonFullyValidateReport.Location = new System.Drawing.Point(16, 48);
                this.radioButtonFullyValidateReport.Name = "radioButtonValidateReport";
                this.radioButtonFullyValidateReport.Size = new System.Drawing.Size(232, 24);
                this.radioButtonFullyValidateReport.TabIndex = 12;
                this.radioButtonFullyValidateReport.Text = "radioButtonValidateReport";
                this.radioButtonFullyValidateReport.AutoSize = true;

                firstRowTop = 96;
            }
            else
            {
			    this.labelStatusApproved = new System.Windows.Forms.Label();
                this.checkBoxAutomaticallyPrintReportForValidation = new System.Windows.Forms.CheckBox();
                this.radioButtonValidateReport = new System.Windows.Forms.RadioButton();
                this.groupBox.Controls.Add(this.labelStatusApproved);
                this.groupBox.Controls.Add(this.checkBoxAutomaticallyPrintReportForValidation);
                this.groupBox.Controls.Add(this.radioButtonValidateReport);
                // 
                // checkBoxAutomaticallyPrintReportForValidation
                // 
                this.checkBoxAutomaticallyPrintReportForValidation.Location = new System.Drawing.Point(32, 72);
                this.checkBoxAutomaticallyPrintReportForValidation.Name = "checkBoxAutomaticallyPrintReportForValidation";
                this.checkBoxAutomaticallyPrintReportForValidation.Size = new System.Drawing.Size(360, 24);
                this.checkBoxAutomaticallyPrintReportForValidation.TabIndex = 16;
                this.checkBoxAutomaticallyPrintReportForValidation.Text = "checkBoxAutomaticallyPrintReportForValidation";
                this.checkBoxAutomaticallyPrintReportForValidation.AutoSize = true;
                // 
                // labelStatusApproved
                // 
                this.labelStatusApproved.Location = new System.Drawing.Point(265, 48);
			    this.labelStatusApproved.Name = "labelStatusApproved";
			    this.labelStatusApproved.Size = new System.Drawing.Size(150, 20);
			    this.labelStatusApproved.TabIndex = 20;
			    this.labelStatusApproved.Text = "labelStatusApproved";
			    this.labelStatusApproved.TextAlign = System.Drawing.ContentAlignment.TopRight;
			    this.labelStatusApproved.AutoSize = true;
			    // 
			    // radioButtonValidateReport
			    // 
			    this.radioButtonValidateReport.Location = new System.Drawing.Point(16, 48);
			    this.radioButtonValidateReport.Name = "radioButtonValidateReport";
			    this.radioButtonValidateReport.Size = new System.Drawing.Size(232,24);
			    this.radioButtonValidateReport.TabIndex = 12;
			    this.radioButtonValidateReport.Text = "radioButtonValidateReport";
			    this.radioButtonValidateReport.AutoSize = true;

                firstRowTop = 48;
            }
            #endregion

			int abnormalFlagOffset = AbnormalFlagEnabled ? 36 : 0;

            //  
			// radioButtonCancelReport
			//
            this.radioButtonCancelReport.Location = new System.Drawing.Point(16, firstRowTop + 232 - 48);
			this.radioButtonCancelReport.Name = "radioButtonCancelReport";
			this.radioButtonCancelReport.Size = new System.Drawing.Size(300, 24);
			this.radioButtonCancelReport.TabIndex = 30;
			this.radioButtonCancelReport.Text = "radioButtonCancelReport";
			this.radioButtonCancelReport.AutoSize = true;
			// 
			// buttonOk
			// 
            this.buttonOk.Location = new System.Drawing.Point(256, firstRowTop + 344 + abnormalFlagOffset - 48);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 29;
            this.buttonOk.Text = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.ButtonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(344, firstRowTop + 344 + abnormalFlagOffset - 48);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 28;
			this.buttonCancel.Text = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// buttonSetAsDefault
			// 
			this.buttonSetAsDefault.Location = new System.Drawing.Point(120, firstRowTop + 344 + abnormalFlagOffset - 48);
			this.buttonSetAsDefault.Name = "buttonSetAsDefault";
			this.buttonSetAsDefault.Size = new System.Drawing.Size(120, 23);
			this.buttonSetAsDefault.TabIndex = 27;
			this.buttonSetAsDefault.Text = "buttonSetAsDefault";
			this.buttonSetAsDefault.Click += new System.EventHandler(this.ButtonSetAsDefault_Click);
			// 
			// labelStatusDictationStarted
			// 
            this.labelStatusDictationStarted.Location = new System.Drawing.Point(265, firstRowTop + 195 - 48);
			this.labelStatusDictationStarted.Name = "labelStatusDictationStarted";
			this.labelStatusDictationStarted.Size = new System.Drawing.Size(150, 20);
			this.labelStatusDictationStarted.TabIndex = 31;
			this.labelStatusDictationStarted.Text = "labelStatusDictationStarted";
			this.labelStatusDictationStarted.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelStatusDictationStarted.AutoSize = true;
            //
            // labelStatusNew
            //
            this.labelStatusNew.Location = new System.Drawing.Point(265, firstRowTop + 232 - 48);
            this.labelStatusNew.Name = "labelStatusNew";
            this.labelStatusNew.Size = new System.Drawing.Size(150, 20);
            this.labelStatusNew.TabIndex = 26;
            this.labelStatusNew.Text = "labelStatusNew";
            this.labelStatusNew.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelStatusNew.AutoSize = true;
            // 
			// labelStatusReported
			// 
            this.labelStatusReported.Location = new System.Drawing.Point(265, firstRowTop + 48);
			this.labelStatusReported.Name = "labelStatusReported";
			this.labelStatusReported.Size = new System.Drawing.Size(150, 20);
			this.labelStatusReported.TabIndex = 25;
			this.labelStatusReported.Text = "labelStatusReported";
			this.labelStatusReported.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelStatusReported.AutoSize = true;
            //
            // labelStatusDictated
            //
            this.labelStatusDictated.Location = new System.Drawing.Point(265, firstRowTop + 152 - 48);
            this.labelStatusDictated.Name = "labelStatusDictated";
            this.labelStatusDictated.Size = new System.Drawing.Size(150, 20);
            this.labelStatusDictated.TabIndex = 24;
            this.labelStatusDictated.Text = "labelStatusDictated";
            this.labelStatusDictated.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelStatusDictated.AutoSize = true;
			// 
			// labelResultingStudyStatus
			// 
			this.labelResultingStudyStatus.Location = new System.Drawing.Point(24, 16);
			this.labelResultingStudyStatus.Name = "labelResultingStudyStatus";
			this.labelResultingStudyStatus.Size = new System.Drawing.Size(392, 20);
            this.labelResultingStudyStatus.AutoSize = true;
			this.labelResultingStudyStatus.TabIndex = 21;
			this.labelResultingStudyStatus.Text = "labelResultingStudyStatus";
			this.labelResultingStudyStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// checkBoxAutomaticallyPrintReportForSave
			// 
			this.checkBoxAutomaticallyPrintReportForSave.Location = new System.Drawing.Point(32, firstRowTop + 72);
			this.checkBoxAutomaticallyPrintReportForSave.Name = "checkBoxAutomaticallyPrintReportForSave";
			this.checkBoxAutomaticallyPrintReportForSave.Size = new System.Drawing.Size(360,24);
			this.checkBoxAutomaticallyPrintReportForSave.TabIndex = 20;
            this.checkBoxAutomaticallyPrintReportForSave.AutoSize = true;
			this.checkBoxAutomaticallyPrintReportForSave.Text = "checkBoxAutomaticallyPrintReportForSave";
            this.checkBoxAutomaticallyPrintReportForSave.AutoSize = true;
			// 
			// labelHint
			// 
            this.labelHint.Location = new System.Drawing.Point(16, firstRowTop + 312 + abnormalFlagOffset - 48);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(400, 25);
			this.labelHint.TabIndex = 19;
			this.labelHint.Text = "labelHint";
            this.labelHint.AutoSize = true;
			// 
			// radioButtonSuspendReport
			// 
            this.radioButtonSuspendReport.Location = new System.Drawing.Point(16, firstRowTop + 192 - 48);
			this.radioButtonSuspendReport.Name = "radioButtonSuspendReport";
			this.radioButtonSuspendReport.Size = new System.Drawing.Size(400, 24);
			this.radioButtonSuspendReport.TabIndex = 17;
			this.radioButtonSuspendReport.Text = "radioButtonSuspendReport";
			this.radioButtonSuspendReport.AutoSize = true;
			// 
			// radioButtonSaveReport
			// 
            this.radioButtonSaveReport.Location = new System.Drawing.Point(16, firstRowTop + 48);
			this.radioButtonSaveReport.Name = "radioButtonSaveReport";
			this.radioButtonSaveReport.Size = new System.Drawing.Size(232, 24);
			this.radioButtonSaveReport.TabIndex = 16;
			this.radioButtonSaveReport.Text = "radioButtonSaveReport";
			this.radioButtonSaveReport.AutoSize = true;
			// 
			// radioButtonSubmitReport
			// 
            this.radioButtonSubmitReport.Location = new System.Drawing.Point(16, firstRowTop + 152 - 48);
			this.radioButtonSubmitReport.Name = "radioButtonSubmitReport";
			this.radioButtonSubmitReport.Size = new System.Drawing.Size(300, 24);
			this.radioButtonSubmitReport.TabIndex = 15;
			this.radioButtonSubmitReport.Text = "radioButtonSubmitReport";
			this.radioButtonSubmitReport.AutoSize = true;
			// 
			// labelReportReviewer
			// 
            this.labelReportReviewer.Location = new System.Drawing.Point(16, firstRowTop + 268 - 48);
			this.labelReportReviewer.Name = "labelReportReviewer";
			this.labelReportReviewer.Size = new System.Drawing.Size(400, 25);
			this.labelReportReviewer.TabIndex = 32;
			this.labelReportReviewer.Text = "labelReportReviewer";
			this.labelReportReviewer.AutoSize = true;
			// 
			// reportReviewerCombo
			// 
			this.reportReviewerCombo.Name = "reportReviewerCombo";
            this.reportReviewerCombo.Location = new System.Drawing.Point(205, firstRowTop + 268 - 48);
			this.reportReviewerCombo.Size = new System.Drawing.Size(200, 21);
			this.reportReviewerCombo.TabIndex = 30;
			this.reportReviewerCombo.DropDownStyle = ComboBoxStyle.DropDownList;

			if (AbnormalFlagEnabled)
			{
				// 
				// labelAbnormalFlag
				// 
                this.labelAbnormalFlag.Location = new System.Drawing.Point(16, firstRowTop + 304 - 48);
				this.labelAbnormalFlag.Name = "labelAbnormalFlag";
				this.labelAbnormalFlag.Size = new System.Drawing.Size(400, 25);
				this.labelAbnormalFlag.TabIndex = 34;
				this.labelAbnormalFlag.Text = "labelAbnormalFlag";
				this.labelAbnormalFlag.AutoSize = true;
				// 
				// abnormalFlagCombo
				// 
				this.abnormalFlagCombo.Name = "abnormalFlagCombo";
				this.abnormalFlagCombo.Location = new System.Drawing.Point(205, firstRowTop + 304 - 48);
				this.abnormalFlagCombo.Size = new System.Drawing.Size(200, 21);
				this.abnormalFlagCombo.TabIndex = 36;
				this.abnormalFlagCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			}

			// 
			// FinishReportingDialogView
			// 
			this.Controls.Add(this.groupBox);
			this.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Name = "FinishReportingDialogView";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Closing);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.FinishReportingDialogView_Layout);
			
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// On each layout pass the form is resized to its measured text: the width comes from
		/// CalculateDialogWidth and the height from the Cancel button's bottom edge. Layout is
		/// suspended so the resulting layout work is deferred until ResumeLayout.
		/// </summary>
		void FinishReportingDialogView_Layout(object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();

			this.ClientSize = new Drawing.Size(CalculateDialogWidth(), CalculateDialogHeight());

			// The group box is inset 8 pixels on every side; for example, a 420 x 393 client area
			// gives a 404 x 377 group box.
			this.groupBox.Size = new Drawing.Size(this.ClientSize.Width - 2 * 8, this.ClientSize.Height - 2 * 8);

			this.ResumeLayout();
		}

		void groupBox_Layout(object sender, LayoutEventArgs e)
		{
			this.groupBox.SuspendLayout();

            // Status labels are right-aligned: each Left is the group box's right edge, minus the
            // measured text width, minus 20.
            this.labelResultingStudyStatus.Location = new System.Drawing.Point(this.groupBox.Right - StringWidth(this.labelResultingStudyStatus) - 20, 16);

            if (this.enableTwoValidationButtons)
            {
                this.labelStatusFullyValidated.Left = this.groupBox.Right - StringWidth(this.labelStatusFullyValidated) - 20;
                this.labelStatusPartiallyValidated.Left = this.groupBox.Right - StringWidth(this.labelStatusPartiallyValidated) - 20;
                this.labelStatusReported.Left = this.groupBox.Right - StringWidth(this.labelStatusReported) - 20;
                this.labelStatusDictated.Left = this.groupBox.Right - StringWidth(this.labelStatusDictated) - 20;
                this.labelStatusDictationStarted.Left = this.groupBox.Right - StringWidth(this.labelStatusDictationStarted) - 20;
                this.labelStatusNew.Left = this.groupBox.Right - StringWidth(this.labelStatusNew) - 20;
            }
            else
            {
                this.labelStatusApproved.Left = this.groupBox.Right - StringWidth(this.labelStatusApproved) - 20;
            }

            this.labelStatusReported.Left = this.groupBox.Right - StringWidth(this.labelStatusReported) - 20;
            this.labelStatusDictated.Left = this.groupBox.Right - StringWidth(this.labelStatusDictated) - 20;
            this.labelStatusDictationStarted.Left = this.groupBox.Right - StringWidth(this.labelStatusDictationStarted) - 20;
            this.labelStatusNew.Left = this.groupBox.Right - StringWidth(this.labelStatusNew) - 20;

			// Each combo starts SPACER pixels after the measured text of its label.
			this.reportReviewerCombo.Left = labelReportReviewer.Left + StringWidth(this.labelReportReviewer) + SPACER;
			this.abnormalFlagCombo.Left = this.labelAbnormalFlag.Left + StringWidth(this.labelAbnormalFlag) + SPACER;

			// The bottom buttons are placed from right to left. For example, with Right at 408 and
			// buttons 75 wide, Cancel goes to 313, OK to 228, and Set as default to 228 minus 10
			// minus its own width.
			this.buttonCancel.Left = this.groupBox.Right - this.buttonCancel.Width - 20;
			this.buttonOk.Left = this.buttonCancel.Left - SPACER - this.buttonOk.Width;
			this.buttonSetAsDefault.Left = this.buttonOk.Left - SPACER - this.buttonSetAsDefault.Width;

			this.groupBox.ResumeLayout();
		}

		/// <summary>
		/// Measures the control's text in its own font. Convert.ToInt32 rounds the float width to
		/// the nearest integer with halves going to even, so 57.5 becomes 58 and 56.5 becomes 56.
		/// </summary>
		private int StringWidth(Control widthControl)
		{
			int widthString = 0;
			using (System.Drawing.Graphics graphics = widthControl.CreateGraphics())
			{
				widthString = Convert.ToInt32(graphics.MeasureString(widthControl.Text,widthControl.Font).Width);
			}

			return widthString;
		}

		private int CalculateDialogWidth()
		{
			int leftColumnsWidth = this.GetLeftColumnMaxWidth();

			int rightColumnsWidth = this.GetRightColumnMaxWidth();

			// Three SPACER gaps surround the two columns; for example, a left column of 250 and a
			// right column of 120 give 10+250+10+120+10 = 400.
			return SPACER + leftColumnsWidth + SPACER + rightColumnsWidth + SPACER;
		}

		private int GetLeftColumnMaxWidth()
		{
            // fill in all the controls in the fist left column... Partial- or Fully-Button and
		    // both connected validation Print Buttons -> Check or all Widths and return the
		    // ControlWidth of the widest elment.

            List<Control> controlList = new List<Control>();
            // The list is chosen by validation mode because only that mode's controls exist; the
            // other mode's fields are null.
            if (this.enableTwoValidationButtons)
            {
                controlList = new List<Control>
                {
                this.radioButtonFullyValidateReport,
				this.checkBoxAutoPrintReportForFullValidation,
                this.radioButtonPartiallyValidateReport,
                this.checkBoxAutoPrintReportForPartialValidation,
                
                this.radioButtonSaveReport,
				this.radioButtonSuspendReport,
				this.radioButtonCancelReport,
				this.labelReportReviewer,
				this.labelHint
                };
            }
            else
            {
                controlList = new List<Control>
                {
                this.radioButtonValidateReport,
				this.checkBoxAutomaticallyPrintReportForValidation,

                this.radioButtonSaveReport,
                this.checkBoxAutomaticallyPrintReportForSave,
                this.radioButtonSuspendReport,
                this.radioButtonCancelReport,
                this.labelReportReviewer,
                this.labelHint

                };
            }
			return WidestStringWidth(controlList);
		}

		/// <summary>
		/// Returns the widest measured text among the controls, or 0 for an empty list. Each
		/// Graphics object is disposed in finally, even when measuring throws.
		/// </summary>
		private int WidestStringWidth(List<Control> ctls)
		{
			int width = 0;
			int widthString;
			System.Drawing.Graphics graphics;
			foreach (Control control in ctls)
			{
				widthString = 0;

				if (control is CheckBox)
				{
					// Checkboxes get 24 extra pixels on top of their text width.
					widthString = 24;
				}
				graphics = control.CreateGraphics();
				try
				{
					widthString += Convert.ToInt32(graphics.MeasureString(control.Text, control.Font).Width);
				}
				finally
				{
					if (graphics != null)
					{
						graphics.Dispose();
					}
					
				}

				if (widthString > width)
				{
					width = widthString;
				}
			}
			return width;
		}

		private int GetRightColumnMaxWidth()
		{
            //take from all possible status labes the longest -> aligne them at the right side

            List<Control> controlList = new List<Control>();
            // The right column measures every status label of the current mode, plus the
            // resulting-status heading, so the widest one sets the column width.
            if (this.enableTwoValidationButtons)
            {
                controlList = new List<Control>
                {
                this.labelResultingStudyStatus,
				this.labelStatusFullyValidated,
                this.labelStatusPartiallyValidated,
				this.labelStatusReported,
				this.labelStatusDictated,
				this.labelStatusDictationStarted,
				this.labelStatusNew
                };
            }
            else
            {
                controlList = new List<Control>
                {
                this.labelResultingStudyStatus,
                this.labelStatusApproved,
				this.labelStatusReported,
				this.labelStatusDictated,
				this.labelStatusDictationStarted,
				this.labelStatusNew
                };
            }
            return WidestStringWidth(controlList);
		}

		private int CalculateDialogHeight()
		{
			// The height is the Cancel button's bottom inside the group box, plus SPACER, plus 16
			// for the group box's 8-pixel inset on each side; for example, a top of 344 and a
			// height of 23 give 393.
			return this.buttonCancel.Top + this.buttonCancel.Height + SPACER + 2 * 8;
		}

		#region  Wire up
		/// <summary>
		/// Wires up the event handlers.
		/// </summary>
		public void WireUpEventHandlers()
		{
			// Each call adds one more subscription, so every call must be balanced by
			// UnWireEventHandlers, as ModelChanged does. Otherwise CheckedChanged would run
			// several times per click.
			this.radioButtonCancelReport.CheckedChanged += this.CheckedChanged;
			this.radioButtonSuspendReport.CheckedChanged += this.CheckedChanged;
			this.radioButtonSaveReport.CheckedChanged += this.CheckedChanged;
			this.radioButtonSubmitReport.CheckedChanged += this.CheckedChanged;
            if (this.enableTwoValidationButtons)
            {
                this.radioButtonPartiallyValidateReport.CheckedChanged += this.CheckedChanged;
                this.radioButtonFullyValidateReport.CheckedChanged += this.CheckedChanged;
				// The print checkboxes share the CheckedChanged handler, so ticking one re-sends
				// the current radio selection to the state.
				this.checkBoxAutoPrintReportForPartialValidation.CheckedChanged += this.CheckedChanged;
				this.checkBoxAutoPrintReportForFullValidation.CheckedChanged += this.CheckedChanged;
            }
            else
            {
                this.radioButtonValidateReport.CheckedChanged += this.CheckedChanged;
				this.checkBoxAutomaticallyPrintReportForValidation.CheckedChanged += this.CheckedChanged;
            }

			this.checkBoxAutomaticallyPrintReportForSave.CheckedChanged += this.CheckedChanged;

			this.reportReviewerCombo.SelectedValueChanged += this.reportReviewerCombo_SelectedValueChanged;
			// The abnormal flag handler is added here and removed again in UnWireEventHandlers.
			this.abnormalFlagCombo.SelectedValueChanged +=this.abnormalFlagCombo_SelectedValueChanged;
		}

		/// <summary>
		/// Unwire's up the event handlers.
		/// </summary>
		public void UnWireEventHandlers()
		{
			this.radioButtonCancelReport.CheckedChanged -= this.CheckedChanged;
			this.radioButtonSuspendReport.CheckedChanged -= this.CheckedChanged;
			this.radioButtonSaveReport.CheckedChanged -= this.CheckedChanged;
			this.radioButtonSubmitReport.CheckedChanged -= this.CheckedChanged;
            if (this.enableTwoValidationButtons)
            {
                this.radioButtonPartiallyValidateReport.CheckedChanged -= this.CheckedChanged;
                this.radioButtonFullyValidateReport.CheckedChanged -= this.CheckedChanged;
				this.checkBoxAutoPrintReportForPartialValidation.CheckedChanged -= this.CheckedChanged;
				this.checkBoxAutoPrintReportForFullValidation.CheckedChanged -= this.CheckedChanged;
            }
            else
            {
                this.radioButtonValidateReport.CheckedChanged -= this.CheckedChanged;
				this.checkBoxAutomaticallyPrintReportForValidation.CheckedChanged -= this.CheckedChanged;
            }
			this.checkBoxAutomaticallyPrintReportForSave.CheckedChanged -= this.CheckedChanged;

			this.reportReviewerCombo.SelectedValueChanged -= this.reportReviewerCombo_SelectedValueChanged;
			this.abnormalFlagCombo.SelectedValueChanged -= this.abnormalFlagCombo_SelectedValueChanged;
		}



		#endregion
	
		public void DoShow()
		{
			// The static flag stops a second dialog from being shown while one is open. ShowDialog
			// blocks until the form closes, and the flag is cleared afterwards.
			if (!FinishReportingDialogView.isVisible)
			{
				FinishReportingDialogView.isVisible = true;

                this.ShowDialog(ViewRegistry.Instance.ApplicationForm);
				FinishReportingDialogView.isVisible = false;
			}
		}

		public void DoClose()
		{
		    // The application form is activated before this form is hidden and closed, so focus
		    // returns to it.
		    ViewRegistry.Instance.ApplicationForm.Activate();
            this.Hide();
			this.Close();
		}


		/// <summary>
		/// Shows the error message.
		/// </summary>
		/// <param name="errorMessage">The error message.</param>
		public void ShowErrorMessage(string errorMessage)
		{
            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, errorMessage, string.Empty, GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Remembers the current cursor.
		/// </summary>
		public void SetHourglassCursor()
		{
			// Only records Cursor.Current; SwitchBackToNormalCursor later restores that value.
			oldCursor = Cursor.Current;
		}

		/// <summary>
		/// Return from hourglass.
		/// </summary>
		public void SwitchBackToNormalCursor()
		{
			Cursor.Current = oldCursor;
		}

		/// <summary>
		/// set some statics
		/// </summary>
		public void OnClose(object Sender, EventArgs e)
		{
			FinishReportingDialogView.isVisible = false;
		}



		/// <summary>
		/// Event Handler for ReportReviewerCombo select
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the event args</param>
		private void reportReviewerCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			// The getter returns -1 when no value can be parsed, and such changes are not passed
			// to the state.
			if (this.SelectedReportReviewerValue > -1)
			{
				this.Context.CurrentState.ChangeReviewer(new ChangeReviewerArgument(sender, e, this.SelectedReportReviewerValue));
			}
		}
        #region Abnormal flag handling
		private void abnormalFlagCombo_SelectedValueChanged(object sender, EventArgs e)
        {

			// SelectedIndex is -1 when nothing is selected, and that case is not passed to the
			// state.
			if (this.abnormalFlagCombo.SelectedIndex > -1)
			{
				this.Context.CurrentState.ChangeAbnormalFlag(new ChangeAbnormalFlagArgument(sender, e, SelectedAbnormalFlagCode));
			}
        }

		/// <summary>
		/// Binds the reviewer list supplied by the controller; the constructor calls this before
		/// choosing a reviewer. Binding errors are shown in a message box rather than thrown.
		/// </summary>
		private void FillReportReviewers()
		{
			try
			{
				this.reportReviewerCombo.DataSource = ((FinishReportingDialogController)Controller).FillReportReviewers();
				this.reportReviewerCombo.DisplayMember = "DisplayMember";
				this.reportReviewerCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
				MessageBox.Show("InitializeReportReviewers: " + ex.Message);
			}
		}


        /// <summary>
        /// Selected reportreviewer value should not be saved when application is closed!
        /// </summary>
		public int SelectedReportReviewerValue
        {
			get
			{
				try
				{
					// SelectedValue holds the bound ComboItem's ValueMember, so "12" gives 12. A
					// null selection or a non-numeric value throws; the exception is logged and -1
					// is returned.
					return  Int32.Parse(reportReviewerCombo.SelectedValue.ToString());
				}
				catch (Exception ex)
				{
					log.Info("SelectedReportReviewerValue: ", ex);
					return -1;
				}
			}
            set
			{
				try
				{
					// Selects the item whose ValueMember equals the number as text. If nothing
					// matches, the first item is chosen; an empty list leaves the selection
					// unchanged.
					foreach (Framework.ComboItem item in this.reportReviewerCombo.Items)
					{
						if (item.ValueMember == value.ToString())
						{
							this.reportReviewerCombo.SelectedValue = value.ToString();
							return;
						}
					}

					if (this.reportReviewerCombo.Items.Count > 0)
					{
                        this.reportReviewerCombo.SelectedIndex = 0;
					}
				}
				catch (Exception ex)
				{
					log.Error("SelectedReportReviewerValue: ", ex);
				}
            }
        }

        public string SelectedAbnormalFlagCode
        {
			get
			{
				try
				{
					// The NotSet position in the list means no flag, which is reported as an empty
					// string; any other selection returns the displayed text.
					if (this.abnormalFlagCombo.SelectedIndex == (int) AbnormalFlagType.NotSet)
					{
						//Abnormal flag not set
						return string.Empty;
					}
					return this.abnormalFlagCombo.Text;
				}
				catch (Exception ex)
				{
					log.Info("SelectedAbnormalFlagCode: ", ex);
					return string.Empty;
				}
			}
			set
			{
				try
				{
					// Matches by display text, the same form the getter returns, then selects
					// through the item's ValueMember. An unmatched code falls back to the NotSet
					// position when the list has items.
					foreach (Framework.ComboItem item in this.abnormalFlagCombo.Items)
					{
						if (item.DisplayMember == value)
						{
							this.abnormalFlagCombo.SelectedValue = item.ValueMember;
							return;
						}
					}

					if (this.abnormalFlagCombo.Items.Count > 0)
					{
						this.abnormalFlagCombo.SelectedIndex = (int) AbnormalFlagType.NotSet;
					}
				}
				catch (Exception ex)
				{
					log.Error("SelectedAbnormalFlagCode: ", ex);
				}

            }
		}
        #endregion

	}
}
