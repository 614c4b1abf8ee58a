using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using Xunit;

namespace Client.Tests.ConfigArea
{
    [Collection("Login session")]
    public class ConfigAreaTests
    {
        internal static ConfigAreaController ConfigArea(ApplicationController controller)
        {
            return (ConfigAreaController)typeof(ApplicationController).GetField("configAreaController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
        }

        /// <summary>The main window as the plain client's start (059) opens it: in the client state, with the config area.</summary>
        internal static ApplicationController OpenInClientState(GrantedLogin login)
        {
            ApplicationConfiguration.ApplicationState = ApplicationConfiguration.ApplicationStates.ImpaxClientState;
            return login.OpenMainWindow();
        }

        /// <summary>Chooses a section from the main window's menu of the config area.</summary>
        internal static void Choose(ApplicationController controller, string section)
        {
            ((Form)controller.MainWindow).Menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>())
                .SelectMany(m => m.MenuItems.Cast<MenuItem>()).Single(m => m.Text == section).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void TheConfigAreaOpensTheSectionsTheUsersRightsAllow()
        {
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
            {
                var controller = OpenInClientState(login);
                try
                {
                    var window = (ApplicationView)controller.MainWindow;
                    Choose(controller, "Clients");
                    Assert.True(window.ConfigAreaPanel.Visible);
                    Assert.Equal("Clients", ConfigArea(controller).CurrentView);
                    Choose(controller, "Preferences");
                    Assert.Equal("Preferences", ConfigArea(controller).CurrentView);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                    ApplicationConfiguration.ApplicationState = ApplicationConfiguration.ApplicationStates.EmbeddedEprIntegrationState;
                }
            }
        }
    }
}
