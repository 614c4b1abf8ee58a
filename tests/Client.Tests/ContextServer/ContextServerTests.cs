/*
 * Checks that the client's context server controller and a second context_server client exchange
 * the current study in both directions.
 */
using System.Collections.Generic;
using allaro;
using ZenlaDex.ContextServer;
using Xunit;

namespace Client.Tests.ContextServer
{
    /// <summary>
    /// The client's context server controller and another program on the same context server (the stand-in).
    /// </summary>
    public class ContextServerTests
    {
        [Fact]
        public void AStudySetByAnotherProgramReachesTheClientAndTheClientsStudyReachesIt()
        {
            var controller = new ContextServerController();
            Assert.True(controller.Initialize());
            var events = new List<string>();
            // Records each event as its name plus first parameter, so the assertion checks both
            // order and study id.
            controller.contextServerEvent += (sender, name, prm1, prm2, prm3, prm4) => events.Add(name + " " + prm1);
            var otherProgram = new context_server();

            otherProgram.StudyId = "1.2.3";
            otherProgram.AddToDisplayList();
            otherProgram.ShowDisplayList();
            controller.CallContextServer(ContextServerController.StudyIdProperty, "4.5.6");

            // The other program's three calls arrive as three events in call order. The
            // controller's own study change adds no event.
            Assert.Equal(new[]
            {
                ContextServerController.StudyIdentifierChangeEvent + " 1.2.3",
                ContextServerController.AddToDisplayListTriggerEvent + " 1.2.3",
                ContextServerController.ShowDisplayListTriggerEvent + " "
            }, events.ToArray());
            Assert.Equal("4.5.6", otherProgram.StudyId);
            controller.ShutDown();
        }
    }
}
