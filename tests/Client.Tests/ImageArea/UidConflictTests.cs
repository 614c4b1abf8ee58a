using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Web.Services.Proxy;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class UidConflictTests
    {
        /// <summary>
        /// The viewer asks the display's conflict handler for the images of a study it shows whose UIDs clash: the
        /// handler fetches the study's conflicts from the server, then names the clashing images of the study and of
        /// the other patient's study; acknowledged, the conflicts go from the server. (The conflict window itself is
        /// WPF, which Mono does not have.)
        /// </summary>
        [Fact]
        public void TheConflictingImagesOfAStudyAreFetchedForTheViewerAndGoOnceAcknowledged()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var display = DisplayTests.Display(controller);
                    PacsStudy study = DisplayTests.CtWorkListStudies(controller)[0];
                    DisplayTests.Open(display, study);
                    var conflicts = (UidConflictController)typeof(DisplayController).GetField("mUidConflictController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(display);
                    IUidConflict asked = conflicts;

                    var images = new List<long>();
                    Assert.True(asked.GetConflictObjectRefList(study.GlobalStudyId, ref images));
                    DisplayTests.PumpUntil(() => conflicts.ConflictList != null && conflicts.ConflictList.Count > 0);
                    Assert.True(conflicts.IsConflicted(study));
                    Assert.True(asked.GetConflictObjectRefList(study.GlobalStudyId, ref images));
                    Assert.Equal(new long[] { 111 }, images);
                    var otherImages = new List<long>();
                    Assert.True(asked.GetConflictObjectRefList(new GlobalStudyId { StudyRef = 4, StudyUid = "1.2.826.0.1.3680043.2.1.4", ClusterId = "1" }, ref otherImages));
                    Assert.Equal(new long[] { 411 }, otherImages);

                    conflicts.AcknowledgeUidConflict(study.GlobalStudyId);
                    var service = new StudyOpsWebService(LoginSessionManager.GetDefaultSession()) { Url = ApplicationConfiguration.Current.GetUri("StudyOpsService").ToString() };
                    DisplayTests.PumpUntil(() => service.GetConflictsForStudy(study.GlobalStudyId).Length == 0);
                    Assert.Empty(service.GetConflictsForStudy(study.GlobalStudyId));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
