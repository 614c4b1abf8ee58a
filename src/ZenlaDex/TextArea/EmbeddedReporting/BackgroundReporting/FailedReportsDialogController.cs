/*
 * Builds a single-select, unsortable grid of background reports that failed to sign off on this
 * machine, and lets a double-click reopen one in the reporting view. GetFailedBRSItems turns the
 * progress service's status records into PacsStudy rows. Their attribute keys are the Mapping
 * values of the same six columns GetDefaultColumns gives the grid, so the cells find their values.
 * The caller sets ReportList before Initialize, which binds it. ShowFailedReportDialog hands this
 * controller to the dialog and routes double-clicks to OpenSelectedItem, which reaches the
 * application controller's non-public open handler through reflection.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Client.Core.Data;
using static ZenlaDex.Client.Core.Data.SortColumns;
using System.Collections;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.WorkList;
using System.Reflection;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.TextArea.Services.BackgroundService;
using log4net;
using ZenlaDex.Pacs;
using ZenlaDex.TextArea.Views;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.EmbeddedReporting.BackgroundReporting
{
    /// <summary>
    /// FailedReportsDialogController class creates the list of background reports which have failed to sign off and gives the options to Retry/Delete the report
    /// </summary>
    public class FailedReportsDialogController : WorkListContentController
    {
        #region members

        private static readonly ILog log = LogManager.GetLogger(typeof(FailedReportsDialogController));

        #endregion

        #region properties
        /// <summary>
        /// Initialize binds these rows only when the list is non-null and non-empty, so it must be
        /// set before Initialize runs; an empty list leaves the grid unbound.
        /// </summary>
        public List<PacsStudy> ReportList
        {
            get;
            set;
        }
        #endregion

        #region methods

        /// <summary>
        /// initialize the grid and binds the list of failed background reports to the grid
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // Suppress WorkListSideBar Updates
            WorkListContentView.SuppressPersonalCycleUpdates = true;
            WorkListContentView.SuppressOrdinalUpdates = true;

            ArrayList columns;
            // set the workList Meta data
            WorkListMetaData workListMetaData = new WorkListMetaData
            {
                ActiveSort = true,
                WorkListColumns = GetDefaultColumns(),
                WorkListType = WorkListTypes.BackgroundReport
            };
            columns = workListMetaData.WorkListColumns;
            // The columns are always the default six: an existing WorkListDefinition is kept but
            // its columns are overwritten, and a missing one is replaced by the new metadata.
            if (WorkListDefinition == null)
            {
                WorkListDefinition = workListMetaData;
            }
            WorkListDefinition.WorkListColumns = columns;

            // Runs with the definition prepared above; the grid settings below are applied after
            // it returns.
            bool result = base.Initialize();

            // disable grid sorting.
            WorkListContentView.ActiveSort = false;
            // Switches off sorting, patient grouping and multi-select on the grid.
            WorkListContentView.Grid.AllowSorting = AllowSortingEnum.None;
            WorkListContentView.Grid.AllowPatientGrouping = false;
            WorkListContentView.Grid.SingleSelect = true;

            //to remove grid toolstriphandler
            WorkListContentView.Grid.ClearEventInvocations("LaunchColumnSelectorEvent");
            // Drops every handler on the grid's LaunchColumnSelectorEvent and MouseMove by nulling
            // their backing fields; if no such field is found, the call does nothing.
            WorkListContentView.Grid.ClearEventInvocations("MouseMove");

            // initialize sortcolumns
            for (int i = 0; i < WorkListContentView.Grid.SortColumns.Columns.Count; i++)
            {
                // Replaces each sort column, and the default sort column at the same index, with a
                // copy that keeps name, order, rules and lock state but passes false as the last
                // argument.
                SortColumn sortColumn = WorkListContentView.Grid.SortColumns.Columns[i];
                WorkListContentView.Grid.SortColumns.Columns[i] = new SortColumn(sortColumn.Name, sortColumn.Order, sortColumn.Rules, sortColumn.Locked, false);
                WorkListContentView.Grid.DefaultSortColumns.Columns[i] = new SortColumn(sortColumn.Name, sortColumn.Order, sortColumn.Rules, sortColumn.Locked, false);
            }

            if(ReportList!=null && ReportList.Count > 0)
            {
                // Copies the list into an ArrayList for the grid's Databind.
                WorkListContentView.Grid.Databind(new ArrayList(ReportList));
            }
            
            return result;
        }

        /// <summary>
        /// return the default columns for grid
        /// </summary>
        /// <returns></returns>
        static ArrayList GetDefaultColumns()
        {
            // The order of these six columns is fixed. GetFailedBRSItems relies on it, so
            // reordering or inserting a column here shifts which value lands in which column.
            return new ArrayList
           {
                new WorkListDataColumn
                {
                    Caption = LR.GetString("LR_PATIENT_NAME"),
                    Mapping = "brs.patient_name",
                    LRConstant = "LR_PATIENT_NAME"
                },
                new WorkListDataColumn
                {
                    Caption = LR.GetString("LR_ACC_NUMBER"),
                    Mapping = "brs.accession_number",
                    LRConstant = "LR_ACC_NUMBER"
                },
                new WorkListDataColumn
                {
                     Caption = LR.GetString("LR_EXAM_TYPE"),
                    Mapping = "brs.exam_type",
                    LRConstant = "LR_EXAM_TYPE"
                },
                new WorkListDataColumn
                {
                    Caption = LR.GetString("LR_STUDY_DESCRIPTION"),
                    Mapping = "brs.study_description",
                    LRConstant = "LR_STUDY_DESCRIPTION"
                },
                new WorkListDataColumn
                {
                    Caption = LR.GetString("LR_BRS_LAST_DATE_CHANGE"),
                    Mapping = "brs.last_changed_date",
                    LRConstant = "LR_BRS_LAST_DATE_CHANGE"
                },
                new WorkListDataColumn
                {
                    Caption = LR.GetString("LR_BRS_FAILED_TIME"),
                    Mapping = "brs.brs_failed_date_time",
                    LRConstant = "LR_BRS_FAILED_TIME"
                 }
           };
        }

        /// <summary>
        /// returns the list of background reports which failed to signoff
        /// </summary>
        /// <returns></returns>
        public static List<PacsStudy> GetFailedBRSItems()
        {
            var PacsStudyList = new List<PacsStudy>();

            // Asks the sign-off service for this machine's background reporting progress, passing
            // an empty int array as the second argument.
            var backgroundReportingStatusList = BackgroundServiceProgressService.ReportSignOffService.GetBackgroundReportingProgress(Environment.MachineName, new int[0]).AsEnumerable();
            var attr = new List<string>();
            // Collects the six Mappings in order, so attr[0] through attr[5] line up with patient
            // name, accession number, exam type, study description, last change and failed time.
            foreach (var item in GetDefaultColumns())
            {
                attr.Add(((WorkListDataColumn)item).Mapping);
            }

            foreach (var item in backgroundReportingStatusList)
            {
                var pacsStudy = new PacsStudy();
                pacsStudy.GlobalStudyId = new GlobalStudyId();
                pacsStudy.GlobalStudyId.StudyUid = item.StudyUid;
                pacsStudy.Attributes.Add(attr[0], item.PatientName);
                pacsStudy.Attributes.Add(attr[1], item.AccessionNumber);
                pacsStudy.Attributes.Add(attr[2], item.ExamType);
                // ExamName is stored under the study description mapping.
                pacsStudy.Attributes.Add(attr[3], item.ExamName);
                pacsStudy.Attributes.Add(attr[4], item.ChangeDate);
                pacsStudy.Attributes.Add(attr[5], item.FailedDate);
                // Each row also gets its study UID, a patient identifier and StudyLocation.Older
                // as its best location.
                pacsStudy.PatientId = new PatientIdentifier(item.PatientId);
                pacsStudy.BestLocation = StudyLocation.Older;
                PacsStudyList.Add(pacsStudy);
            }
            return PacsStudyList;
        }
       
        /// <summary>
        /// This method created FailedReportsDialog , if user double clicks on any row in the dialog then it calls OpenSelectedItem method
        /// </summary>
        public void ShowFailedReportDialog()
        {
            try
            {
                Font viewFont;
                // The font size follows the UseNormalFonts setting and is built against the
                // application form.
                if (ApplicationConfiguration.Current.UseNormalFonts)
                {
                    viewFont = GuiFonts.NormalRegular(ViewRegistry.Instance.ApplicationForm);
                }
                else
                {
                    viewFont = GuiFonts.SmallRegular(ViewRegistry.Instance.ApplicationForm);
                }
                // The dialog is disposed when ShowDialog returns. Any exception while building or
                // showing it is logged, not rethrown.
                using (var failedReportsDialog = new FailedReportsDialog
                    {
                        ViewFont = viewFont,
                        FormBorderStyle = FormBorderStyle.Sizable
                    })
                {
                // The handler is attached before Initialize and ShowDialog, so double-clicks are
                // caught for as long as the modal dialog is open.
                failedReportsDialog.itemDoubleClickEvent += OpenSelectedItem;
                failedReportsDialog.Initialize(this);
                failedReportsDialog.StartPosition = FormStartPosition.CenterScreen;
                failedReportsDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }
        /// <summary>
        /// open the selected report 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="item"></param>
        public void OpenSelectedItem(object sender,IWorkListItem item)
        {
            Type appControllerType = ControllerRegistry.Instance.ApplicationController.GetType(); //gets the applicationcontroler type
            // Looks up the method by name on the runtime type of the application controller,
            // non-public instance members only; if no such method exists, the open does nothing.
            MethodInfo openItemsMethod = appControllerType.GetMethod("workListContainerController_OpenItems", BindingFlags.NonPublic | BindingFlags.Instance);//get the method info of the workListContainerController_OpenItems method
            //in workListContainerController_OpenItems method open the item based on WorkListItemOpenActions.OpenInReportingView

            OpenItemsEventArgs e = new OpenItemsEventArgs(new ArrayList { item }, WorkListItemOpenActions.OpenInReportingView, false, false,false);
            if (openItemsMethod != null)
            {
                object[] parameters = { sender, e };
                //calls the method using method information
                openItemsMethod.Invoke(ControllerRegistry.Instance.ApplicationController, parameters);
            }
        }
        #endregion
    }
    /// <summary>
    /// ext class remove all the eventhandlers for an control
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Setting the backing field to null drops every subscriber at once. obj must not be null,
        /// since GetType is called on it.
        /// </summary>
        public static void ClearEventInvocations(this object obj, String eventName)
        {
            var eventField = GetEventField(obj.GetType(), eventName);
            if (eventField == null) return;
            eventField.SetValue(obj, null);
        }

        /// <summary>
        /// Walks from the given type up through its base types, because GetField with NonPublic
        /// finds only fields declared on that exact type. At each level it first tries a field with
        /// the event's own name whose type is a delegate. Failing that, it tries "EVENT_" plus the
        /// upper-cased name, so "MouseMove" becomes "EVENT_MOUSEMOVE". The first match wins, and
        /// null comes back if none is found.
        /// </summary>
        private static FieldInfo GetEventField(this Type type, String eventName)
        { 
            FieldInfo eventField =null;
            while (type != null)
            {
                /* Find events defined as field */
                eventField = type.GetField(eventName, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
                if (eventField != null && (eventField.FieldType == typeof(MulticastDelegate) || eventField.FieldType.IsSubclassOf(typeof(MulticastDelegate))))
                { 
                    break;
                }
 
                /* Find events defined as property { add; remove; } */
                eventField = type.GetField("EVENT_" + eventName.ToUpper(),BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);

                if (eventField != null)
                {
                    break;
                }

                type = type.BaseType;
            }
            return eventField;
        }
    }    
}
