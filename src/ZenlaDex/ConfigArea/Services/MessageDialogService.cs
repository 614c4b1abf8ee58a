using System.Windows;

namespace ZenlaDex.ConfigArea.Services
{
    /// <summary>
    /// Shows error messages of the services views in a message box.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        public void ShowError(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
