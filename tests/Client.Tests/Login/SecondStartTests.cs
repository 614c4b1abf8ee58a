using System.Reflection;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Application.ApplicationStates;
using ZenlaDex.Pacs.Framework;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.Login
{
    /// <summary>
    /// A second start of the program hands its study to the running client over the program's .NET Remoting channel.
    /// The instance check (a named mutex) cannot tell one Mono process of another: here both instances run in the test's
    /// process, each in the state that check would give it.
    /// </summary>
    [Collection("Login session")]
    public class SecondStartTests
    {
        [Fact]
        public void ASecondStartHandsItsStudyToTheRunningClient()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // The running client, started from a URL (the state that takes the studies handed to it), opens its
                    // remote access as its start does.
                    var first = new ImpaxClientApplication { ApplicationController = controller };
                    SetState(first, ApplicationConfiguration.ApplicationStates.UrlEprIntegrationState);
                    Type("ImpaxClientApplicationRemoteAccess").GetMethod("EnableServerRemoteAccess").Invoke(null, new object[] { first });

                    var second = new ImpaxClientApplication { InitialWorkList = new WorkListContents() };
                    second.InitialWorkList.AddStudyUID("1.2.826.0.1.3680043.2.1.4");
                    SetState(second, ApplicationConfiguration.ApplicationStates.RemoteState);
                    Assert.Equal(RunState.Success, second.RunApplication());

                    var display = DisplayTests.Display(controller);
                    DisplayTests.PumpUntil(() => display.CurrentPatient != null);
                    Assert.Equal("P003", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// A second start handing a patient id and an accession number that holds a quote (P007's DX HAND given the
        /// accession number A10"08): the running client displays that study.
        /// </summary>
        [Fact]
        public void ASecondStartHandsAStudyWhoseAccessionNumberHoldsAQuoteToTheRunningClient()
        {
            using (var login = new GrantedLogin())
            {
                string studies = System.IO.Path.Combine(login.DataFolder, "studies.xml");
                System.Xml.Linq.XDocument data = System.Xml.Linq.XDocument.Load(studies);
                System.Linq.Enumerable.Single(data.Root.Elements("Study"), s => (string)s.Attribute("study.accession_number") == "A1008").SetAttributeValue("study.accession_number", "A10\"08");
                data.Save(studies);
                login.Server.Register("WorkListWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.WorkListService), new AppServer.WorkListServiceHandler(new AppServer.DataStore(login.DataFolder)));
                var controller = login.OpenMainWindow();
                try
                {
                    // The running client, started from a URL, given the study as its remote access gives it what a
                    // second start hands over.
                    var first = new ImpaxClientApplication { ApplicationController = controller };
                    SetState(first, ApplicationConfiguration.ApplicationStates.UrlEprIntegrationState);
                    var handed = new WorkListContents();
                    handed.AddPatientIDAndAccessionNumber("P007", "A10\"08");
                    first.AddToDisplayList(handed, false);

                    var display = DisplayTests.Display(controller);
                    DisplayTests.PumpUntil(() => display.CurrentPatient != null);
                    Assert.NotNull(display.CurrentPatient);
                    Assert.Equal("P007", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        private static System.Type Type(string name)
        {
            return typeof(ImpaxClientApplication).Assembly.GetType("ZenlaDex.Pacs.Application." + name, true);
        }

        /// <summary>The run state the application's Initialize picks for it.</summary>
        internal static void SetState(ImpaxClientApplication application, ApplicationConfiguration.ApplicationStates state)
        {
            object runState = Type("ApplicationStates.ImpaxClientApplicationStateFactory").GetMethod("CreateApplicationState").Invoke(null, new object[] { application, state });
            typeof(ImpaxClientApplication).GetField("applicationState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, runState);
        }
    }
}
