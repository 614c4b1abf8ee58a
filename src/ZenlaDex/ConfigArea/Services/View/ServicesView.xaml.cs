/*
 * WPF user control code-behind that only builds its markup-defined view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace ZenlaDex.ConfigArea.Services.View
{
	/// <summary>
	/// Interaction logic for ServicesView.xaml
	/// </summary>
	public partial class ImportExportView : UserControl
	{
		public ImportExportView()
		{
			// Must run before any named XAML element is used.
			this.InitializeComponent();
		}
	}
}
