/*
 * Wraps error display in one call that takes message text and a caption.
 */
namespace ZenlaDex.ConfigArea.Services
{
	public interface IMessageDialogService
	{
		void ShowError(string text, string caption);
	}
}
