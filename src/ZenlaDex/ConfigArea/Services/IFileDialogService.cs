/*
 * Wraps open and save file dialogs behind calls that return strings.
 */
namespace ZenlaDex.ConfigArea.Services
{
	public interface IFileDialogService
	{
		string OpenFileDialog();
		string SaveFileDialog();
	}
}
