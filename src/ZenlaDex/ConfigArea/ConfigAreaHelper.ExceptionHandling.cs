using System;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Static helpers that turn a failure into a localized message and pass it to the shared client
	/// exception handler, so callers do not each build the wrapper themselves.
	/// </summary>
	public partial class ConfigAreaHelper
	{
		/// <summary>
		/// Used from ShutDown catch blocks, so a failing shutdown ends in a message rather than an
		/// unhandled exception.
		/// </summary>
		public static void HandleShutDownException(Exception e)
		{
			string errorMessage = LR.GetString("LR_UNABLE_TO_SHUTDOWN");  //"Unable to shutdown the application!";
			ClientException ce = new ClientException(errorMessage, e);
			new ThrowableCallWrapper().HandleClientException(ce);
		}
		public static void HandleSetStickyException(Exception e)
		{
			string errorMessage = LR.GetString("LR_UNABLE_TO_SAVE_STICKY_SETTINGS"); // "Unable to save your sticky settings!";
			ClientException ce = new ClientException(errorMessage, e);
			new ThrowableCallWrapper().HandleClientException(ce);
		}
		public static void HandleGetStickyException(Exception e)
		{
			string errorMessage = LR.GetString("LR_UNABLE_TO_LOAD_STICKY_SETTINGS"); //"Unable to load your sticky settings!";
			ClientException ce = new ClientException(errorMessage, e);
			new ThrowableCallWrapper().HandleClientException(ce);
		}
		/// <summary>
		/// The "Controller_" handlers cover preference reads and writes made by controllers,
		/// separate from the sticky window-layout handlers above.
		/// </summary>
		public static void HandleController_StickySettingsWriteException(Exception e)
		{
			string errorMessage = LR.GetString("LR_UNABLE_TO_SAVE_PREFERENCES"); //"Unable to save current user preferences configured!";
			ClientException ce = new ClientException(errorMessage, e);
			new ThrowableCallWrapper().HandleClientException(ce);
		}
		public static void HandleController_StickySettingsReadException(Exception e)
		{
			string errorMessage = LR.GetString("LR_UNABLE_TO_LOAD_PREFERENCES"); //"Unable to load user perferences configured!";
			ClientException ce = new ClientException(errorMessage, e);
			new ThrowableCallWrapper().HandleClientException(ce);
		}
		/// <summary>
		/// callMessage is passed to the factory along with the original exception, so the report
		/// can name the call that failed.
		/// </summary>
		public static void HandleController_ModelCommunicationException(Exception e, string callMessage)
		{
			string errorMessage = LR.GetString("LR_MODEL_COMMUNICATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE");//"A model communication error has occured which you can not recover from. The application will be shutdown. Please attempt to restart.";
			ModelExceptionFactory mef = new ModelExceptionFactory();
			ModelException me = mef.Create(errorMessage, e, callMessage);
			new ThrowableCallWrapper().HandleClientException(me);
		}
		/// <summary>
		/// Same path as the communication handler; only the localized message differs.
		/// </summary>
		public static void HandleController_ModelValidationException(Exception e, string callMessage)
		{
			string errorMessage = LR.GetString("LR_MODEL_VALIDATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE");//"A model validation error has occured which you can not recover from. The application will be shutdown. Please attempt to restart.";
			ModelExceptionFactory mef = new ModelExceptionFactory();
			ModelException me = mef.Create(errorMessage, e, callMessage);
			new ThrowableCallWrapper().HandleClientException(me);
		}

	}
}
