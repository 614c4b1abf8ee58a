/*
 * Code-behind for a window whose layout comes from its XAML; clicking the submit button simply
 * closes it, without reading any control first.
 */
namespace ZenlaDex.ConfigArea.Services.View
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PasswordView.xaml
    /// </summary>
    public partial class PasswordView : Window
    {
       
        #region Constructors
        public PasswordView()
        {
            // Builds the XAML-declared elements; named controls exist only after this runs.
            InitializeComponent();
        }
        #endregion Constructors
        #region Methods
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
