/*
 * Fills the two columns inherited from TwoColumnView with a permissions control on the left and an
 * operations control on the right, both set to the general-section function type, and relays their
 * events outward. Each private handler stamps "GeneralContainer" onto the child's args, adding the
 * selected operation category for report requests, before raising the matching public event.
 * Validation results from either child drive an ErrorProvider icon beside that child and are
 * forwarded through ControlValidated. ShutDown unhooks every handler wired in InitializeComponent,
 * shuts the children down and then nulls the fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ZenlaDex.GraphicsResources;
using ZenlaDex.Security;

namespace ZenlaDex.ConfigArea
{
	/// <summary> 
	/// The TwoColumnView subclass which is used in the General tab of all section containers
	/// </summary>
	public class GeneralTabControl : TwoColumnView
	{
		private PermissionsControl permissionsControl;
		private OperationsControl operationsControl;
		private ErrorProvider errorProvider;

		#region Events

		public event AccessControlEventHandler PermissionChanged;
		public event AccessControlEventHandler PermissionAdded;
		public event AccessControlEventHandler PermissionEdited;
		public event AccessControlEventHandler PermissionDeleted;
		public event AccessControlEventHandler OperationStateChanged;
		public event AccessControlEventHandler ChangeRole;
		public event AccessControlEventHandler OperationsReportRequested;
		public event ValidationHandler ControlValidated;

		#endregion

		#region Constructor

		public GeneralTabControl() :
			base()
		{
			// InitializeComponent must run first, because it creates the children and the
			// ErrorProvider that the following lines configure.
			InitializeComponent();

			this.permissionsControl.FunctionType = FunctionType.GeneralSection;
			this.operationsControl.FunctionType = FunctionType.GeneralSection;
			errorProvider.Icon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");

			errorProvider.SetIconAlignment(permissionsControl, ErrorIconAlignment.TopRight);
			errorProvider.SetIconAlignment(operationsControl, ErrorIconAlignment.TopRight);
		}
		#endregion

		#region Method


		/// <summary>
		/// This is an ordinary public method, not a wired focus handler; it refreshes the
		/// permissions navigator and reloads only the operations for the model, leaving the
		/// permissions list and error icons alone.
		/// </summary>
		public void GeneralTabControl_GotFocus(AccessControlModel model)
		{
			permissionsControl.SetNavigatorForFunction();
			operationsControl.LoadData(model, "GeneralContainer");
		}
		/// <summary>
		/// Check for any validation control
		/// </summary>
		/// <returns>true if fail</returns>
		public bool HasValidationErrors()
		{
			if (permissionsControl.HasValidationErrors())
				return true;

			// Operations errors count only when the permissions control holds at least one entry,
			// so with zero entries the result depends on the permissions check alone.
			if (permissionsControl.Count > 0 && operationsControl.HasValidationErrors())
				return true;

			return false;
		}

		public void LoadData(AccessControlModel model)
		{
			// Clearing both icons first stops messages from the previous model from showing after
			// the reload.
			errorProvider.SetError(permissionsControl, String.Empty);
			errorProvider.SetError(operationsControl, String.Empty);

			permissionsControl.LoadData(model);
			operationsControl.LoadData(model, "GeneralContainer");
		}

		public void LoadOperationsData(AccessControlModel model)
		{
			operationsControl.LoadData(model, "GeneralContainer");
		}

		/// <summary>
		/// Shut down the component. This didn't go through unhandled exceptions handling
		/// because any EDBExecption would mislead the execution of the shut down method
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				// unregister events
				if (this.permissionsControl != null)
				{
					// Each removal builds a new delegate over the same method, which compares
					// equal to the one added in InitializeComponent, so the subscription is really
					// removed.
					permissionsControl.PermissionAdded -= new AccessControlEventHandler(permissionsControl_PermissionAdded);
					permissionsControl.PermissionEdited -= new AccessControlEventHandler(permissionsControl_PermissionEdited);
					permissionsControl.PermissionChanged -= new AccessControlEventHandler(permissionsControl_PermissionChanged);
					permissionsControl.PermissionDeleted -= new AccessControlEventHandler(permissionsControl_PermissionDeleted);
					permissionsControl.ChangeRole -= new AccessControlEventHandler(permissionsControl_ChangeRole);
					permissionsControl.BeforePermissionCopied -= new AccessControlEventHandler(permissionsControl_BeforePermissionCopied);
					permissionsControl.OperationsReportRequested -= new AccessControlEventHandler(permissionsControl_OperationsReportRequested);
					permissionsControl.ControlValidated -= new ValidationHandler(ChildControlValidated);
					permissionsControl.PermissionChanging -= new System.ComponentModel.CancelEventHandler(permissionsControl_PermissionChanging);
				}

				if (this.operationsControl != null)
				{
					operationsControl.OperationStateChanged -= new AccessControlEventHandler(operationsControl_OperationStateChanged);
					operationsControl.ControlValidated -= new ValidationHandler(ChildControlValidated);
				}

				// shut down child control
				if (this.permissionsControl != null)
					this.permissionsControl.ShutDown();
				if (this.operationsControl != null)
					this.operationsControl.ShutDown();

				// dispose the error provider
				if (this.errorProvider != null)
					this.errorProvider.Dispose();

				// Nulling after the children's ShutDown makes a second call skip every
				// null-guarded block.
				permissionsControl = null;
				operationsControl = null;
				errorProvider = null;

				base.ShutDown();
			}
			catch (Exception ex)
			{
				// An exception from any step lands here instead of propagating, so the remaining
				// steps, including base.ShutDown, are not reached.
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}
		#endregion
		
		#region Initialize component
		private void InitializeComponent()
		{
			this.permissionsControl		= new PermissionsControl();
			this.operationsControl		= new OperationsControl(FunctionType.GeneralSection);
			this.errorProvider			= new System.Windows.Forms.ErrorProvider();

			panelLeft.SuspendLayout();
			panelRight.SuspendLayout();

			this.SuspendLayout();
			
			this.panelLeft.Controls.Add(this.permissionsControl);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(312, 665);

			this.panelRight.Controls.Add(this.operationsControl);
			this.panelRight.Location = new System.Drawing.Point(312, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(312, 665);

			this.permissionsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.permissionsControl.ComponentName = null;
			this.permissionsControl.ContainerDetail = null;
			this.permissionsControl.Location = new System.Drawing.Point(18, 16);
			this.permissionsControl.Name = "permissionsControl";
			this.permissionsControl.Size = new System.Drawing.Size(280, 500);
			this.permissionsControl.TabIndex = 1;

			this.permissionsControl.PermissionAdded += new AccessControlEventHandler(permissionsControl_PermissionAdded);
			this.permissionsControl.PermissionEdited += new AccessControlEventHandler(permissionsControl_PermissionEdited);
			this.permissionsControl.PermissionChanged += new AccessControlEventHandler(permissionsControl_PermissionChanged);
			this.permissionsControl.PermissionDeleted += new AccessControlEventHandler(permissionsControl_PermissionDeleted);
			this.permissionsControl.ChangeRole += new AccessControlEventHandler(permissionsControl_ChangeRole);
			this.permissionsControl.BeforePermissionCopied += new AccessControlEventHandler(permissionsControl_BeforePermissionCopied);
			this.permissionsControl.OperationsReportRequested += new AccessControlEventHandler(permissionsControl_OperationsReportRequested);
			this.permissionsControl.ControlValidated += new ValidationHandler(ChildControlValidated);
			this.permissionsControl.PermissionChanging += new System.ComponentModel.CancelEventHandler(permissionsControl_PermissionChanging);

			this.operationsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.operationsControl.ComponentName = null;
			this.operationsControl.ContainerDetail = null;
			this.operationsControl.Location = new System.Drawing.Point(10, 16);
			this.operationsControl.Name = "operationsControl";
			this.operationsControl.Size = new System.Drawing.Size(288, 638);
			this.operationsControl.TabIndex = 1;
			this.operationsControl.OperationStateChanged += new AccessControlEventHandler(operationsControl_OperationStateChanged);
			this.operationsControl.ControlValidated += new ValidationHandler(ChildControlValidated);

			// errorProvider
			this.errorProvider.ContainerControl = this;

			this.MinWidth = 312;
			this.Name = "GeneralTabControl";
			this.Size = new System.Drawing.Size(624, 665);
			
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			
			this.ResumeLayout(false);
			
		}

		#endregion

		#region Event Invocators


		protected void OnPermissionChanged(AccessControlEventArgs e)
		{
			if (this.PermissionChanged != null)
				this.PermissionChanged(this,e);
		}
		protected void OnPermissionAdded(AccessControlEventArgs e)
		{
			if (this.PermissionAdded != null)
				this.PermissionAdded(this, e);
		}

		protected void OnPermissionEdited(AccessControlEventArgs e)
		{
			if (this.PermissionEdited != null)
				this.PermissionEdited(this, e);
		}

		protected void OnPermissionDeleted(AccessControlEventArgs e)
		{
			// Args built by ValidationHelper.FillEventArgs for the permissions list box and the
			// operations grid, with a null second argument, are pushed through
			// ChildControlValidated so both icons and ControlValidated subscribers are refreshed
			// before PermissionDeleted is raised.
			this.ChildControlValidated(this, ValidationHelper.FillEventArgs(permissionsControl.PermissionsListBox, null));
			this.ChildControlValidated(this, ValidationHelper.FillEventArgs(operationsControl.OperationsGrid, null));
			if (this.PermissionDeleted != null)
				this.PermissionDeleted(this, e);
		}
		
		protected void OnOperationStateChanged(AccessControlEventArgs e)
		{
			if (this.OperationStateChanged != null)
				this.OperationStateChanged(this, e);
		}

		protected void OnChangeRole(AccessControlEventArgs e)
		{
			if (this.ChangeRole != null)
				this.ChangeRole(this, e);
		}

		protected void OnOperationsReportRequested(AccessControlEventArgs e)
		{
			if (this.OperationsReportRequested != null)
				this.OperationsReportRequested(this, e);
		}

		protected void OnControlValidated(ValidationEventArgs e)
		{
			if (this.ControlValidated != null)
				this.ControlValidated(this,e);
		}

		#endregion

		#region Event Handlers

		private void permissionsControl_PermissionChanged(object sender, AccessControlEventArgs e)
		{
			// Subscribers receive the same args object the child created, now with ContainerName
			// set.
			e.ContainerName = "GeneralContainer";
			OnPermissionChanged(e);
		}

		private void permissionsControl_PermissionAdded(object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "GeneralContainer";
			OnPermissionAdded(e);
		}

		private void permissionsControl_PermissionDeleted(object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "GeneralContainer";
			OnPermissionDeleted(e);
		}

		private void permissionsControl_PermissionEdited(object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "GeneralContainer";
			OnPermissionEdited(e);
		}

		private void operationsControl_OperationStateChanged(object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "GeneralContainer";
			OnOperationStateChanged(e);
		}

		private void permissionsControl_ChangeRole(object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "GeneralContainer";
			OnChangeRole(e);
		}

		private void permissionsControl_OperationsReportRequested(object sender, AccessControlEventArgs e)
		{
			e.ContainerName = "GeneralContainer";
			// The report request also carries the category currently selected in the right column.
			e.OperationCategory = operationsControl.SelectedCategory;
	
			OnOperationsReportRequested(e);
		}

		private void permissionsControl_BeforePermissionCopied(object sender, AccessControlEventArgs e)
		{
			// Raises no public event; it only fills the args with the operations selected on the
			// right so the permissions control can read them back while copying.
			e.OperationsList = operationsControl.GetSelectedOperations();
		}

		private void permissionsControl_PermissionChanging(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Blocks a permission switch while either column fails the rule in
			// HasValidationErrors.
			e.Cancel = this.HasValidationErrors();
		}

		private void ChildControlValidated(object sender, ValidationEventArgs e)
		{
			// The control name decides the target: "lbPermissions" maps to the permissions
			// control, any other name to the operations control.
			System.Windows.Forms.Control ctrl;

			// Only 2 controls
			if (e.Control.Name ==  "lbPermissions")
				ctrl = permissionsControl;
			else
				ctrl = operationsControl;
			       
			// Any result other than Fail clears the icon with an empty message; subscribers are
			// notified either way.
			if (e.Result == ValidationResult.Fail)
				errorProvider.SetError(ctrl, e.Message);
			else
				errorProvider.SetError(ctrl, String.Empty);

			OnControlValidated(e);
		}
		#endregion
	}
}
