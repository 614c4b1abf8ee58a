/*
 * Starts PostProcessor.exe from the executing assembly's folder, appending each step to a log
 * under the all-users profile's Impax\Logs folder. Run creates that folder when needed and logs
 * then returns early if the executable is missing. The constructor hooks process exit to Dispose,
 * which only suppresses finalization.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.Interfaces;

namespace PostProcessorLauncher {
  public class PostProcessor : IPostProcessor, IDisposable {
    public PostProcessor() {
      AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);
    }
    #region IPostProcessor Members

    public void Run() {
      string logFileName = @"PostProcessorLauncher.log";
      string logDirectory = Path.Combine(Environment.ExpandEnvironmentVariables("%ALLUSERSPROFILE%"), @"Impax\Logs");
      if (!Directory.Exists(logDirectory)) {
        Directory.CreateDirectory(logDirectory);
      }
      string fulllogpath = Path.Combine(logDirectory, logFileName);
      // The true argument opens the log in append mode, so each run adds to earlier entries.
      using (StreamWriter writer = new StreamWriter(fulllogpath, true)) {
        string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"PostProcessor.exe");
        writer.WriteLine("Will try to call the PostProcessor file here: " + path);
        if (!File.Exists(path)) {
          writer.WriteLine(path + @" not found - unable to run the PostProcessor and complete the update");
          return;
        }
        writer.WriteLine(@"File found - run it");
        // Process.Start returns once the program is launched and the empty using block only
        // releases the handle without waiting, so the next log line marks launch rather than
        // completion.
        using (Process process = Process.Start(path)) {
        }
        writer.WriteLine(@"Finished running PostProcessor file");
      }
    }

    #endregion

    #region IDisposable Members

    public void Dispose() {
      GC.SuppressFinalize(this);
    }

    #endregion

    private void CurrentDomain_ProcessExit(object sender, EventArgs e) {
      this.Dispose();
    }
  }
}
