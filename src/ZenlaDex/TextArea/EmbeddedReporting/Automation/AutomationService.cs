using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using Crownwood.Magic.Controls;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.Automation
{
    /// <summary>
    /// Wrapper class to expose a number of UI-related methods of the Object Model via a WCF service.
    /// </summary>
    /// <remarks>This service is used for automated testing purposes, but also to support the virtual hosting.
    /// </remarks> 
    [ServiceBehaviorAttribute(ConcurrencyMode = ConcurrencyMode.Single)]
    internal class AutomationService : IAutomationService
    {
        /// <summary>
        /// Null until Start runs with the command-line switch; Stop and a repeated Start both check
        /// it before closing the previous host.
        /// </summary>
        private static                  ServiceHost serviceHost;
        private                         string currentAccessionNumber;
        /// <summary>
        /// Start the AutomationService.
        /// </summary>
        public static void Start()
        {

            // The service is opt-in: it only starts when some command-line argument equals
            // "AUTOMATIONSERVICE", compared case-insensitively through ToUpper.
            IEnumerable<string> enumerable = Environment
                .GetCommandLineArgs()
                .Where(arg => arg.ToUpper() == "AUTOMATIONSERVICE");

            if (!enumerable.Any())
            {
                return;
            }

            // A second Start closes the existing host first, so two hosts never compete for the
            // same pipe address.
            if (serviceHost != null)
            {
                serviceHost.Close();
            }

            serviceHost = new ServiceHost(typeof(AutomationService),
                new Uri[]{ new Uri("net.pipe://localhost/AutomationService") });

            // The empty relative address puts the service endpoint at the base address itself;
            // "mex" below sits beside it.
            serviceHost.AddServiceEndpoint(typeof(IAutomationService),
                new NetNamedPipeBinding(NetNamedPipeSecurityMode.None),
                string.Empty);

            serviceHost.Description.Behaviors.Add(new ServiceMetadataBehavior());

            // Reuse a debug behavior that is already present, because adding a second behavior of
            // the same type makes the description invalid when the host opens.
            ServiceDebugBehavior stp = serviceHost.Description.Behaviors.Find<ServiceDebugBehavior>();
            if (stp == null)
            {
                stp = new ServiceDebugBehavior();
                serviceHost.Description.Behaviors.Add(stp);
            }

            // Fault messages sent to automation clients do not carry the server-side exception
            // details.
            stp.IncludeExceptionDetailInFaults = false;
            serviceHost.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexNamedPipeBinding(), "mex");

            serviceHost.Open();
        }

        /// <summary>
        /// Stops the <see cref="AutomationService"/>.
        /// </summary>
        public static void Stop()
        {
            if (serviceHost != null)
            {
                serviceHost.Close();
            }
        }

        /// <summary>
        /// Opens the ViTextArea.
        /// </summary>
        /// <param name="patientId"> Id of the patient</param>
        /// <param name="accessionNumber"> AccessionNumber of the patient</param>
        public void OpenTextArea(string patientId, string accessionNumber)
        {
            // Remembered for GetReportStatus, which looks up the study row by this accession
            // number; it stays null until OpenTextArea has been called once.
            currentAccessionNumber = accessionNumber;
            ZenlaDex.Scripting.IScriptApplication sa = (ZenlaDex.Scripting.IScriptApplication)ControllerRegistry.Instance.ApplicationController;
            sa.AddToTextArea(patientId, accessionNumber);
        }

        /// <summary>
        /// Click on the Tab with the given name in the PostStudyTabs.
        /// </summary>
        /// <param name="tabName">the name of the tab to click</param>
        public void ClickPostStudyTab(string tabName)
        {
            // Service calls arrive on a WCF thread, so the call re-enters itself on the GUI thread
            // before touching any controls.
            if (!ThreadHelper.RunsOnGuiThread)
            {
                ThreadHelper.ExecuteOnGuiThread(() => ClickPostStudyTab(tabName));
            }
            else
            {
                foreach (TabPage item in ViewRegistry.Instance.PostStudyView.PostStudyTabs.TabPages)
                {
                    // Matches on the control Name, not the visible caption; when nothing matches,
                    // no tab changes.
                    if (item.Name == tabName)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the active post study tab name.
        /// </summary>
        /// <returns></returns>
        public string GetActivePostStudyTabName()
        {
            // The result is captured by the closure and read afterwards, which assumes
            // ExecuteOnGuiThread waits for the delegate to finish.
            if (!ThreadHelper.RunsOnGuiThread)
            {
                string tabName = null;
                ThreadHelper.ExecuteOnGuiThread(() => { tabName = GetActivePostStudyTabName(); });
                return tabName;
            }  
            
            // Throws when no tab is selected, because SelectedTab is then null.
            return ViewRegistry.Instance.PostStudyView.PostStudyTabs.SelectedTab.Name;
            
        }

        /// <summary>
        /// Gets the currently shown tabs in the PostStudy views.
        /// </summary>
        /// <returns>Names of the currently visible tabs.</returns>
        public System.Collections.Generic.List<string> GetShownTabs()
        {
             
            if (!ThreadHelper.RunsOnGuiThread)
            {
                List<string> names = null;
                ThreadHelper.ExecuteOnGuiThread(() => { names = GetShownTabs(); });
                return names;
            }
            
            // Returns every tab page in the collection by Name, including pages that may not be
            // visible.
            List<String> tabNames = new List<string>();
            foreach (TabPage item in ViewRegistry.Instance.PostStudyView.PostStudyTabs.TabPages)
            {
                tabNames.Add(item.Name);
            }
            return tabNames;
          
        } 

        /// <summary>
        /// Gets the report status.
        /// </summary>
        /// <returns>Returns a string with the report status.</returns>
        public string GetReportStatus()
        {
            if (!ThreadHelper.RunsOnGuiThread)
            {
                string status = null;
                ThreadHelper.ExecuteOnGuiThread(() => { status = GetReportStatus(); });
                return status;
            }

            StudyListView listView = ViewRegistry.Instance.StudyListView;
            if (listView == null)
            {
                return LR.GetString("LR_UNKNOWN_STATUS");
            }

            ExamListControl examListControl = listView.ExamListControl;
            if (examListControl == null)
            {
                return LR.GetString("LR_UNKNOWN_STATUS");
            }

            // Column 2 of the exam list holds the accession number and column 3 the status;
            // changing the grid layout changes what this returns.
            C1.Win.C1FlexGrid.Row studyRow = examListControl.GetRowWithColumnValue(2, currentAccessionNumber);
            if (studyRow == null)
            {
                return LR.GetString("LR_UNKNOWN_STATUS");
            }
           
            return studyRow[3].ToString();
        }

       /// <summary>
       /// Put the cursor on the first word in the report.
       /// </summary>
        public void PositionCursorInWord()
        {
           // Unlike the other UI members, this is not marshalled to the GUI thread.
           ViewRegistry.Instance.WordEditReportControl.SetCursorAtLastSaveLocation();
        }

       /// <summary>
       /// Give a fake unhandled exception.
       /// </summary>
        public void FakeUnHandledException()
        {
            if (!ThreadHelper.RunsOnGuiThread)
            {
                ThreadHelper.ExecuteOnGuiThread(() => FakeUnHandledException());
            }
            else
            { 
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, 
                    "Simulate unhandled exception", LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK);
            }
        }

        /// <summary>
        /// Sets the study status.
        /// </summary>
        /// <param name="studyStatus">The study status.</param>
        public void SetStudyStatus(string studyStatus)
        { 
            if (!ThreadHelper.RunsOnGuiThread)
            {
                ThreadHelper.ExecuteOnGuiThread(() => SetStudyStatus(studyStatus));
                return;
            }             

            // First() throws when the shown study has no "QuadratRIS_Key" identifier, and
            // long.Parse throws on a non-numeric value.
            long ourRisKey = (from id in TaskData.Instance.ShownStudyInfo.Identifiers
                 where id.Type == "QuadratRIS_Key"
                  select long.Parse(id.Value)).First();
              
            PacsStudy study = new PacsStudy
            {
                GlobalStudyId = new GlobalStudyId
                {
                    StudyUid = TaskData.Instance.ShownStudyUid,
                    StudyRef = ourRisKey
                }
            };

            // The text has to match a PacsStudyStatus member name exactly (case-sensitive);
            // otherwise Enum.Parse throws and the fault goes back to the caller.
            PacsStudyStatus status = (PacsStudyStatus)Enum.Parse(typeof(PacsStudyStatus), studyStatus);

            StatusUpdateEvent statusEvent = new StatusUpdateEvent(ControllerRegistry.Instance.PostStudyController,
                                                        new List<PacsStudy>
                                                            {
                                                                study,
                                                            },
                                                        status);
            // The status change goes out as an event from the post-study controller instead of
            // being written directly.
            ControllerRegistry.Instance.PostStudyController.Publish(statusEvent);
        }

        /// <summary>
        /// Check if the system is busy.
        /// </summary>
        /// <returns></returns>
        public bool IsSystemBusy()
        {
           return ViewRegistry.Instance.PostStudyView.SystemBusyControlVisible;
        }
    }
}
