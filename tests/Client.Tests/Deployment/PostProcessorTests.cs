/*
 * Loads the post-processor assembly once per test class from a private copy, through the
 * PostProcessorFolder class fixture, and calls the class the manifest names through
 * IPostProcessor. Run points ALLUSERSPROFILE at a temp folder so the log lands where the test can
 * read it. It restores the old value even if the call throws. The tests check that
 * PostProcessor.exe is looked for beside the loaded assembly, is started when present, and that
 * either outcome is logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.Interfaces;
using Xunit;

namespace Client.Tests.Deployment
{
    /// <summary>The post-processor assembly copied to a folder of its own and loaded from there, as the updater loads it.</summary>
    public sealed class PostProcessorFolder : IDisposable
    {
        public readonly TempFolder Folder = new TempFolder();
        public readonly Assembly Assembly;

        public PostProcessorFolder()
        {
            string dll = Path.Combine(Folder.Path, "Quatenex.Client.Updater.PostProcessor.dll");
            // The copy gets a folder of its own because PostProcessor.exe is looked for beside the
            // loaded assembly, and the first test writes its executable into this same folder.
            File.Copy(Path.Combine(DeploymentProgram.OutputFolder("PostProcessorLauncher"), "Quatenex.Client.Updater.PostProcessor.dll"), dll);
            Assembly = Assembly.LoadFrom(dll);
        }

        public void Dispose()
        {
            Folder.Dispose();
        }
    }

    public class PostProcessorTests : IClassFixture<PostProcessorFolder>
    {
        private readonly PostProcessorFolder postProcessor;

        public PostProcessorTests(PostProcessorFolder postProcessor)
        {
            this.postProcessor = postProcessor;
        }

        /// <summary>Runs the post-processor class the manifest names with %ALLUSERSPROFILE% in a temp folder; returns its log.</summary>
        private string Run(TempFolder allUsers)
        {
            string saved = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            // Environment variables are process-wide, so the previous value is saved and restored
            // in finally for any code that runs later.
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", allUsers.Path);
            try
            {
                ((IPostProcessor)postProcessor.Assembly.CreateInstance("PostProcessorLauncher.PostProcessor")).Run();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ALLUSERSPROFILE", saved);
            }
            // The log is read only after Run returns, from inside the redirected profile folder.
            return File.ReadAllText(Path.Combine(allUsers.Path, @"Impax\Logs", "PostProcessorLauncher.log"));
        }

        [Fact]
        public void RunStartsPostProcessorExeBesideItAndLogsIt()
        {
            string exe = Path.Combine(postProcessor.Folder.Path, "PostProcessor.exe");
            using (var allUsers = new TempFolder())
            {
                // A stand-in PostProcessor.exe that leaves a file behind when it runs.
                string ran = Path.Combine(allUsers.Path, "ran");
                File.WriteAllText(exe, "#!/bin/sh\ntouch '" + ran + "'\n");
                // Without the execute bit the script could not be started as a program.
                using (Process chmod = Process.Start("chmod", "+x \"" + exe + "\""))
                {
                    chmod.WaitForExit();
                }
                try
                {
                    string log = Run(allUsers);

                    Assert.Contains("Will try to call the PostProcessor file here: " + exe, log);
                    Assert.Contains("File found - run it", log);
                    // The executable is started without waiting, so this polls for the marker file
                    // up to 100 times at 100 ms, about 10 seconds in all.
                    for (int i = 0; i < 100 && !File.Exists(ran); i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.True(File.Exists(ran));
                }
                finally
                {
                    // The fixture folder is shared by the whole class; leaving the file would make
                    // RunLogsThatPostProcessorExeIsMissing find it.
                    File.Delete(exe);
                }
            }
        }

        [Fact]
        public void RunLogsThatPostProcessorExeIsMissing()
        {
            using (var allUsers = new TempFolder())
            {
                string log = Run(allUsers);

                Assert.Contains(Path.Combine(postProcessor.Folder.Path, "PostProcessor.exe") + " not found - unable to run the PostProcessor and complete the update", log);
                // Makes sure the missing-file branch does not also log success.
                Assert.DoesNotContain("File found", log);
            }
        }
    }
}
