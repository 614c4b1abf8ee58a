/*
 * Starts a built deployment program under mono with a chosen environment and working directory,
 * and returns its exit code and console output. TempFolder supplies throwaway folders for these
 * runs. OutputFolder finds a project's build output by walking up from the test folder to the
 * folder holding Client.sln.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Client.Tests.Deployment
{
    /// <summary>
    /// Runs a deployment program as it runs on a machine: its built exe under mono, with the environment
    /// variables given (folders of a temp folder), and returns its exit code and console output.
    /// </summary>
    internal static class DeploymentProgram
    {
        private static readonly string TestFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        /// <summary>The build output folder of a program's project (tests/Client.Tests/bin/Debug/net48 -> project/bin/Debug/net48).</summary>
        public static string OutputFolder(string projectFolder)
        {
            // Takes the name of the test folder's parent: for .../bin/Debug/net48 that is Debug.
            string configuration = Path.GetFileName(Path.GetDirectoryName(TestFolder));
            string root = TestFolder;
            while (!File.Exists(Path.Combine(root, "Client.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, projectFolder, "bin", configuration, "net48");
        }

        public static int Run(string exe, string arguments, string workingDirectory, IDictionary<string, string> environment, out string output)
        {
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // Set before the caller's variables, so the dictionary can override it. It lets mono
            // match file paths regardless of case.
            startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            foreach (KeyValuePair<string, string> variable in environment)
            {
                startInfo.EnvironmentVariables[variable.Key] = variable.Value;
            }
            using (Process process = Process.Start(startInfo))
            {
                // Closing input at once means a program that reads the console sees end of input
                // instead of waiting.
                process.StandardInput.Close();
                // Output is read to its end before waiting for exit, so a full output pipe cannot
                // hold the program up. A program still running after two minutes is killed and
                // reported as a TimeoutException.
                output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException(exe + " did not end");
                }
                return process.ExitCode;
            }
        }

        public static int Run(string exe, string arguments, string workingDirectory, IDictionary<string, string> environment)
        {
            string output;
            return Run(exe, arguments, workingDirectory, environment, out output);
        }
    }

    /// <summary>A fresh folder under the temp folder, deleted with everything in it on Dispose.</summary>
    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// Each instance gets its own random folder under the temp path, so repeated tests never
        /// share files.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "deploy-test-" + System.IO.Path.GetRandomFileName());

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string Combine(params string[] parts)
        {
            string path = Path;
            foreach (string part in parts)
            {
                path = System.IO.Path.Combine(path, part);
            }
            // Only parent folders are created, so the last part is treated as a file name for the
            // caller to write.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
