using System.Windows.Controls;

namespace ZenlaDex.ConfigArea.Services.View
{
    /// <summary>
    /// Interaction logic for ExportView.xaml
    /// </summary>
    public partial class ExportView : UserControl
    {
        /// <summary>
        /// The panel defines only an empty grid, so it has no content or behaviour of its own.
        /// </summary>
        public ExportView()
        {
            InitializeComponent();
        }


    }
}
