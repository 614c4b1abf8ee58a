using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Client.Tests.ListArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.StudyComments;
using ZenlaDex.TextArea;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.TextArea
{
    [Collection("Login session")]
    public class TextAreaTests
    {
        private static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!until() && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// The text area's data layer afresh, its service clients on this server (not on an earlier test's), its
        /// answers posted to this thread's window messages as the text area's initialisation sets it up.
        /// </summary>
        private static void FreshTaskData()
        {
            TaskData.FlushInstance();
            WebServices.Current.Dispose();
            object store = typeof(TaskData).GetProperty("TaskDataStore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TaskData.Instance);
            store.GetType().GetProperty("SynchronizationContext").SetValue(store, new System.Windows.Forms.WindowsFormsSynchronizationContext());
        }

        [Fact]
        public void TheTextAreasDataShowsTheStudyOpenedFromAWorkList()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var listArea = GrantedLogin.ListArea(controller);
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                        .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9.101" });
                    listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);
                    var ctList = (WorkListContentController)listArea.WorkLists.Single(w => w.WorkListDefinition.ListRef == 101);
                    GrantedLogin.RunQuery(ctList, () => ctList.DoQuery(ctList.WorkListDefinition));
                    var study = ctList.GetCurrentDataItems().Cast<PacsStudy>().Single(s => (string)s.ColumnData["study.accession_number"] == "A1001");

                    FreshTaskData();
                    TaskData.Instance.SetFromWorkListItem(study);
                    Pump(() => TaskData.Instance.ShownStudyInfo != null && TaskData.Instance.ShownOrderInfo != null);

                    Assert.Equal(TaskType.StudyToRead, TaskData.Instance.Type);
                    Assert.Equal(study.GlobalStudyId.StudyUid, TaskData.Instance.ShownStudyUid);
                    Assert.NotNull(TaskData.Instance.ShownStudyInfo);
                    Assert.Equal("HEAD", TaskData.Instance.ShownStudyInfo.BodyPart);
                    Assert.Equal("A1001", TaskData.Instance.ShownOrderInfo.AccessionNumber);
                }
                finally
                {
                    TaskData.FlushInstance();
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
