/*
 * Keeps an editable in-memory model of access control for one selected role: the role's own and
 * inherited permissions, the operations each permission grants, and the study rules attached to
 * them. It is built from three data sets fetched asynchronously through service agents, plus a
 * role data set the caller supplies. Initialize must run first; LoadData then starts the three
 * fetches and raises DataRetrieved once all have arrived or one has failed, and LoadObjectModel
 * builds the permission, operation and colour-key views for a role. The edit methods change the
 * permission and rule data sets in place, and SaveData sends rule, permission and role changes to
 * the services in that order, copying server-assigned keys and GUIDs back so each later step can
 * refer to them. Permission and rule names are kept in static tables shared by every instance.
 */
using System;
using System.Collections;
using System.Data;
using ZenlaDex.Framework;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.LanguageResources;
using ZenlaDex.Security;
using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.User.Administration.Data;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
	public class AccessControlModel : BaseModel
	{
		#region ServiceAgentEventHandler
		/// <summary>
		/// Backing delegate for DataRetrieved. The explicit add and remove accessors route
		/// subscriptions here, so OnDataRetrieved can test it for null and invoke it directly with
		/// the model as sender.
		/// </summary>
		private ServiceAgentEventHandler DataRetrievedHandler;

		public event ServiceAgentEventHandler DataRetrieved
		{
			add { DataRetrievedHandler += value; }
			remove { DataRetrievedHandler -= value; }
		}
		#endregion

		#region Properties
		/// <summary>
		/// The web permission last chosen through LoadOperationsObjectModel or
		/// LoadStudyRulesObjectModel. The client counterpart below is set by
		/// LoadOperationsObjectModel. Both are reset to null whenever a role is loaded, and by the
		/// matching Clear method.
		/// </summary>
		public Permission CurrentStudyPermission{ get; set;}
        public Permission CurrentUserPermission { get; set; }
		/// <summary>
		/// Colour value (ARGB, from AccessControlColors) that the next newly seen role would get.
		/// It is 0 until the first role is coloured. SetKeyColoursforPermissions advances it as it
		/// hands out colours; GetColour hands the current value to an unseen role but does not
		/// advance it.
		/// </summary>
		public int NextColour{ get{ return nextKeyColour; }} //Required for increasing coloured keys
		public bool KeyColouring{ get{ return keyColouring; } set{ keyColouring = value; }}
		#endregion

        /// <summary>
        /// Name sets for all permissions and all study rules; only the keys matter, and every value
        /// is null. Being static, they are shared by all instances. ClearNamesLists or ShutDown
        /// sets them to null, and the next LoadObjectModel or RejectAllChanges rebuilds them from
        /// the current data sets.
        /// </summary>
        private static Hashtable studyRuleNames;
        private static Hashtable permissionNames;
        private string currentRoleDN;
        /// <summary>
        /// Whether the permission last passed to LoadOperationsObjectModel or
        /// LoadStudyRulesObjectModel came from an ancestor role. It is copied onto every operation
        /// that permission authorizes.
        /// </summary>
        private bool inheritedPermissionSelected;
        private ArrayList currentUserPermissions;
        private ArrayList currentStudyPermissions;
        private ArrayList currentStudyAccessRules;
        private OperationList currentStudyOperations;
        private OperationList currentUserOperations;
        private OperationList currentReportOperations;
        /// <summary>
        /// Pending retrieval calls, keyed by CallType and mapped to the agent running each call.
        /// LoadData skips any type already present, each completion handler removes its own entry,
        /// and SaveData does nothing while any entry remains.
        /// </summary>
        private Hashtable callsInProgress;
        /// <summary>
        /// The role data set and role row passed to the last LoadObjectModel. The report model,
        /// RejectAllChanges(true) and SaveData all work from this pair, so a role must have been
        /// loaded before any of them is called.
        /// </summary>
        private RoleData roleData;
        private RoleData.RoleRow previousRoleRow;
        private ModelExceptionFactory modelExceptionFactory;

        /// <summary>
        /// Maps a role's data source name to the colour value given to that role's permissions. It
        /// is emptied each time a role's permissions are loaded, so colours are handed out afresh
        /// for every loaded role.
        /// </summary>
        private readonly Hashtable roleNodehshTable = new Hashtable();
		/// <summary>
		/// Names the three retrieval calls LoadData issues; the values serve only as keys of
		/// callsInProgress.
		/// </summary>
		private enum CallType
		{
			Permissions,
			Operations,
			AccessControlRules
		}

		#region Constructors
		/// <summary>
		/// Only chains to BaseModel. The lists and the pending-call table are created by
		/// Initialize, which therefore has to run before loading.
		/// </summary>
		public AccessControlModel() : base()
		{
		}

        /// <summary>
        /// Returns the colour already recorded for a role. For a role not seen yet, it records the
        /// current NextColour under that role and returns it. nextKeyColour itself is left
        /// unchanged here.
        /// </summary>
        public int GetColour(string role)
        {
            if (roleNodehshTable.Contains(role))
                return (int)roleNodehshTable[role];

            else
                roleNodehshTable[role] = nextKeyColour;
            return nextKeyColour;
        }
		#endregion

        #region Overrides BaseModel

        /// <summary>
        /// Disposes the three fetched data sets and drops every reference the model holds, then
        /// runs BaseModel's own shutdown. Any exception along the way goes to
        /// ConfigAreaHelper.HandleShutDownException instead of propagating to the caller.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                if (this.OperationDataSet != null)
                    this.OperationDataSet.Dispose();

                if (this.PermissionDataSet != null)
                    this.PermissionDataSet.Dispose();

                if (this.AccessControlRuleDataSet != null)
                    this.AccessControlRuleDataSet.Dispose();

                this.CurrentStudyPermission = null;
                this.CurrentUserPermission = null;
                this.OperationDataSet = null;
                this.PermissionDataSet = null;
                this.AccessControlRuleDataSet = null;
                this.currentUserPermissions = null;
                this.currentStudyPermissions = null;
                this.currentStudyAccessRules = null;
                this.currentStudyOperations = null;
                this.currentUserOperations = null;
                this.currentReportOperations = null;
                this.callsInProgress = null;
                this.roleData = null;
                this.previousRoleRow = null;
                this.modelExceptionFactory = null;
                // These tables are static, so nulling them here also empties them for any other
                // instance until a role is loaded again.
                AccessControlModel.studyRuleNames = null;
                AccessControlModel.permissionNames = null;
                base.ShutDown();
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        /// <summary>
        /// Resets both selected permissions, turns key colouring on, and creates the permission and
        /// rule lists, the pending-call table and the exception factory. LoadData and
        /// LoadObjectModel use these collections without null checks, so this must run first. It
        /// always returns true.
        /// </summary>
        public bool Initialize()
        {
            this.CurrentUserPermission = null;
            this.CurrentStudyPermission = null;
            this.keyColouring = true;

            this.currentUserPermissions = new ArrayList();
            this.currentStudyPermissions = new ArrayList();
            this.currentStudyAccessRules = new ArrayList();
            this.callsInProgress = new Hashtable();
            this.modelExceptionFactory = new ModelExceptionFactory();

            return true;
        }
        #endregion

        #region Members
		public string CurrentRoleDN { get { return this.currentRoleDN; } }
		public ArrayList CurrentStudyAccessRules{ get { return this.currentStudyAccessRules; }}
        public ArrayList CurrentUserPermissions { get { return currentUserPermissions; } }
		public ArrayList CurrentStudyPermissions { get { return currentStudyPermissions; }}
		public bool InheritedPermissionSelected { get { return inheritedPermissionSelected; }}
		public OperationList CurrentUserOperations { get { return currentUserOperations; } }
		public OperationList CurrentReportOperations { get { return currentReportOperations; } }
		public OperationList CurrentStudyOperations { get { return currentStudyOperations; } }
		/// <summary>
		/// True only once all three fetched data sets are present. Each one is stored by its
		/// retrieval handler when its call completes without error.
		/// </summary>
		public bool RawDataAvailable
		{
			get
			{
				return (this.AccessControlRuleDataSet != null) && (this.PermissionDataSet != null) &&
					(this.OperationDataSet != null);
			}
		}

        /// <summary>
        /// Each of these three is replaced by the matching retrieval handler when its call
        /// succeeds, and disposed and nulled by ShutDown.
        /// </summary>
        public AccessControlRuleData AccessControlRuleDataSet { get; set; }
		public PermissionData PermissionDataSet { get; set; }
		public OperationData OperationDataSet { get; set; }

		// Handling of checkbox key colours
		private bool keyColouring;
		private int	nextKeyColour;

		public static Hashtable StudyRuleNames { get { return AccessControlModel.studyRuleNames; } }
		public static Hashtable PermissionNames { get { return AccessControlModel.permissionNames; } }
        #endregion

		/// <summary>
		/// Rolls the permission and rule data sets back to their last accepted state; the operation
		/// data set is not touched. With loadLastRole, the last role is reloaded, which also
		/// rebuilds the name tables because ClearNamesLists has just nulled them. Otherwise the
		/// name tables are rebuilt directly from the rolled-back data sets.
		/// </summary>
		public void RejectAllChanges(bool loadLastRole)
		{
			if (this.PermissionDataSet != null)
				this.PermissionDataSet.RejectChanges();

			if (this.AccessControlRuleDataSet != null)
				this.AccessControlRuleDataSet.RejectChanges();

			ClearNamesLists();

			if (loadLastRole)
				LoadObjectModel(this.roleData, this.previousRoleRow);
			else
			{
				LoadAllPermissionNames();
				LoadAllStudyRuleNames();
			}
		}

        #region Load Methods
        
        /// <summary>
        /// Starts up to three asynchronous retrievals, each with its own agent. Each agent is
        /// registered in callsInProgress before its request is sent, so a second LoadData while a
        /// call is outstanding does not start a duplicate, and the handler can find the agent when
        /// the result arrives. A ServiceAgentException passes through unchanged; any other failure
        /// is wrapped with the load message.
        /// </summary>
        public void LoadData()
        {
            try
            {
                // This is the same lock the completion handlers and SaveData take. A handler
                // firing early on another thread therefore waits until every call has been
                // registered before it counts what is still pending.
                lock (this)
                {
                    if (!callsInProgress.Contains(CallType.Permissions))
                    {
                        AccessControlAgent permissionsAgent = new AccessControlAgent();
                        callsInProgress.Add(CallType.Permissions, permissionsAgent);
                        permissionsAgent.PermissionDataRetrieved += ControlAgentPermissionDataRetrieved;
                        permissionsAgent.Initialize();
                        permissionsAgent.RetrievePermissions(true);
                    }

                    if (!callsInProgress.Contains(CallType.Operations))
                    {
                        AccessControlAgent operationsAgent = new AccessControlAgent();
                        callsInProgress.Add(CallType.Operations, operationsAgent);
                        operationsAgent.OperationDataRetrieved += ControlAgentOperationDataRetrieved;
                        operationsAgent.Initialize();
                        operationsAgent.RetrieveOperations(true);
                    }

                    if (!callsInProgress.Contains(CallType.AccessControlRules))
                    {
                        AccessControlAgent accessControlRulesAgent = new AccessControlAgent();
                        callsInProgress.Add(CallType.AccessControlRules, accessControlRulesAgent);
                        accessControlRulesAgent.AccessControlRuleDataRetrieved += ControlAgentAccessControlRuleDataRetrieved;
                        accessControlRulesAgent.Initialize();
                        accessControlRulesAgent.RetrieveAccessControlRules(true);
                    }
                }
            }
            catch (ServiceAgentException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE"), e, "LoadData()");
            }
        }

		//Loads supplied rows into the object model
        public void LoadObjectModel(RoleData theRoleData, RoleData.RoleRow roleRow)
        {
            // Makes roleRow the current role and rebuilds everything derived from it. The row and
            // its data set are remembered for the report model, RejectAllChanges and SaveData, and
            // the permission and rule lists are emptied and refilled from the role and its
            // ancestors. A null roleRow fails on its first use and is reported as "null" in the
            // wrapped error.
            try
            {
                this.currentRoleDN = roleRow.DataSrcName;

                CurrentStudyPermission = null;
                CurrentUserPermission = null;

                this.roleData = theRoleData;
                this.previousRoleRow = roleRow;

                this.currentUserPermissions.Clear();
                this.currentStudyPermissions.Clear();
                this.currentStudyAccessRules.Clear();

                LoadPermissionsObjectModel(theRoleData, roleRow);
                // The first load builds the three operation trees from OperationDataSet. Later
                // loads find them already built and clear them instead, so OperationDataSet must
                // be present before the first call.
                if (!InitializeOperationLists())
                {
                    this.currentStudyOperations.Clear();
                    this.currentUserOperations.Clear();
                    this.currentReportOperations.Clear();
                }

                // Name tables are built only when missing. After ClearNamesLists, the next load
                // therefore refreshes them from the current data sets.
                if (permissionNames == null)
                    LoadAllPermissionNames();

                if (studyRuleNames == null)
                    LoadAllStudyRuleNames();
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE") + ": " + (roleRow == null ? "null" : roleRow.DataSrcName), e, "LoadObjectModel()");
            }
        }

        /// <summary>
        /// Builds the operation trees only when none of the three exists yet, and returns whether
        /// it did. Display properties are set up for the user tree only.
        /// </summary>
        public bool InitializeOperationLists()
        {
            if (this.currentStudyOperations == null && this.currentUserOperations == null && this.currentReportOperations == null)
            {
                CreateOperationLists();
                if (this.currentUserOperations != null)
                    this.currentUserOperations.InitDisplayProperties();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Static, so it affects every instance. AddStudyRule, EditStudyRule, RemovePermission and
        /// the other methods that update these tables use them without a null check, so a load or
        /// RejectAllChanges must rebuild them first.
        /// </summary>
        public static void ClearNamesLists()
        {
            permissionNames = null;
            studyRuleNames = null;
        }

        /// <summary>
        /// Sorts every enabled operation row into three trees: a user tree for client functions, a
        /// study tree for web functions, and a report tree holding a clone of every client and web
        /// operation. The clones let report marking leave the user and study trees untouched.
        /// Operations are gathered under three scratch top-level operations, and OrganizeCategories
        /// then lifts their categories into the lists.
        /// </summary>
        private void CreateOperationLists()
        {
            const string serverAdminToolsPrefix = "ZENLADEX.PACS_SERVER.ADMIN_TOOLS";

            this.currentUserOperations = new OperationList();
            this.currentStudyOperations = new OperationList();
            this.currentReportOperations = new OperationList();

            Operation userTopLevelOperation = new Operation();
            Operation studyTopLevelOperation = new Operation();
            Operation reportTopLevelOperation = new Operation();

            foreach (OperationData.OperationRow operationRow in this.OperationDataSet.Operation.Rows)
            {
                if (!operationRow.Disabled)
                {
                    // A function type other than Client or Web leaves this false, and the
                    // operation is dropped from all three trees.
                    bool knownFunctionType = true;
                    Operation operation = new Operation();
                    if (operationRow.FunctionType == (int)FunctionType.Client)
                        operation.FunctionType = FunctionType.Client;
                    else if (operationRow.FunctionType == (int)FunctionType.Web)
                        operation.FunctionType = FunctionType.Web;
                    else
                        knownFunctionType = false;

                    operation.DetailLevel = operationRow.IsDetailLevel;
                    operation.DataSrcName = operationRow.Key;
                    operation.Name = operationRow.Name;

                    if (knownFunctionType)
                    {
                        // Operations named under the server admin tools prefix are renamed onto
                        // the shorter admin tools prefix, keeping the rest of the name. For
                        // example, "<server prefix>.X" becomes "ZENLADEX.ADMIN_TOOLS.X". Disabled
                        // operations and operations with an unknown function type never reach the
                        // lists.
                        if (-1 != operation.Name.IndexOf(serverAdminToolsPrefix))
                            operation.Name = "ZENLADEX.ADMIN_TOOLS" + operation.Name.Substring(serverAdminToolsPrefix.Length);

                        if (operation.FunctionType == FunctionType.Client)
                            userTopLevelOperation.Add(operation.Name, operation);
                        else if (operation.FunctionType == FunctionType.Web)
                            studyTopLevelOperation.Add(operation.Name, operation);

                        reportTopLevelOperation.Add(operation.Name, (Operation)operation.Clone());
                    }
                }
                else if (log.IsDebugEnabled)
                {
                    log.Debug("CreateOperationLists(): not adding " + operationRow.Name + " to the operation lists because it is disabled");
                }
            }

            OrganizeCategories(userTopLevelOperation, this.currentUserOperations);
            OrganizeCategories(studyTopLevelOperation, this.currentStudyOperations);
            OrganizeCategories(reportTopLevelOperation, this.currentReportOperations);
        }

        /// <summary>
        /// Takes the first child of the scratch top-level operation as the root and registers each
        /// of the root's children as a category keyed by name. A later category with the same name
        /// replaces an earlier one. When that first child is not an Operation, nothing is
        /// registered.
        /// </summary>
        private static void OrganizeCategories(Operation topLevelOperation, OperationList operationList)
        {
            Operation rootOperation = topLevelOperation.Operations[0] as Operation;
            if (rootOperation != null)
            {
                foreach (Operation category in rootOperation.Operations)
                    operationList.Categories[category.Name] = category;
            }
        }

        /// <summary>
        /// Empties the study operation tree and rule list and forgets the selected study
        /// permission. The tree exists only after the first LoadObjectModel.
        /// </summary>
        public void ClearStudyData()
        {
            this.currentStudyOperations.Clear();
            this.currentStudyAccessRules.Clear();
            CurrentStudyPermission = null;
        }

        /// <summary>
        /// Counterpart of ClearStudyData for the client side. There is no client rule list, so only
        /// the tree and the selected permission are reset.
        /// </summary>
        public void ClearUserData()
        {
            this.currentUserOperations.Clear();
            CurrentUserPermission = null;
        }

        public void ClearReportData()
        {
            this.currentReportOperations.Clear();
        }

        /// <summary>
        /// Looks up a permission in PermissionDataSet by its data source key when it has one,
        /// otherwise by its numeric Permission_Id. Permissions that LoadOperationsReportModel
        /// builds from role rows carry only an ID, so they take the second path. Each caller
        /// decides how to treat zero or several matches.
        /// </summary>
        private PermissionData.PermissionRow[] FindPermissionRows(Permission permission)
        {
            PermissionData.PermissionRow[] permissionRows;
            if (permission.DataSrcName != null)
                permissionRows = (this.PermissionDataSet.Permission.Select("Key = '" + DataSetHelper.EscapeString(permission.DataSrcName) + "'") as PermissionData.PermissionRow[]);
            else
                permissionRows = (this.PermissionDataSet.Permission.Select("Permission_Id = " + permission.ID) as PermissionData.PermissionRow[]);
            return permissionRows;
        }

		//Populates the UI representation of permission operations
        public OperationList LoadOperationsReportModel()
        {
            // Marks in the report tree every operation granted to the current role, whether
            // directly, through an ancestor, or through a PermissionDataSet role row naming the
            // role. An authorized operation also marks every ancestor operation in the tree, and
            // each marked operation is attached to the granting permission's name. A role must
            // have been loaded by LoadObjectModel first, because this works from previousRoleRow.
            try
            {
                this.currentReportOperations.Clear();

                ArrayList permissionsList = new ArrayList();
                
                if (log.IsDebugEnabled)
                {
                    log.Debug("LoadOperationsReportModel(): Building list beginning at " + this.previousRoleRow.Name + " and working up the hierarchy");
                }
                LoadPermissionsList(permissionsList, this.roleData, this.previousRoleRow, false);
                
                //additional permissions to check in order look at the roles above this one.

                RoleData.RoleRow parentRoleRow;
                // Walks from the current role up to the root through ParentID, adding each
                // ancestor's permissions as inherited. For a role R under P under Q, the list
                // holds R's permissions, then P's, then Q's.
                for (RoleData.RoleRow theRoleRow = this.previousRoleRow; !theRoleRow.IsParentIDNull(); theRoleRow = parentRoleRow)
                {
                    parentRoleRow = roleData.Role.FindByID(theRoleRow.ParentID);
                    LoadPermissionsList(permissionsList, this.roleData, parentRoleRow, true);
                }
                
                //get permissions linked to this role.
                PermissionData.RoleRow[] roleRows = (this.PermissionDataSet.Role.Select("Key = '" + DataSetHelper.EscapeString(previousRoleRow.DataSrcName) + "'") as PermissionData.RoleRow[]);
                // PermissionDataSet role rows join permissions to roles by key. They pick up
                // permissions attached to this role that are not in the role data yet, such as
                // ones AddPermission or EditPermission attached since the last save.
                if(roleRows!=null)
                {
                    foreach(PermissionData.RoleRow roleRow in roleRows)
                    {
                        //these are identified as not inherited
                        Permission newPerm = new Permission();
                        newPerm.Name = roleRow.PermissionRow.Name;
                        newPerm.ID = Int32.Parse(roleRow.PermissionRow["Permission_Id"].ToString());
                        newPerm.Inherited = false;
                        newPerm.OwnedByRole = this.previousRoleRow.DataSrcName;
                        newPerm.OwnedByRoleName = this.previousRoleRow.Name;
                        newPerm.OwnedByRoleGUID = this.previousRoleRow.Guid;
                        // ArrayList.Contains compares with Permission's Equals. Whether a
                        // permission already listed from the role data counts as a duplicate
                        // therefore depends on how Permission compares.
                        if (!permissionsList.Contains(newPerm))
                        {
                            permissionsList.Add(newPerm);
                        }
                    }
                }                
                
                foreach (Permission permission in permissionsList) 
				{
					PermissionData.PermissionRow[] permissionRows = FindPermissionRows(permission);
					if (permissionRows.Length == 0) 
					{
						// In case of teaching folder permission matching failure, a permission will not be found
						// in the model data for the given permission ID, e.g. because the teaching folder has not yet
						// been processed
						continue;
					}
					else if (permissionRows.Length != 1) 
					{
						throw new ApplicationException("Invalid selection for PermissionData.Permission");
					}

                    foreach (PermissionData.OperationRow operationRow in permissionRows[0].GetOperationRows())
                    {
                        // Only client and web operations are looked up, because the report tree
                        // holds only those two kinds.
                        if (operationRow.FunctionType == (int)FunctionType.Web || operationRow.FunctionType == (int)FunctionType.Client)
                        {
                            Operation operation = currentReportOperations.FindByDataSrcName(operationRow.Key);
                            if (operation != null)
                            {
                                operation.Authorized = true;
                                operation.AttachTo(permissionRows[0].Name);

                                // Climbs the tree from the operation's parent. An operation two
                                // levels deep marks its parent and then the root, and the walk
                                // stops when ParentDataSrcName is null or names an operation not
                                // in the report tree.
                                for (string parentDataSrcName = operation.ParentDataSrcName;
                                     parentDataSrcName != null; )
                                {
                                    Operation parentOperation = currentReportOperations.FindByDataSrcName(parentDataSrcName);
                                    if (parentOperation != null)
                                    {
                                        parentOperation.Authorized = true;
                                        parentOperation.AttachTo(permissionRows[0].Name);

                                        parentDataSrcName = parentOperation.ParentDataSrcName;
                                    }
                                    else
                                        parentDataSrcName = null;
                                }
                            }
                        }
                    }
				}
			}
			catch (Exception err)
			{
				throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE"), err, "LoadOperationsReportModel()");
			}
			return currentReportOperations;
        }

        /// <summary>
        /// Shows the operations of one selected permission in the user or study tree, chosen by the
        /// permission's function type. That tree is cleared, the operations granted by the role's
        /// other permissions of the same type are first marked as inherited key entries, and then
        /// the selected permission's own operations are marked authorized and selected with its
        /// level and colour, overriding those entries. A permission of any other function type
        /// leaves both trees alone and marks nothing, but it must still match exactly one row.
        /// </summary>
        public void LoadOperationsObjectModel(Permission selectedPermission)
        {
            try
            {
                inheritedPermissionSelected = selectedPermission.Inherited;
                ArrayList permissionsList = null;
                if (selectedPermission.FunctionType == FunctionType.Web)
                {
                    CurrentStudyPermission = selectedPermission;
                    currentStudyOperations.Clear();
                    permissionsList = currentStudyPermissions;
                }
                else if (selectedPermission.FunctionType == FunctionType.Client)
                {
                    CurrentUserPermission = selectedPermission;
                    currentUserOperations.Clear();
                    permissionsList = currentUserPermissions;
                }

                PermissionData.PermissionRow[] permissionRows = FindPermissionRows(selectedPermission);
                if (permissionRows.Length != 1)
                {
                    throw new ApplicationException("Invalid selection for PermissionData.Permission");
                }

                PermissionData.OperationRow[] operationRows = permissionRows[0].GetOperationRows();
                if (selectedPermission.FunctionType == FunctionType.Client ||
                    selectedPermission.FunctionType == FunctionType.Web)
                {
                    LoadColourKeyforInheritedOperations(selectedPermission, permissionsList);
                }
                foreach (PermissionData.OperationRow operationRow in operationRows)
                {
                    Operation operation = null;
                    
                    if (selectedPermission.FunctionType == FunctionType.Web)
                    {
                        operation = currentStudyOperations.FindByDataSrcName(operationRow.Key);
                    }
                    else if (selectedPermission.FunctionType == FunctionType.Client)
                    {
                        operation = currentUserOperations.FindByDataSrcName(operationRow.Key);
                    }

                    if (operation != null)
                    {
                        operation.Authorized = true;
                        operation.Selected = true;
                        operation.Inherited = false;
                        operation.Level = selectedPermission.Level;
                        // 0 counts as no colour, so only a real earlier colour is saved on the
                        // stack before the selected permission's colour replaces it.
                        if (operation.Colour != 0)
                        {
                            operation.PreviousColourStack.Push(operation.Colour);
                        }
                        operation.Colour = selectedPermission.Colour;
                        // Records whether the selection itself was inherited, so operations shown
                        // for an inherited permission carry that flag.
                        operation.InheritedSelected = inheritedPermissionSelected;
                    }
                }
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE") + ": " + (selectedPermission == null ? "null" : selectedPermission.DataSrcName), e, "LoadOperationsObjectModel()");
            }
        }

		/// <summary>
		/// For every other permission in the same list, resets the operations it grants to
		/// unauthorized, unselected and inherited, and gives them that permission's level. Colour
		/// is taken over only from permissions with a lower level than the selection;
		/// SetKeyColoursforPermissions gives lower levels to permissions further up the role
		/// hierarchy. When several permissions grant one operation, the last one in the list sets
		/// its level. A permission that does not match exactly one row aborts the whole load.
		/// </summary>
		private void LoadColourKeyforInheritedOperations(Permission selectedPermission, ArrayList permissionsList)
		{
			foreach (Permission permission in permissionsList)
			{
				if (permission != selectedPermission)
				{
					PermissionData.PermissionRow[] permissionRows = FindPermissionRows(permission);
					if (permissionRows.Length != 1)
					{
						throw new ApplicationException("Invalid selection for PermissionData.Permission");
					}

					PermissionData.OperationRow[] operationRows = permissionRows[0].GetOperationRows();
					foreach (PermissionData.OperationRow operationRow in operationRows)
					{
						Operation operation = null;
                        if (selectedPermission.FunctionType == FunctionType.Web)
                        {
                            operation = currentStudyOperations.FindByDataSrcName(operationRow.Key);
                        }
                        else if (selectedPermission.FunctionType == FunctionType.Client)
                        {
                            operation = currentUserOperations.FindByDataSrcName(operationRow.Key);
                        }
                        if (operation != null)
						{
							operation.Authorized = false;
							operation.Inherited = true;
							operation.InheritedSelected = false;
							operation.Selected = false;
							operation.Level = permission.Level;
							if (operation.Level < selectedPermission.Level)
							{
								if (operation.Colour != 0)
								{
									operation.PreviousColourStack.Push(operation.Colour);
								}
								operation.Colour = permission.Colour;
							}
						}
					}
				}
			}
		}

		//Loads the rules of the supplied permission
		public void LoadStudyRulesObjectModel(Permission selectedPermission)
		{
			// Rebuilds the study rule list for one selected permission. Each rule row of the
			// permission becomes a StudyRule whose configuration, class name, GUID and description
			// come from the one AccessControlRuleDataSet row with the same name. A rule with no
			// match or several matches aborts the load and leaves the list partly filled. The
			// result is sorted through StudyRule's own comparison, as ArrayList.Sort uses the
			// elements' IComparable.
			try
			{
				this.currentStudyAccessRules.Clear();

				CurrentStudyPermission = selectedPermission;
				this.inheritedPermissionSelected = selectedPermission.Inherited;

				PermissionData.PermissionRow[] permissionRows = FindPermissionRows(selectedPermission);
				if (permissionRows.Length != 1)
				{
					throw new ApplicationException("Invalid selection for PermissionData.Permission");
				}

				PermissionData.RuleRow[] ruleRows = permissionRows[0].GetRuleRows();
				foreach (PermissionData.RuleRow ruleRow in ruleRows)
				{
					StudyRule studyRule = new StudyRule();
					studyRule.Name = ruleRow.Name;
					if (!ruleRow.IsKeyNull())
						studyRule.DataSrcName = ruleRow.Key;

                    // The rule remembers which permission it was displayed for and takes on that
                    // permission's inherited flag.
                    studyRule.DisplayedByPermissionID = selectedPermission.ID;
                    studyRule.Inherited = selectedPermission.Inherited;

					AccessControlRuleData.RuleRow[] ruleRow2 = (this.AccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(ruleRow.Name) + "'") as AccessControlRuleData.RuleRow[]);
					if ((ruleRow2 == null) || (ruleRow2.Length != 1))
					{
						throw new ApplicationException("Invalid selection for AccessControlRuleData.Rule");
					}

					studyRule.Configuration = ruleRow2[0].Configuration;

					studyRule.ClassName = ruleRow2[0].ClassName;

                    if (!ruleRow2[0].IsGUIDNull())
                        studyRule.GUID = ruleRow2[0].GUID;


					if (!ruleRow2[0].IsDescriptionNull())
						studyRule.Description = ruleRow2[0].Description;

					this.currentStudyAccessRules.Add(studyRule);
				}
				this.currentStudyAccessRules.Sort();
			}
			catch (Exception e)
			{
				throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE") + ": " + (selectedPermission == null ? "null" : selectedPermission.DataSrcName), e, "LoadStudyRulesObjectModel()");
			}
		}
        #endregion

        /// <summary>
        /// Rebuilds the static permission name set from every permission row. Rows with the same
        /// name collapse into one key.
        /// </summary>
        private void LoadAllPermissionNames()
		{
			permissionNames = new Hashtable();
			foreach (PermissionData.PermissionRow permissionRow in this.PermissionDataSet.Permission.Rows)
				permissionNames[permissionRow.Name] = null;
		}

		/// <summary>
		/// Same as LoadAllPermissionNames, for rule definitions in AccessControlRuleDataSet.
		/// </summary>
		private void LoadAllStudyRuleNames()
		{
			studyRuleNames = new Hashtable();
			foreach (AccessControlRuleData.RuleRow ruleRow in this.AccessControlRuleDataSet.Rule.Rows)
				studyRuleNames[ruleRow.Name] = null;
		}

        //Loads permissions into the object model
        private void LoadPermissionsObjectModel(RoleData theRoleData, RoleData.RoleRow currentRoleRow)
        {
            // Collects the role's own permissions, then each ancestor's as inherited, assigns key
            // colours and levels, and fills in each permission's ID, GUID, name and type from
            // PermissionDataSet. Client permissions go to the user list and web ones to the study
            // list, each inserted at the front, so the lists end up in reverse order of
            // collection: for own permissions A and B and a parent's C, a list reads C, B, A.
            // Permissions not found exactly once are logged and left out of both lists, although
            // they have already been coloured.
            ArrayList permissionsList = new ArrayList();
            // Clearing the table here keeps it in step with SetKeyColoursforPermissions, whose
            // colour cursor starts at 0 on every call.
            this.roleNodehshTable.Clear();

            LoadPermissionsList(permissionsList, theRoleData, currentRoleRow, false);
            RoleData.RoleRow parentRoleRow;
            for (var theRoleRow = currentRoleRow; !theRoleRow.IsParentIDNull(); theRoleRow = parentRoleRow)
            {
                parentRoleRow = theRoleData.Role.FindByID(theRoleRow.ParentID);
                LoadPermissionsList(permissionsList, theRoleData, parentRoleRow, true);
            }

            SetKeyColoursforPermissions(permissionsList);

            foreach (Permission permission in permissionsList)
            {
                permission.DisplayedByRole = currentRoleRow.DataSrcName;

                PermissionData.PermissionRow[] permissionRows = FindPermissionRows(permission);
                if (permissionRows.Length != 1)
                {
                    if (log.IsWarnEnabled)
                        log.Warn("LoadPermissionsObjectModel(): " + permission.DataSrcName + " not found in RoleData for " + permission.OwnedByRole + " if this is a teaching folder permission, this is intentional, otherwise this may be an error");

                    continue;
				}

                permission.ID = Int32.Parse(permissionRows[0]["Permission_Id"].ToString());
                permission.GUID = permissionRows[0].GUID;
                permission.Name = permissionRows[0].Name;
                // A type value matching none of the four leaves PermissionType at whatever the new
                // Permission held.
                if (permissionRows[0].Type == (int)PermissionType.Exclude)
                    permission.PermissionType = PermissionType.Exclude;
                else if (permissionRows[0].Type == (int)PermissionType.Include)
                    permission.PermissionType = PermissionType.Include;
                else if (permissionRows[0].Type == (int)PermissionType.Emergency)
                    permission.PermissionType = PermissionType.Emergency;
                else if (permissionRows[0].Type == (int)PermissionType.Recursive)
                    permission.PermissionType = PermissionType.Recursive;

                if (permissionRows[0].FunctionType == (int)FunctionType.Client)
                {
                    permission.FunctionType = FunctionType.Client;
                    this.currentUserPermissions.Insert(0, permission);
                }
                else if (permissionRows[0].FunctionType == (int)FunctionType.Web)
                {
                    permission.FunctionType = FunctionType.Web;
                    this.currentStudyPermissions.Insert(0, permission);
                }
            }
        }

        /// <summary>
        /// Walks the list from the far end, so the topmost ancestor's permissions come first. Each
        /// permission gets the next level number and its owning role's colour; a role not yet in
        /// the table takes AccessControlColors.GetColor at the cursor, and the cursor moves on.
        /// Example: with A and B owned by role R and C owned by its parent P, the list [A, B, C] is
        /// walked as C, B, A: C gets level 0 and GetColor(0) for P, B gets level 1 and GetColor(1)
        /// for R, A gets level 2 and R's colour again, and NextColour ends at GetColor(2). The list
        /// is then put back in its original order.
        /// </summary>
        private void SetKeyColoursforPermissions(ArrayList permissionsList)
        {
            permissionsList.Reverse();
            int keyColourCursor = 0;
            int level = 0;
            foreach (Permission permission in permissionsList)
            {
                permission.Level = level++;
                int currentKeyColour;
                if (roleNodehshTable.ContainsKey(permission.OwnedByRole))
                {
                    currentKeyColour = (int)roleNodehshTable[permission.OwnedByRole];
                }
                else
                {
                    currentKeyColour = AccessControlColors.GetColor(keyColourCursor++).ToArgb();
                    nextKeyColour = AccessControlColors.GetColor(keyColourCursor).ToArgb();
                    roleNodehshTable.Add(permission.OwnedByRole, currentKeyColour);
                }
                permission.Colour = currentKeyColour;
            }
            permissionsList.Reverse();
        }

        /// <summary>
        /// Appends one Permission per RoleData permission row of the given role, owned by that role
        /// and flagged inherited as passed. A permission counts as linked when more than one row in
        /// the role data shares its Guid. LinkedRoles then lists the role row behind each of those
        /// rows, this role included. For example, a Guid held by roles 3 and 7 marks both
        /// permissions as linked, each listing both roles.
        /// </summary>
        private static void LoadPermissionsList(ArrayList permissionsList, RoleData roleData, RoleData.RoleRow currentRoleRow, bool inherited)
        {
            RoleData.PermissionRow[] thePermissionRows =
                roleData.Permission.Select("RoleID = " + currentRoleRow.ID) as RoleData.PermissionRow[];

            if (thePermissionRows != null)
            {
                foreach (RoleData.PermissionRow thePermissionRow in thePermissionRows)
                {
                    Permission newPermission = new Permission();
                    newPermission.DataSrcName = thePermissionRow.DataSrcName;
                    newPermission.Name = thePermissionRow.Name;
                    newPermission.Inherited = inherited;
                    newPermission.OwnedByRole = currentRoleRow.DataSrcName;
                    newPermission.OwnedByRoleName = currentRoleRow.Name;
                    newPermission.OwnedByRoleGUID = currentRoleRow.Guid;

                    bool isLinked = false;
                    RoleData.PermissionRow[] linkedPermissionRows = (roleData.Permission.Select("Guid = '" + thePermissionRow.Guid + "'") as RoleData.PermissionRow[]);
                    //load the roles attached using GUID, if there is more than one then the permission is linked.
                    if (linkedPermissionRows != null && linkedPermissionRows.Length > 1)
                    {
                        isLinked = true;
                        newPermission.LinkedRoles = new ArrayList();
                        foreach (RoleData.PermissionRow permissionRow in linkedPermissionRows)
                        {
                            RoleData.RoleRow[] roleRows = (roleData.Role.Select("ID = " + permissionRow.RoleID) as RoleData.RoleRow[]);
                            if (roleRows != null && roleRows.Length == 1)
                                newPermission.LinkedRoles.Add(roleRows[0]);
                        }
                    }
                    newPermission.IsLinked = isLinked;

                    permissionsList.Add(newPermission);
                }
            }
        }

        #region Save Methods

        //Saves changes for study rules
        public void AddStudyRule(int permissionID, StudyRule studyRule)
        {
            // Attaches a study rule to the permission with the given ID. A rule without a data
            // source key is first made to exist in AccessControlRuleDataSet by name: it is created
            // when missing and rejected when the name occurs more than once. The new permission
            // rule row then takes the rule's key, looked up by name if the rule had none, and its
            // GUID. The name joins the static rule name set, which must already have been built.
            try
            {
                if (studyRule.DataSrcName == null)
                {
                    AccessControlRuleData.RuleRow[] ruleRows = (this.AccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(studyRule.Name) + "'") as AccessControlRuleData.RuleRow[]);
                    if (ruleRows != null)
                    {
                        if (ruleRows.Length == 0)
                        {
                            AccessControlRuleData.RuleRow newRuleRow = this.AccessControlRuleDataSet.Rule.NewRuleRow();
                            newRuleRow.ClassName = studyRule.ClassName;
                            newRuleRow.Configuration = studyRule.Configuration;
                            newRuleRow.Description = studyRule.Description;
                            newRuleRow.Name = studyRule.Name;
                            this.AccessControlRuleDataSet.Rule.AddRuleRow(newRuleRow);
                        }
                        else if (ruleRows.Length != 1)
                        {
                            throw new ApplicationException("Invalid selection for AccessControlRuleData.Rule");
                        }
                    }
                }


                PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select("Permission_Id = " + permissionID) as PermissionData.PermissionRow[]);
                if ((permissionRows == null) || (permissionRows.Length != 1))
                {
                    throw new ApplicationException("Invalid selection for PermissionData.Permission");
                }

                // Writes the permission's own name back onto its row before a child row is added.
                // RemoveStudyRule and SetOperation take the same step.
                permissionRows[0].Name = permissionRows[0].Name;

                PermissionData.RuleRow newStudyRuleRow = this.PermissionDataSet.Rule.NewRuleRow();
                if (studyRule.DataSrcName == null)
                {
                    // A rule definition created just above has no key until it is saved, so this
                    // lookup returns null and the row is added without a key. SavePermissionData
                    // fills the key in by name once the rules have been saved.
                    studyRule.DataSrcName = this.FindExistingStudyRuleDN(studyRule);
                }

                if (studyRule.DataSrcName != null)
                {
                    newStudyRuleRow.Key = studyRule.DataSrcName;
                }

                if (studyRule.GUID != null)
                {
                    newStudyRuleRow.GUID = studyRule.GUID;
                }

                newStudyRuleRow.Name = studyRule.Name;
                newStudyRuleRow.PermissionRow = permissionRows[0];
                this.PermissionDataSet.Rule.AddRuleRow(newStudyRuleRow);

                if (!studyRuleNames.ContainsKey(studyRule.Name))
                    studyRuleNames[studyRule.Name] = null;
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_MODIFY_GUI_MESSAGE") + ": " + (studyRule == null ? "null" : studyRule.DataSrcName), e, "AddStudyRule()");
            }
        }

        //Removes study rules from model
        private void RemoveStudyRule(int permissionID, string studyRuleName, bool deleteImplicit)
        {
            // Removes a rule from one permission and then, once no permission refers to that name
            // any more, deletes the rule definition and its name. Worked case: with deleteImplicit
            // true and two role rows on the permission, the permission keeps its rule row; with
            // one role row, or with deleteImplicit false, the first rule row of that name is
            // deleted. Only the first match is removed, so a permission holding the same name
            // twice keeps one.
            try
            {
                PermissionData.PermissionRow[] permissionRows;
                
                permissionRows = (this.PermissionDataSet.Permission.Select("Permission_Id = " +
                    permissionID) as PermissionData.PermissionRow[]);
                if ((permissionRows == null) || (permissionRows.Length != 1))
                {
                    throw new ApplicationException("Invalid selection for PermissionData.Permission");
                }

                permissionRows[0].Name = permissionRows[0].Name;

                // If deleting implicit (and there is more than one role holding to permission),
                // remove the rule from the permission only
                if (!deleteImplicit || (permissionRows[0].GetRoleRows().Length == 1))
                {

                    PermissionData.RuleRow[] ruleRows = permissionRows[0].GetRuleRows();
                    foreach (PermissionData.RuleRow ruleRow in ruleRows)
                    {
                        if (ruleRow.Name == studyRuleName)
                        {
                            ruleRow.Delete();
                            break;
                        }
                    }
                }

                // Remove the rule from the model completely if it is not attached to any permission
                {
                    bool ruleStillBeingUsed = false;

                    // Select with no filter returns only rows that are not deleted, so every
                    // remaining permission is checked for a rule row of that name.
                    permissionRows = (this.PermissionDataSet.Permission.Select() as PermissionData.PermissionRow[]);
                    if (permissionRows != null)
                    {
                        foreach (PermissionData.PermissionRow permissionRow in permissionRows)
                        {
                            PermissionData.RuleRow[] ruleRows = permissionRow.GetRuleRows();
                            foreach (PermissionData.RuleRow ruleRow in ruleRows)
                            {
                                if (ruleRow.Name == studyRuleName)
                                {
                                    ruleStillBeingUsed = true;
                                    break;
                                }
                            }
                            if (ruleStillBeingUsed)
                                break;
                        }
                    }

                    // A rule still used elsewhere keeps its definition. One used nowhere must
                    // exist exactly once by name, otherwise an error is raised.
                    if (!ruleStillBeingUsed)
                    {
                        AccessControlRuleData.RuleRow[] ruleRow2 = (this.AccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(studyRuleName) + "'") as AccessControlRuleData.RuleRow[]);
                        if ((ruleRow2 == null) || (ruleRow2.Length != 1))
                        {
                            throw new ApplicationException("Invalid selection for AccessControlRuleData.Rule");
                        }
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RemoveStudyRule(int, String): Study Rule " + ruleRow2[0].Name + " is being deleted because it is no longer attached to any Permissions");
                        }
                        ruleRow2[0].Delete();
                        studyRuleNames.Remove(studyRuleName);
                    }
                }
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_MODIFY_GUI_MESSAGE") + ": " + studyRuleName, e, "RemoveStudyRule(int, String)");
            }
        }

        /// <summary>
        /// Only the rule's name is used. The private overload explains what deleteImplicit changes.
        /// </summary>
        public void RemoveStudyRule(int permissionID, StudyRule studyRule, bool deleteImplicit)
        {
            RemoveStudyRule(permissionID, studyRule.Name, deleteImplicit);
        }


        //Alteration to the rules themselves
        public void EditStudyRule(string originalName, StudyRule studyRule)
        {
            // Updates the single rule definition found under originalName, including setting its
            // key to studyRule.DataSrcName as given. Every permission's reference to the old name
            // is then renamed and has its key cleared. The name set changes only when the name
            // itself changed, so editing just the class, configuration or description leaves it as
            // it is.
            try
            {
                AccessControlRuleData.RuleRow[] ruleRows = (this.AccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(originalName) + "'") as AccessControlRuleData.RuleRow[]);
                if ((ruleRows == null) || (ruleRows.Length != 1))
                {
                    throw new ApplicationException("Invalid selection for AccessControlRuleData.Rule");
                }
                ruleRows[0].ClassName = studyRule.ClassName;
                ruleRows[0].Configuration = studyRule.Configuration;
                ruleRows[0].Description = studyRule.Description;
                ruleRows[0].Name = studyRule.Name;
                ruleRows[0].Key = studyRule.DataSrcName;

                PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select() as PermissionData.PermissionRow[]);
                if (permissionRows != null)
                {
                    foreach (PermissionData.PermissionRow permissionRow in permissionRows)
                    {
                        var ruleRows2 = permissionRow.GetRuleRows();
                        foreach (PermissionData.RuleRow ruleRow2 in ruleRows2)
                        {
                            if (ruleRow2.Name == originalName)
                            {
                                ruleRow2.Name = studyRule.Name;
                                ruleRow2.Key = null;
                            }
                        }
                    }
                }

                if (originalName != studyRule.Name)
                {
                    studyRuleNames.Remove(originalName);
                    studyRuleNames[studyRule.Name] = null;
                }

            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_MODIFY_GUI_MESSAGE") + ": " + (studyRule == null ? "null" : studyRule.DataSrcName), e, "EditStudyRule()");
            }
        }

        /// <summary>
        /// Makes the permission with the given ID grant, or stop granting, one operation matched by
        /// data source key. An authorized operation gets a new operation row when none exists; an
        /// unauthorized one has its row deleted when present. Repeating the same call changes
        /// nothing further.
        /// </summary>
        public void SetOperation(int permissionID, Operation operation)
        {
            try
            {
                PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select("Permission_Id = " + permissionID) as PermissionData.PermissionRow[]);
                if ((permissionRows == null) || (permissionRows.Length != 1))
                {
                    throw new ApplicationException("Invalid selection for PermissionData.Permission");
                }

                // Poke scene to flag a Get of Permission in the DataSet
                permissionRows[0].Name = permissionRows[0].Name;

                PermissionData.OperationRow[] operationRows = permissionRows[0].GetOperationRows();
                PermissionData.OperationRow theOperationRow = null;
                foreach (PermissionData.OperationRow operationRow in operationRows)
                {
                    // Only the first operation row with this key is considered.
                    if (operationRow.Key == operation.DataSrcName)
                    {
                        theOperationRow = operationRow;
                        break;
                    }
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug("SetOperation(): Setting operation " + operation.Name + " to " + operation.Authorized + " for " + permissionRows[0].Name);
                }
                if (operation.Authorized)
                {
                    if (theOperationRow == null)
                    {
                        PermissionData.OperationRow newOperationRow = this.PermissionDataSet.Operation.NewOperationRow();
                        newOperationRow.FunctionType = (int)operation.FunctionType;
                        newOperationRow.Key = operation.DataSrcName;
                        newOperationRow.Name = operation.Name;
                        newOperationRow.Disabled = false;
                        newOperationRow.PermissionRow = permissionRows[0];
                        this.PermissionDataSet.Operation.AddOperationRow(newOperationRow);
                    }
                }
                else
                {
                    if (theOperationRow != null)
                    {
                        theOperationRow.Delete();
                    }
                }
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_MODIFY_GUI_MESSAGE") + ": " + (operation == null ? "null" : operation.DataSrcName), e, "SetOperation()");
            }
        }

        /// <summary>
        /// Saves nothing while any retrieval is still pending or a needed data set is missing.
        /// Otherwise rules, permissions and role data are saved in that order, each step given the
        /// previous step's server result: permission rule rows need the keys and GUIDs of the saved
        /// rules, and role rows need the keys of the saved permissions.
        /// </summary>
        public void SaveData()
        {
            try
            {
                lock (this)
                {
                    if (this.callsInProgress.Count > 0)
                    {
                        return;
                    }

                    if ((this.AccessControlRuleDataSet == null) || (this.PermissionDataSet == null) || (this.AccessControlRuleDataSet == null) || (this.roleData == null))
                    {
                        return;
                    }

                    AccessControlRuleData accessControlRuleData = this.SaveAccessControlRuleData();
                    PermissionData permissionData = this.SavePermissionData(accessControlRuleData);
                    this.SaveRoleData(permissionData);
                }
            }
            catch (ServiceAgentException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), e, "SaveData()");
            }
        }

        /// <summary>
        /// Sends only the changed rule rows and returns the server's copy, or null when nothing
        /// changed. For each rule still present in the change set, the server row of the same name
        /// must exist exactly once. When the local rule has no key, a different key, or no GUID,
        /// the server's values are copied onto it so later steps see them. AcceptChanges then makes
        /// the current rows the new baseline.
        /// </summary>
        private AccessControlRuleData SaveAccessControlRuleData()
        {
            if (!this.AccessControlRuleDataSet.HasChanges())
            {
                return null;
            }

            AccessControlRuleData changedAccessControlRuleData = this.AccessControlRuleDataSet.GetChanges() as AccessControlRuleData;
            AccessControlAgent accessControlAgent = new AccessControlAgent();
            accessControlAgent.Initialize();
            if (log.IsDebugEnabled)
            {
                log.Debug("SaveAccessControlRuleData(): Save AccessControlRules DataSet -\r\n" + ConfigAreaHelper.SerializeDataSet(changedAccessControlRuleData));
            }
            AccessControlRuleData newAccessControlRuleDataSet = accessControlAgent.SaveAccessControlRules(changedAccessControlRuleData);
            // The agent is created for this save alone and disposed once SaveAccessControlRules
            // has returned its result.
            accessControlAgent.Dispose();

            if (changedAccessControlRuleData != null)
            {
                foreach (AccessControlRuleData.RuleRow accessControlRuleRowChanged in changedAccessControlRuleData.Rule.Rows)
                {
                    if (accessControlRuleRowChanged.RowState != DataRowState.Deleted && accessControlRuleRowChanged.RowState != DataRowState.Detached)
                    {
                        AccessControlRuleData.RuleRow[] accessControlRuleRowSaved = (newAccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(accessControlRuleRowChanged.Name) + "'") as AccessControlRuleData.RuleRow[]);
                        if ((accessControlRuleRowSaved == null) || (accessControlRuleRowSaved.Length != 1))
                        {
                            throw new ApplicationException("Invalid selection for AccessControlRuleData.Rule");
                        }
                        if ((accessControlRuleRowChanged.IsKeyNull()) || (accessControlRuleRowChanged.Key != accessControlRuleRowSaved[0].Key) ||
                            accessControlRuleRowChanged.IsGUIDNull() || accessControlRuleRowChanged.GUID.Length == 0)
                        {
                            AccessControlRuleData.RuleRow[] ruleRows = (this.AccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(accessControlRuleRowChanged.Name) + "'") as AccessControlRuleData.RuleRow[]);
                            if ((ruleRows == null) || (ruleRows.Length != 1))
                            {
                                throw new ApplicationException("Invalid selection for AccessControlRuleData.Rule");
                            }
                            ruleRows[0].Key = accessControlRuleRowSaved[0].Key;
                            ruleRows[0].GUID = accessControlRuleRowSaved[0].GUID;
                        }
                    }
                }
            }

            this.AccessControlRuleDataSet.AcceptChanges();
            return newAccessControlRuleDataSet;
        }
        
        /// <summary>
        /// First stamps the saved rules' keys and GUIDs onto every permission rule row with the
        /// same name, so new references point at the stored definitions. Next, any permission with
        /// no operations, or with no roles, is deleted and dropped from the name set. If anything
        /// changed, the change set is completed and sent, keys and GUIDs are copied back by name as
        /// for rules, and the local data set is accepted. Returns the server's copy, or null when
        /// there was nothing to send.
        /// </summary>
        private PermissionData SavePermissionData(AccessControlRuleData accessControlRuleData)
        {
            PermissionData newPermissionDataSet = null;

            // Null when no rule changed, in which case permission rule rows keep the keys they
            // already have.
            if (accessControlRuleData != null)
            {
                foreach (AccessControlRuleData.RuleRow accessControlRuleRowSaved in accessControlRuleData.Rule.Rows)
                {
                    PermissionData.RuleRow[] permissionRuleRows = (this.PermissionDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(accessControlRuleRowSaved.Name) + "'") as PermissionData.RuleRow[]);
                    if (permissionRuleRows != null)
                    {
                        foreach (PermissionData.RuleRow permissionRuleRow in permissionRuleRows)
                        {
                            permissionRuleRow.Key = accessControlRuleRowSaved.Key;
                            permissionRuleRow.GUID = accessControlRuleRowSaved.GUID;
                        }
                    }
                }
            }


            PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select() as PermissionData.PermissionRow[]);
            if (permissionRows != null)
            {
                foreach (PermissionData.PermissionRow thisPermissionRow in permissionRows)
                {
                    // The operation test comes first, so a permission with neither operations nor
                    // roles is logged as having no operations.
                    if (thisPermissionRow.GetOperationRows().Length == 0)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("SavePermissionData(): Permission " + thisPermissionRow.Name + " has no operations so it is being implicitly deleted");
                        }
                        permissionNames.Remove(thisPermissionRow.Name);
                        thisPermissionRow.Delete();
                    }
                    else if (thisPermissionRow.GetRoleRows().Length == 0)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("SavePermissionData(): Permission " + thisPermissionRow.Name + " is not attached to any roles so it is being implicitly deleted");
                        }
                        permissionNames.Remove(thisPermissionRow.Name);
                        thisPermissionRow.Delete();
                    }
                }
            }

            if (this.PermissionDataSet.HasChanges())
            {
                AccessControlAgent accessControlAgent = new AccessControlAgent();
                accessControlAgent.Initialize();

                PermissionData changedPermissionData = this.PermissionDataSet.GetChanges() as PermissionData;
                if (changedPermissionData != null)
                {
                    foreach (PermissionData.PermissionRow permissionRow in changedPermissionData.Permission.Rows)
                    {
                        // For a changed permission that already has a key, every operation and
                        // rule it holds locally is added to the change set, unless the change set
                        // already has a row with that key under this permission. The change set
                        // thus carries the permission's full operation and rule lists, not only
                        // the rows that changed. Permissions without a key are sent as they are.
                        if (permissionRow.RowState != DataRowState.Deleted && permissionRow.RowState != DataRowState.Detached && !permissionRow.IsKeyNull())
                        {
                            // The permission is found again in the full data set by name, which
                            // must be unique there.
                            PermissionData.PermissionRow[] xx = (this.PermissionDataSet.Permission.Select("Name = '" + DataSetHelper.EscapeString(permissionRow.Name) + "'") as PermissionData.PermissionRow[]);
                            if (xx == null || xx.Length != 1)
                            {
                                throw new ApplicationException("Invalid selection for PermissionData.Permission");
                            }
                            foreach (PermissionData.OperationRow operationRow in xx[0].GetOperationRows())
                            {
                                PermissionData.OperationRow[] operationRows2 = (changedPermissionData.Operation.Select("Key = '" + DataSetHelper.EscapeString(operationRow.Key) + "'") as PermissionData.OperationRow[]);
                                bool operationExists = false;
                                if (operationRows2 != null)
                                {
                                    foreach (PermissionData.OperationRow operationRow2 in operationRows2)
                                    {
                                        if (!operationRow2.PermissionRow.IsKeyNull() && operationRow2.PermissionRow.Key == permissionRow.Key)
                                        {
                                            operationExists = true;
                                            break;
                                        }
                                    }
                                }

                                if (!operationExists)
                                {
                                    changedPermissionData.Operation.AddOperationRow(operationRow.Key, operationRow.Name, operationRow.FunctionType, operationRow.Disabled, permissionRow);
                                }
                            }

                            foreach (PermissionData.RuleRow ruleRow in xx[0].GetRuleRows())
                            {
                                PermissionData.RuleRow[] ruleRows2 = (changedPermissionData.Rule.Select("Key = '" + DataSetHelper.EscapeString(ruleRow.Key) + "'") as PermissionData.RuleRow[]);
                                bool ruleExists = false;
                                if (ruleRows2 != null)
                                {
                                    foreach (PermissionData.RuleRow ruleRow2 in ruleRows2)
                                    {
                                        if (!ruleRow2.PermissionRow.IsKeyNull() && ruleRow2.PermissionRow.Key == permissionRow.Key)
                                        {
                                            ruleExists = true;
                                            break;
                                        }
                                    }
                                }

                                if (!ruleExists)
                                {
                                    PermissionData.RuleRow newRuleRow = changedPermissionData.Rule.NewRuleRow();
                                    newRuleRow.Key = ruleRow.Key;
                                    newRuleRow.Name = ruleRow.Name;
                                    newRuleRow.GUID = ruleRow.GUID;
                                    newRuleRow.PermissionRow = permissionRow;
                                    changedPermissionData.Rule.AddRuleRow(newRuleRow);
                                }
                            }
                        }
                    }
                }
                if (log.IsDebugEnabled)
                {
                    log.Debug("SavePermissionData(): Save Permission DataSet -\r\n" + ConfigAreaHelper.SerializeDataSet(changedPermissionData));
                }
                newPermissionDataSet = accessControlAgent.SavePermissions(changedPermissionData);
                accessControlAgent.Dispose();

                if (changedPermissionData != null)
                {
                    foreach (PermissionData.PermissionRow permissionRowChanged in changedPermissionData.Permission.Rows)
                    {
                        if (permissionRowChanged.RowState != DataRowState.Deleted && permissionRowChanged.RowState != DataRowState.Detached)
                        {
                            PermissionData.PermissionRow[] permissionRowSaved = (newPermissionDataSet.Permission.Select("Name = '" + DataSetHelper.EscapeString(permissionRowChanged.Name) + "'") as PermissionData.PermissionRow[]);
                            if ((permissionRowSaved == null) || (permissionRowSaved.Length != 1))
                            {
                                throw new ApplicationException("Invalid selection for PermissionData.Permission");
                            }
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("SavePermissionData(): Compare changed Permission " + permissionRowChanged.Name + " with key " + (permissionRowChanged.IsKeyNull() ? "null (expected)" : permissionRowChanged.Key) + " to changed Permission modified return value for " + permissionRowSaved[0].Name + " with key " + (permissionRowSaved[0].IsKeyNull() ? "null (error situation)" : permissionRowSaved[0].Key));
                            }
                            // Same key and GUID copy-back as for rules, matched by permission name
                            // in the server's result.
                            if ((permissionRowChanged.IsKeyNull()) || (permissionRowChanged.Key != permissionRowSaved[0].Key) || 
                                permissionRowChanged.IsGUIDNull() || permissionRowChanged.GUID.Length == 0)
                            {
                                PermissionData.PermissionRow[] permissionRows2 = (this.PermissionDataSet.Permission.Select("Name = '" + DataSetHelper.EscapeString(permissionRowChanged.Name) + "'") as PermissionData.PermissionRow[]);
                                if ((permissionRows2 == null) || (permissionRows2.Length != 1))
                                {
                                    throw new ApplicationException("Invalid selection for PermissionData.Permission");
                                }
                                permissionRows2[0].Key = permissionRowSaved[0].Key;
                                permissionRows2[0].GUID = permissionRowSaved[0].GUID;
                            }
                        }
                    }
                }

                this.PermissionDataSet.AcceptChanges();
            }

            return newPermissionDataSet;
        }

        /// <summary>
        /// Works on a copy holding only the current role's branch, extracted by DataSetHelper.
        /// Every permission the server returned that the role lacks by key is added to the copy
        /// under the current role. Rows for permissions that no longer exist are dropped from both
        /// the copy and the main set, and rows for permissions detached from this role are deleted
        /// in the copy. When the copy has changes and the role save succeeds, it is merged back and
        /// the main set is accepted.
        /// </summary>
        private void SaveRoleData(PermissionData permissionData)
        {
            // A deleted role has nothing to save, and its ID can no longer be read from a deleted
            // row.
            if (this.previousRoleRow.RowState == DataRowState.Deleted || this.previousRoleRow.RowState == DataRowState.Detached)
            {
                return;
            }

            // Get data associated only with current role, it's permissions and other objects that reference them

            RoleData roleDataToSave = DataSetHelper.ExtractRoleDataBranch(this.previousRoleRow.ID, this.roleData);

            if (permissionData != null)
            {
                PermissionData.PermissionRow[] permissionRows = (permissionData.Permission.Select() as PermissionData.PermissionRow[]);

                if (permissionRows != null)
                {
                    // permissionData is the server's copy of the changed permissions, so only
                    // permissions touched in this save are checked against the role.
                    foreach (PermissionData.PermissionRow permissionRow in permissionRows)
                    {
                        RoleData.PermissionRow[] permRows = (roleDataToSave.Permission.Select("RoleID = " + this.previousRoleRow.ID) as RoleData.PermissionRow[]);
                        bool found = false;
                        if (permRows != null)
                        {
                            foreach (RoleData.PermissionRow prow in permRows)
                            {
                                if (prow.DataSrcName == permissionRow.Key)
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }

						if (!found)
						{
							RoleData.PermissionRow role = roleDataToSave.Permission.NewPermissionRow();
							role.DataSrcName = permissionRow.Key;
							role.Name = permissionRow.Name;
							role.RoleID = this.previousRoleRow.ID;
							role.Guid = permissionRow.GUID;
							roleDataToSave.Permission.AddPermissionRow(role);
						}
                    }
				}
			}

            // Only update that part of the Role DataSet that is of concerned with securities
            this.DeletePermissionsCompletely(this.previousRoleRow.ID, this.roleData);
            this.DeletePermissionsCompletely(this.previousRoleRow.ID, roleDataToSave);
            // This runs after DeletePermissionsCompletely because RemovePermissionFromRole raises
            // an error for a role row whose key matches no permission, and by now those rows are
            // gone.
            this.RemovePermissionFromRole(this.previousRoleRow.ID, roleDataToSave);

            if (roleDataToSave.HasChanges())
            {
                // On a false result nothing is merged or accepted, so the copy's changes stay out
                // of the main role data.
                if (UserConfigController.ControllerWSSaveRoles(roleDataToSave, false))
                {
                    this.roleData.Merge(roleDataToSave);
                    // The merge comes first so the saved rows are in the main set. Their names and
                    // keys are then spread to rows sharing a GUID, and the role removal is
                    // repeated on the main set before accepting.
                    UpdateLinkedPermissionChanges(this.roleData, roleDataToSave);
                    this.RemovePermissionFromRole(this.previousRoleRow.ID, this.roleData);
                    this.roleData.AcceptChanges();
                }
            }



        }

        /// <summary>
        /// iterates through the DataSrcNames from the other dataset and sets
        /// the data src name of anything with the same guid in the main dataset
        /// this is so we can keep track of whether a link is being broken
        /// after the update and are updating the main one to use the same
        /// connections since not all the information is in the calls here and 
        /// the updated one is returned to us from the service.
        /// </summary>
        private static void UpdateLinkedPermissionChanges(RoleData mainDataSet, RoleData updatedDataSet)
        {
            RoleData.PermissionRow[] updatedPermissionRows = (updatedDataSet.Permission.Select() as RoleData.PermissionRow[]);
            if (updatedPermissionRows != null)
            {
                foreach (RoleData.PermissionRow updatedRow in updatedPermissionRows)
                {
                    // Rows without a GUID are skipped. A GUID shared by several main rows updates
                    // all of them, which keeps linked permissions in step with each other.
                    if(!updatedRow.IsGuidNull())
                    {
                        RoleData.PermissionRow[] mainPermissionRows = (mainDataSet.Permission.Select("Guid = '" + updatedRow.Guid + "'") as RoleData.PermissionRow[]);
                        if (mainPermissionRows != null)
                        {
                            foreach (RoleData.PermissionRow mainRow in mainPermissionRows)
                            {
                                mainRow.DataSrcName = updatedRow.DataSrcName;
                                mainRow.Name = updatedRow.Name;
                            }
                        }
                    }                                
                }
            }

        }


        /// <summary>
        /// Deletes each of the role's permission rows whose permission, looked up by key, has no
        /// role row carrying the current role's GUID. The match always uses previousRoleRow's GUID,
        /// whatever roleID is passed. Each key must match exactly one permission, otherwise an
        /// error is raised.
        /// </summary>
        private void RemovePermissionFromRole(int roleID, RoleData theRoleData)
        {
            RoleData.PermissionRow[] rolePermissionRows = (theRoleData.Permission.Select("RoleID = " + roleID) as RoleData.PermissionRow[]);
            if (rolePermissionRows != null)
            {
                foreach (RoleData.PermissionRow rolePermissionRow in rolePermissionRows)
                {
                    PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select("Key = '" + DataSetHelper.EscapeString(rolePermissionRow.DataSrcName) + "'") as PermissionData.PermissionRow[]);
                    if ((permissionRows == null) || (permissionRows.Length != 1))
                    {
                        throw new ApplicationException("Invalid selection for PermissionData.Permission");
                    }
                    PermissionData.RoleRow[] roleRows = permissionRows[0].GetRoleRows();
                    bool roleFound = false;
                    foreach (PermissionData.RoleRow roleRow in roleRows)
                    {
                        if (this.previousRoleRow.Guid == roleRow.GUID)
                        {
                            roleFound = true;
                            break;
                        }
                    }
                    if (!roleFound)
                    {
                        rolePermissionRow.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the role's permission rows whose key matches no permission at all. AcceptChanges
        /// right after Delete discards the row outright, so these removals are not among the
        /// changes sent when the role is saved.
        /// </summary>
        void DeletePermissionsCompletely(int roleID, RoleData theRoleData)
        {
            RoleData.PermissionRow[] rolePermissionRows = (theRoleData.Permission.Select("RoleID = " + roleID) as RoleData.PermissionRow[]);
            if (rolePermissionRows != null)
            {
                foreach (RoleData.PermissionRow rolePermissionRow in rolePermissionRows)
                {
                    var permissionRows = (PermissionDataSet.Permission.Select("Key = '" + DataSetHelper.EscapeString(rolePermissionRow.DataSrcName) + "'") as PermissionData.PermissionRow[]);
                    if (permissionRows == null || permissionRows.Length == 0)
                    {
                        rolePermissionRow.Delete();
                        rolePermissionRow.AcceptChanges();
                    }
                }
            }
        }

        #endregion

        #region Add, Remove and Edit Methods

        /// <summary>
        /// Detaches a permission from the role that owns it. Its rules are removed with
        /// deleteImplicit set, the first role row whose key equals OwnedByRole is deleted, and the
        /// permission leaves both view lists. Only when no role rows remain are the permission row
        /// and its name deleted. Worked case: a permission held by roles R and S and removed from R
        /// keeps its rules, since it still had two role rows when they were checked, and it keeps
        /// its row as well.
        /// </summary>
        public void RemovePermission(Permission permission)
        {
            try
            {
                PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select("Permission_Id = " + permission.ID) as PermissionData.PermissionRow[]);
                if ((permissionRows == null) || (permissionRows.Length != 1))
                {
                    throw new ApplicationException("Invalid selection for PermissionData.Permission");
                }

                PermissionData.RuleRow[] ruleRows = permissionRows[0].GetRuleRows();
                foreach (PermissionData.RuleRow ruleRow in ruleRows)
                {
                    RemoveStudyRule(permission.ID, ruleRow.Name, true);
                }

                PermissionData.RoleRow[] roleRows = permissionRows[0].GetRoleRows();
                foreach (PermissionData.RoleRow roleRow in roleRows)
                {
                    if (roleRow.Key == permission.OwnedByRole)
                    {
                        roleRow.Delete();
                        break;
                    }
                }

                // This removes it from the current 'view'
                this.currentUserPermissions.Remove(permission);
                this.currentStudyPermissions.Remove(permission);

                if (permissionRows[0].GetRoleRows().Length == 0)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RemovePermission(): Permission " + permissionRows[0].Name + " is being deleted because it is no longer attached to any roles");
                    }
                    permissionRows[0].Delete();
                    permissionNames.Remove(permission.Name);
                }
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_MODIFY_GUI_MESSAGE") + ": " + (permission == null ? "null" : permission.DataSrcName), e, "RemovePermission()");
            }
        }

        /// <summary>
        /// Applies edits from a Permission to its row. A missing key or GUID is first looked up by
        /// name, and the row, found by key or else by ID, must then be unique. A rename updates the
        /// name set, a key is written only if the row has none, and the type is written when it
        /// differs. A role row for OwnedByRole is added when the permission is not yet attached to
        /// that role, so an edit can also attach an existing permission to another role.
        /// </summary>
        public void EditPermission(Permission permission)
        {
            try
            {
                if (permission.DataSrcName == null)
                {
                    permission.DataSrcName = this.FindExistingPermissionDN(permission);
                }

                if (permission.GUID == null)
                {
                    permission.GUID = this.FindExistingPermissionGUID(permission);
                }

                PermissionData.PermissionRow[] permissionRows = FindPermissionRows(permission);
                if (permissionRows.Length != 1)
                {
                    throw new ApplicationException("Invalid selection for PermissionData.Permission");
                }
                if (permissionRows[0].Name != permission.Name)
                {
                    permissionNames.Remove(permissionRows[0].Name);
                    permissionNames[permission.Name] = null;
                    permissionRows[0].Name = permission.Name;
                }
                if (permission.DataSrcName != null)
                {
                    if (permissionRows[0].IsKeyNull())
                    {
                        permissionRows[0].Key = permission.DataSrcName;
                    }
                }
                int permissionType = (int)permission.PermissionType;
                if (permissionRows[0].Type != permissionType)
                {
                    permissionRows[0].Type = permissionType;
                }

                // Update owned by role if it is different from the current one
                bool newRole = true;
                PermissionData.RoleRow[] roleRows = permissionRows[0].GetRoleRows();
                foreach (PermissionData.RoleRow roleRow in roleRows)
                {
                    if (roleRow.Key == permission.OwnedByRole)
                    {
                        newRole = false;
                        break;
                    }
                }

                if (newRole)
                {
                    PermissionData.RoleRow newRoleRow = this.PermissionDataSet.Role.NewRoleRow();
                    newRoleRow.Key = permission.OwnedByRole;
                    newRoleRow.Name = permission.OwnedByRoleName;
                    newRoleRow.GUID = permission.OwnedByRoleGUID;
                    newRoleRow.PermissionRow = permissionRows[0];
                    this.PermissionDataSet.Role.AddRoleRow(newRoleRow);
                }
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_MODIFY_GUI_MESSAGE") + ": " + (permission == null ? "null" : permission.DataSrcName), e, "EditPermission()");
            }
        }
        #endregion

        #region Utility methods
        //Local model is used to populate AccessControlRule and Permission structures
        private string FindExistingStudyRuleDN(StudyRule studyRule)
        {
            // Returns the key of the only rule definition with this name. It returns null when
            // there is no such definition, when there are several, or when the key is unset, as
            // for a rule not yet saved.
            AccessControlRuleData.RuleRow[] ruleRows = (this.AccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(studyRule.Name) + "'") as AccessControlRuleData.RuleRow[]);

            if ((ruleRows != null) && (ruleRows.Length == 1) && (!ruleRows[0].IsKeyNull()))
            {
                return ruleRows[0].Key;
            }
            else
                return null;
        }

        /// <summary>
        /// Same single-match rule as FindExistingStudyRuleDN, applied to permission rows by name.
        /// </summary>
        private string FindExistingPermissionDN(Permission permission)
        {
            PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select("Name = '" + DataSetHelper.EscapeString(permission.Name) + "'") as PermissionData.PermissionRow[]);

            if ((permissionRows != null) && (permissionRows.Length == 1) && (!permissionRows[0].IsKeyNull()))
            {
                return permissionRows[0].Key;
            }
            else
                return null;
        }

        /// <summary>
        /// Like FindExistingPermissionDN, but returns the GUID, or null when the name is not unique
        /// or the GUID is unset.
        /// </summary>
        private string FindExistingPermissionGUID(Permission permission)
        {
            PermissionData.PermissionRow[] permissionRows = (this.PermissionDataSet.Permission.Select("Name = '" + DataSetHelper.EscapeString(permission.Name) + "'") as PermissionData.PermissionRow[]);

            if ((permissionRows != null) && (permissionRows.Length == 1) && (!permissionRows[0].IsGUIDNull()))
            {
                return permissionRows[0].GUID;
            }
            else
                return null;
        }
        #endregion

        /// <summary>
        /// Creates a permission row together with its owning role row, its operations and its study
        /// rules. If a permission of the same name already exists with a key, the new row reuses
        /// that key. The ID is read back from Permission_Id only after the row is in the table, and
        /// the caller's Permission is updated with it so AddStudyRule can find the row by ID.
        /// </summary>
        public void AddPermission(Permission permission, ArrayList operations, ArrayList studyRules)
        {
            try
            {
                PermissionData.PermissionRow newPermissionRow = this.PermissionDataSet.Permission.NewPermissionRow();

                if (permission.DataSrcName == null)
                {
                    permission.DataSrcName = this.FindExistingPermissionDN(permission);
                }

                if (permission.GUID == null)
                {
                    permission.GUID = this.FindExistingPermissionGUID(permission);
                }

                if (permission.DataSrcName != null)
                {
                    newPermissionRow.Key = permission.DataSrcName;
                }

                newPermissionRow.FunctionType = (int)permission.FunctionType;
                newPermissionRow.Name = permission.Name;
                newPermissionRow.Type = (int)permission.PermissionType;
                this.PermissionDataSet.Permission.AddPermissionRow(newPermissionRow);
                permission.ID = Int32.Parse(newPermissionRow["Permission_Id"].ToString());
                permissionNames[permission.Name] = null;

                PermissionData.RoleRow newRoleRow = this.PermissionDataSet.Role.NewRoleRow();
                newRoleRow.Key = permission.OwnedByRole;
                newRoleRow.Name = permission.OwnedByRoleName;
                newRoleRow.GUID = permission.OwnedByRoleGUID;
                newRoleRow.PermissionRow = newPermissionRow;
                this.PermissionDataSet.Role.AddRoleRow(newRoleRow);

                if (operations != null)
                {
                    foreach (Operation operation in operations)
                    {
                        // Operations flagged Inferred get no operation row.
                        if (!operation.Inferred)
                        {
                            PermissionData.OperationRow newOperationRow = this.PermissionDataSet.Operation.NewOperationRow();
                            newOperationRow.FunctionType = (int)operation.FunctionType;
                            newOperationRow.Key = operation.DataSrcName;
                            newOperationRow.Name = operation.Name;
                            newOperationRow.Disabled = false;
                            newOperationRow.PermissionRow = newPermissionRow;
                            this.PermissionDataSet.Operation.AddOperationRow(newOperationRow);
                        }
                    }
                }

                if (studyRules != null)
                {
                    foreach (StudyRule studyRule in studyRules)
                    {
                        // A rule whose name is unknown to AccessControlRuleDataSet has its key and
                        // GUID cleared. AddStudyRule then creates a fresh definition for it rather
                        // than referring to a key found nowhere in the data set.
                        if (!StudyRuleExists(studyRule))
                        {
                            studyRule.DataSrcName = null;
                            studyRule.GUID = null;
                        }
                        this.AddStudyRule(permission.ID, studyRule);
                    }
                }
            }
            catch (Exception e)
            {
                throw modelExceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_MODIFY_GUI_MESSAGE") + ": " + (permission == null ? "null" : permission.Name), e, "AddPermission()");
            }
        }

        /// <summary>
        /// True when at least one rule definition has this exact name.
        /// </summary>
        private bool StudyRuleExists(StudyRule studyRule)
        {
            var rows = AccessControlRuleDataSet.Rule.Select("Name = '" + DataSetHelper.EscapeString(studyRule.Name) + "'");
            return rows.Length > 0;
        }

        #region Other Methods

        private void ClearOutstandingCalls()
        {
            // Abandons every pending retrieval after one has failed. The model's handlers are
            // detached so late results are ignored, and the table is emptied so a later LoadData
            // starts all three calls afresh.
            foreach (AccessControlAgent pendingAgent in this.callsInProgress.Values)
            {
                pendingAgent.PermissionDataRetrieved -= this.ControlAgentPermissionDataRetrieved;
                pendingAgent.OperationDataRetrieved -= this.ControlAgentOperationDataRetrieved;
                pendingAgent.AccessControlRuleDataRetrieved -= this.ControlAgentAccessControlRuleDataRetrieved;
                // The agent's call is still running and its completion needs the agent, so the
                // agent is disposed when that call ends.
                pendingAgent.PermissionDataRetrieved += DisposeAbandonedAgent;
                pendingAgent.OperationDataRetrieved += DisposeAbandonedAgent;
                pendingAgent.AccessControlRuleDataRetrieved += DisposeAbandonedAgent;
            }
            this.callsInProgress.Clear();
        }

        /// <summary>
        /// Disposes an abandoned agent as soon as any of its retrieval events fires.
        /// </summary>
        private static void DisposeAbandonedAgent(object sender, ServiceAgentEventArgs e)
        {
            ((AccessControlAgent)sender).Dispose();
        }

        /// <summary>
        /// Raises DataRetrieved with this model as sender. The handlers call it once when all loads
        /// have succeeded, or at the first failure.
        /// </summary>
        protected void OnDataRetrieved(ServiceAgentEventArgs e)
        {
            if (this.DataRetrievedHandler != null)
            {
                this.DataRetrievedHandler(this, e);
            }
        }

        /// <summary>
        /// Completion of the permission fetch. Under the model lock it removes its pending entry.
        /// On error, the remaining calls are abandoned and DataRetrieved carries the error;
        /// otherwise the data set is stored and DataRetrieved fires only if this was the last
        /// outstanding call. The agent is disposed either way. An empty table, as after an abandon,
        /// means the result is ignored.
        /// </summary>
        void ControlAgentPermissionDataRetrieved(object sender, ServiceAgentEventArgs e)
        {
            lock (this)
            {
                if (this.callsInProgress.Count > 0)
                {
                    AccessControlAgent agent = this.callsInProgress[CallType.Permissions] as AccessControlAgent;
                    if (agent != null)
                    {
                        agent.PermissionDataRetrieved -= this.ControlAgentPermissionDataRetrieved;
                    }
                    this.callsInProgress.Remove(CallType.Permissions);
                    if (e.Error != null)
                    {
                        this.ClearOutstandingCalls();
                        this.OnDataRetrieved(e);
                    }
                    else
                    {
                        if (agent!=null)
                        {
                            this.PermissionDataSet = agent.PermissionData;
                        }
                        // Example: if the permission and rule calls finish before the operation
                        // call, only the operation handler finds the table empty and raises the
                        // event.
                        if (this.callsInProgress.Count == 0)
                            this.OnDataRetrieved(e);
                    }
                    if (agent != null)
                        agent.Dispose();
                }
            }
        }

        /// <summary>
        /// Same sequence as the permission handler, for the operation data set.
        /// </summary>
        void ControlAgentOperationDataRetrieved(object sender, ServiceAgentEventArgs e)
        {
            lock (this)
            {
                if (this.callsInProgress.Count > 0)
                {
                    AccessControlAgent agent = this.callsInProgress[CallType.Operations] as AccessControlAgent;
                    if (agent != null)
                    {
                        agent.OperationDataRetrieved -= this.ControlAgentOperationDataRetrieved;
                    }
                    this.callsInProgress.Remove(CallType.Operations);
                    if (e.Error != null)
                    {
                        this.ClearOutstandingCalls();
                        this.OnDataRetrieved(e);
                    }
                    else
                    {
                        if (agent!=null)
                        {
                            this.OperationDataSet = agent.OperationData;
                        }

                        if (this.callsInProgress.Count == 0)
                            this.OnDataRetrieved(e);
                    }
                    if (agent != null)
                        agent.Dispose();
                }
            }
        }

        /// <summary>
        /// Same sequence as the permission handler, for the rule definition data set.
        /// </summary>
        void ControlAgentAccessControlRuleDataRetrieved(object sender, ServiceAgentEventArgs e)
        {
            lock (this)
            {
                if (this.callsInProgress.Count > 0)
                {
                    AccessControlAgent agent = this.callsInProgress[CallType.AccessControlRules] as AccessControlAgent;
                    if (agent != null)
                    {
                        agent.AccessControlRuleDataRetrieved -= this.ControlAgentAccessControlRuleDataRetrieved;
                    }
                    this.callsInProgress.Remove(CallType.AccessControlRules);
                    if (e.Error != null)
                    {
                        this.ClearOutstandingCalls();
                        this.OnDataRetrieved(e);
                    }
                    else
                    {
                        if (agent != null)
                        {
                            this.AccessControlRuleDataSet = agent.AccessControlRuleData;
                        }

                        if (this.callsInProgress.Count == 0)
                            this.OnDataRetrieved(e);
                    }
                    if (agent != null)
                        agent.Dispose();
                }
            }
        }
        #endregion
        /// <summary>
        /// One static logger for the class, named after the declaring type found through
        /// reflection.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
	}
	
}
