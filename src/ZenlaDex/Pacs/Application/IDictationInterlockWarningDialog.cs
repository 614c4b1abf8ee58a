/*
 * Declares a dialog that shows a dictation interlock warning message and returns the user's answer
 * as an InterlockWarningResult.
 */
namespace ZenlaDex.Pacs.Application
{
    public interface IDictationInterlockWarningDialog
    {
        InterlockWarningResult Prompt(string message);
    }

    public enum InterlockWarningResult
    {
        No = 0,
        Yes = 1,
        ActiveMessageBoxUpdated = 2,
        ActiveMessageBoxUpdateFailed = 3
    }
}
