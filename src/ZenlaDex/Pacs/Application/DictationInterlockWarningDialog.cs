/*
 * Shows one Yes/No interlock warning over the image display and reuses it while it is open. The
 * first Prompt shows the modal dialog and returns Yes or No. A Prompt made while that dialog is
 * still open only replaces its caption and message and returns ActiveMessageBoxUpdated, or
 * ActiveMessageBoxUpdateFailed if the update throws. CloseDialog closes the open dialog with a
 * given result and does nothing when none is open.
 */
#region Imports

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.Pacs.Application
{
    public class DictationInterlockWarningDialog : IDictationInterlockWarningDialog
    {
        #region Data Members

        /// <summary>
        /// Non-null only while the modal dialog is showing; Prompt uses it to choose between
        /// showing a new dialog and updating the open one.
        /// </summary>
        protected ErrorDialog warningDialog;

        #endregion

        #region Functions

        public InterlockWarningResult Prompt(string message)
        {
            InterlockWarningResult result;
            var caption = LR.GetString("LR_WARNING");
            if (warningDialog == null)
            {
                warningDialog = new ErrorDialog(caption, message, System.Windows.Forms.MessageBoxButtons.YesNo);
                warningDialog.Font = GuiFonts.NormalRegular(warningDialog);
                // Maps Yes to InterlockWarningResult.Yes and any other answer to No.
                result = (warningDialog.ShowDialog(Pacs.ImageDisplay.DisplayController.DisplayViewControl) == System.Windows.Forms.DialogResult.Yes) ? InterlockWarningResult.Yes : InterlockWarningResult.No;
                // Cleared after disposal so the next Prompt shows a fresh dialog.
                warningDialog.Dispose();
                warningDialog = null;
            }
            else
            {
                try
                {
                    warningDialog.Update(caption, message);
                    result = InterlockWarningResult.ActiveMessageBoxUpdated;
                }
                catch (System.Exception exc)
                {
                    ExceptionLogger.LogException(exc, "Prompt: Exeption while updating Interlock Warning Dialog.", true);
                    result = InterlockWarningResult.ActiveMessageBoxUpdateFailed;
                }
            }
            return result;
        }

        public void CloseDialog(System.Windows.Forms.DialogResult result)
        {
            if (warningDialog != null)
            {
                warningDialog.Close(result);
            }
        }

        #endregion
    }
}
