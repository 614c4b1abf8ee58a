/*
 * Hosts three child controls side by side: permissions on the left, operations in the middle and
 * study rules on the right. Events from each child enter a private handler, which stamps
 * ContainerName as "StudyBasedContainer" and calls the matching On method, which raises the public
 * event if anyone subscribed. Validation results from the children pass through
 * ChildControlValidated, which maps the reporting list to its column, sets or clears that column's
 * error icon, and then re-raises ControlValidated. After ShutDown the child fields are null, so
 * later calls to LoadData or HasValidationErrors would dereference null.
 */
using System;
using System.Text;
using System.Windows.Forms;

using ZenlaDex.Security;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.ConfigArea
{
	public class StudyBasedTabControl : ThreeColumnView
	{

		/// <summary>
		/// Public events raised by the On methods below; the forwarded args always carry
		/// ContainerName "StudyBasedContainer".
		/// </summary>
		public event AccessControlEventHandler PermissionChanged;
		public event AccessControlEventHandler PermissionAdded;
		public event AccessControlEventHandler PermissionEdited;
		public event AccessControlEventHandler PermissionDeleted;
		public event AccessControlEventHandler OperationStateChanged;

		public event AccessControlEventHandler StudyRuleAdded;
		public event AccessControlEventHandler StudyRuleEdited;
		public event AccessControlEventHandler StudyRuleDeleted;

		public event AccessControlEventHandler ChangeRole;
		public event AccessControlEventHandler OperationsReportRequested;

		#region Validaiton Event
		/// <summary>
		/// Raised from ChildControlValidated only after the matching column's error icon has been
		/// updated.
		/// </summary>
		public event ValidationHandler ControlValidated;
		#endregion

		private PermissionsControl permissionsControl;
		private StudyRulesControl studyRulesControl;
		private OperationsControl operationsControl;
		
		/// <summary>
		/// One provider for the whole tab, with a separate error per child control.
		/// </summary>
		private ErrorProvider errorProvider;

		public StudyBasedTabControl()
		{
			// Must run first: the child controls and the error provider are created inside
			// InitializeComponent, and the lines below dereference them.
			InitializeComponent();

			permissionsControl.FunctionType = FunctionType.StudyBased;			
			operationsControl.FunctionType = FunctionType.StudyBased;

			errorProvider.Icon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico");
			errorProvider.SetIconAlignment(permissionsControl, ErrorIconAlignment.TopRight);
			errorProvider.SetIconAlignment(studyRulesControl, ErrorIconAlignment.TopRight);
			errorProvider.SetIconAlignment(operationsControl, ErrorIconAlignment.TopRight);
		}

		/// <summary>
		/// Despite its name this is a plain method taking a model. It refreshes the permission
		/// navigator and reloads only the operations column; permissions and study rules keep their
		/// current data.
		/// </summary>
		public void StudyBasedTabControl_GotFocus(AccessControlModel model)
		{
			permissionsControl.SetNavigatorForFunction();
			operationsControl.LoadData(model, "StudyBasedContainer");
		}

		/// <summary>
		/// Verify the data validation
		/// </summary>
		/// <returns></returns>
		public bool HasValidationErrors()
		{
			// Returns true at the first failing check. The operations check and the rule-count
			// check apply only when at least one permission exists. For example, two permissions
			// and zero study rules give true even if no child reports an error, while zero
			// permissions and zero rules pass both of those checks.
			if (permissionsControl.HasValidationErrors())
				return true;

			if ((permissionsControl.Count > 0)
				&& operationsControl.HasValidationErrors())
				return true;

			if ((permissionsControl.Count > 0) && studyRulesControl.GetStudyRules().Count == 0)
				return true;

			if (studyRulesControl.HasValidationErrors())
				return true;

			return false;
		}

		public void LoadData(AccessControlModel model)
		{
			// An empty string clears a column's error, so icons left from a previously loaded
			// model do not carry over.
			errorProvider.SetError(permissionsControl, "");
			errorProvider.SetError(operationsControl, "");
			errorProvider.SetError(studyRulesControl, "");

			permissionsControl.LoadData(model);
			// Uses the same container name that the handlers stamp onto forwarded events.
			operationsControl.LoadData(model, "StudyBasedContainer");
			studyRulesControl.LoadData(model);
		}

		public void LoadStudyRulesData(AccessControlModel model)
		{
			studyRulesControl.LoadData(model);
		}

		public void LoadOperationsData(AccessControlModel model)
		{
			operationsControl.LoadData(model, "StudyBasedContainer");
		}

		public override void ShutDown()
		{
			// Any exception goes to HandleShutDownException, and every step after the throwing
			// one, including base.ShutDown, is skipped.
			try
			{
				
				if (permissionsControl != null)
				{
					// Removing with a new delegate works because delegates compare equal by target
					// and method. These lines must mirror the subscriptions in
					// InitializeComponent, so a handler added there needs a matching removal here.
					permissionsControl.PermissionEdited -= new AccessControlEventHandler(permissionsControl_PermissionEdited);
					permissionsControl.BeforePermissionCopied -= new AccessControlEventHandler(permissionsControl_BeforePermissionCopied);
					permissionsControl.OperationsReportRequested -= new AccessControlEventHandler(permissionsControl_OperationsReportRequested);
					permissionsControl.PermissionAdded -= new AccessControlEventHandler(permissionsControl_PermissionAdded);
					permissionsControl.PermissionDeleted -= new AccessControlEventHandler(permissionsControl_PermissionDeleted);
					permissionsControl.PermissionChanged -= new AccessControlEventHandler(permissionsControl_PermissionChanged);
					permissionsControl.ChangeRole -= new AccessControlEventHandler(permissionsControl_ChangeRole);
					permissionsControl.ControlValidated -= new ValidationHandler(ChildControlValidated);

					permissionsControl.PermissionChanging -= new System.ComponentModel.CancelEventHandler(permissionsControl_PermissionChanging);
				}

				if (studyRulesControl != null)
				{
					studyRulesControl.StudyRuleAdded -= new AccessControlEventHandler(studyRulesControl_StudyRuleAdded);
					studyRulesControl.StudyRuleEdited -= new AccessControlEventHandler(studyRulesControl_StudyRuleEdited);
					studyRulesControl.StudyRuleDeleted -= new AccessControlEventHandler(studyRulesControl_StudyRuleDeleted);
					studyRulesControl.ControlValidated -= new ValidationHandler(ChildControlValidated);

					studyRulesControl.StudyRuleChanging -= new System.ComponentModel.CancelEventHandler(studyRulesControl_StudyRuleChanging);
				}

				if (operationsControl != null)
				{
					operationsControl.OperationStateChanged -= new AccessControlEventHandler(operationsControl_OperationStateChanged);
					operationsControl.ControlValidated -= new ValidationHandler(ChildControlValidated);
				}

				// Children are shut down only after they are unhooked, so nothing they raise while
				// closing reaches this control's handlers.
				if (permissionsControl != null)
					permissionsControl.ShutDown();
				if (studyRulesControl != null)
					studyRulesControl.ShutDown();
				if (operationsControl != null)
					operationsControl.ShutDown();
				if (errorProvider != null)
					errorProvider.Dispose();

				permissionsControl = null;
				studyRulesControl = null;
				operationsControl = null;
				errorProvider = null;


				// Called last, after the child fields are cleared.
				base.ShutDown();
			}
			catch (Exception e)
			{
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}

		/// <summary>
		/// Designer layout: panels at x 0, 312 and 625, each 665 pixels high, hold the permissions,
		/// operations and study-rule controls. This method also subscribes every child event
		/// handler that ShutDown later removes.
		/// </summary>
		private void InitializeComponent()
		{
			this.permissionsControl = new ZenlaDex.ConfigArea.PermissionsControl();
			this.studyRulesControl = new ZenlaDex.ConfigArea.StudyRulesControl();
			this.operationsControl = new ZenlaDex.ConfigArea.OperationsControl(FunctionType.StudyBased);
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.panelLeft.SuspendLayout();
			this.panelMiddle.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.permissionsControl);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(312, 665);
			// 
			// panelMiddle
			// 
			this.panelMiddle.Controls.Add(this.operationsControl);
			this.panelMiddle.Location = new System.Drawing.Point(312, 0);
			this.panelMiddle.Name = "panelMiddle";
			this.panelMiddle.Size = new System.Drawing.Size(313, 665);
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.studyRulesControl);
			this.panelRight.Location = new System.Drawing.Point(625, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(312, 665);
			// 
			// permissionsControl
			// 
			this.permissionsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.permissionsControl.ComponentName = null;
			this.permissionsControl.ContainerDetail = null;
			this.permissionsControl.Location = new System.Drawing.Point(18, 16);
			this.permissionsControl.Name = "permissionsControl";
			this.permissionsControl.Size = new System.Drawing.Size(280, 500);
			this.permissionsControl.TabIndex = 0;
			this.permissionsControl.PermissionEdited += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.permissionsControl_PermissionEdited);
            this.permissionsControl.BeforePermissionCopied += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.permissionsControl_BeforePermissionCopied);
            this.permissionsControl.OperationsReportRequested += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.permissionsControl_OperationsReportRequested);
			this.permissionsControl.PermissionAdded += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.permissionsControl_PermissionAdded);
			this.permissionsControl.PermissionDeleted += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.permissionsControl_PermissionDeleted);
			this.permissionsControl.PermissionChanged += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.permissionsControl_PermissionChanged);
			this.permissionsControl.ChangeRole += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.permissionsControl_ChangeRole);
			this.permissionsControl.ControlValidated += new ValidationHandler(this.ChildControlValidated);
            this.permissionsControl.PermissionChanging += new System.ComponentModel.CancelEventHandler(this.permissionsControl_PermissionChanging);
			// 
			// studyRulesControl
			// 
			this.studyRulesControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.studyRulesControl.ComponentName = null;
			this.studyRulesControl.ContainerDetail = null;
			this.studyRulesControl.Location = new System.Drawing.Point(10, 16);
			this.studyRulesControl.Name = "studyRulesControl";
			this.studyRulesControl.Size = new System.Drawing.Size(288, 400);
			this.studyRulesControl.TabIndex = 0;
			this.studyRulesControl.StudyRuleAdded += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.studyRulesControl_StudyRuleAdded);
			this.studyRulesControl.StudyRuleEdited += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.studyRulesControl_StudyRuleEdited);
			this.studyRulesControl.StudyRuleDeleted += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.studyRulesControl_StudyRuleDeleted);
			this.studyRulesControl.ControlValidated += new ValidationHandler(this.ChildControlValidated);
            this.studyRulesControl.StudyRuleChanging += new System.ComponentModel.CancelEventHandler(this.studyRulesControl_StudyRuleChanging);
			// 
			// operationsControl
			// 
			this.operationsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.operationsControl.ComponentName = null;
			this.operationsControl.ContainerDetail = null;
			this.operationsControl.Location = new System.Drawing.Point(9, 16);
			this.operationsControl.Name = "operationsControl";
			this.operationsControl.Size = new System.Drawing.Size(288, 638);
			this.operationsControl.TabIndex = 0;
			this.operationsControl.OperationStateChanged += new ZenlaDex.ConfigArea.AccessControlEventHandler(this.operationsControl_OperationStateChanged);
			this.operationsControl.ControlValidated += new ValidationHandler(this.ChildControlValidated);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// StudyBasedTabControl
			// 
			this.MinWidth = 312;
			this.Name = "StudyBasedTabControl";
			this.Size = new System.Drawing.Size(936, 665);
			this.panelLeft.ResumeLayout(false);
			this.panelMiddle.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Protected Methods

		/// <summary>
		/// Issues the permission changed event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnPermissionChanged(AccessControlEventArgs e)
		{
            // The null check skips raising when there are no subscribers; the other On methods
            // follow the same pattern.
            if (null != PermissionChanged)
            {
				PermissionChanged(this, e);
            }
		}

		/// <summary>
		/// Issues the permission added event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnPermissionAdded(AccessControlEventArgs e)
		{
			if (null != PermissionAdded)
			{
				PermissionAdded(this, e);
			}
		}

		/// <summary>
		/// Issues the permission edited event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnPermissionEdited(AccessControlEventArgs e)
		{
			if (null != PermissionEdited)
			{
				PermissionEdited(this, e);
			}
		}

		/// <summary>
		/// Issues the permission deleted event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnPermissionDeleted(AccessControlEventArgs e)
		{
			// Before raising, each of the three lists is reported through ChildControlValidated
			// with a null message, so all three columns' error icons are refreshed together. The
			// operations grid falls into the else branch of the name mapping.
			ChildControlValidated(this, ValidationHelper.FillEventArgs(permissionsControl.PermissionsListBox, null));
			ChildControlValidated(this, ValidationHelper.FillEventArgs(operationsControl.OperationsGrid, null));
			ChildControlValidated(this, ValidationHelper.FillEventArgs(studyRulesControl.StudyRulesListBox, null));
			if (null != PermissionDeleted)
			{
				PermissionDeleted(this, e);
			}
		}

		/// <summary>
		/// Issues the operation state changed event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnOperationStateChanged(AccessControlEventArgs e)
		{
			if (null != OperationStateChanged)
			{
				OperationStateChanged(this, e);
			}
		}

		/// <summary>
		/// Issues the study rule added event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnStudyRuleAdded(AccessControlEventArgs e)
		{
			if (null != StudyRuleAdded)
			{
				StudyRuleAdded(this, e);
			}
		}

		/// <summary>
		/// Issues the study rule edited event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnStudyRuleEdited(AccessControlEventArgs e)
		{
			if (null != StudyRuleEdited)
			{
				StudyRuleEdited(this, e);
			}
		}

		/// <summary>
		/// Issues the study rule deleted event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnStudyRuleDeleted(AccessControlEventArgs e)
		{
			if (null != StudyRuleDeleted)
			{
				StudyRuleDeleted(this, e);
			}
		}

		/// <summary>
		/// Issues the change role event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnChangeRole(AccessControlEventArgs e)
		{
			if (null != ChangeRole)
			{
				ChangeRole(this, e);
			}
		}

		/// <summary>
		/// Issues the operations report requested event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnOperationsReportRequested(AccessControlEventArgs e)
		{
			if (null != OperationsReportRequested)
			{
				OperationsReportRequested(this, e);
			}
		}

		#region Validation Protected Methods
		/// <summary>
		/// Issues the control validated event
		/// </summary>
		/// <param name="e">Source of the event</param>
		protected void OnControlValidated(ValidationEventArgs e)
		{
			if (null != ControlValidated)
			{
				ControlValidated(this, e);
			}
		}
		#endregion
		#endregion

		#region Event Handlers of this class


		/// <summary>
		/// When the PermissionsControl's PermissionChanged event is handled, we filling the event argument with the ContainerName
		/// and then raising the event.
		/// </summary>
		/// <param name="sender">PermissionsControl</param>
		/// <param name="e">AccessControlEventArgs</param>
		private void permissionsControl_PermissionChanged(Object sender, AccessControlEventArgs e)
		{
			// Stamped before raising, so subscribers see the container name.
			e.ContainerName = "StudyBasedContainer";
			OnPermissionChanged(e);

			// If there is no study rule defined and the permission is not empty then set the study rule
			// list as invalid
			if (studyRulesControl.GetStudyRules().Count == 0 && e.Permission != null)
			{
				ChildControlValidated(this, ValidationHelper.FillEventArgs(studyRulesControl.StudyRulesListBox,
					ZenlaDex.LanguageResources.LR.GetString("LR_AT_LEAST_ONE_ACCESS_RULE_MUST_EXIST")));
			}
		}

		private void permissionsControl_PermissionAdded(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnPermissionAdded(e);
		}

		private void permissionsControl_PermissionDeleted(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnPermissionDeleted(e);
		}

		private void permissionsControl_PermissionEdited(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnPermissionEdited(e);
		}

		private void operationsControl_OperationStateChanged(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnOperationStateChanged(e);
		}

		private void studyRulesControl_StudyRuleAdded(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnStudyRuleAdded(e);
			// Reports the rule list with an empty message, the counterpart of the failure that is
			// set when the last rule is deleted.
			ChildControlValidated(this, ValidationHelper.FillEventArgs(studyRulesControl.StudyRulesListBox, ""));
		}

		private void studyRulesControl_StudyRuleDeleted(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnStudyRuleDeleted(e);
			
			// Here zero rules fails even with no permissions, unlike HasValidationErrors, which
			// counts missing rules only when permissions exist.
			if ((studyRulesControl.GetStudyRules().Count == 0))
			{
				ChildControlValidated(this, ValidationHelper.FillEventArgs(studyRulesControl.StudyRulesListBox, 
					ZenlaDex.LanguageResources.LR.GetString("LR_AT_LEAST_ONE_ACCESS_RULE_MUST_EXIST")));
			}
		}

		private void studyRulesControl_StudyRuleEdited(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnStudyRuleEdited(e);
		}

		private void permissionsControl_ChangeRole(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			OnChangeRole(e);
		}

		private void permissionsControl_OperationsReportRequested(Object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "StudyBasedContainer";
			// Read from the operations column at request time, so the report follows whichever
			// category is selected at that moment.
			e.OperationCategory = operationsControl.SelectedCategory;
			OnOperationsReportRequested(e);
		}

		private void permissionsControl_BeforePermissionCopied(Object sender, AccessControlEventArgs e)
		{
			// The args are filled in place, no event is raised and ContainerName is left unset;
			// the lists reach the caller only through e.
			e.OperationsList = operationsControl.GetSelectedOperations();
			e.StudyRulesList = studyRulesControl.GetStudyRules();
		}

		private void permissionsControl_PermissionChanging(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A pending permission change is cancelled while any check in the whole tab fails.
			e.Cancel = HasValidationErrors();
		}

		private void studyRulesControl_StudyRuleChanging(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only the rule control's own errors can cancel a rule change; the
			// permission-dependent checks are not applied here.
			e.Cancel = studyRulesControl.HasValidationErrors();
		}


		private void ChildControlValidated(Object sender, ValidationEventArgs e)
		{
			Control control = null;
			// Routing depends on the control names. "lbStudyRules" maps to the rules column,
			// "lbPermissions" to the permissions column, and any other name, such as the
			// operations grid, to the operations column. Renaming either list would send its
			// errors to the operations column.
			if (e.Control.Name == "lbStudyRules")
				control = studyRulesControl;
			else if (e.Control.Name == "lbPermissions")
				control = permissionsControl;
			else
				control = operationsControl;

			// Any result other than Fail clears the column's error.
			if (e.Result == ValidationResult.Fail)
				this.errorProvider.SetError(control, e.Message);
			else
				this.errorProvider.SetError(control, "");

			// Re-raised with the same args, with this control as the sender.
			OnControlValidated(e);
		}

		#endregion
	}
}
