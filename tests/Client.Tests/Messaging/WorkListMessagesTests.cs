using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AppServer;
using Client.Tests.Export;
using Client.Tests.ListArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.LocalCDImport;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.WorkList;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.Messaging
{
    /// <summary>
    /// The running client (behind the licence check) keeps the work list it shows up to date with what the server's
    /// messaging tells it of changes others make.
    /// </summary>
    [Collection("Login session")]
    public class WorkListMessagesTests
    {
        [Fact]
        public void AClaimAStatusChangeAPriorityChangeAndNewImagesElsewhereShowInTheClientsWorkList()
        {
            using (var login = new GrantedLogin())
            {
                MessagingServer messaging = login.StartMessaging();
                var controller = login.OpenMainWindow();
                try
                {
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                        .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9.101" });
                    var listArea = GrantedLogin.ListArea(controller);
                    listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);
                    var ctList = (WorkListContentController)listArea.WorkLists.Single(w => w.WorkListDefinition.ListRef == 101);
                    GrantedLogin.RunQuery(ctList, () => ctList.DoQuery(ctList.WorkListDefinition));
                    Func<PacsStudy> row = () => ctList.GetCurrentDataItems().Cast<PacsStudy>().Single(s => (string)s.ColumnData["study.accession_number"] == "A1001");
                    string uid = row().GlobalStudyId.StudyUid;
                    var grid = ((WorkListContentView)ctList.WorkListContentView).Grid;
                    // What the row shows in a column (texts are their resource keys here).
                    Func<string, string> cell = column => grid.GetDataDisplay(grid.FindRowForItem(row()), grid.GetColIndex(column));

                    // A claim elsewhere (sent until the client, connecting on its own thread, passes it on); the list
                    // shows no physician column, nor an image count below: the row's study holds them.
                    Assert.True(DisplayTests.PumpUntil(() =>
                    {
                        messaging.Publish(new StudyBulkUpdateMessage("Dr Other", "other", "ws2", new[] { uid }));
                        return (string)row().ColumnData["study.name_of_physicians_reading_study"] == "Dr Other";
                    }));

                    // Another client sets the study dictated, as the client's ApplicationModel.UpdateStudyStatus does.
                    var studyInfo = new EnterpriseStudyInfoService { Url = login.Prefix + "AppServer/StudyInfoService.asmx" };
                    StudyInfo study = studyInfo.GetStudy(new IdType { IdText = uid });
                    study.PacsStatus = PacsStudyStatus.Dictated;
                    studyInfo.UpdatePacsStudyStatus(study);
                    Assert.True(DisplayTests.PumpUntil(() => cell("study.status") == "LR_DICTATED"));

                    // Another user lowers its priority.
                    messaging.Publish(new StudyPriorityChangedMessage(new[] { uid }, "LOW", "other@site"));
                    Assert.True(DisplayTests.PumpUntil(() => cell("study.study_priority_id") == "LR_LOW"));

                    // The user raises it from the list's menu: the server's message of it names the initiator as the
                    // session names its user, and the client takes it for the user's own.
                    var debug = new log4net.Appender.MemoryAppender();
                    ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository()).Root.Level = log4net.Core.Level.Debug;
                    log4net.Config.BasicConfigurator.Configure(debug);
                    foreach (C1.Win.C1FlexGrid.Row r in grid.Rows)
                        r.Selected = r.UserData is PacsStudy && ((PacsStudy)r.UserData).GlobalStudyId.StudyUid == uid;
                    StudyOperationsTests.GridMenuItem((WorkListContentView)ctList.WorkListContentView, "LR_CHANGE_STUDY_PRIORITY").MenuItems[0].PerformClick();
                    Assert.True(DisplayTests.PumpUntil(() => debug.GetEvents().Any(e => e.RenderedMessage.EndsWith("current user initiated priority change - ignorning"))));
                    // The user reports it (as the text area's sign publishes it): the server's message of it names the
                    // user and this station, and the client takes it for the user's own.
                    controller.Publish(new StatusUpdateEvent(controller, row(), PacsStudyStatus.Reported));
                    Assert.True(DisplayTests.PumpUntil(() => debug.GetEvents().Any(e => e.RenderedMessage.EndsWith("this message came from this user on this station"))));
                    log4net.LogManager.GetRepository().ResetConfiguration();

                    // Two images of the study arrive at the server (a CD import elsewhere stores them there).
                    string disc = Path.Combine(Path.GetTempPath(), "impax-cd-" + Path.GetRandomFileName());
                    DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "IM1"), "P001", "DOE^JOHN", uid, "A1001", uid + ".9", "CT", uid + ".9.1");
                    DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "IM2"), "P001", "DOE^JOHN", uid, "A1001", uid + ".9", "CT", uid + ".9.2");
                    DicomFiles.WriteDicomdir(disc);
                    using (var progress = new CDImportProgressForm())
                    using (var cd = new ImportController())
                    {
                        progress.Show();
                        var import = new Thread(() => { if (cd.Initialize(disc, progress)) cd.TransmitStudyFromCD(uid); });
                        import.Start();
                        Assert.True(DisplayTests.PumpUntil(() => !import.IsAlive && Convert.ToString(row().ColumnData["study.num_images"]) == "2"));
                    }
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

    }
}
