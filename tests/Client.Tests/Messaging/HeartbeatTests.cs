using Client.Tests.ContextServer;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using ZenlaDex.Pacs.Framework;
using Xunit;

namespace Client.Tests.Messaging
{
    /// <summary>
    /// The running client's messaging health check (behind the licence check, with the instant messaging right).
    /// </summary>
    [Collection("Login session")]
    public class HeartbeatTests
    {
        [Fact]
        public void TheHeartbeatComesBackAndTheClientCountsItselfConnected()
        {
            using (var login = new GrantedLogin())
            {
                RunningClientContextTests.Grant(login, "ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING");
                login.StartMessaging();
                ApplicationConfiguration.Current.ConnectedToMessaging = false;
                var controller = login.OpenMainWindow();
                try
                {
                    DisplayTests.PumpUntil(() => ApplicationConfiguration.Current.ConnectedToMessaging);
                    Assert.True(ApplicationConfiguration.Current.ConnectedToMessaging);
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
