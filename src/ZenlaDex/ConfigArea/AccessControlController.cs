using System;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Collections;
using System.Linq;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.User.Data;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// The AccessControlController controlls interactions between 
	/// the user and the application.
	/// </summary>
	public class AccessControlController : BaseConfigController
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

		#region Attributes
		private static AccessControlSticky sticky;
		private MessageView messageView;
		private AccessControlView view;
		private AccessControlModel model;
		private MergedOperationsReport mergedOperationsReport;
		private ThrowableCallWrapper callWrapper;
		private ServiceAgentException serviceAgentError;

		private ValidationEventArgs validationEventArgs;
		#endregion Attributes

		#region Events
		public event AccessControlEventHandler ChangeRole;
		#endregion Events

		#region Properties

		/// <summary>
		/// Gets the sticky.
		/// </summary>
		/// <value>The sticky.</value>
		public static AccessControlSticky Sticky
		{
			get
			{
				// The preferences are read on first access only; if reading fails the error is
				// logged and null may be returned.
				if (sticky == null)
				{
					try
					{
						AccessControlController.LoadAccessControlSticky();
					}
					catch (Exception ex)
					{
						log.Error("Problem Deserializing AccessControlSticky", ex);
					}
				}
				return sticky;
			}
		}
		#endregion Properties

		#region Class Methods

		/// <summary>
		/// Loads the access control preferences stored locally
		/// </summary>
		private static void LoadAccessControlSticky()
		{
			XElement element = UserPreferences.Get("zenlaDex-PreferencesImpaxConfigAreaSticky", "ConfigAreaAccessControl");
			if (element != null)
			{
				// The first descendant of the stored element holds the serialized preferences.
				XElement node = element.Descendants().Select(access => access).FirstOrDefault();
				sticky = SerializationHelper.FromXml(typeof(AccessControlSticky), node.ToString(SaveOptions.DisableFormatting)) as AccessControlSticky;
			}
			// A new default object is used when nothing is stored or the stored XML does not
			// deserialize to this type.
			if (sticky == null)
				sticky = new AccessControlSticky();
		}

		/// <summary>
		/// Saves the details of the application's settings to the client site
		/// </summary>
		private static void SaveSticky()
		{
			try
			{
				if (sticky != null)
				{
					UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "ConfigAreaAccessControl",
							 XElement.Parse(SerializationHelper.ToXml(sticky)), false, false);
				}
			}
			catch (Exception ex)
			{
				// A failure to write the preferences is passed to the shared handler and does not
				// stop the caller.
				ConfigAreaHelper.HandleSetStickyException(ex);
			}
		}
		#endregion Class Methods

		#region Delegates

		//Models
		private delegate bool InitializeOperationListsDelegate();
		private delegate void LoadDataDelegate();
		private delegate void LoadObjectModelDelegate(RoleData rd, RoleData.RoleRow rr);
		private delegate void LoadOperationsObjectModelDelegate(Permission p);
		private delegate void LoadStudyRulesObjectDelegate(Permission p);
		private delegate void SaveDataDelegate();

		//MergedOperationsReport
		private delegate void LoadMergedOperationsReportDelegate();

		//Permission
		private delegate void AddPermissionDelegate(Permission p, ArrayList ol, ArrayList sl);
		private delegate void RemovePermissionDelegate(Permission p);
		private delegate void EditPermissionDelegate(Permission p);

		//Operations
		private delegate void SetOperationDelegate(int id, Operation o);

		//StudyRules
		private delegate void AddStudyRuleDelegate(int id, StudyRule s);
		private delegate void RemoveStudyRuleDelegate(int id, StudyRule s, bool b);
		private delegate void EditStudyRuleDelegate(string s, StudyRule r);

		//Forms
		public delegate void LoadDataInvoker(AccessControlModel model);
		public delegate void ShowCursorInvoker(Cursor cursor);

		//AccessControlController
		private delegate void RejectAllChangesDelegate(bool b);
		public delegate GenericDialog.GenericDialogResult ShowValidationMessageInvoker();
		#endregion Delegates

		#region BaseController Overrides

		/// <summary>
		/// Initializes the AccessControl.
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			view = new AccessControlView();
			view.PermissionChanged += new AccessControlEventHandler(ViewPermissionChanged);
			view.PermissionAdded += new AccessControlEventHandler(ViewPermissionAdded);
			view.PermissionEdited += new AccessControlEventHandler(ViewPermissionEdited);
			view.PermissionDeleted += new AccessControlEventHandler(ViewPermissionDeleted);
			view.OperationStateChanged += new AccessControlEventHandler(ViewOperationStateChanged);
			view.StudyRuleAdded += new AccessControlEventHandler(ViewStudyRuleAdded);
			view.StudyRuleDeleted += new AccessControlEventHandler(ViewStudyRuleDeleted);
			view.StudyRuleEdited += new AccessControlEventHandler(ViewStudyRuleEdited);
			view.ChangeRole += new AccessControlEventHandler(ViewChangeRole);
			view.OperationsReportRequested += new AccessControlEventHandler(ViewOperationsReportRequested);
			view.ControlValidated += new ValidationHandler(ViewControlValidated);
			view.Parent = ComponentContainer;
			view.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			view.Initialize();
			// The view starts below the visible area of its parent; docking to fill then sets its
			// final bounds.
			view.Location = new System.Drawing.Point(0, view.Parent.Height);
			view.Dock = DockStyle.Fill;
			messageView = new MessageView(LR.GetString("LR_LOADING") + "...")
							  {
								  Parent = ComponentContainer,
								  Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
							  };
			messageView.Initialize();
			messageView.Location = new System.Drawing.Point(0, messageView.Parent.Height);
			messageView.Dock = DockStyle.Fill;
			// The loading message is shown and the editor hidden until the model reports that data
			// has arrived.
			InvokeShowHideViews(false);
			InvokeShowCursor(Cursors.WaitCursor);
			model = new AccessControlModel();
			// The handler is attached before Initialize, so a retrieval that completes during
			// initialization is not lost.
			model.DataRetrieved += new ServiceAgentEventHandler(ModelDataRetrieved);
			model.Initialize();
			callWrapper = new ThrowableCallWrapper();
			return true;
		}

		/// <summary>
		/// Validates and stores the users access control settings to local disk and server.
		/// </summary>
		public override bool ValidateAndSave()
		{
			bool valid = true;

			view.Focus();

			// Only the most recent validation result is kept, so a failure reported for any
			// control blocks the whole save until it is cleared.
			if (validationEventArgs != null && validationEventArgs.Result == ValidationResult.Fail)
			{
				if (ShowValidationMessage() == GenericDialog.GenericDialogResult.OK)
				{
					// Answering LR_CONTINUE (OK) keeps the user on the screen: returning false reports the save
					// as not done, and the navigator is moved back to the role that failed without
					// raising selection events.
					valid = false;

					UserConfigController.Navigator.SelectNodeNoEventGen(validationEventArgs.SelectedRoleDN);

					view.SelectInvalidTab();
				}
				else //LR_CANCEL (Cancel)
				{
					//It is possible that the user may CANCEL the form after initially attempting to SAVE.  We must make sure the model ends up in a consistent state
					RejectAllChanges(true);
				}
			}
			else
			{
				InvokeShowCursor(Cursors.WaitCursor);
				// The save runs through the call wrapper, so a server failure is handled there and
				// the method still returns true.
				callWrapper.WrapCall(new SaveDataDelegate(this.model.SaveData));
				InvokeShowCursor(Cursors.Default);
			}
			return valid;
		}
		#endregion BaseController Overrides

		#region Public Methods
		/// <summary>
		/// Loads the model.
		/// </summary>
		public void LoadData()
		{
			callWrapper.WrapCall(new LoadDataDelegate(model.LoadData));
		}

		/// <summary>
		/// Shows the loading cursor or removes it depending on the boolean value.
		/// </summary>
		/// <param name="loading">if set to <c>true</c> [loading].</param>
		public void ShowWaiting(bool loading)
		{
			// The wait cursor is shown only while one of the views is on screen; in every other
			// case the cursor is reset to the default.
			if ((view.Visible && view.Parent.Visible) || (messageView.Visible && messageView.Parent.Visible))
			{
				if (loading)
				{
					InvokeShowCursor(Cursors.WaitCursor);
					return;
				}
			}
			InvokeShowCursor(Cursors.Default);
		}

		/// <summary>
		/// Loads the initial values for the view and model.
		/// </summary>
		public void ShowAccessControlInfo()
		{
			if (model.RawDataAvailable)
			{
				ShowWaiting(true);
				LoadObjectModel();
				ShowWaiting(false);
			}
			else
			{
				ShowWaiting(true);
			}
		}
		#endregion Public Methods

		#region Private Methods
		/// <summary>
		/// Reject all changes in the model.
		/// </summary>
		private void RejectAllChanges(bool loadLastRole)
		{
			// The stored validation failure is dropped with the changes, so the next save is not
			// blocked by a result that no longer applies.
			validationEventArgs = null;
			// The flag tells the model to load the last role again after discarding changes.
			callWrapper.WrapCall(new RejectAllChangesDelegate(model.RejectAllChanges), loadLastRole);
			LoadObjectModel();
			ShowWaiting(false);
		}


		public GenericDialog.GenericDialogResult ShowValidationMessage()
		{
			// The dialog result is needed here, so the cross-thread path blocks on EndInvoke until
			// the UI thread returns it.
			if (!view.InvokeRequired)
				return view.ShowValidationMessage();
			IAsyncResult ar = view.BeginInvoke(new ShowValidationMessageInvoker(view.ShowValidationMessage));
			return (GenericDialog.GenericDialogResult)view.EndInvoke(ar);			
		}

		/// <summary>
		/// If required hands the real load object model call off the UI thread.
		/// </summary>
		public void LoadObjectModel()
		{
			// An error stored by ModelDataRetrieved takes priority over loading: it is reported
			// once and then cleared, and the model is reloaded only if the user chooses Retry.
			if (serviceAgentError != null)
			{
				if (callWrapper.HandleClientException(serviceAgentError) == ThrowableCallWrapperResult.Retry)
				{
					ForceReload();
				}
				serviceAgentError = null;
			}
			else
			{
				InvokeShowCursor(Cursors.WaitCursor);

				// The editor is shown only when the navigator's current row is a role; any other
				// row shows the message view instead.
				if (UserConfigController.Navigator.CurrentDataRow is RoleData.RoleRow)
				{
					// The operation lists are built before the role is loaded into the model, and
					// the view is given the model only after both.
					callWrapper.WrapCall(new InitializeOperationListsDelegate(model.InitializeOperationLists));

					// show the views
					InvokeShowHideViews(true);

					callWrapper.WrapCall(new LoadObjectModelDelegate(model.LoadObjectModel), UserConfigController.Navigator.UserRoleData, UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow);
					InvokeLoadData(model);
				}
				else // hide the form groupbox
				{
					InvokeShowHideViews(false);
				}

				InvokeShowCursor(Cursors.Default);
			}
		}

		/// <summary>
		/// Forces the reload of the model.
		/// </summary>
		private void ForceReload()
		{
			/*
			 * Both calls are needed because LoadData just sends the request
			 * for Data to the server if server time is needed.
			 */

			validationEventArgs = null;
			// Clearing the shared name lists makes the next load fetch them again instead of
			// reusing stale values.
			AccessControlModel.ClearNamesLists();  // Refreshes the local variable
			// LoadData only sends the request; ShowAccessControlInfo then shows the data if it is
			// already available or the wait cursor until ModelDataRetrieved fires.
			LoadData();
			ShowAccessControlInfo();
		}

		/// <summary>
		/// Invokes the load data method on the view.
		/// </summary>
		/// <param name="localModel">The local model.</param>
		private void InvokeLoadData(AccessControlModel localModel)
		{
			if (view.InvokeRequired)
			{
				// BeginInvoke does not wait, so the view may load the model after this method has
				// returned.
				view.BeginInvoke(new LoadDataInvoker(view.LoadData), new object[] { localModel });
			}
			else
			{
				view.LoadData(localModel);
			}
		}

		/// <summary>
		/// Hide the given control, view or messages, if the call is made from another thread at first invokes the Hide
		/// property
		/// </summary>
		/// <param name="showMain"></param>
		private void InvokeShowHideViews(bool showMain)
		{
			if (showMain)
			{
				// show the tree view
				if (messageView.InvokeRequired)
				{
					messageView.BeginInvoke(new MethodInvoker(messageView.Hide));
				}
				else
				{
					messageView.Hide();
				}

				if (view.InvokeRequired)
				{
					view.BeginInvoke(new MethodInvoker(view.Show));
				}
				else
				{
					view.Show();
				}
			}
			else
			{
				if (view.InvokeRequired)
				{
					view.BeginInvoke(new MethodInvoker(view.Hide));
				}
				else
				{
					view.Hide();
				}

				if (messageView.InvokeRequired)
				{
					messageView.BeginInvoke(new MethodInvoker(messageView.Show));
				}
				else
				{
					messageView.Show();
				}
			}
		}

		/// <summary>
		/// Invoke the show cursor method, either in the message view or in the access control view
		/// </summary>
		/// <param name="cursor">The cursor type to show</param>
		private void InvokeShowCursor(Cursor cursor)
		{
			if (view.InvokeRequired)
			{
				view.BeginInvoke(new ShowCursorInvoker(view.ShowCursor), new object[] { cursor });
			}
			else
			{
				view.ShowCursor(cursor);
			}
			if (messageView.InvokeRequired)
			{
				messageView.BeginInvoke(new ShowCursorInvoker(messageView.ShowCursor), new object[] { cursor });
			}
			else
			{
				messageView.ShowCursor(cursor);
			}
		}
		#endregion Private Methods

		#region View Event Handlers

		/// <summary>
		/// Forces the loading of the operations report.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewOperationsReportRequested(object sender, AccessControlEventArgs e)
		{
			// A closed or hidden report is rebuilt, because its window cannot be shown again; a
			// visible one is only reloaded and brought to the front.
			if (mergedOperationsReport == null || !mergedOperationsReport.Visible)
			{
				mergedOperationsReport = new MergedOperationsReport(sender as Control, model);
				mergedOperationsReport.initialize();
				callWrapper.WrapCall(new LoadMergedOperationsReportDelegate(mergedOperationsReport.LoadData));
				mergedOperationsReport.Show(view);
			}
			else
			{
				callWrapper.WrapCall(new LoadMergedOperationsReportDelegate(mergedOperationsReport.LoadData));
				mergedOperationsReport.BringToFront();
			}
		}

		/// <summary>
		/// Handles changes to the current permission.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewPermissionChanged(object sender, AccessControlEventArgs e)
		{
			if (e.Permission == null)
			{
				// A null permission clears only the data of the container that raised the event,
				// either study or user.
				if (e.ContainerName == "StudyBasedContainer")
					model.ClearStudyData();
				else
					model.ClearUserData();
			}
			else
			{
				// Study rules are loaded only for the study-based container; operations are loaded
				// for both.
				if (e.ContainerName == "StudyBasedContainer")
					callWrapper.WrapCall(new LoadStudyRulesObjectDelegate(model.LoadStudyRulesObjectModel), e.Permission);
				callWrapper.WrapCall(new LoadOperationsObjectModelDelegate(model.LoadOperationsObjectModel), e.Permission);
			}
			// The key colouring is set before the view reloads, so the reload uses the new
			// colours.
			model.KeyColouring = e.KeyColouring;
			if (e.ContainerName == "StudyBasedContainer")
			{
				view.LoadStudyRulesData(model);
				view.LoadStudyOperationsData(model);
			}
			else
			{
				view.LoadUserOperationsData(model);
			}
		}

		/// <summary>
		/// Handles the addition of a new permission in the GUI.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewPermissionAdded(object sender, AccessControlEventArgs e)
		{
			callWrapper.WrapCall(new AddPermissionDelegate(model.AddPermission), e.Permission, e.OperationsList, e.StudyRulesList);
		}

		/// <summary>
		/// Handles the editing of a permission in the GUI.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewPermissionEdited(object sender, AccessControlEventArgs e)
		{
			callWrapper.WrapCall(new EditPermissionDelegate(model.EditPermission), e.Permission);
		}

		/// <summary>
		/// Handles the deletion of a permission in the GUI.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewPermissionDeleted(object sender, AccessControlEventArgs e)
		{
			callWrapper.WrapCall(new RemovePermissionDelegate(model.RemovePermission), e.Permission);
		}

		/// <summary>
		/// Handles changes in the state of an operation allowed for the current permission.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewOperationStateChanged(object sender, AccessControlEventArgs e)
		{
			callWrapper.WrapCall(new SetOperationDelegate(model.SetOperation), e.OriginalPermissionID, e.Operation);
		}

		/// <summary>
		/// Handles the addition of a new study rule in the GUI.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewStudyRuleAdded(object sender, AccessControlEventArgs e)
		{
			callWrapper.WrapCall(new AddStudyRuleDelegate(model.AddStudyRule), e.OriginalPermissionID, e.StudyRule);
		}

		/// <summary>
		/// Handles the deletion of a study rule in the GUI.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewStudyRuleDeleted(object sender, AccessControlEventArgs e)
		{
			callWrapper.WrapCall(new RemoveStudyRuleDelegate(model.RemoveStudyRule), e.OriginalPermissionID, e.StudyRule, false);
		}

		/// <summary>
		/// Handles the editing of a study rule in the GUI.
		/// </summary>
		/// <param name="sender">The view.</param>
		/// <param name="e">Event arguments.</param>
		private void ViewStudyRuleEdited(object sender, AccessControlEventArgs e)
		{
			callWrapper.WrapCall(new EditStudyRuleDelegate(model.EditStudyRule), e.OriginalStudyRuleName, e.StudyRule);
		}


		/// <summary>
		/// Handles the role changed event from view.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		private void ViewChangeRole(object sender, AccessControlEventArgs e)
		{
			this.OnChangeRole(e);
		}
		#endregion View Event Handlers

		#region Navigation Event Handlers

		/// <summary>
		/// Should be called by ControllerManager on program exit.  Makes best attempt to save settings to server
		/// and local disk under exceptional conditions.
		/// 
		/// -We cannot count on side effects from the navigating controls (which probably called ChangeDataContainer())
		/// due to out of memory issues.  Therefore, it is not safe to attempt AccessControlModel.CancelData() or any secondary methods.
		/// 
		/// -Should be relatively fast, providing the server is still responsive.
		/// 
		/// -Should play nice with a previously unsaved LoadData().
		/// </summary>
		private void LastChanceSave()
		{
			try
			{
				view.Focus();

				// On shutdown an invalid form is never saved to the server; the user is only told,
				// because there is no later chance to correct it.
				if (validationEventArgs != null && validationEventArgs.Result == ValidationResult.Fail)
				{
					log.Info("LastChanceSave()Form validation error prevented Preferences from saving");
					//Especially primed to catch validation errors caused by importing bogus form data from XML.
					GenericDialog.Show(null, LR.GetString("LR_MODEL_VALIDATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE"),
						LR.GetString("LR_INVALID_FIELD_ENTRY"), GenericDialog.GenericDialogButtons.OK, ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));

					/* At this point the user should have been notified that the Access Control has not been saved because it is invalid.
					 * Since this is the last chance to save the Access Control we have no other choice but to avoid the save()
					 */
				}
				else
				{
					// The model is called directly, not through the call wrapper, so a
					// ServiceAgentException reaches the catch below and is turned into a model
					// exception there.
					this.model.SaveData();
				}

				// The local preferences are saved whether or not the server save was skipped, but
				// not when the server save throws.
				AccessControlController.SaveSticky();
			}
			catch (ServiceAgentException e)
			{
				ModelExceptionFactory modelExceptionFactory = new ModelExceptionFactory();

				//This communications exception was originally generated inside the model of this MVC, but for simplicity should be handled here (below), in the MVC's controller
				ModelException modelException = modelExceptionFactory.Create(LR.GetString("LR_MODEL_COMMUNICATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE"), new System.InvalidOperationException("Communications error prevented Permissions from saving", e), "LastChanceSave()");

				//We can't throw a GenericDialogException during the Shutdown sequence, because the javadesk architecture won't detect and handle it for us.
				this.callWrapper.HandleClientException(modelException);
			}
		}

		#endregion Navigation Event Handlers

		#region Entry Point (Called By Controller Architecture)

		/// <summary>
		/// Makes best attempt to save user settings during shutdown, under normal and exceptional conditions.
		/// </summary>
		public override void ShutDown()
		{
			// any exceptions here has already been logged.
			try
			{
				// The last save runs before any event is detached or view shut down, because it
				// still needs the view and the model.
				this.LastChanceSave();

				if (view != null)
				{
					view.PermissionChanged -= new AccessControlEventHandler(ViewPermissionChanged);
					view.PermissionAdded -= new AccessControlEventHandler(ViewPermissionAdded);
					view.PermissionEdited -= new AccessControlEventHandler(ViewPermissionEdited);
					view.PermissionDeleted -= new AccessControlEventHandler(ViewPermissionDeleted);
					view.OperationStateChanged -= new AccessControlEventHandler(ViewOperationStateChanged);
					view.StudyRuleAdded -= new AccessControlEventHandler(ViewStudyRuleAdded);
					view.StudyRuleDeleted -= new AccessControlEventHandler(ViewStudyRuleDeleted);
					view.StudyRuleEdited -= new AccessControlEventHandler(ViewStudyRuleEdited);
					view.ChangeRole -= new AccessControlEventHandler(ViewChangeRole);
					view.OperationsReportRequested -= new AccessControlEventHandler(ViewOperationsReportRequested);
					view.ControlValidated -= new ValidationHandler(this.ViewControlValidated);
				}

				if (model != null)
				{
					model.DataRetrieved -= new ServiceAgentEventHandler(ModelDataRetrieved);
				}

				// The report is closed and disposed before the views it was shown from are shut
				// down.
				if (mergedOperationsReport != null)
				{
					mergedOperationsReport.Close();
					mergedOperationsReport.Dispose();
				}

				if (messageView != null)
				{
					messageView.ShutDown();
				}

				if (view != null)
				{
					view.ShutDown();
				}

				if (model != null)
				{
					model.ShutDown();
				}

				//let them be garbage collected
				this.messageView = null;
				this.view = null;
				this.model = null;
				this.callWrapper = null;
				this.serviceAgentError = null;
				this.validationEventArgs = null;
				this.mergedOperationsReport = null;
				// The static preferences are dropped so the next access reads them again from the
				// user preferences.
				sticky = null;

				base.ShutDown();
			}
			catch (Exception ex)
			{
				// Any failure during shutdown goes to the shared handler so the rest of the
				// application can still close.
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}
		#endregion Entry Point (Called By Controller Architecture)

		#region Model Event Handlers
		/// <summary>
		/// This event handler is meant to catch the eventual communication exceptions
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the communication error</param>
		private void ModelDataRetrieved(object sender, ServiceAgentEventArgs e)
		{
			// A failed retrieval is stored rather than shown here, so LoadObjectModel can report
			// it and offer a retry on the same path as a normal load.
			if (e.Error != null)
			{
				this.serviceAgentError = e.Error;
			}
			// LoadObjectModel is called even on error, because it is where the stored error gets
			// handled.
			this.LoadObjectModel();
			ShowWaiting(false);
		}

		/// <summary>
		/// Raises the <see cref="ChangeRole"/> event.
		/// </summary>
		/// <param name="e">The <see cref="ZenlaDex.AccessControlEventArgs"/> instance containing the event data.</param>
		protected void OnChangeRole(AccessControlEventArgs e)
		{
			// The delegate is copied first, so a handler removed on another thread between the
			// check and the call does not cause a null call.
			ZenlaDex.ConfigArea.AccessControlEventHandler handler = ChangeRole;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion Model Event Handlers

		#region Form Validation

		private void ViewControlValidated(object sender, ValidationEventArgs e)
		{
			// Each validation replaces the previous result; a later passing result clears an
			// earlier failure.
			validationEventArgs = e;
		}
		#endregion

	}
}
