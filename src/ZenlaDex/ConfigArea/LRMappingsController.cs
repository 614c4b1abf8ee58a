using System;
using System.Collections;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Controller for the label mapping plug-in: owns the worker, the model and an optional view,
    /// and forwards view validation failures to its own subscribers.
    /// </summary>
    public class LRMappingsController : BaseConfigController
    {
        private static readonly   ILog  log = LogManager.GetLogger(
                                        "ZenlaDex.ConfigArea.LRMappingsController");

        public delegate void    DelegateValidationFailed(object sender, string reason, string preferenceName);
        public event            DelegateValidationFailed ValidationFailed;

        // ------------------------------------------------------------------
        // Private Members (Model/View/Worker/...)
        // ------------------------------------------------------------------
        private LRMappingsView            view;
	    private LRMappingsModel           model;
	    private LRMappingsWorker          worker;
	    private string			        entityID;
        private ArrayList               childDNs;
        private ThrowableCallWrapper    callWrapper = new ThrowableCallWrapper();
        private ModelExceptionFactory   exceptionFactory = new ModelExceptionFactory();

        // ------------------------------------------------------------------
        // Delegates
        // ------------------------------------------------------------------
        private delegate void   DelegateModelRetrieve();
        private delegate void   DelegateModelSave(ArrayList childDNs);

        private delegate void   DelegateModelClear(ArrayList childDNs);

        private delegate bool   DelegateModelInitialize();
        private delegate bool   DelegateViewInitialize();
        private delegate bool   DelegateControllerSave();

        public LRMappingsController()
        {
        }

        /// <summary>
        /// Detaches the view handlers before shutting the parts down, so no view event reaches a
        /// controller whose members are already null.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                // Detach Boolean events
                if (view != null)
                {
                    view.LRMappingsSearchRequest        -= new LRMappingsView.LRMappingsSearchRequestDelegate(view_LRMappingsSearchRequest);
                    view.ValidationFailed -= new LRMappingsView.DelegateValidationFailed(view_ValidationFailed);
                }


                if (view != null)
                    view.ShutDown();
                if (model != null)
                    model.ShutDown();

                if (worker != null)
                    worker.ShutDown();

                view                = null;
                model               = null;
                worker              = null;
                callWrapper         = null;
                exceptionFactory    = null;
                childDNs            = null;
                                         
                // Runs last, after every owned part has been shut down and released.
                base.ShutDown();            // Very important... Base Shutdown.
            }
            catch (Exception threadAbortException)
            {
                // Re-throws the Exception if it is the threadAbortException.
                // NOTE: It appears that the ThreadAbortException is thrown when the
                // application is shutting-down, so this exception should be ignored.
                 ConfigAreaHelper.HandleShutDownException(threadAbortException);
            }
        }

        #region Properties
        //-------------------------------------------------------------------------
        // Properties
        //-------------------------------------------------------------------------
        public bool IsDirty
        {
            get
            {
                // Throws if called before Initialize, because the worker is only created there.
                return (worker.IsDirty);
            }
        }
 
        public string EntityID
        {
            get
            {
                log.Debug("EntityID_get: " + entityID);
                return entityID;
            }

            set
            {
                // Each set discards the current model and builds a new one for the given entity,
                // so any data it held must be saved before the entity changes.
                log.Debug("EntityID_set: " + value);
                entityID = value;

                //-------------------------------------------------------------
                // Each time EntityID is specified, create new instance of
                // the model.
                //-------------------------------------------------------------
                SetupModel();
            }
            
        }


        #endregion

        #region Public Methods
        //-------------------------------------------------------------------------
        // Public Methods
        //-------------------------------------------------------------------------
        #region Base Class Implementation
        public override bool Initialize()
        {
            // Always true; a failing step surfaces as an exception, never as a false return.
            bool retval = true;

            // The worker must exist before SetupView, which passes it into the view's constructor.
            SetupWorker();
            SetupModel();

            // Setup the view if ComponentContainer was specified.
            if (this.ComponentContainer != null)
                SetupView();

            return (retval);
        }
 

        /// <summary>
        /// Retrieve Labelling and Reporting mappings from the repository.
        /// </summary>
        public void Retrieve()
        {
            // Retrieve is refused when no model exists; after Initialize or an EntityID set one
            // always does.
            if (model == null)
                throw new NullReferenceException("Model not specified for the controller");

            // If the wrapped call does not report success, the worker keeps its previous mappings
            // and nothing is repopulated.
            if (ThrowableCallWrapperResult.Success == callWrapper.WrapCall(
                                                new DelegateModelRetrieve(model.Retrieve)))
            {
                string data = model.LRMappingsData;
                
                log.Debug("Retrieve(): LRMappngsData: " + data);
                if (view != null)
                {
                    // Grid updates are suspended while the worker's XML is replaced and the
                    // strings are reloaded into the view, then resumed.
                    view.SuspendGrid(true);
                    worker.LRMappingsXml = data;
                    view.PopulateCurrentLRStrings();
                    view.SuspendGrid(false);
                }
                else
                {
                    worker.LRMappingsXml = data;
                }

            }
        }
        /// <summary>
        /// Hide the LRMappings view.  if not view return.
        /// return on frmpreferences
        /// </summary>
        public override void HideView()
        {
            if (!Object.Equals(view, null))
                view.Hide();
            else
                log.Error("HideView(): View not initialized.");
        }

        /// <summary>
        /// Throws away edits by reloading the mappings from the repository.
        /// </summary>
        public override void DiscardChanges()
        {
            this.Retrieve();
            worker.IsDirty = false;
        }

        /// <summary>
        /// Displays the LRMappings view. if not view return.
        /// return on frmpreferences
        /// </summary>
        public override void ShowView()
        {
            if (!Object.Equals(view, null))
                view.Show();
            else
                log.Error("ShowView(): View not initialized.");
        }

        /// <summary>
        /// Validates GUI and takes appropriate action depending on results of validation;
        ///     If the GUI validates:  Controller persists GUI information to the repository.
        ///     If the GUI does not validate:  Controller returns 'false'.
        /// </summary>
        public override bool ValidateAndSave()
        {
            bool isValid = true;

            // The form is validated first so that CheckValidity reads the current state; an
            // invalid form returns false and nothing is saved.
            view.ValidateForm();
            isValid = view.CheckValidity();

            if (isValid)
                isValid = (ThrowableCallWrapperResult.Success == callWrapper.WrapCall(new DelegateControllerSave(Save)));

            return (isValid);
        }
        /// <summary>
        /// Remove all indicators for errored form elements.
        /// </summary>
        public void ClearErrorProvider()
        {
            view.ResetErroredValues();
            view.ClearErrorProvider();
        }

        /// <summary>
        /// Clears preference values for currently-specified context.
        /// Note that no persistent store operations are performed;
        /// call the Save method if persisting the clear operation is warranted.
        /// </summary>
        public void Clear()
        {
            try
            {
                if (model == null)
                    throw new NullReferenceException("Model has not been specified for the controller.");

                // Clears only in memory for the contexts in childDNs; nothing persists until Save
                // runs.
                callWrapper.WrapCall(
                    new DelegateModelClear(model.Clear), childDNs
                    );
            }
            catch (Exception ex)
            {
                log.Error("Clear(): Unable to clear LR mappings settings.", ex);
                // Any failure, including a missing model, reaches the caller as a ModelException
                // carrying a localized message.
                throw new ModelException(
                    LanguageResources.LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"),
                    ex);
            }
        }

        /// <summary>
        /// Delete LRMappings on database
        /// </summary>
        public void ClearAll()
        {
            try
            {
                if (model == null)
                    throw new NullReferenceException("Model has not been specified for the controller.");

                // Same wrapping and error handling as Clear, but calls the model's ClearAll.
                callWrapper.WrapCall(
                    new DelegateModelClear(model.ClearAll), childDNs
                    );
            }
            catch (Exception ex)
            {
                log.Error("ClearAll(): Unable to clear LR mappings settings.", ex);
                throw new ModelException(
                    LanguageResources.LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"),
                    ex);
            }
        }
        public ArrayList ChildDNs
        {
            get
            {
                log.Debug("ChildDNs_get: " + childDNs);
                return childDNs;
            }

            set
            {
                log.Debug("ChildDNs_set: " + value);
                childDNs = value;
            }
        }


        //-------------------------------------------------------------
        // Templates worker calls on these interface methods.
        //-------------------------------------------------------------
        public void ApplyLRMappings()
        {
            //-----------------------------------------------------------------
            // The current mappings are loaded into dialog/grid at start-up.
            // If the system currently has mappings, they were (potentially)
            // edited by a user and we don't want them overwritten.
            // Retrieve updated mappings from the repository.
            //-----------------------------------------------------------------
            this.Retrieve();


            // Reads the model data that Retrieve has just refreshed, so the worker loads the
            // mappings from the repository rather than those in the grid.
            worker.LoadLRStrings(model.LRMappingsData);

        }
        public void ApplyLRMappings(string xmlString)
        {
            worker.LoadLRStrings(xmlString);
         
        }

        /// <summary>
        /// Add new string as a new LR mapping and save it. This is for use by a 3rd party such as PatientLink.
        /// The LR table is retrieved from the database and updated with the newString value. Also changed are
        /// only supported for Label.
        /// </summary>
        /// <param name="constantName">The new LR constant to add: ex. LBL_LSM_POSSIBLE_PROTOCOLS</param>
        /// <param name="newString">The string to be associated with the constant name: ex. My Custom Modality Protocols</param>
        public void AddLRMapping(string constantName, string newString)
        {
            //---------------------------------------------------
            // Make sure the LR strings are the latest
            //---------------------------------------------------
            this.Retrieve();

            //--------------------------------------------------------
            // Add the item to the mapping data then save it back out to repository
            //---------------------------------------------------------
            worker.AddNewItem(constantName, newString);
            // Save writes only when the worker reports dirty, which AddNewItem is expected to set.
            this.Save();

            // Updates the string in memory after saving, so it takes effect without a further
            // retrieve.
            worker.UpdateLRString(constantName, newString);
        }

        /// <summary>
        /// Perform the search. Return the results in the ArrayList.
        /// defaultCriteria will appear when the dialog comes up. This is if 3rd party
        /// uses search string to display command
        /// </summary>
        /// <returns></returns>
        public Hashtable LRSearchDialog(string defaultCriteria, IWin32Window parent)
        {
            Hashtable d = new Hashtable();

            // Whatever the search returns is handed back unchanged, null included; the empty table
            // created above is always replaced.
            d = worker.PerformSearch(defaultCriteria, parent);

            return d;
        }
    #endregion



        #endregion

        #region Private Methods
        //-------------------------------------------------------------------------
        // Private Methods
        //-------------------------------------------------------------------------
 
        /// <summary>
        /// Save the LRMappings to repository.
        /// </summary>
        /// <returns>bool:  true if successful; false if not successful.</returns>
        private bool Save()
        {
            // Always true, even when nothing was dirty or the model had no entity to save to.
            bool retval = true;
            string xmlString = "";

            if (worker.IsDirty)
            {
                log.Debug("Save(): Dirty worker.");

                //-----------------------------------------------------------------
                // Preparing to Save...
                // First, retrieve the (possibly) modified mapping data
                // from the worker.
                //-----------------------------------------------------------------
                xmlString = worker.LRMappingsXml;

                //-----------------------------------------------------------------
                // Then stuff it into the model so it is accessible to the
                // DelegateModelSave.
                //-----------------------------------------------------------------
                if (model != null &&
                    (model.EntityID != null) && 
                    (model.EntityID.Length > 0))
                {
                    model.LRMappingsData = xmlString;
            
                    model.Save(childDNs);
                }

                //-----------------------------------------------------------------
                // Repopulate the LR strings...
                //-----------------------------------------------------------------
                worker.LoadLRStrings();

                // Cleared only after the reload, so a failing save or reload leaves the data
                // marked dirty.
                worker.IsDirty = false;

                PreferenceConfigController.RequestTreeRefresh();
            }

            return (retval);
        }

        private void SetupModel()
        {
            model = new LRMappingsModel(EntityID);
        }

        private void SetupView()
        {
            //-------------------------------------------------------------
            // Wire-up the GUI...
            //-------------------------------------------------------------
            view = new LRMappingsView(worker);

            // Initialized before being parented and docked into the container.
            view.Initialize();
            view.Parent = ComponentContainer;
            view.Dock = DockStyle.Fill;


            //-------------------------------------------------------------
            // Connect to the interfaces that are exposed by the view.
            //-------------------------------------------------------------
            view.LRMappingsSearchRequest        +=new LRMappingsView.LRMappingsSearchRequestDelegate(view_LRMappingsSearchRequest);
            view.ValidationFailed += new LRMappingsView.DelegateValidationFailed(view_ValidationFailed);
        }

        private void SetupWorker()
        {
            worker = new LRMappingsWorker();
        }

 

        private void view_LRMappingsSearchRequest()
        {
            // A null result means no selection, and the grid is left untouched.
            Hashtable d = worker.PerformSearch("", view);
            if (d != null)
            {
                view.SuspendGrid(true);
                worker.AddSearchResults(d);
                view.SuspendGrid(false);
            }
        }

        #endregion

        private void view_ValidationFailed(object sender, string reason, string preferenceName)
        {
            // Raised only when there is at least one subscriber.
            if (ValidationFailed != null)
                ValidationFailed(sender, reason, preferenceName);
        }
    }
}
