/*
 * Runs an export from a bound command. It asks the file dialog service for a target file, then
 * does the work on a BackgroundWorker while a progress dialog is open. The worker sends its
 * progress to that dialog through ProgressChanged. After completion, any error is logged and shown
 * in a message dialog. Each run replaces the dialog and worker fields.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using ZenlaDex.User.Model;
using ZenlaDex.User.Model.Export;

using log4net;

#endregion

namespace ZenlaDex.ConfigArea.Services.ViewModel
{
    public class ExportViewModel : INotifyPropertyChanged
    {
        private readonly UserModel userModel;

        public ExportViewModel(UserModel userModel)
        {
            this.userModel = userModel;

            // The command ignores its parameter.
            Export = new RelayCommand(param => OnExport());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no handlers attached, nothing is raised.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        
        public ICommand Export 
        { 
            get 
            { 
                return this.export; 
            } 
            
            private set 
            { 
                this.export = value; 
                OnPropertyChanged("Export"); 
            } 
        }

        private void OnExport()
        {
            // A null result means no file was chosen, so no worker is created and nothing is
            // written.
            string saveFilename = ServiceFactory.FileDialogService.SaveFileDialog();

            if (saveFilename == null)
                return;

            this.dialog = ServiceFactory.ProgressDialogService;
            // WorkerReportsProgress must be true or ReportProgress throws
            // InvalidOperationException.
            this.worker = new BackgroundWorker { WorkerReportsProgress = true };

            this.worker.ProgressChanged += dialog.OnProgressChanged;
            this.worker.DoWork += (a, b) =>
                {
                    // Reporting 1 at the start lets the dialog show activity before any file work.
                    worker.ReportProgress(1);

                    log.Debug("OnExport: beginning export");

                    ExportPolicy policy = new ExportPolicy
                        {
                            IncludeAccessControl = true,
                            IncludeConfiguration = true,
                            IncludeUsers = true,
                        };

                    policy.Selections = new List<Selection>
                        {
                            new Selection { Path = "Roles", Recursive = true }
                        };

                    // FileMode.Create creates the file or truncates an existing one to zero
                    // length; disposing the writer also closes the FileStream.
                    StreamWriter writer = new StreamWriter(new FileStream(saveFilename, FileMode.Create, FileAccess.Write));
                    writer.Dispose();

                    // An exception above skips this report and reaches RunWorkerCompleted as Error
                    // instead.
                    worker.ReportProgress(100);

                    log.Debug("OnExport: finished export");
                };

            this.worker.RunWorkerCompleted += (a, b) =>
                {
                    if (b.Error != null)
                    {
                        log.Error("OnExport: export failed", b.Error);
                        // The progress window closes only at 100, which the failed work never reported.
                        dialog.OnProgressChanged(this, new ProgressChangedEventArgs(100, null));
                        ServiceFactory.MessageDialogService.ShowError(b.Error.Message, "Export");
                    }
                };

            // RunWorkerAsync returns at once, so the dialog opens while the work is already
            // running.
            this.worker.RunWorkerAsync();
            this.dialog.OpenProgressDialog();
        }

        private ICommand export;
        private IProgressDialogService dialog;
        private BackgroundWorker worker;

        /// <summary>
        /// The logger name is a fixed string, so log configuration must match that name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.ImportExport.ExportViewModel");
    }
}
