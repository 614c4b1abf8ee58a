using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class VoxarTests
    {
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The 3D button (the server's display configuration names it with the 3D right) starts Voxar 3D where its
        /// installation says (the stand-in: a program that runs until it is closed), connects to its integration
        /// object and has it load the images selected in the viewer. Voxar 3D closed by its user: the session takes it up
        /// on the window thread (it re-enables the main form), when the client next serves its messages, and not at once
        /// on another thread.
        /// </summary>
        [Fact]
        public void The3DButtonStartsVoxar3DAndLoadsTheSelectedImagesIntoIt()
        {
            using (var login = new GrantedLogin())
            {
                string voxar = Path.Combine(login.DataFolder, "Voxar3D.exe");
                File.WriteAllText(voxar, "#!/bin/sh\nexec sleep 60\n");
                Process.Start("chmod", "+x \"" + voxar + "\"").WaitForExit();
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Voxar\Voxar 3D"))
                    key.SetValue("V3dPath", voxar);
                var controller = login.OpenMainWindow();
                Process process = null;
                try
                {
                    var display = DisplayTests.Display(controller);
                    PacsStudy study = DisplayTests.CtWorkListStudies(controller)[0];
                    DisplayTests.Open(display, study);
                    DisplayTests.PumpUntil(() => display.SelectedStudyOnScreen[0] != null);

                    DisplayTests.FeatureClick(display, (ImageAreaFeature)2430);

                    object session = Field(typeof(DisplayController).GetField("voxarIntegrationSession", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), "session");
                    process = (Process)Field(session, "proc");
                    Assert.False(process.HasExited);
                    var voxar3D = (PVVISUALLib.PvPacsIntegrationClass)Field(session, "pacsIntegration");
                    Assert.Equal(new[] { study.GlobalStudyId.StudyUid }, voxar3D.LoadedImageUids);

                    // Voxar 3D closed while the window thread is busy.
                    process.Kill();
                    System.Threading.Thread.Sleep(2000);
                    Assert.Equal("Running", Field(session, "sessionStatus").ToString());
                    Assert.True(DisplayTests.PumpUntil(() => Field(session, "sessionStatus").ToString() == "NotRunning"));
                    Assert.Null(Field(session, "pacsIntegration"));
                }
                finally
                {
                    // Voxar 3D closed by its user.
                    if (process != null && !process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                    Registry.LocalMachine.DeleteSubKeyTree(@"Software\Voxar", false);
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
