/*
 * Starts and stops embedded reporting. Initialise prepares the auto-text generator when the RIS
 * parameters do not select the auto-text package. It copies the persisted skip-dialog settings
 * from the profile into the model and the view, wires the report-remark controller to its own
 * model and persist events, and loads the current user into the model before logging the login.
 * ShutDown stops the helper services, disposes the view and returns the state machine to the
 * uninitialised state.
 */
using System;
using System.Reflection;
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Automation;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.ReportRemark;
using ZenlaDex.TextArea.Views;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public  class  EmbeddedReportingLifeCycleController : AbstractEmbeddedReportingController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EmbeddedReportingLifeCycleController));


        public void Initialise()
        {
            if (!TaskData.Instance.RisParameters.UseAutotextPackage)
            {
                ControllerRegistry.Instance.AutoTextController.InitialiseATextGen(); 
            }
            InitialiseStickySettings();
            var resaulyController = ControllerRegistry.Instance.ReportRemarkController;
            // Each call adds these handlers again, so calling Initialise twice would make each
            // handler run twice per event.
            resaulyController.AddModelListener(resaulyController.OnReportRemarkModelChanged);
            resaulyController.persistReportRemark += resaulyController.OnPersistReportRemark;
            // InitUser must run before the log line, which reads the Model.UserName that InitUser
            // sets. If no author is found, the model is left unchanged.
            InitUser();
            log.Info(string.Format("User {0} is logging in.", Model.UserName));
		}

        private void InitialiseStickySettings()
        {
            EmbeddedReportingModel model = Model;
            EmbeddedReportingView view = View;
            
            // Get persisted Settings
            model.SkipReportingOptionsDialog = EmbeddedReportingProfile.Instance.SkipReportingOptionsDialog;
            view.SkipReportOptionsMenuChecked = model.SkipReportingOptionsDialog;
            model.SkipEolDialog = EmbeddedReportingProfile.Instance.SkipEOLDialog;
            view.SkipEOLDialogMenuChecked =  model.SkipEolDialog;
            model.OutOfSyncDialogSignoffDoNotShow = EmbeddedReportingProfile.Instance.SkipOutOfSyncDialogSignoff;
        }
        
        private void InitUser()
        {
            PersonInfoType userAsPerson;
            bool residentStatus;
            string[] activedepartments;
            System.Collections.Generic.List<int> proxyFromList;
            if (TaskData.Instance.GetUserAsAuthor(out userAsPerson, out residentStatus, out activedepartments, out proxyFromList))
            {
                Model.Author = userAsPerson;
                // Convert.ToInt32 gives 0 for a null IdText and throws FormatException for
                // non-numeric text such as "A12".
                Model.CurrentPhysicianKey = Convert.ToInt32(userAsPerson.Id.IdText);
                Model.UserIsResident = residentStatus;
                Model.ActiveDepartmentCodes = activedepartments;
                Model.UserName = new AuthorNameBuilder().GetFormattedAuthorName(userAsPerson);
                Model.ProxyFromList = proxyFromList;
                Model.User = userAsPerson;
            }
        }

        public void ShutDown()
        {
            // The steps run in order inside one try. An exception from any step skips the rest,
            // including the reset to UnInitializedState, and is only logged, never rethrown.
            try
            {
                ControllerRegistry.Instance.AutoTextController.Shutdown();
                ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
                if (TypedOrOnlineController.ReportEditControl != null)
                    TypedOrOnlineController.ReportEditControl.UnloadWordApplication();
                ViewRegistry.Instance.EmbeddedReportingView.Dispose();
                CurrentState = FlyweightStateFactory<UnInitializedState>.GetFlyweight(EmbeddedReportingContext.Instance);
                AutomationService.Stop();
            }
            catch (Exception e)
            {
                log.Error(MethodBase.GetCurrentMethod().Name, e);
            }
        }


        }
 }
