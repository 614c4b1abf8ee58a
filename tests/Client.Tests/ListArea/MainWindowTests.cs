/*
 * Tests of main-window start-up after a granted login. The window is opened either directly,
 * through ApplicationController's Initialize, PrepareApplication and ShowApplication sequence, or
 * through GrantedLogin.OpenMainWindow, and is shut down again within the same login. The cases
 * covered are a default start, a user whose preferences file lacks user_flags, and a cycle list
 * that is saved at shutdown and restored when the window is opened again in the same login.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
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
                // The progress view is turned off, and the services are the enterprise URLs of the
                // default session that the granted login set up.
                var controller = new ApplicationController { ShowProgressView = false, Services = LoginSessionManager.GetDefaultSession().EnterpriseUrls };
                // The three start-up calls must run in this order; Initialize and ShowApplication
                // report success as bool.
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
                // The window is closed before ShutDown is called.
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        [Fact]
        public void AUserWhosePreferencesHoldNoWorkflowFlagsGetsTheMainWindow()
        {
            using (var login = new GrantedLogin())
            {
                // A fresh user: the general display preferences without the user_flags item.
                string file = System.IO.Path.Combine(login.DataFolder, "preferences.xml");
                // The preferences file is edited on disk before any controller starts, so the
                // start-up reads the edited copy.
                var preferences = XDocument.Load(file);
                preferences.Descendants("user_flags").Remove();
                preferences.Save(file);
                // The UserWebService is registered again with a new handler over a DataStore on
                // the edited data folder.
                login.Server.Register("UserWebService", typeof(ZenlaDex.User.Web.Services.Proxy.UserWebService), new AppServer.UserWebServiceHandler(new AppServer.DataStore(login.DataFolder)));
                var controller = new ApplicationController { ShowProgressView = false, Services = LoginSessionManager.GetDefaultSession().EnterpriseUrls };
                try
                {
                    Assert.True(controller.Initialize());
                    controller.PrepareApplication();
                    Assert.True(controller.ShowApplication(true, true, true));
                    Assert.True(controller.MainWindow.Visible);
                }
                finally
                {
                    // The window is closed and the controller shut down even when an assertion
                    // above fails.
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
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
                    // A study opened in the display to cycle, as the work list menu's Add to cycle list opens it, goes on the
                    // user's cycle list; the user's display preference keeps the cycle list when the main window shuts down.
                    PacsStudy study = DisplayTests.CtWorkListStudies(controller)[0];
                    var cycle = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                    var display = DisplayTests.Display(controller);
                    // Initialize runs only when the display is not initialized yet.
                    Assert.True(display.IsInitialized || display.Initialize());
                    // The open action must be CycleList before AddItems, so that the display puts
                    // the study on the cycle list.
                    study.WorkListItemOpenAction = WorkListItemOpenActions.CycleList;
                    display.AddItems(new List<PacsStudy> { study });
                    // The cycle list fills asynchronously, so messages are pumped until it has an
                    // item.
                    Assert.True(DisplayTests.PumpUntil(() => cycle.GetCurrentDataItems().Count > 0));
                    // The save_cycle_list preference is set before Close, because the list is kept
                    // at shutdown.
                    UserPreferences.Set("zenlaDex-PreferencesImpaxCycleViewGeneral", "save_cycle_list", "true");
                    GrantedLogin.Close(controller);
                    // Cleared so that the finally block does not act on the controller already
                    // closed if the reopen below throws.
                    controller = null;

                    // Reopened within the same login, so the same data folder and user are kept.
                    controller = login.OpenMainWindow();
                    cycle = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                    Assert.True(DisplayTests.PumpUntil(() => cycle.GetCurrentDataItems().Count > 0));
                    // Exactly the one study from before the shutdown is back on the list.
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
