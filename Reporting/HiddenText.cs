using Microsoft.Office.Interop.Word;
using log4net;
using System;

namespace Reporting
{
	/// <summary>
	/// This class has functionality that deals with the hidden text in a word document
	/// </summary>
	internal class HiddenText
	{

		private static Quatenex.Dalmetro.Common.ReportingComponent.Logging log = Quatenex.Dalmetro.Common.ReportingComponent.Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(HiddenText));
        
		/// <summary>
		/// Remove/Replace the instpectors comments (hidden text) before it is viewed or printed
		/// </summary>
		public static bool ReplaceHiddenText(Microsoft.Office.Interop.Word.Document activeDocument)
		{
			bool removed = true;
			// A null document is left alone without error.
			if(activeDocument != null)
			{
				bool protection = ProtectedDocument.IsDocumentProtected( activeDocument );
				if( protection )
				{
					ProtectedDocument.Unprotect(activeDocument);
				}

				bool blOldValue = activeDocument.ActiveWindow.View.ShowHiddenText;
				// Hidden text is shown while the macro runs, and the earlier setting is put back
				// in the finally block even if the macro fails.
				activeDocument.ActiveWindow.View.ShowHiddenText = true;

				try
				{
					try
					{
						activeDocument.Select();

						removed = Macro.ExecuteMacro("RemoveHiddenText");
						if (!removed)
						{
							log._logger.Error("Failed to remove hidden text: macro RemoveHiddenText did not run");
						}
						if (protection)
						{
							ProtectedDocument.ProtectFormFields(activeDocument);
						}
					}
					catch (Exception e)
					{
						// Failures are only logged at debug level and are not passed on to the
						// caller.
						log._logger.Debug("Failed to remove hidden text", e);
					}
				}
				finally
				{
					//switch back to old value
					activeDocument.ActiveWindow.View.ShowHiddenText = blOldValue;
				}
			}
			return removed;
		}
	}
}
