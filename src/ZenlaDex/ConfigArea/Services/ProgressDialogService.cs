/*
 * Shows a modal progress view bound to a new ProgressViewModel and forwards byte counts and
 * percentages to them.
 */
using ZenlaDex;
using ZenlaDex.ConfigArea;
using ZenlaDex.ConfigArea.Services.ViewModel;

using System.ComponentModel;
namespace ZenlaDex.ConfigArea.Services
{
    public class ProgressDialogService : IProgressDialogService
    {
        private View.ProgressView progressView = null;
        private ViewModel.ProgressViewModel progressViewModel = null;
        
        public bool OpenProgressDialog()
        {
            progressViewModel = new ViewModel.ProgressViewModel();
            progressView = new View.ProgressView() { DataContext = progressViewModel };
            // ShowDialog blocks until the view closes; the method returns true however it closed.
            progressView.ShowDialog();
            return true;
        }
        /// <summary>
        /// Both update methods assume OpenProgressDialog has already created the view and view
        /// model; before that the fields are null.
        /// </summary>
        public void UpdateBytes(long downloaded)
        {
            progressViewModel.Downloaded = downloaded;
        }
        public void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressView.UpdateProgress(e.ProgressPercentage);
        }
    }
}
