using System;
using System.Windows;

namespace ZenlaDex.TextArea.Services
{
    /// <summary>
    /// The text service host (impax-client-text-service-host.exe), started by the client for background
    /// reporting: a WPF application whose hidden main window hosts the background reporting service and its
    /// notifier; closing the window (on ShutDownRequested) ends the process.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            App app = new App { ShutdownMode = ShutdownMode.OnMainWindowClose };
            app.Run(new MainWindow());
        }
    }
}
