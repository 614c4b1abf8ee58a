/*
 * Runs a modal Windows Forms dialog where the user picks exams from a grid and sets the dictation
 * mode, context, priority, reviewer, template, report type, panel behaviour and typist for a
 * report. The view makes no decisions itself: each button, radio, combo, menu and grid event is
 * forwarded to ReportOptionsDialogContext.Instance.CurrentState. Other code reads and writes the
 * choices through the typed properties, fills the lists through the Initialize methods and shows
 * the form with DoShow. Until the lists are bound, the getters return their fallback values. The
 * IsExtendedAddendum flag, fixed in the constructor, leaves out the report type and panel
 * behaviour controls and changes several captions. GetObjectData saves the current choices under
 * fixed keys.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Runtime.Serialization;
using System.Windows.Forms;
using log4net;

using Quatenex.FentaRa.UI.WinForms.CooperControls;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog
{
	[Serializable]
	public class ReportOptionsDialogView : BaseFormView, ISerializable
	{
		/// <summary>
		/// Hides the base view's logger with one named for this type; the selection properties log
		/// their failures here instead of throwing.
		/// </summary>
		private new static readonly ILog log = LogManager.GetLogger(typeof(ReportOptionsDialogView));
		private GroupBox _extraGroup;
		private GroupBox _examsGroup;
		private C1FlexGrid _examsTable;
		private CooperRadioButton _typedRadio;
		private CooperRadioButton _digitalRadio;
		private CooperRadioButton _onlineRadio;
		private CooperRadioButton _offlineRadio;
		private AutoSizeLabel _dictationPriorityLabel;
		private AutoSizeLabel _dictationContextLabel;
		private AutoSizeLabel _reportAuthorLabel;
		private AutoSizeLabel _reportTemplateLabel;
		private AutoSizeLabel _reportTypeLabel;
		private AutoSizeLabel _reportReviewerLabel;
		private AutoSizeLabel _panelBehaviourLabel;
		private CooperCheckBox _stickyPriorityButton;
		private AutoSizeLabel _reportAuthor;
		private ComboBox _dictationContextCombo;
		private ComboBox _dictationPriorityCombo;
		private ComboBox _reportTemplateCombo;
		private ComboBox _reportReviewerCombo;
		private ComboBox _reportTypeCombo;
		private ComboBox _panelBehaviourCombo;
		private ComboBox _typistsCombo;
		private CooperButton _newButton;
		private CooperButton _cancelButton;
		private AutoSizeLabel _hint;
		private CooperButton _collapseButton;
		private ContextMenu _invertColorsMenu;
		private MenuItem _invertColorsItem;
		private Label _splitLine;
		private AutoSizeLabel _typistsLabel;
		/// <summary>
		/// Balloon tooltip for the collapse and sticky-priority buttons; it needs window handles,
		/// so its texts are set only once those handles exist (see OnVisibleChanged and
		/// PerformCollapse).
		/// </summary>
		private CustomToolTip _ttTip;

		/// <summary>
		/// True while the details section is hidden; only PerformCollapse changes it, so it always
		/// matches the layout shift that has been applied.
		/// </summary>
		private bool _collapsed;
		/// <summary>
		/// Mirrors the check mark of the invert-colours menu item; only InvertColors sets it.
		/// </summary>
		private bool _invertedColors;
        /// <summary>
        /// Set in the constructor before the controls are built; when true, the report type and
        /// panel behaviour controls are never created and stay null, so members that touch them
        /// check this flag or test for null.
        /// </summary>
        private bool _isExtendedAddendum = false;
        /// <summary>
        /// Changing this after construction does not add or remove controls; only the checks made
        /// in later property calls follow the new value.
        /// </summary>
        public bool IsExtendedAddendum
        {
            get { return _isExtendedAddendum; }
            set { _isExtendedAddendum = value; }
        }

        /// <summary>
        /// Static, so every instance of the dialog shares it. It counts entries into
        /// examsTable_SelChange whose state call has not yet returned.
        /// </summary>
        private static int overflowCounter = 0;

        /// <summary>
        /// Shows the validation icon next to the template combo; the constructor creates it and
        /// Dispose releases it.
        /// </summary>
        private readonly ErrorProvider errorProvider;

		public ReportOptionsDialogView(bool isExtendedAddendum)
		{
            // This must be stored before InitializeComponent runs, because that method reads it to
            // decide which controls to create, which captions to use and where the typist row
            // goes.
            this.IsExtendedAddendum = isExtendedAddendum;
            InitializeComponent();

			_newButton.Select();

			// Picks the priority label text by whether the digital radio is checked;
			// ChangeLanguageStrings repeats the same choice whenever a mode radio becomes checked.
			_dictationPriorityLabel.Text = _digitalRadio.Checked ? LR.GetString("LR_TRANS_PRIORITY") : LR.GetString("LR_CORR_PRIORITY");

			// The same button reads Save when the controller is in edit mode and New otherwise;
			// either way, clicking it raises Ok on the current state.
			_newButton.Text = ReportOptionsDialogContext.Instance.Controller.IsInEditMode ? LR.GetString("LR_SAVE") : LR.GetString("LR_NEW");

            this.errorProvider = new ErrorProvider();
            this.errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
            // ContainerControl ties the provider to this form, and AlwaysBlink keeps the icon
            // blinking while an error text is set.
            this.errorProvider.ContainerControl = this;
            this.errorProvider.Icon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");
		}

		public DictationMode SelectedDictationMode
		{
			// Reads the mode straight from the radios, not from the selectedDictationMode field;
			// the checks run in the order online, digital, typed, offline, and Undefined is
			// returned when none is checked.
			get
			{
				if (this._onlineRadio.Checked)
				{
					return DictationMode.Online;
				}
				else if (this._digitalRadio.Checked)
				{
					return DictationMode.Digital;
				}
				else if (this._typedRadio.Checked)
				{
					return DictationMode.Typed;
				}
				else if (this._offlineRadio.Checked)
				{
					return DictationMode.Offline;
				}
				else
				{
					return DictationMode.Undefined;
				}
			}
			// Checks and enables the matching radio, and the others in the group then uncheck.
			// Typed, Undefined and any other value all land on the typed radio. When the radio was
			// not already checked, this raises CheckedChanged, so the current state also receives
			// ChangeDictationModeSelection.
			set
			{
				switch (value)
				{
					case DictationMode.Online:
						// The right-hand assignment runs first, so Checked becomes true and that
						// same value is then assigned to Enabled.
						_onlineRadio.Enabled = _onlineRadio.Checked = true;
						break;
					case DictationMode.Offline:
						_offlineRadio.Enabled = _offlineRadio.Checked = true;
						break;
					case DictationMode.Digital:
						_digitalRadio.Enabled = _digitalRadio.Checked = true;
						break;
					default:
						_typedRadio.Enabled = _typedRadio.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Last mode recorded by DictationMode_CheckedChanged; GetObjectData saves this field, not
		/// the SelectedDictationMode property.
		/// </summary>
		private DictationMode selectedDictationMode;
		/// <summary>
		/// All four mode radios share this handler. When the selection moves, CheckedChanged fires
		/// on both the radio losing the check and the one gaining it; returning early on the
		/// unchecked one handles each switch only once.
		/// </summary>
		private void DictationMode_CheckedChanged(object sender, EventArgs eventArgs)
		{
		    CooperRadioButton radioButton = sender as CooperRadioButton;
            if (radioButton == null)
            {
                return;
            }

		    if (!radioButton.Checked)
            {
                return;
            }
            
            // Refreshes the priority label first, so it already matches the new mode when the
            // state handles the change.
            ChangeLanguageStrings();

			// Matches on the Name strings set in InitializeComponent; a radio renamed there
			// without updating these cases would record Undefined.
			switch (radioButton.Name)
			{
				case ("_typedRadio"):
					this.selectedDictationMode = DictationMode.Typed;
					break;
				case ("_digitalRadio"):
					this.selectedDictationMode = DictationMode.Digital;
					break;
				case ("_offlineRadio"):
					this.selectedDictationMode = DictationMode.Offline;
					break;
				case ("_onlineRadio"):
					this.selectedDictationMode = DictationMode.Online;
					break;
				default:
					this.selectedDictationMode = DictationMode.Undefined;
					break;
			}
			// The original sender and arguments are passed on, so the state can tell which radio
			// fired.
			ReportOptionsDialogContext.Instance.CurrentState.ChangeDictationModeSelection(new ChangeDictationModeSelectionArguments(sender, eventArgs));
		}

		public string SelectedDictationContextValue
		{
			// Returns null both when nothing is selected and when reading throws; the exception is
			// logged at Info level.
			get
			{
				try
				{
					if (this._dictationContextCombo.SelectedValue == null)
					{
						return null;
					}
					return this._dictationContextCombo.SelectedValue.ToString();
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Info("SelectedDictationContextValue: ", ex);
					return null;
				}
			}
			// Selects the value only when some item's ValueMember equals it exactly; otherwise it
			// falls back to the first item, and an empty list leaves the selection unchanged.
			// Errors are logged, never thrown.
			set
			{
				try
				{
					foreach (ComboItem item in this._dictationContextCombo.Items)
					{
						if (item.ValueMember == value)
						{
							this._dictationContextCombo.SelectedValue = value;
							return;
						}
					}

					if (this._dictationContextCombo.Items.Count > 0)
					{
						this._dictationContextCombo.SelectedIndex = 0;
					}
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Error("SelectedDictationContextValue: ", ex);
				}
			}
		}

		public int SelectedDictationPriorityValue
		{
			// With no selection, SelectedValue is null and ToString throws, so the getter logs at
			// Error level and returns 0; a non-numeric value ends the same way.
			get
			{
				try
				{
					return Int32.Parse(this._dictationPriorityCombo.SelectedValue.ToString());
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Error("SelectedDictationPriorityValue: ", ex);
					return 0;
				}
			}
			// The integer is compared in its string form, so 3 matches an item whose ValueMember
			// is "3". When nothing matches, the setter assigns the value "0" rather than an index.
			set
			{
				try
				{
					foreach (ComboItem item in this._dictationPriorityCombo.Items)
					{
						if (item.ValueMember == value.ToString())
						{
							this._dictationPriorityCombo.SelectedValue = value.ToString();
							return;
						}
					}

					this._dictationPriorityCombo.SelectedValue = "0";
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Error("SelectedDictationPriorityValue: ", ex);
				}
			}
		}

		public int SelectedReportTemplateValue
		{
			// Same parsing as the priority getter, but a failure returns -1 and is logged at Info
			// level.
			get
			{
				try
				{
					return Int32.Parse(this._reportTemplateCombo.SelectedValue.ToString());
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Info("SelectedReportTemplateValue: ", ex);
					return -1;
				}
			}
			// Matches on the string form of the number, as the priority setter does; when nothing
			// matches, it selects the first item if the list has any.
			set
			{
				try
				{
					foreach (ComboItem item in this._reportTemplateCombo.Items)
					{
						if (item.ValueMember == value.ToString())
						{
							this._reportTemplateCombo.SelectedValue = value.ToString();
							return;
						}
					}

					if (this._reportTemplateCombo.Items.Count > 0)
					{
						this._reportTemplateCombo.SelectedIndex = 0;
					}
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Error("SelectedReportTemplateValue: ", ex);
				}
			}
		}

		public int SelectedReportTypeValue
		{
			// Three outcomes: -1 when the combo was never created (extended addendum) or reading
			// fails, 0 when the list is empty, and otherwise the parsed selected value.
			get
			{
                try
                {
                    if (this._reportTypeCombo == null)
                    {
                        return -1;
                    }

                    if (this._reportTypeCombo.Items.Count > 0)
                    {
                        return Int32.Parse(this._reportTypeCombo.SelectedValue.ToString());
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    ReportOptionsDialogView.log.Info("SelectedReportTypeValue: ", ex);
                    return -1;
                }
			}
			// Does nothing when the combo does not exist; otherwise it uses the same
			// match-then-first-item rule as the template setter.
			set
			{
                try
                {
                    if (this._reportTypeCombo == null)
                    {
                        return;
                    }

                    foreach (ComboItem item in this._reportTypeCombo.Items)
                    {
                        if (item.ValueMember == value.ToString())
                        {
                            this._reportTypeCombo.SelectedValue = value.ToString();
                            return;
                        }
                    }

                    if (this._reportTypeCombo.Items.Count > 0)
                    {
                        this._reportTypeCombo.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    ReportOptionsDialogView.log.Error("SelectedReportTypeValue: ", ex);
                }
			}
		}

	    public int SelectedReportReviewerValue
	    {
	        // Returns -1 when no reviewer is selected or the value is not an integer.
	        get
	        {
	            try
	            {
                    return Int32.Parse(this._reportReviewerCombo.SelectedValue.ToString());
	            }
	            catch (Exception ex)
	            {
	                ReportOptionsDialogView.log.Info("SelectedReportReviewerValue: ", ex);
	                return -1;
	            }
	        }
	        // When nothing matches, it falls back to the first reviewer, and an empty list leaves
	        // the selection unchanged.
	        set
	        {
	            try
	            {
	                foreach (ComboItem item in this._reportReviewerCombo.Items)
	                {
	                    if (item.ValueMember == value.ToString())
	                    {
                            this._reportReviewerCombo.SelectedValue = value.ToString();
	                        return;
	                    }
	                }

	                if (this._reportReviewerCombo.Items.Count > 0)
	                {
                        this._reportReviewerCombo.SelectedIndex = 0;
	                }
	            }
	            catch (Exception ex)
	            {
                    ReportOptionsDialogView.log.Error("SelectedReportReviewerValue: ", ex);
	            }
	        }
	    }

		public PanelBehaviour SelectedPanelBehaviourValue
		{
			// The items hold PanelBehaviour member names as values. The getter parses the selected
			// name back to the enum and falls back to LeavePanel when the combo is missing,
			// nothing is selected or the name is unknown.
			get
			{
				if (this._panelBehaviourCombo == null)
				{
					return PanelBehaviour.LeavePanel;
				}
				try
				{
					return (PanelBehaviour)Enum.Parse(typeof(PanelBehaviour), (string)this._panelBehaviourCombo.SelectedValue);
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Info("SelectedPanelBehaviourValue: ", ex);
					return PanelBehaviour.LeavePanel;
				}
			}
			// Compares value.ToString(), that is, the member name; a value not in the list selects
			// the name of LeavePanel instead of the first item.
			set
			{
				if (this._panelBehaviourCombo == null)
				{
					return;
				}
				try
				{
					foreach (ComboItem item in this._panelBehaviourCombo.Items)
					{
						if (item.ValueMember == value.ToString())
						{
							this._panelBehaviourCombo.SelectedValue = value.ToString();
							return;
						}
					}

					this._panelBehaviourCombo.SelectedValue = PanelBehaviour.LeavePanel.ToString();
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Error("SelectedPanelBehaviourValue: ", ex);
				}
			}
		}

		public int SelectedTypistValue
		{
			// Returns -1 on failure, and logs the failure only when Info logging is on.
			get
			{
				try
				{
					return Int32.Parse(this._typistsCombo.SelectedValue.ToString());
				}
				catch (Exception ex)
				{
					if (ReportOptionsDialogView.log.IsInfoEnabled)
					{
						ReportOptionsDialogView.log.Info("SelectedTypistValue: ", ex);
					}
					return -1;
				}
			}
			// Unlike the other setters, there is no count check before falling back to index 0; on
			// an empty list that assignment throws, and the exception is caught and logged below.
			set
			{
				try
				{
					foreach (ComboItem item in this._typistsCombo.Items)
					{
						if (item.ValueMember == value.ToString())
						{
							this._typistsCombo.SelectedValue = value.ToString();
							return;
						}
					}
					this._typistsCombo.SelectedIndex = 0;
				}
				catch (Exception ex)
				{
					ReportOptionsDialogView.log.Error("SelectedTypistValue: ", ex);
				}
			}
		}

		/// <summary>
		/// Write-only; the author is shown as a plain label, which starts as "-", not as a list to
		/// choose from.
		/// </summary>
		public string ReportAuthorText
		{
			set
			{
				this._reportAuthor.Text = value;
			}
		}

		/// <summary>
		/// The label and combo are switched together, and the getter is true only when both are
		/// enabled; the later Enabled pairs follow the same rule.
		/// </summary>
		public bool DictationPriorityEnabled
		{
			get
			{
				return _dictationPriorityLabel.Enabled && _dictationPriorityCombo.Enabled;
			}
			set
			{
				_dictationPriorityLabel.Enabled = _dictationPriorityCombo.Enabled = value;
			}
		}

		public bool StickyPriorityEnabled
		{
			get
			{
				return _stickyPriorityButton.Enabled;
			}
			set
			{
				_stickyPriorityButton.Enabled = value;
			}
		}

		public bool StickyPriorityVisible
		{
			get
			{
				return _stickyPriorityButton.Visible;
			}
			set
			{
				_stickyPriorityButton.Visible = value;
			}
		}

		public bool DictationContextEnabled
		{
			get
			{
				return _dictationContextLabel.Enabled && _dictationContextCombo.Enabled;
			}
			set
			{
				_dictationContextLabel.Enabled = _dictationContextCombo.Enabled = value;
			}
		}

		public bool ReportReviewerEnabled
		{
			get
			{
				return _reportReviewerLabel.Enabled && _reportReviewerCombo.Enabled;
			}
			set
			{
				_reportReviewerLabel.Enabled = _reportReviewerCombo.Enabled = value;
			}
		}

		public bool ReportTemplateEnabled
		{
			get
			{
				return _reportTemplateLabel.Enabled && _reportTemplateCombo.Enabled;
			}
			set
			{
				_reportTemplateLabel.Enabled = _reportTemplateCombo.Enabled = value;
			}
		}

		public bool ReportTypeEnabled
		{
			// In an extended addendum, the getter is always false and the setter does nothing,
			// because the controls do not exist. The combo also stays disabled while it has no
			// items, so setting true on an empty list still leaves it disabled.
			get
			{
				return !this._isExtendedAddendum && _reportTypeLabel.Enabled && _reportTypeCombo.Enabled;
			}
			set
			{
			    if (this._isExtendedAddendum)
			    {
			        return;
			    }
                _reportTypeLabel.Enabled = _reportTypeCombo.Enabled = value && _reportTypeCombo.Items.Count > 0;
			}
		}

		public bool PanelBehaviourEnabled
		{
			// Same extended-addendum rule as ReportTypeEnabled, but without the item-count
			// condition.
			get
			{
				return !this._isExtendedAddendum && _panelBehaviourLabel.Enabled && _panelBehaviourCombo.Enabled;
			}
			set
			{
                if (this._isExtendedAddendum)
                {
                    return;
                }
                _panelBehaviourLabel.Enabled = _panelBehaviourCombo.Enabled = value;
			}
		}

		public bool NewButtonEnabled
		{
			get
			{
				return _newButton.Enabled;
			}
			set
			{
				_newButton.Enabled = value;
			}
		}

		public bool CancelButtonEnabled
		{
			get
			{
				return _cancelButton.Enabled;
			}
			set
			{
				_cancelButton.Enabled = value;
			}
		}

		/// <summary>
		/// Write-only. Each radio except the typed one needs three things to be enabled: the value
		/// passed in, an embedded reporting model flag and a post-study model flag. For example,
		/// value true with UseRecognition false leaves the offline radio disabled. Disabling a
		/// radio does not clear its check.
		/// </summary>
		public bool ReportModeEnabled
		{
			set
			{
				_offlineRadio.Enabled = value && EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseRecognition && Controllers.ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.OfflineDictationEnabled;
				_onlineRadio.Enabled = value && EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive && Controllers.ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.OnlineSpeechEnabled;
				_digitalRadio.Enabled = value && EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic && Controllers.ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.DigitalDictationEnabled;
				_typedRadio.Enabled = value;
			}
		}

		public bool TranscriptionistEnabled
		{
			set
			{
				this._typistsCombo.Enabled = value;
				this._typistsLabel.Enabled = value;
			}
		}

		/// <summary>
		/// This setter and the three that follow enable a single radio directly, without the model
		/// checks that ReportModeEnabled applies.
		/// </summary>
		public bool TypedReportingEnabled
		{
			set
			{
				this._typedRadio.Enabled = value;
			}
		}

		public bool OnlineReportingEnabled
		{
			set
			{
				this._onlineRadio.Enabled = value;
			}
		}

		public bool DigitalReportingEnabled
		{
			set
			{
				this._digitalRadio.Enabled = value;
			}
		}

		public bool OfflineReportingEnabled
		{
			set
			{
				this._offlineRadio.Enabled = value;
			}
		}

		/// <summary>
		/// The setter only swaps the reference; it does not place the new grid on the form or
		/// attach the grid event handlers to it.
		/// </summary>
		public C1FlexGrid ExamsTable
		{
			get
			{
				return _examsTable;
			}
			set
			{
				_examsTable = value;
			}
		}

		/// <summary>
		/// Never enables the grid in an extended addendum, whatever value is given.
		/// </summary>
		public bool ExamSelectionEnabled
		{
			set
			{
				this._examsTable.Enabled = value && !this.IsExtendedAddendum;
			}
		}

		public bool Collapsed
		{
			get
			{
				return _collapsed;
			}
			// Acts only when the requested state differs; PerformCollapse repeats the same check
			// because the collapse button calls it directly.
			set
			{
				if (value != _collapsed)
				{
					PerformCollapse(value);
				}
			}
		}

		public bool InvertedColors
		{
			get
			{
				return _invertedColors;
			}
			// Calls InvertColors only on a change, so the same value does not reapply the styles
			// or the menu check mark.
			set
			{
				if (value != _invertedColors)
				{
					InvertColors(value);
				}
			}
		}

		public bool StickyPriorityButtonPressed
		{
			get
			{
				return this._stickyPriorityButton.Checked;
			}
			// A change made in code does not go through stickyPriorityButton_Click, so the pin
			// icon is refreshed here.
			set
			{
				this._stickyPriorityButton.Checked = value;
				this.AdjustStickyPriorityIcon();
			}
		}

		/// <summary>
		/// Besides raising Ok on the state, the button has DialogResult OK, which is what DoShow
		/// returns when the dialog closes this way.
		/// </summary>
		private void ButtonOk_Click(object sender, EventArgs eventArgs)
		{
			ReportOptionsDialogContext.Instance.CurrentState.Ok(new OkEvent(sender, eventArgs));
		}

		/// <summary>
		/// The cancel button has DialogResult Cancel, so DoShow returns Cancel when the dialog
		/// closes after this call.
		/// </summary>
		private void ButtonCancel_Click(object sender, EventArgs eventArgs)
		{
			ReportOptionsDialogContext.Instance.CurrentState.Cancel(new CancelEvent(sender, eventArgs));
		}

		/// <summary>
		/// Toggles the details section locally, without notifying the state.
		/// </summary>
		private void collapseButton_Click(object sender, EventArgs eventArgs)
		{
			PerformCollapse(!_collapsed);
		}

		/// <summary>
		/// The state is told first, and the icon is then refreshed from the button's Checked value,
		/// so it shows whatever the state left there.
		/// </summary>
		private void stickyPriorityButton_Click(object sender, EventArgs eventArgs)
		{
			ReportOptionsDialogContext.Instance.CurrentState.StickyPriority(new StickyPriorityArgument(sender, eventArgs));
			this.AdjustStickyPriorityIcon();
		}

		/// <summary>
		/// Each combo except the typist combo routes SelectedValueChanged to ModifyData; only the
		/// sender tells the state which list changed.
		/// </summary>
		private void dictationContextCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			ReportOptionsDialogContext.Instance.CurrentState.ModifyData(new ModifyDataEvent(sender, e));
		}

		private void panelBehaviourCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			ReportOptionsDialogContext.Instance.CurrentState.ModifyData(new ModifyDataEvent(sender, e));
		}

		private void reportTypeCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			ReportOptionsDialogContext.Instance.CurrentState.ModifyData(new ModifyDataEvent(sender, e));
		}

		private void reportTemplateCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			ReportOptionsDialogContext.Instance.CurrentState.ModifyData(new ModifyDataEvent(sender, e));
		}

		private void reportReviewerCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			ReportOptionsDialogContext.Instance.CurrentState.ModifyData(new ModifyDataEvent(sender, e));
		}

		private void dictationPriorityCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			ReportOptionsDialogContext.Instance.CurrentState.ModifyData(new ModifyDataEvent(sender, e));
		}

		/// <summary>
		/// Colours are not changed here; this only forwards the request to the current state.
		/// </summary>
		private void invertColorsItem_Click(Object sender, EventArgs e)
		{
			ReportOptionsDialogContext.Instance.CurrentState.InvertColors(new InvertColorsArgument(sender, e));
		}

		/// <summary>
		/// A right-click opens the invert-colours menu at the click point, in grid coordinates.
		/// </summary>
		private void examsTable_MouseDown(Object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this._invertColorsMenu.Show(this._examsTable, new Point(e.X, e.Y));
			}
		}

        /// <summary>
        /// Runs after the user resizes a column. It collects the widths of the five visible data
        /// columns and hands them to the controller. InitializeExamTable reads the same keys back
        /// through GetDefaultColumnWidths, and the AccessionNumber entry decides whether it uses
        /// the other four.
        /// </summary>
        private void examsTable_ColChange(Object sender, RowColEventArgs e)
        {
            Hashtable cwh = new Hashtable();
            cwh["StudyCode"] = this._examsTable.Cols["StudyCode"].Width;
            cwh["StudyName"] = this._examsTable.Cols["StudyName"].Width;
            cwh["DictationStatus"] = this._examsTable.Cols["DictationStatus"].Width;
            cwh["ReportAuthorName"] = this._examsTable.Cols["ReportAuthorName"].Width;
            cwh["AccessionNumber"] = this._examsTable.Cols["AccessionNumber"].Width;
            ReportOptionsDialogContext.Instance.Controller.SetDefaultColumnWidths(cwh);
        }

		/// <summary>
		/// The counter rises on entry and is reset only after ModifyExamSelection returns, so it
		/// counts SelChange events nested inside a state call that is still running. The eleventh
		/// nested entry throws ApplicationException instead of going deeper.
		/// </summary>
		private void examsTable_SelChange(Object sender, EventArgs eventArgs)
		{
			ReportOptionsDialogView.overflowCounter++;
			if (ReportOptionsDialogView.overflowCounter > 10)
			{
				throw new ApplicationException("Possible overflow detected!");
			}
			ReportOptionsDialogContext.Instance.CurrentState.ModifyExamSelection(new ModifyExamSelectionArgument(sender, eventArgs));
			ReportOptionsDialogView.overflowCounter = 0;
		}

		/// <summary>
		/// MouseUp on the grid also reports a selection change, without the counter, so a single
		/// click can reach ModifyExamSelection both from here and from SelChange.
		/// </summary>
		private void examsTable_SelChange_Mouse(Object sender, MouseEventArgs eventArgs)
		{
			ReportOptionsDialogContext.Instance.CurrentState.ModifyExamSelection(new ModifyExamSelectionArgument(sender, eventArgs));
		}

		/// <summary>
		/// An empty string clears the icon, as ErrorProvider does; any other text shows the icon
		/// next to the template combo with that text.
		/// </summary>
		public void SetErrorProvider(string text)
		{
		    this.errorProvider.SetError(this._reportTemplateCombo, text);
		}

		/// <summary>
		/// Sizes the grid to show the header row plus up to ten exams, then shifts everything below
		/// it by the same amount. For example, 3 exams with a row size of 20 give 20 × (3 + 1) + 30
		/// = 110; from the initial height of 74, that is a delta of 36, added to the exams group,
		/// the form and the tops of the details group, buttons, hint and collapse button. Above ten
		/// exams, the height stays at eleven rows and the grid scrolls.
		/// </summary>
		public void AdjustExamsTableHeight(int numberOfExams)
		{
			if (numberOfExams > 10)
			{
				numberOfExams = 10;
			}

			int oldHeight = _examsTable.Height;
			// The +1 is the fixed header row (Rows.Fixed = 1).
			int newHeight = _examsTable.Rows.DefaultSize * (numberOfExams + 1) + 30;
			this._examsTable.Height = newHeight;

			// The delta is taken from the current height, so a later call with a different count
			// corrects the earlier shift instead of adding to it.
			int delta = newHeight - oldHeight;

			this._examsGroup.Height += delta;
			this.Height += delta;
			this._extraGroup.Top += delta;

			this._newButton.Top += delta;
			this._cancelButton.Top += delta;
			this._hint.Top += delta;
			this._collapseButton.Top += delta;
		}

	    /// <summary>
	    /// Only the priority label depends on the mode: it has one text while digital dictation is
	    /// checked and another for every other mode.
	    /// </summary>
	    public void ChangeLanguageStrings()
	    {
			_dictationPriorityLabel.Text = _digitalRadio.Checked ? LR.GetString("LR_TRANS_PRIORITY") : LR.GetString("LR_CORR_PRIORITY");
	    }

		/// <summary>
		/// Hides or shows the details controls and shifts the layout by 388 pixels. Collapsing
		/// subtracts 388 from the details group height, the button and hint tops and the form
		/// height; expanding adds the same amounts back, so the two calls cancel out. The collapse
		/// button itself does not move.
		/// </summary>
		private void PerformCollapse(bool collapse)
		{
			if (collapse != _collapsed)
			{
				// Hide the report detail box stuff.
				this._dictationContextLabel.Visible = !collapse;
				this._dictationContextCombo.Visible = !collapse;
				this._dictationPriorityLabel.Visible = !collapse;
				this._dictationPriorityCombo.Visible = !collapse;
				this._typedRadio.Visible = !collapse;
				this._digitalRadio.Visible = !collapse;
				this._offlineRadio.Visible = !collapse;
				this._onlineRadio.Visible = !collapse;
				this._splitLine.Visible = !collapse;
				this._reportAuthor.Visible = !collapse;
				this._reportAuthorLabel.Visible = !collapse;
				this._reportTemplateCombo.Visible = !collapse;
				this._reportTemplateLabel.Visible = !collapse;
                // In an extended addendum, the panel behaviour controls do not exist, so this
                // block is skipped.
                if (!IsExtendedAddendum)
			    {
                    this._reportReviewerCombo.Visible = !collapse;
                    this._reportReviewerLabel.Visible = !collapse;

                    this._panelBehaviourCombo.Visible = !collapse;
                    this._panelBehaviourLabel.Visible = !collapse;

			    }
                this._typistsLabel.Visible = !collapse;
                this._typistsCombo.Visible = !collapse;

				int delta = collapse ? -388 : 388;
				this._extraGroup.Height += delta;

				this._newButton.Location = new Point(this._newButton.Location.X, this._newButton.Location.Y + delta);
				this._cancelButton.Location = new Point(this._cancelButton.Location.X, this._cancelButton.Location.Y + delta);
				this._hint.Location = new Point(this._hint.Location.X, this._hint.Location.Y + delta);
				this.Height += delta;

				// Tooltip text can be set only after the button has a handle; before that,
				// OnVisibleChanged sets it when the form is shown. The image and tooltip are
				// swapped to match the new state.
				if (collapse)
				{
					if (_collapseButton.IsHandleCreated)
					{
						_ttTip.SetBalloonText(_collapseButton, _collapseButton.Handle, LR.GetString("LR_DISPLAY"));
					}
					this._collapseButton.Image = ImpaxGraphics.GetBitmap("BMP_close_report_section.bmp", System.Drawing.Color.Cyan);
				}
				else
				{
					if (_collapseButton.IsHandleCreated)
					{
						_ttTip.SetBalloonText(_collapseButton, _collapseButton.Handle, LR.GetString("LR_HIDE"));
					}
					this._collapseButton.Image = ImpaxGraphics.GetBitmap("BMP_open_report_section.bmp", System.Drawing.Color.Cyan);
				}

				_collapsed = collapse;
			}
		}

		/// <summary>
		/// Swaps the grid's Normal and Highlight colour pairs; false restores the Normal colours
		/// set in InitializeComponent. It also updates the menu check mark and the field that
		/// InvertedColors returns.
		/// </summary>
		private void InvertColors(bool invert)
		{
			_invertColorsItem.Checked = invert;
			_invertedColors = invert;

			if (invert)
			{
				_examsTable.Styles["Normal"].BackColor = GuiColors.ButtonLightLineColor;
				_examsTable.Styles["Normal"].ForeColor = GuiColors.GridForeColor;
				_examsTable.Styles["Highlight"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
				_examsTable.Styles["Highlight"].ForeColor = CooperColors.White;
			}
			else
			{
				_examsTable.Styles["Normal"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
				_examsTable.Styles["Normal"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
				_examsTable.Styles["Highlight"].BackColor = GuiColors.ButtonLightLineColor;
				_examsTable.Styles["Highlight"].ForeColor = CooperColors.Black;
			}
		}

		/// <summary>
		/// Builds and lays out the controls by hand. Rows in the details group are chained: each
		/// label sits 30 pixels below the previous one, with its combo 180 pixels to the right, and
		/// the local variable prior tracks the last row placed. In an extended addendum, the typist
		/// row therefore moves up into the space of the missing type and panel rows.
		/// IsExtendedAddendum also picks the reviewer, template and form captions; the owner is the
		/// application form, and VisibleChanged is hooked last.
		/// </summary>
		private void InitializeComponent()
		{
			this._examsGroup = new GroupBox();
			this._examsTable = new C1FlexGrid();
			this._invertColorsItem = new MenuItem();
			this._invertColorsMenu = new ContextMenu();
			this._extraGroup = new GroupBox();
			this._typedRadio = new CooperRadioButton();
			this._digitalRadio = new CooperRadioButton();
			this._onlineRadio = new CooperRadioButton();
			this._offlineRadio = new CooperRadioButton();
			this._dictationContextLabel = new AutoSizeLabel();
			this._reportTemplateLabel = new AutoSizeLabel();
			this._reportTemplateCombo = new ComboBox();
            this._reportReviewerLabel = new AutoSizeLabel();
            this._reportReviewerCombo = new ComboBox();
            if (!this.IsExtendedAddendum)
            {
                this._reportTypeLabel = new AutoSizeLabel();
                this._reportTypeCombo = new ComboBox();
                this._panelBehaviourLabel = new AutoSizeLabel();
                this._panelBehaviourCombo = new ComboBox();
            }
			this._reportAuthorLabel = new AutoSizeLabel();
			this._dictationPriorityLabel = new AutoSizeLabel();
			this._dictationContextCombo = new ComboBox();
			this._reportAuthor = new AutoSizeLabel();
			this._dictationPriorityCombo = new ComboBox();
			this._newButton = new CooperButton();
			this._cancelButton = new CooperButton();
			this._collapseButton = new CooperButton();
			this._stickyPriorityButton = new CooperCheckBox();
			this._splitLine = new Label();
			this._typistsCombo = new ComboBox();
			this._typistsLabel = new AutoSizeLabel();
			this._hint = new AutoSizeLabel();
			((System.ComponentModel.ISupportInitialize)(this._examsTable)).BeginInit();
			this._examsGroup.SuspendLayout();
			this._extraGroup.SuspendLayout();
			this.SuspendLayout();

			this._ttTip = new CustomToolTip(ToolTipType.Normal);

			//this._examsGroup
			this._examsGroup.Controls.Add((System.Windows.Forms.Control)this._examsTable);
			this._examsGroup.Location = new System.Drawing.Point(8, 8);
			this._examsGroup.Name = "_examsGroup";
			this._examsGroup.Text = LR.GetString("LR_EXAMS_TO_INCLUDE");
			this._examsGroup.TabIndex = 1;
		    this._examsGroup.TabStop = false;
			this._examsGroup.Size = new System.Drawing.Size(720, 100);

			//this._examsTable
			this._examsTable.AllowDragging = AllowDraggingEnum.None;
			this._examsTable.AllowResizing = AllowResizingEnum.Columns;
			this._examsTable.AllowSorting = AllowSortingEnum.SingleColumn;
			this._examsTable.AllowAddNew = false;
			this._examsTable.AllowDelete = false;
			this._examsTable.AllowEditing = false;
			this._examsTable.Location = new System.Drawing.Point(8, 18);
			this._examsTable.ScrollBars = ScrollBars.Both;
			this._examsTable.TabIndex = 2;
			this._examsTable.ExtendLastCol = true;
			this._examsTable.AutoSearch = AutoSearchEnum.FromTop;
			this._examsTable.Styles.Normal.Trimming = StringTrimming.EllipsisCharacter;
			this._examsTable.Size = new System.Drawing.Size(704, 74);
			this._examsTable.FocusRect = FocusRectEnum.None;
			this._examsTable.SelectionMode = SelectionModeEnum.ListBox;
			this._examsTable.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this._examsTable.Rows.Fixed = 1;
			this._examsTable.Cols.Fixed = 0;
			this._examsTable.EditOptions -= EditFlags.MultiCheck;
			this._examsTable.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaBackground;
			this._examsTable.Styles["Normal"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this._examsTable.Styles["Normal"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this._examsTable.Styles["Normal"].Border.Width = 0;
			this._examsTable.Styles["Normal"].WordWrap = true;
			this._examsTable.Styles["Highlight"].ForeColor = GuiColors.GridForeColor;
			this._examsTable.Styles["Highlight"].BackColor = GuiColors.ButtonLightLineColor;
			this._examsTable.Styles["Editor"].BackColor = GuiColors.TextareaBackgroundEditingActive;
            this._examsTable.Styles["Editor"].ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            this._examsTable.Styles["Fixed"].BackColor = GuiColors.ConfigAreaBackground;
			this._examsTable.Styles["Fixed"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this._examsTable.Styles["Fixed"].WordWrap = true;
			this._examsTable.Styles["Highlight"].Font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold);
			this._examsTable.MouseDown += new MouseEventHandler(this.examsTable_MouseDown);
			this._examsTable.MouseUp += new MouseEventHandler(this.examsTable_SelChange_Mouse);
			this._examsTable.SelChange += new EventHandler(this.examsTable_SelChange);
		    this._examsTable.AfterResizeColumn += new RowColEventHandler(this.examsTable_ColChange);

			//this._invertColorsItem
			this._invertColorsItem.Index = 0;
			this._invertColorsItem.Click += new EventHandler(this.invertColorsItem_Click);
			this._invertColorsItem.Text = LR.GetString("LR_INVERT_COLORS_ET");

			//this._invertColorsMenu
			this._invertColorsMenu.MenuItems.AddRange(new MenuItem[] 
			{
				this._invertColorsItem
			});

			// this._collapseButton
			this._collapseButton.Size = new System.Drawing.Size(20, 20);
			this._collapseButton.Location = new System.Drawing.Point(690, 116);
			this._collapseButton.BackColor = CooperColors.Grey1;
			this._collapseButton.ForeColor = CooperColors.Grey4;
			this._collapseButton.Image = ImpaxGraphics.GetBitmap("BMP_open_report_section.bmp", System.Drawing.Color.Cyan);
			this._collapseButton.TabIndex = 3;
			this._collapseButton.Click += new EventHandler(this.collapseButton_Click);

			// this._extraGroup
			this._extraGroup.Size = new System.Drawing.Size(720, 421);
			this._extraGroup.Location = new System.Drawing.Point(8, 112);
			this._extraGroup.Controls.Add(this._typedRadio);
			this._extraGroup.Controls.Add(this._digitalRadio);
			this._extraGroup.Controls.Add(this._offlineRadio);
			this._extraGroup.Controls.Add(this._onlineRadio);
			this._extraGroup.Controls.Add(this._dictationContextLabel);
			this._extraGroup.Controls.Add(this._reportTemplateLabel);
			this._extraGroup.Controls.Add(this._reportTemplateCombo);
            this._extraGroup.Controls.Add(this._reportReviewerLabel);
            this._extraGroup.Controls.Add(this._reportReviewerCombo);
            if (!this.IsExtendedAddendum)
            {
                this._extraGroup.Controls.Add(this._reportTypeLabel);
                this._extraGroup.Controls.Add(this._reportTypeCombo);
                this._extraGroup.Controls.Add(this._panelBehaviourLabel);
                this._extraGroup.Controls.Add(this._panelBehaviourCombo);
            }
			this._extraGroup.Controls.Add(this._dictationPriorityLabel);
			this._extraGroup.Controls.Add(this._dictationContextCombo);
			this._extraGroup.Controls.Add(this._stickyPriorityButton);
			this._extraGroup.Controls.Add(this._dictationPriorityCombo);
			this._extraGroup.Controls.Add(this._reportAuthorLabel);
			this._extraGroup.Controls.Add(this._reportAuthor);
			this._extraGroup.Controls.Add(this._splitLine);
			this._extraGroup.Controls.Add(this._typistsLabel);
			this._extraGroup.Controls.Add(this._typistsCombo);
			this._extraGroup.Name = "_extraGroup";
			this._extraGroup.Text = LR.GetString("LR_DETAILS");
			this._extraGroup.TabIndex = 4;
		    this._extraGroup.TabStop = false;

			//this._typedRadio
			this._typedRadio.Name = "_typedRadio";
			this._typedRadio.Text = LR.GetString("LR_TYPED_REPORT");
			this._typedRadio.Location = new System.Drawing.Point(8, 18);
			this._typedRadio.Size = new System.Drawing.Size(400, 24);
			this._typedRadio.TabIndex = 5;
			this._typedRadio.CheckedChanged += new EventHandler(this.DictationMode_CheckedChanged);

			//this._digitalRadio
			this._digitalRadio.Name = "_digitalRadio";
			this._digitalRadio.Text = LR.GetString("LR_DIGITAL_DICTATION");
			this._digitalRadio.Location = new System.Drawing.Point(8, _typedRadio.Location.Y + 30);
			this._digitalRadio.Size = new System.Drawing.Size(400, 24);
			this._digitalRadio.TabIndex = 6;
			this._digitalRadio.CheckedChanged += new EventHandler(this.DictationMode_CheckedChanged);

			//this._offlineRadio
			this._offlineRadio.Name = "_offlineRadio";
			this._offlineRadio.Text = LR.GetString("LR_OFFLINE_RECOG");
			this._offlineRadio.Location = new System.Drawing.Point(8, _digitalRadio.Location.Y + 30);
			this._offlineRadio.Size = new System.Drawing.Size(400, 24);
			this._offlineRadio.TabIndex = 10;
			this._offlineRadio.CheckedChanged += new EventHandler(this.DictationMode_CheckedChanged);

			//this._onlineRadio
			this._onlineRadio.Name = "_onlineRadio";
			this._onlineRadio.Text = LR.GetString("LR_ONLINE_RECOG");
			this._onlineRadio.Location = new System.Drawing.Point(8, _offlineRadio.Location.Y + 30);
			this._onlineRadio.Size = new System.Drawing.Size(400, 24);
			this._onlineRadio.TabIndex = 9;
			this._onlineRadio.CheckedChanged += new EventHandler(this.DictationMode_CheckedChanged);

			//this._splitLine
			this._splitLine.Name = "_splitLine";
			this._splitLine.Location = new System.Drawing.Point(8, _onlineRadio.Location.Y + 30);
			this._splitLine.Size = new System.Drawing.Size(704, 2);
			this._splitLine.BackColor = CooperColors.Grey2;
			this._splitLine.TabIndex = 11;

			//this._speechContextLabel
			this._dictationContextLabel.Location = new System.Drawing.Point(8, _splitLine.Location.Y + 20);
			this._dictationContextLabel.Name = "speechContextLabel";
			this._dictationContextLabel.Text = LR.GetString("LR_SPEECH_CONTEXT");
			this._dictationContextLabel.TabIndex = 12;

			//this._dictationContextCombo
			this._dictationContextCombo.Location = new System.Drawing.Point(_dictationContextLabel.Location.X + 180, _dictationContextLabel.Location.Y);
			this._dictationContextCombo.Size = new System.Drawing.Size(260, 21);
			this._dictationContextCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this._dictationContextCombo.Name = "speechContext";
			this._dictationContextCombo.TabIndex = 13;
			this._dictationContextCombo.SelectedValueChanged += new EventHandler(this.dictationContextCombo_SelectedValueChanged);

			//this._dictationPriorityLabel
			this._dictationPriorityLabel.Name = "_dictationPriorityLabel";
			this._dictationPriorityLabel.Text = "Dictation priority";
			this._dictationPriorityLabel.Location = new System.Drawing.Point(8, _dictationContextLabel.Location.Y + 30);
			this._dictationPriorityLabel.TabIndex = 14;

			//this._dictationPriorityCombo
			this._dictationPriorityCombo.Name = "dictationPriority";
			this._dictationPriorityCombo.Location = new System.Drawing.Point(_dictationPriorityLabel.Location.X + 180, _dictationPriorityLabel.Location.Y);
			this._dictationPriorityCombo.Size = new System.Drawing.Size(260, 21);
			this._dictationPriorityCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this._dictationPriorityCombo.TabIndex = 15;
			this._dictationPriorityCombo.SelectedValueChanged += new EventHandler(this.dictationPriorityCombo_SelectedValueChanged);

			//this._stickyPriorityButton
			this._stickyPriorityButton.Size = new System.Drawing.Size(25, 25);
			this._stickyPriorityButton.Location = new System.Drawing.Point(_dictationPriorityCombo.Location.X + 270, _dictationPriorityCombo.Location.Y);
			this._stickyPriorityButton.BackColor = CooperColors.Grey1;
			this._stickyPriorityButton.ForeColor = CooperColors.Grey4;
			this._stickyPriorityButton.Appearance = Appearance.Button;
			this._stickyPriorityButton.Image = ImpaxGraphics.GetIcon("ICON_pin_out.ico").ToBitmap();
			this._stickyPriorityButton.Click += new EventHandler(this.stickyPriorityButton_Click);
			this._stickyPriorityButton.TabIndex = 16;

			//this._reportAuthorLabel
			this._reportAuthorLabel.Location = new System.Drawing.Point(8, _dictationPriorityLabel.Location.Y + 30);
			this._reportAuthorLabel.Name = "_reportAuthorLabel";
			this._reportAuthorLabel.Text = LR.GetString("LR_AUTHOR");
			this._reportAuthorLabel.TabIndex = 17;

			//this._reportAuthor
			this._reportAuthor.Location = new System.Drawing.Point(_reportAuthorLabel.Location.X + 180, _reportAuthorLabel.Location.Y);
			this._reportAuthor.Size = new System.Drawing.Size(260, 21);
			this._reportAuthor.Name = "_reportAuthor";
			this._reportAuthor.Text = "-";
			this._reportAuthor.TabIndex = 18;

		    Point prior;

		    prior = _reportAuthorLabel.Location;

            //this._reportReviewerLabel
            this._reportReviewerLabel.Location = new System.Drawing.Point(8, _reportAuthorLabel.Location.Y + 30);
            this._reportReviewerLabel.Name = "_reportReviewerLabel";
            if (this.IsExtendedAddendum)
            {
                this._reportReviewerLabel.Text = LR.GetString("LR_ADDENDUM_REVIEWER");
            }
            else
            {
                this._reportReviewerLabel.Text = LR.GetString("LR_REPORT_REVIEWER");
            }
            this._reportReviewerLabel.TabIndex = 19;

            this._reportReviewerCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._reportReviewerCombo.Name = "_reportReviewerCombo";
            this._reportReviewerCombo.Location = new System.Drawing.Point(_reportReviewerLabel.Location.X + 180, _reportReviewerLabel.Location.Y);
            this._reportReviewerCombo.Size = new System.Drawing.Size(260, 21);
            this._reportReviewerCombo.TabIndex = 20;
            this._reportReviewerCombo.SelectedValueChanged += new EventHandler(this.reportReviewerCombo_SelectedValueChanged);

            prior = _reportReviewerLabel.Location;

			//this._reportTemplateLabel
            this._reportTemplateLabel.Location = new System.Drawing.Point(8, prior.Y + 30);
			this._reportTemplateLabel.Name = "_reportTemplateLabel";
		    if (this.IsExtendedAddendum)
		    {
                this._reportTemplateLabel.Text = LR.GetString("LR_ADDENDUM_TEMPLATE");
		    }
		    else
		    {
                this._reportTemplateLabel.Text = LR.GetString("LR_REPORT_TEMPLATE");
		    }
			this._reportTemplateLabel.TabIndex = 21;

			//this._reportTemplateCombo
			this._reportTemplateCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this._reportTemplateCombo.Name = "_reportTemplateCombo";
			this._reportTemplateCombo.Location = new System.Drawing.Point(_reportTemplateLabel.Location.X + 180, _reportTemplateLabel.Location.Y);
			this._reportTemplateCombo.Size = new System.Drawing.Size(260, 21);
			this._reportTemplateCombo.TabIndex = 22;
			this._reportTemplateCombo.SelectedValueChanged += new EventHandler(this.reportTemplateCombo_SelectedValueChanged);

            prior = _reportTemplateLabel.Location;

            if (!this.IsExtendedAddendum)
            {

                //this._reportTypeLabel
                this._reportTypeLabel.Location = new System.Drawing.Point(8, prior.Y + 30);
                this._reportTypeLabel.Name = "_reportTypeLabel";
                this._reportTypeLabel.Text = LR.GetString("LR_REPORT_TYPE");
                this._reportTypeLabel.TabIndex = 23;

                //this._reportTypeCombo
                this._reportTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                this._reportTypeCombo.Name = "_reportTypeCombo";
                this._reportTypeCombo.Location = new System.Drawing.Point(_reportTypeLabel.Location.X + 180, _reportTypeLabel.Location.Y);
                this._reportTypeCombo.Size = new System.Drawing.Size(260, 21);
                this._reportTypeCombo.TabIndex = 24;
                this._reportTypeCombo.SelectedValueChanged += new EventHandler(this.reportTypeCombo_SelectedValueChanged);


                //this._panelBehaviourLabel
                this._panelBehaviourLabel.Location = new System.Drawing.Point(8, _reportTypeLabel.Location.Y + 30);
                this._panelBehaviourLabel.Name = "_panelBehaviourLabel";
                this._panelBehaviourLabel.Text = LR.GetString("LR_REPORT_PANEL");
                this._panelBehaviourLabel.TabIndex = 25;

                //this._panelBehaviourCombo
                this._panelBehaviourCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                this._panelBehaviourCombo.Location = new System.Drawing.Point(_panelBehaviourLabel.Location.X + 180, _panelBehaviourLabel.Location.Y);
                this._panelBehaviourCombo.Size = new System.Drawing.Size(260, 21);
                this._panelBehaviourCombo.Name = "_panelBehaviourCombo";
                this._panelBehaviourCombo.TabIndex = 26;
                this._panelBehaviourCombo.SelectedValueChanged += new EventHandler(this.panelBehaviourCombo_SelectedValueChanged);

                prior = _panelBehaviourLabel.Location;

            }

			//this._typistsLabel
            this._typistsLabel.Location = new System.Drawing.Point(8, prior.Y + 30);
			this._typistsLabel.Name = "_typistsLabel";
			this._typistsLabel.Text = LR.GetString("LR_TRANSCRIPTIONIST");
			this._typistsLabel.TabIndex = 27;

			//this._typistsCombo
			this._typistsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this._typistsCombo.Name = "_typistsCombo";
			this._typistsCombo.Location = new System.Drawing.Point(_typistsLabel.Location.X + 180, _typistsLabel.Location.Y);
			this._typistsCombo.Size = new System.Drawing.Size(260, 21);
			this._typistsCombo.TabIndex = 28;


			//this._hint
			this._hint.Name = "_hint";
			this._hint.Location = new System.Drawing.Point(8, 537);
			this._hint.TabIndex = 27;
			this._hint.Text = LR.GetString("LR_REPORT_OPTIONS_HINT");

			//this._newButton
			this._newButton.Name = "_newButton";
			this._newButton.Text = "newButton";
			this._newButton.Location = new System.Drawing.Point(8, 559);
			this._newButton.Size = new System.Drawing.Size(100, 23);
			this._newButton.TabIndex = 28;
			this._newButton.ForeColor = CooperColors.Grey4;
			this._newButton.BackColor = CooperColors.Grey1;
			this._newButton.Click += new EventHandler(this.ButtonOk_Click);
			this._newButton.DialogResult = DialogResult.OK;

			//this._cancelButton
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Text = LR.GetString("LR_CANCEL");
			this._cancelButton.Location = new System.Drawing.Point(628, 559);
			this._cancelButton.Size = new System.Drawing.Size(100, 23);
			this._cancelButton.TabIndex = 30;
			this._cancelButton.ForeColor = CooperColors.Grey4;
			this._cancelButton.BackColor = CooperColors.Grey1;
			this._cancelButton.Click += new EventHandler(this.ButtonCancel_Click);
			this._cancelButton.DialogResult = DialogResult.Cancel;

			//ReportOptionsView
			this.ClientSize = new System.Drawing.Size(736, 599);
			this.Controls.Add(this._collapseButton);
			this.Controls.Add(this._examsGroup);
			this.Controls.Add(this._extraGroup);
			this.Controls.Add(this._newButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._hint);
			this.Name = "ReportOptionsDialogView";
            if (this.IsExtendedAddendum)
            {
                this.Text = LR.GetString("LR_ADDENDUM_OPTIONS");
            }
            else
            {
                this.Text = LR.GetString("LR_REPORTING_OPTIONS");
            }

			((System.ComponentModel.ISupportInitialize)(this._examsTable)).EndInit();
			this._extraGroup.ResumeLayout(false);
			this._examsGroup.ResumeLayout(false);

			this.ForeColor = GuiColors.TextareaText;
			this.BackColor = GuiColors.TextareaBackground;
		    this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ControlBox = true;
			this.ShowInTaskbar = false;
			this.Owner = ViewRegistry.Instance.ApplicationForm;
			this.ResumeLayout(false);
			this.VisibleChanged += new EventHandler(this.OnVisibleChanged);
		}

		/// <summary>
		/// Only the tooltip and the error provider are released here explicitly. The controls are
		/// released by the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Setting the field to null after disposal lets a second call skip the tooltip.
				if (this._ttTip != null)
				{
					this._ttTip.Dispose();
					this._ttTip = null;
				}
				this.errorProvider.Dispose();
			}
			// The base form releases the child controls and its own resources, so it runs whether
			// or not disposing is true.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Balloon tooltips need native handles, which exist once the form is shown, so both texts
		/// are set each time the form becomes visible; the collapse text is chosen from the current
		/// _collapsed value.
		/// </summary>
		protected void OnVisibleChanged(Object sender, EventArgs eventArgs)
		{
			if (this.Visible)
			{
				if (this._stickyPriorityButton.IsHandleCreated)
				{
					_ttTip.SetBalloonText(_stickyPriorityButton, _stickyPriorityButton.Handle, LR.GetString("LR_STICKY_PRIORITY_BUTTON"));
				}
				if (_collapseButton.IsHandleCreated)
				{
					_ttTip.SetBalloonText(_collapseButton, _collapseButton.Handle, _collapsed ? LR.GetString("LR_DISPLAY") : LR.GetString("LR_HIDE"));
				}
			}
		}

		/// <summary>
		/// Writes the choices under fixed keys: the mode from the selectedDictationMode field, the
		/// SelectedValue of each combo that exists (type and panel are absent in an extended
		/// addendum), the CacheIndex of each selected exam row as an int array, and the typist
		/// value. The combo values are stored as bound, not as the parsed ints that the properties
		/// return.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("DictationMode", this.selectedDictationMode);

			if (this._dictationContextCombo != null)
			{
				info.AddValue("DictationContext", this._dictationContextCombo.SelectedValue);
			}
			if (this._reportTemplateCombo != null)
			{
				info.AddValue("ReportTemplate", this._reportTemplateCombo.SelectedValue);
			}
			if (this._reportReviewerCombo != null)
			{
                info.AddValue("ReportReviewerKey", this._reportReviewerCombo.SelectedValue);
			}
			if (this._reportTypeCombo != null)
			{
                info.AddValue("ReportType", this._reportTypeCombo.SelectedValue);
			}
			if (this._dictationPriorityCombo != null)
			{
				info.AddValue("DictationPriority", this._dictationPriorityCombo.SelectedValue);
			}
			if (this._panelBehaviourCombo != null)
			{
				info.AddValue("CurrentPanelBehaviour", this._panelBehaviourCombo.SelectedValue);
			}
			ArrayList selectedExams = new ArrayList();
			// CacheIndex is the hidden column set up in InitializeExamTable; each selected row's
			// value is parsed to int, so a non-numeric value throws here.
			foreach (Row selRow in this.ExamsTable.Rows.Selected)
			{
                selectedExams.Add(Int32.Parse(selRow["CacheIndex"].ToString()));
			}
			info.AddValue("SelectedExams", selectedExams.ToArray(typeof(int)));

			info.AddValue("Typist", this._typistsCombo.SelectedValue);
		}
    
		/// <summary>
		/// Shows the pin-in icon while the button is pressed and pin-out otherwise; each call
		/// creates fresh bitmaps.
		/// </summary>
		private void AdjustStickyPriorityIcon()
		{
			this._stickyPriorityButton.Image = this._stickyPriorityButton.Checked ? ImpaxGraphics.GetIcon("ICON_pin_in.ico").ToBitmap() : ImpaxGraphics.GetIcon("ICON_pin_out.ico").ToBitmap();
		}

		/// <summary>
		/// The table must contain every column named below, or its Cols lookup fails. The method
		/// resets the shared counter, sizes the grid to the row count, binds the data, hides the
		/// key columns, then sets captions and widths.
		/// </summary>
		public void InitializeExamTable(DataTable examsdata)
		{
			ArgumentValidation.ThrowIfNull("examsdata", examsdata);
			
			ReportOptionsDialogView.overflowCounter = 0;
			this.AdjustExamsTableHeight(examsdata.Rows.Count);
			this._examsTable.DataSource = examsdata;
			this._examsTable.Cols["CacheIndex"].Visible = false;
			this._examsTable.Cols["StudyKey"].Visible = false;
			this._examsTable.Cols["DictationKey"].Visible = false;
			this._examsTable.Cols["ReportKey"].Visible = false;
			this._examsTable.Cols["ReportAuthorCode"].Visible = false;
            this._examsTable.Cols["ReportAuthorInitials"].Visible = false;
            this._examsTable.Cols["StudyPriority"].Visible = false;


            this._examsTable.Cols["AccessionNumber"].Caption = LR.GetString("LR_ACC_NUMBER");
            this._examsTable.Cols["AccessionNumber"].Visible = ShowAccessionNumberColumn();

            this._examsTable.Cols["StudyCode"].Caption = LR.GetString("LR_CODE");
			this._examsTable.Cols["StudyName"].Caption = LR.GetString("LR_NAME");
			this._examsTable.Cols["DictationStatus"].Caption = LR.GetString("LR_STATUS");
			this._examsTable.Cols["ReportAuthorName"].Caption = LR.GetString("LR_AUTHOR");

            // Stored widths replace the defaults of 65, 165, 85 and 135 only when is_7xx is true,
            // that is, when the store has an AccessionNumber entry; the accession width is taken
            // whenever present and defaults to 60. For example, a stored StudyCode of 90 without
            // AccessionNumber gives 65; with AccessionNumber 70 present, it gives 90 and 70.
            // Values are parsed from ToString, so both ints and numeric strings work.
            Hashtable cwh = ReportOptionsDialogContext.Instance.Controller.GetDefaultColumnWidths();
            bool is_7xx = cwh.Contains("AccessionNumber");
            this._examsTable.Cols["StudyCode"].Width = cwh.ContainsKey("StudyCode") && is_7xx ? Int32.Parse(cwh["StudyCode"].ToString()) : 65;
            this._examsTable.Cols["StudyName"].Width = cwh.ContainsKey("StudyName") && is_7xx ? Int32.Parse(cwh["StudyName"].ToString()) : 165;
            this._examsTable.Cols["DictationStatus"].Width = cwh.ContainsKey("DictationStatus") && is_7xx ? Int32.Parse(cwh["DictationStatus"].ToString()) : 85;
            this._examsTable.Cols["ReportAuthorName"].Width = cwh.ContainsKey("ReportAuthorName") && is_7xx ? Int32.Parse(cwh["ReportAuthorName"].ToString()) : 135;
            this._examsTable.Cols["AccessionNumber"].Width = cwh.ContainsKey("AccessionNumber") ? Int32.Parse(cwh["AccessionNumber"].ToString()) : 60;
    }

        /// <summary>
        /// True only when the machine-wide registry value ShowAccessionNumberColumn under the key
        /// opened below is the string "Yes" in exactly that case; a missing key or value, another
        /// value type, or any exception gives false.
        /// </summary>
        private bool ShowAccessionNumberColumn()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Telrarix\\"))
                {
                    if (key != null)
                    {
                        object o = key.GetValue("ShowAccessionNumberColumn");
                        if (o is String && (o as string) == "Yes")
                        {
                            return true;
                        }
                    }                    
                }
            }
            catch { }

            return false;
        }

		/// <summary>
		/// Binds the array and names the ComboItem properties used for display text and value; the
		/// setters compare against ValueMember. A null array throws before the try, and binding
		/// errors are shown in a message box instead of being thrown. The SelectedValueChanged
		/// handler is already attached, so a selection change caused by binding also reaches
		/// ModifyData on the state.
		/// </summary>
		public void InitializeDictationContexts(ComboItem[] dictationContexts)
		{
			ArgumentValidation.ThrowIfNull("dictationContexts", dictationContexts);

			try
			{
				this._dictationContextCombo.DataSource = dictationContexts;
				this._dictationContextCombo.DisplayMember = "DisplayMember";
				this._dictationContextCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
				MessageBox.Show("InitializeDictationContexts: " + ex.Message);
			}
		}

		/// <summary>
		/// Same binding pattern as InitializeDictationContexts, for the priority list read by
		/// SelectedDictationPriorityValue.
		/// </summary>
		public void InitializeDictationPriorities(ComboItem[] dictationPriorities)
		{
			ArgumentValidation.ThrowIfNull("dictationPriorities", dictationPriorities);

			try
			{
				this._dictationPriorityCombo.DataSource = dictationPriorities;
				this._dictationPriorityCombo.DisplayMember = "DisplayMember";
				this._dictationPriorityCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
				MessageBox.Show("InitializeDictationPriorities: " + ex.Message);
			}
		}

	    public void InitializeReportReviewers(ComboItem[] reportReviewers)
	    {
	        ArgumentValidation.ThrowIfNull("reportReviewers", reportReviewers);

	        try
	        {
	            this._reportReviewerCombo.DataSource = reportReviewers;
	            this._reportReviewerCombo.DisplayMember = "DisplayMember";
	            this._reportReviewerCombo.ValueMember = "ValueMember";
	        }
	        catch (Exception ex)
	        {
	            MessageBox.Show("InitializeReportReviewers: " + ex.Message);
	        }
    	}

		public void InitializeReportTemplates(ComboItem[] reportTemplates)
		{
			ArgumentValidation.ThrowIfNull("reportTemplates", reportTemplates);

			try
			{
				this._reportTemplateCombo.DataSource = reportTemplates;
				this._reportTemplateCombo.DisplayMember = "DisplayMember";
				this._reportTemplateCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
				MessageBox.Show("InitializeReportTemplates: " + ex.Message);
			}
		}

		/// <summary>
		/// Same binding pattern; the report type and panel behaviour combos exist only when
		/// IsExtendedAddendum was false at construction.
		/// </summary>
		public void InitializeReportTypes(ComboItem[] reportTypes)
		{
			ArgumentValidation.ThrowIfNull("reportTypes", reportTypes);

			try
			{
				this._reportTypeCombo.DataSource = reportTypes;
				this._reportTypeCombo.DisplayMember = "DisplayMember";
				this._reportTypeCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
				MessageBox.Show("InitializeReportTypes: " + ex.Message);
			}
		}

		public void InitializePanelBehaviours(ComboItem[] panelBehaviours)
		{
			ArgumentValidation.ThrowIfNull("panelBehaviours", panelBehaviours);

			try
			{
				this._panelBehaviourCombo.DataSource = panelBehaviours;
				this._panelBehaviourCombo.DisplayMember = "DisplayMember";
				this._panelBehaviourCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
				MessageBox.Show("InitializePanelBehaviours: " + ex.Message);
			}
		}

		/// <summary>
		/// Same binding pattern, for the typist list; this combo has no SelectedValueChanged
		/// handler, so changes reach the state only when SelectedTypistValue is read.
		/// </summary>
		public void InitializeTypists(ComboItem[] typists)
		{
			ArgumentValidation.ThrowIfNull("typists", typists);

			try
			{
				this._typistsCombo.DataSource = typists;
				this._typistsCombo.DisplayMember = "DisplayMember";
				this._typistsCombo.ValueMember = "ValueMember";
			}
			catch (Exception ex)
			{
				MessageBox.Show("InitializeTypists: " + ex.Message);
			}
		}

		/// <summary>
		/// Shows this view and returns the user's disposition.
		/// </summary>
		/// <returns>The user's intent when dismissing the form, e.g. OK, Cancel, etc.</returns>
		public DialogResult DoShow()
		{
			// Blocks until the dialog closes, with the application form as owner, the same form
			// that InitializeComponent sets as Owner.
			return ShowDialog(ViewRegistry.Instance.ApplicationForm);
		}
	}
}
