using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.CreateWorklists;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class CreateWorkListTests
    {
        [Fact]
        public void ASavedNewWorkListShowsTheStudiesOfItsCriteria()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var listArea = GrantedLogin.ListArea(controller);
                try
                {
                    var criteria = new StringWriter();
                    new XmlSerializer(typeof(QueryContentData)).Serialize(criteria, new QueryContentData
                    {
                        queryData = new[] { new QueryData { queryItemData = new[] { new QueryItemData { attributeClass = "study", attributeName = "modality", valueText = "MR", attributeDataType = "STRING" } } } }
                    });
                    var newList = new WorkListMetaDataData();
                    newList.WorkListMetaData.AddWorkListMetaDataRow(NewRow(newList, "MR studies", criteria.ToString()));

                    long listRef = 0;
                    Assert.True(new CreateWorklistsModel(new WorklistMetaDataService()).SaveWorklist(newList, "radiologists", ref listRef));
                    Assert.True(listRef > 102);

                    // The new list, chosen in the work list library, runs its query.
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    ApplicationConfiguration.Current.UserWorkListsToLoad.Clear();
                    new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                        .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9." + listRef });
                    listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);
                    var mrList = (WorkListContentController)listArea.WorkLists.Single(w => w.WorkListDefinition.ListRef == listRef);
                    GrantedLogin.RunQuery(mrList, () => mrList.DoQuery(mrList.WorkListDefinition));

                    // The new list has no columns of its own: its rows carry the studies' ids (the MR study is study 3).
                    Assert.Equal(new[] { 3L }, mrList.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef));
                }
                finally
                {
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    ApplicationConfiguration.Current.UserWorkListsToLoad.Clear();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        private static WorkListMetaDataData.WorkListMetaDataRow NewRow(WorkListMetaDataData list, string caption, string criteria)
        {
            var row = list.WorkListMetaData.NewWorkListMetaDataRow();
            row.ListRef = 0;
            row.ListUid = "";
            row.ListType = (int)ZenlaDex.Clinical.Data.WorkListTypes.User;
            row.Caption = caption;
            row.Criteria = criteria;
            row.LastUpdated = System.DateTime.Now;
            row.LastUpdatedUser = "doctor";
            row.SourceType = 0;
            return row;
        }
    }
}
