/*
 * A WPF progress window that closes itself once UpdateProgress receives 100 or more; lower values
 * leave it open and unchanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenlaDex.ConfigArea.Services.View
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : Window
    {
        public void UpdateProgress(int progress)
        {
            // Values above 100 also close the window, so callers need not clamp.
            if (progress >= 100)
            {
                this.Close();
            }
        }

        public ProgressView()
        {
            InitializeComponent();
        }
    }
}
