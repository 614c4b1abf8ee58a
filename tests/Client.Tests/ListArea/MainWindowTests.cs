using System.Collections.Generic;
using System.Linq;
using Client.Tests.ImageArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Application;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class MainWindowTests
    {
        [Fact]
        public void AfterAGrantedLoginTheMainWindowOpensOnTheListArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = new ApplicationController { ShowProgressView = false, Services = LoginSessionManager.GetDefaultSession().EnterpriseUrls };
                Assert.True(controller.Initialize());
                controller.PrepareApplication();
                Assert.True(controller.ShowApplication(true, true, true));
                var window = Assert.IsType<ApplicationView>(controller.MainWindow);
                Assert.True(window.Visible);
                Assert.True(window.ListAreaPanel.Visible);
                Assert.NotEmpty(window.ListAreaPanel.Controls);
                // The user's personal cycle list (made at this first login) and the station's custom settings (a new station's defaults).
                Assert.Equal(ZenlaDex.Clinical.Data.WorkListTypes.PersonalCycle, ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListType);
                Assert.Equal(7, ApplicationConfiguration.Current.SerialMaxPatientIdLength);
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        [Fact]
        public void ThePersonalCycleListKeepsItsStudiesAtShutdownForTheNextLogin()
        {
            // Without the at-a-glance drawer (see FavouriteSearchTests: under Mono its labels at times end the process in GDI+).
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW"))
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // A study put on the user's cycle list (as the list area puts studies on a user's own list), shown by its
                    // query; the user's display preference keeps the cycle list when the main window shuts down.
                    PacsStudy study = DisplayTests.CtWorkListStudies(controller)[0];
                    var cycle = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                    Assert.True(((IWorkListStudyManager)MainWorkListModel.Instance).AddStudiesToUserWorkList(cycle.WorkListDefinition.ListUid, new List<GlobalStudyId> { study.GlobalStudyId }));
                    GrantedLogin.RunQuery(cycle, () => cycle.DoQuery(cycle.WorkListDefinition));
                    UserPreferences.Set("zenlaDex-PreferencesImpaxCycleViewGeneral", "save_cycle_list", "true");
                    GrantedLogin.Close(controller);
                    controller = null;

                    controller = login.OpenMainWindow();
                    cycle = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                    Assert.True(DisplayTests.PumpUntil(() => cycle.GetCurrentDataItems().Count > 0));
                    Assert.Equal(new[] { study.GlobalStudyId.StudyUid }, cycle.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyUid));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
