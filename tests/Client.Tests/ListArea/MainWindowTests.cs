using System.Linq;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Application;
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
    }
}
