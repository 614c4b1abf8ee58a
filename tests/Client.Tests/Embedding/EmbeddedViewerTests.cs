/*
 * Drives the embedded viewer control against a main window opened by a granted login. It builds
 * the client application in the embedded state and creates the viewer through its non-public
 * constructor. It sets the viewer's run state to Success, asks it to show one study by UID, and
 * pumps messages until the display has a current patient. The "Login session" collection keeps it
 * from running in parallel with the other login tests.
 */
using System;
using System.Reflection;
using Quatenex.Healthcare.Impax.Integrations.Embedded;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Application.ApplicationStates;
using ZenlaDex.Pacs.Framework;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using Client.Tests.Login;
using Xunit;

namespace Client.Tests.Embedding
{
    /// <summary>
    /// The embeddable viewer control as the example host drives it, behind the licence check.
    /// </summary>
    [Collection("Login session")]
    public class EmbeddedViewerTests
    {
        [Fact]
        public void TheHostsControlDisplaysAStudyByUid()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // What the control's RunApplication leaves after a granted login: its client application running
                    // the main controller in the embedded state.
                    var application = new ImpaxClientApplication { ApplicationController = controller };
                    SecondStartTests.SetState(application, ApplicationConfiguration.ApplicationStates.EmbeddedEprIntegrationState);
                    // The constructor is non-public, so reflection creates the viewer; the Lazy
                    // hands it the application built above instead of one the viewer would make
                    // itself.
                    var viewer = (IntegratedViewer)Activator.CreateInstance(typeof(IntegratedViewer), BindingFlags.NonPublic | BindingFlags.Instance, null,
                        new object[] { new Lazy<IEmbeddedImpaxClientApplication>(() => application) }, null);
                    // Writes Success into the private currentRunState field in place of calling
                    // RunApplication, which would start a login of its own.
                    typeof(IntegratedViewer).GetField("currentRunState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewer, RunState.Success);

                    viewer.ResetDisplayList();
                    viewer.AddStudyUID("1.2.826.0.1.3680043.2.1.4");
                    viewer.ShowDisplayList();

                    var display = DisplayTests.Display(controller);
                    // The patient appears only once the window's messages are processed, so the
                    // test pumps them here instead of asserting at once.
                    DisplayTests.PumpUntil(() => display.CurrentPatient != null);
                    Assert.Equal("P003", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    viewer.Dispose();
                }
                finally
                {
                    // Runs even when an assertion fails, so the next test in the collection does
                    // not start with this window still open.
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
