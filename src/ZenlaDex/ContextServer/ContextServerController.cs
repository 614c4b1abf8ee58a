/*
 * Connects the application to a Context Server wrapper object. Initialize creates the wrapper and
 * subscribes to all its events, and ShutDown disposes it. Between those calls,
 * GetContextServerValue reads values and CallContextServer writes values or invokes methods, both
 * keyed by the string constants at the end of the class. Every incoming wrapper event is logged
 * and re-raised through the single contextServerEvent with its event name and up to four string
 * parameters. Numbers and booleans travel as invariant-culture strings. Passwords pass through
 * native encrypt or decrypt calls, chosen by the current culture's language.
 */
using System;
using System.Text;
using ZenlaDex.Framework;
using ZenlaDex.ContextServer;
using Interop.TalkStation;
using System.Runtime.InteropServices;


namespace ZenlaDex.ContextServer
{
	/// <summary>
	/// This is a controller to the Context Server. It implements the IContextServerController 
	/// methods. 
	/// </summary>
	/// <remarks>
	/// The responsibilities of this class are:
	/// - calling the Context Server when an IContextServerController method is called
	/// - listening for events from the Context Server and propagating them to listeners.
	/// - normalisation and denormalisation of values to/from their Context Server formats and
	///   our native formats.
	/// 
	/// This class is not re-usable in different applications; application-specific changes
	/// can be made here without fear of affecting other applications.
	/// </remarks>
	public class ContextServerController: BaseController, IContextServerController
  {
		#region members and properties

		/// <summary>
		/// The logger is named by an explicit string rather than by type, so log configuration must
		/// refer to that exact name.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ContextServer.ContextServerController");

		/// <summary>
		/// Set by Initialize and cleared by ShutDown. Every other member dereferences it, so none
		/// of them may run before Initialize or after ShutDown.
		/// </summary>
		private ContextServerWrapper contextServer;

		/// <summary>
		/// Read only in the catch block of CallContextServer, where it selects the last argument
		/// passed to ExceptionLogger.LogException.
		/// </summary>
		private bool inShutDownMode = false;
		/// <summary>
		/// Is the system in a state where the app is shutting down.  Used when displaying errors in the calls to the Context Server.
		/// </summary>
		public bool InShutDownMode
		{
			get { return inShutDownMode; }
			set { inShutDownMode = value; }
		}

		#endregion

		#region Event management
		/// <summary>
		/// One delegate type serves every kind of server event. The eventName argument carries one
		/// of the *Event constants, and parameters that an event does not use arrive as empty
		/// strings rather than null.
		/// </summary>
		public delegate void ContextServerEvent(object sender, string eventName, string prm1, string prm2, string prm3, string prm4);

		/// <summary>
		/// Listeners must compare eventName against the *Event constants to tell events apart. A
		/// handler that throws propagates into the wrapper's event raise.
		/// </summary>
		public event ContextServerEvent contextServerEvent;
		#endregion
    
  #region IContextServerController methods

		/// <summary>
		/// Instantiate a Context Server Wrapper, and set up listeners for the Context Server events.
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			log.Debug("Initialize(): setting up context server");

			// The wrapper must exist before EnableContextServerEvents, which subscribes to its
			// events.
			contextServer = new ContextServerWrapper();

			if(contextServer == null)
			{
				string error = "Initialize(): could not set up context server";
				log.Error(error);
				return false;
			}

			EnableContextServerEvents();
			return true;
		}

		/// <summary>
		/// Enable the Context Server control processing.
		/// </summary>
		public void EnableContextServerEvents()
		{
			// Each call adds one more subscription per event. Calling this twice without
			// DisableContextServerEvents in between makes every server event reach
			// contextServerEvent twice.
			contextServer.AccessionNumberChange += new ContextServerWrapper.AccessionNumberChangeHandler(AccessionNumberChange);
			contextServer.action += new ContextServerWrapper.actionHandler(action);
			contextServer.AddToDisplayListTrigger += new ContextServerWrapper.AddToDisplayListTriggerHandler(AddToDisplayListTrigger);
			contextServer.AlwaysOnTopChange += new ContextServerWrapper.AlwaysOnTopChangeHandler(AlwaysOnTopChange);
			contextServer.ApplicationNameChange += new ContextServerWrapper.ApplicationNameChangeHandler(ApplicationNameChange);
			contextServer.FontChange += new ContextServerWrapper.FontChangeHandler(FontChange);
			contextServer.IconSizeChange += new ContextServerWrapper.IconSizeChangeHandler(IconSizeChange);
			contextServer.LaunchApplicationTrigger += new ContextServerWrapper.LaunchApplicationTriggerHandler(LaunchApplicationTrigger);
			contextServer.PasswordChange += new ContextServerWrapper.PasswordChangeHandler(PasswordChange);
			contextServer.PatientIdentifierChange += new ContextServerWrapper.PatientIdentifierChangeHandler(PatientIdentifierChange);
			contextServer.PerformUserValidationTrigger += new ContextServerWrapper.PerformUserValidationTriggerHandler(PerformUserValidationTrigger);
			contextServer.ResetDisplayListTrigger += new ContextServerWrapper.ResetDisplayListTriggerHandler(ResetDisplayListTrigger);
			contextServer.ScreenAttributeChange += new ContextServerWrapper.ScreenAttributeChangeHandler(ScreenAttributeChange);
			contextServer.ShowDisplayListTrigger += new ContextServerWrapper.ShowDisplayListTriggerHandler(ShowDisplayListTrigger);
			contextServer.StudyIdentifierChange += new ContextServerWrapper.StudyIdentifierChangeHandler(StudyIdentifierChange);
			contextServer.StudyReadTrigger += new ContextServerWrapper.StudyReadTriggerHandler(StudyReadTrigger);
			contextServer.StudyStatusChange += new ContextServerWrapper.StudyStatusChangeHandler(StudyStatusChange);
			contextServer.UserNameChange += new ContextServerWrapper.UserNameChangeHandler(UserNameChange);
		}

		/// <summary>
		/// Disable the Context Server control processing.
		/// </summary>
		public void DisableContextServerEvents()
		{
			// Removal works with fresh delegate instances because delegates compare equal by
			// target and method. Each call removes one subscription per event added by
			// EnableContextServerEvents.
			contextServer.AccessionNumberChange -= new ContextServerWrapper.AccessionNumberChangeHandler(AccessionNumberChange);
			contextServer.action -= new ContextServerWrapper.actionHandler(action);
			contextServer.AddToDisplayListTrigger -= new ContextServerWrapper.AddToDisplayListTriggerHandler(AddToDisplayListTrigger);
			contextServer.AlwaysOnTopChange -= new ContextServerWrapper.AlwaysOnTopChangeHandler(AlwaysOnTopChange);
			contextServer.ApplicationNameChange -= new ContextServerWrapper.ApplicationNameChangeHandler(ApplicationNameChange);
			contextServer.FontChange -= new ContextServerWrapper.FontChangeHandler(FontChange);
			contextServer.IconSizeChange -= new ContextServerWrapper.IconSizeChangeHandler(IconSizeChange);
			contextServer.LaunchApplicationTrigger -= new ContextServerWrapper.LaunchApplicationTriggerHandler(LaunchApplicationTrigger);
			contextServer.PasswordChange -= new ContextServerWrapper.PasswordChangeHandler(PasswordChange);
			contextServer.PatientIdentifierChange -= new ContextServerWrapper.PatientIdentifierChangeHandler(PatientIdentifierChange);
			contextServer.PerformUserValidationTrigger -= new ContextServerWrapper.PerformUserValidationTriggerHandler(PerformUserValidationTrigger);
			contextServer.ResetDisplayListTrigger -= new ContextServerWrapper.ResetDisplayListTriggerHandler(ResetDisplayListTrigger);
			contextServer.ScreenAttributeChange -= new ContextServerWrapper.ScreenAttributeChangeHandler(ScreenAttributeChange);
			contextServer.ShowDisplayListTrigger -= new ContextServerWrapper.ShowDisplayListTriggerHandler(ShowDisplayListTrigger);
			contextServer.StudyIdentifierChange -= new ContextServerWrapper.StudyIdentifierChangeHandler(StudyIdentifierChange);
			contextServer.StudyReadTrigger -= new ContextServerWrapper.StudyReadTriggerHandler(StudyReadTrigger);
			contextServer.StudyStatusChange -= new ContextServerWrapper.StudyStatusChangeHandler(StudyStatusChange);
			contextServer.UserNameChange -= new ContextServerWrapper.UserNameChangeHandler(UserNameChange);
		}

		public override void ShutDown()
		{
			// Events are not unsubscribed here. After this, any further call on the controller
			// that touches the wrapper throws, because the field is null.
			contextServer.Dispose();
			contextServer = null;
		}

		/// <summary>
		/// Get a value from the Context Server.
		/// </summary>
		/// <param name="contextServerProperty"></param>
		/// <returns></returns>
		public string GetContextServerValue(string contextServerProperty)
		{
			// Unknown names are logged and yield an empty string rather than throwing. Integer
			// values are formatted with invariant digits, so callers can parse them back with the
			// same culture info.
			switch(contextServerProperty)
			{
				case NumberOfXMonitorsProperty:
					return contextServer.NumberOfXMonitors.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
				case NumberOfYMonitorsProperty:
					return contextServer.NumberOfYMonitors.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
				case ScreenToCentreOnProperty:
					return contextServer.ScreenToCentreOn.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
				case FontNameProperty:
					return contextServer.FontName;
				case FontSizeProperty:
					return contextServer.FontSize.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
				case IconSizeProperty:
					return contextServer.IconSize;
				case StudyIdProperty:
				// StudyUid has no separate server value, so both names read StudyId.
				case StudyUidProperty:
					return contextServer.StudyId;
				case PatientIdProperty:
					return contextServer.PatientId;
				case AccessionNumberProperty:
					return contextServer.AccessionNumber;
				case ApplicationNameProperty:
					return contextServer.ApplicationName;
				case UserNameProperty:
					return contextServer.UserName;
				case PasswordProperty:
					// Which decryption runs depends on the culture at the time of the call. A
					// value written under one culture and read under another goes through
					// mismatched routines.
					if (AreWeUnicode())
					{
						return DecryptPassword(contextServer.Password);
					}
					else
					{
						return DecryptPasswordAnsi(contextServer.Password);
					}
			  // Formatted by Boolean.ToString, which yields "True" or "False" whatever format
			  // provider is passed.
			  case AlwaysOnTopFlagProperty:
					return contextServer.AlwaysOnTopFlag.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
				// StudyStatusProperty has the same string value, so this case also serves that
				// constant.
				case StatusProperty:
					return contextServer.StudyStatus;
				case BrokerDSNProperty:
					return contextServer.BrokerDSN;
				default:
					string error = "GetContextServerValue(): unknown property: " + contextServerProperty;
					log.Error(error);
					return "";
			}
		}

	
	/// <summary>
	/// Call the Context Server.
	/// </summary>
	/// <param name="contextServerCall"></param>
	/// <param name="valueToPass"></param>
	public void CallContextServer(string contextServerCall, object valueToPass)
	{
		// The password name is tested first so its value never reaches the log. Other values are
		// logged in full, and null values are logged as "(null)" except for DoAction.
		if (contextServerCall == PasswordProperty)
		{
			log.Debug("CallContextServer(): setting context server item: " + contextServerCall); //Don't log password.
		}
		else if (null != valueToPass)
			{
				log.Debug("CallContextServer(): setting context server item: " + contextServerCall + ": " + valueToPass);
			}
			else if(contextServerCall != DoActionMethod) // DoAction empty list must not be logged, since this will cause logs full even for minimum log level.
			{
				log.Debug("CallContextServer(): calling context server item: " + contextServerCall + ": (null)");
			}
			// Every failure inside the switch is caught and logged, so callers never see an
			// exception and get no indication of failure. Names that match no case fall through
			// the switch and change nothing.
			try
			{
				switch (contextServerCall)
				{
					case NumberOfXMonitorsProperty:
						// Convert.ToInt32 accepts strings and boxed numbers, and turns a null
						// value into 0, so a null argument sets the property to zero rather than
						// failing.
						contextServer.NumberOfXMonitors = Convert.ToInt32(valueToPass, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case NumberOfYMonitorsProperty:
						contextServer.NumberOfYMonitors = Convert.ToInt32(valueToPass, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case ScreenToCentreOnProperty:
						contextServer.ScreenToCentreOn = Convert.ToInt32(valueToPass, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case FontNameProperty:
						// The "as" cast turns any non-string argument into null, so a non-string
						// value is written to the server as null.
						contextServer.FontName = valueToPass as string;
						break;
					case FontSizeProperty:
						contextServer.FontSize = Convert.ToInt32(valueToPass, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case IconSizeProperty:
						contextServer.IconSize = valueToPass as string;
						break;
					case StudyUidProperty: // Use StudyIdProperty as there's no StudyUID in this class.
					case StudyIdProperty:
						contextServer.StudyId = valueToPass as string;
						break;
					case PatientIdProperty:
						contextServer.PatientId = valueToPass as string;
						break;
					case AccessionNumberProperty:
						contextServer.AccessionNumber = valueToPass as string;
						break;
					case ApplicationNameProperty:
						contextServer.ApplicationName = valueToPass as string;
						break;
					case UserNameProperty:
						contextServer.UserName = valueToPass as string;
						break;
					// As with reading, the current culture picks the encryption routine. A null or
					// empty value becomes an empty string before it is sent.
					case PasswordProperty:
						if (AreWeUnicode())
						{
							contextServer.Password = EncryptPassword(valueToPass as string);
						}
						else
						{
							contextServer.Password = EncryptPasswordAnsi(valueToPass as string);
						}
						break;
					case AlwaysOnTopFlagProperty:
						// Accepts "True" or "False" in any letter case, matching the format
						// AlwaysOnTopChange produces. A null value becomes false.
						contextServer.AlwaysOnTopFlag = Convert.ToBoolean(valueToPass, System.Globalization.CultureInfo.InvariantCulture);
						break;
					case StatusProperty:
						contextServer.StudyStatus = valueToPass as string;
						break;
					case BrokerDSNProperty:
						contextServer.BrokerDSN = valueToPass as string;
						break;
					case PerformUserValidationMethod:
						contextServer.PerformUserValidation();
						break;
					case LaunchApplicationMethod:
						contextServer.LaunchApplication();
						break;
					case ResetDisplayListMethod:
						contextServer.ResetDisplayList();
						break;
					case AddToDisplayListMethod:
						contextServer.AddToDisplayList();
						break;
					case StudyReadMethod:
						contextServer.StudyRead();
						break;
					case ShowDisplayListMethod:
						contextServer.ShowDisplayList();
						break;
					// Expects a string array of at least four elements, where only the first four
					// are used. A shorter array throws IndexOutOfRangeException, which the catch
					// block logs, and DoAction is then not called.
					case DoActionMethod:
						string prm1 = null, prm2 = null, prm3 = null, prm4 = null;
						string[] sa = valueToPass as string[];
						if (sa != null)
						{
							prm1 = sa[0]; prm2 = sa[1]; prm3 = sa[2]; prm4 = sa[3];
						}
						// Null entries, or a missing array, are sent as empty strings, so the
						// server always receives four non-null parameters.
						if (prm1 == null) prm1 = "";
						if (prm2 == null) prm2 = "";
						if (prm3 == null) prm3 = "";
						if (prm4 == null) prm4 = "";

						log.Debug("CallContextServer(): calling DoAction with prm1: " + prm1 + ", prm2: " + prm2 + ", prm3: " + prm3 + ", prm4: " + prm4);
						contextServer.DoAction(prm1, prm2, prm3, prm4);
						break;
				}
			}
			catch(Exception e)
			{
				// The message is the same in both branches. Only the final flag differs: false
				// during normal running, true once InShutDownMode has been set.
				if (!this.inShutDownMode)
				{
					ExceptionLogger.LogException(e, "CallContextServer(): could not call context server: " + contextServerCall + ".\n" + " If this is a new install or upgrade, this error may indicate that you need to reboot your machine.", false);
				}
				else
				{
					ExceptionLogger.LogException(e, "CallContextServer(): could not call context server: " + contextServerCall + ".\n" + " If this is a new install or upgrade, this error may indicate that you need to reboot your machine.", true);
				}
			}
		}

	#endregion

		#region Handlers for Context Server events

		/// <summary>
		/// Handle the Context Server action message.
		/// </summary>
		/// <param name="prm1"></param>
		/// <param name="prm2"></param>
		/// <param name="prm3"></param>
		/// <param name="prm4"></param>
		private void action(string prm1, string prm2, string prm3, string prm4)
		{
			log.Debug("action(): Caught an action message from the Context Server.  prm1: " + prm1 + ", prm2: " + prm2 + ", prm3: " + prm3 + ", prm4: " + prm4);
			if(contextServerEvent != null)
			{
				// Passes the server's four parameters through unchanged.
				contextServerEvent(this, ActionEvent, prm1, prm2, prm3, prm4);
			}
		}

		/// <summary>
		/// Handle the Context Server AddToDisplayListTrigger event.
		/// </summary>
		private void AddToDisplayListTrigger()
		{
			log.Debug("AddToDisplayListTrigger()Caught an AddToDisplayListTrigger message from the Context Server");
			if(contextServerEvent != null)
			{
				// The study id is read from the wrapper at the time of the event rather than
				// carried by it, so it reflects whatever StudyId holds when the trigger arrives.
				contextServerEvent(this, AddToDisplayListTriggerEvent, contextServer.StudyId, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server PerformUserValidationTrigger event.
		/// </summary>
		private void PerformUserValidationTrigger()
		{
			log.Debug("PerformUserValidationTrigger(): Caught a PerformUserValidationTrigger message from the Context Server");
			if(contextServerEvent != null)
			{
				// The password is fetched and decrypted through GetContextServerValue, so
				// listeners receive the plain text, decoded under the current culture.
				contextServerEvent(this, PerformUserValidationTriggerEvent, contextServer.UserName, GetContextServerValue(PasswordProperty), "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server ResetDisplayListTrigger event.
		/// </summary>
		private void ResetDisplayListTrigger()
		{
			log.Debug("ResetDisplayListTrigger(): Caught a ResetDisplayListTrigger message from the Context Server");
			if(contextServerEvent != null)
			{
				contextServerEvent(this, ResetDisplayListTriggerEvent, "","", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server ShowDisplayListTrigger event.
		/// </summary>
		private void ShowDisplayListTrigger()
		{
			log.Debug("ShowDisplayListTrigger(): Caught a ShowDisplayListTrigger message from the Context Server");
			if(contextServerEvent != null)
			{
				contextServerEvent(this, ShowDisplayListTriggerEvent, "","", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server StudyIdentifierChange event.
		/// </summary>
		/// <param name="studyID"></param>
		private void StudyIdentifierChange(string studyID)
		{
			log.Debug("StudyIdentifierChange(): Caught a StudyIdentifierChange message from the Context Server.  ID: " + studyID);
			if(contextServerEvent != null)
			{
				contextServerEvent(this, StudyIdentifierChangeEvent, studyID, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server StudyStatusChange event.
		/// </summary>
		/// <param name="studyStatus"></param>
		private void StudyStatusChange(string studyStatus)
		{
			log.Debug("StudyStatusChange(): Caught a StudyStatusChange message from the Context Server.  Status: " + studyStatus);
			if(contextServerEvent != null)
			{
				contextServerEvent(this, StudyStatusChangeEvent, studyStatus, "", "", "");
			}
		}
		/// <summary>
		/// Handle the Context Server AccessionNumberChange event.
		/// </summary>
		/// <param name="accessionNumber"></param>
		private void AccessionNumberChange(string accessionNumber)
		{
			log.Debug("AccessionNumberChange(): Caught an AccessionNumberChange message from the Context Server.  ACN: " + accessionNumber);
			if(contextServerEvent != null)
			{
				contextServerEvent(this, AccessionNumberChangeEvent, accessionNumber, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server PatientIdentifierChange event.
		/// </summary>
		/// <param name="patientID"></param>
		private void PatientIdentifierChange(string patientID)
		{
			log.Debug("PatientIdentifierChange(): Caught a PatientIdentifierChange message from the Context Server.  PID: " + patientID);
			if(contextServerEvent != null)
			{
				contextServerEvent(this, PatientIdentifierChangeEvent, patientID, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server UserNameChange event.
		/// </summary>
		/// <param name="userName"></param>
		private void UserNameChange(string userName)
		{
			log.Debug("UserNameChange(): Caught a UserNameChange message from the Context Server");
			if(contextServerEvent != null)
			{
				contextServerEvent(this, UserNameChangeEvent, userName, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server PasswordChange event.
		/// </summary>
		/// <param name="passwordString"></param>
		private void PasswordChange(string passwordString)
		{
			log.Debug("PasswordChange(): Caught a PasswordChange message from the Context Server");
			if(contextServerEvent != null)
			{
				// Unlike the validation trigger, the password string is forwarded as received,
				// without running it through the decryption routines.
				contextServerEvent(this, PasswordChangeEvent, passwordString, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server StudyReadTrigger event.
		/// </summary>
		private void StudyReadTrigger()
		{
			log.Debug("StudyReadTrigger(): Caught a StudyReadTrigger message from the Context Server");
			if(contextServerEvent != null)
			{
				contextServerEvent(this, StudyReadTriggerEvent, "", "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server ScreenAttributeChange event.
		/// </summary>
		/// <param name="numXMonitors"></param>
		/// <param name="numYMonitors"></param>
		/// <param name="screenToCentreOn"></param>
		private void ScreenAttributeChange(int numXMonitors, int numYMonitors, int screenToCentreOn)
		{
			log.Debug("ScreenAttributeChange(): Caught a ScreenAttributeChange message from the Context Server.  X: " + numXMonitors + ", Y: " + numYMonitors + ", centre: " + screenToCentreOn);
			if(contextServerEvent != null)
			{
				// The three integers are passed as invariant-culture strings in the first three
				// parameter slots, in X, Y, centre order.
				contextServerEvent(this, ScreenAttributeChangeEvent, numXMonitors.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), numYMonitors.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), screenToCentreOn.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), "");
			}
		}

		/// <summary>
		/// Handle the Context Server AlwaysOnTopChange event.
		/// </summary>
		/// <param name="alwaysOnTop"></param>
		private void AlwaysOnTopChange(bool alwaysOnTop)
		{
			log.Debug("AlwaysOnTopChange(): Caught an AlwaysOnTopChange message from the Context Server.  On top: " + alwaysOnTop);
			if(contextServerEvent != null)
			{
				// Produces "True" or "False", which CallContextServer converts back with
				// Convert.ToBoolean.
				contextServerEvent(this, AlwaysOnTopChangeEvent, alwaysOnTop.ToString(System.Globalization.CultureInfo.InvariantCulture), "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server ApplicationNameChange event.
		/// </summary>
		/// <param name="exeName"></param>
		private void ApplicationNameChange(string exeName)
		{
			log.Debug("ApplicationNameChange(): Caught an ApplicationNameChange message from the Context Server.  Exe: " + exeName);
			if(contextServerEvent != null)
			{
				contextServerEvent(this, ApplicationNameChangeEvent, exeName, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server FontChange event.
		/// </summary>
		/// <param name="fontName"></param>
		/// <param name="fontSize"></param>
		private void FontChange(string fontName, int fontSize)
		{
			log.Debug("FontChange(): Caught a FontChange message from the Context Server.  Name: " + fontName + ", size: " + fontSize);
			if(contextServerEvent != null)
			{
				// The font size goes in the second parameter as an invariant-culture integer
				// string.
				contextServerEvent(this, FontChangeEvent, fontName, fontSize.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server IconSizeChange event.
		/// </summary>
		/// <param name="iconSize"></param>
		private void IconSizeChange(string iconSize)
		{
			log.Debug("IconSizeChange(): Caught an IconSizeChange message from the Context Server.  Size: " + iconSize);
			if(contextServerEvent != null)
			{
				contextServerEvent(this, IconSizeChangeEvent, iconSize, "", "", "");
			}
		}

		/// <summary>
		/// Handle the Context Server LaunchApplication event.
		/// </summary>
		private void LaunchApplicationTrigger()
		{
			log.Debug("LaunchApplicationTrigger(): Caught a LaunchApplicationTrigger message from the Context Server");
			if(contextServerEvent != null)
			{
				contextServerEvent(this, LaunchApplicationTriggerEvent, "", "", "", "");
			}
		}
		#endregion

		#region password handling
		/// <summary>
		/// Encrypt the password string.
		/// </summary>
		/// <param name="rawPassword"></param>
		/// <returns></returns>
		private string EncryptPassword(string rawPassword)
		{
			// Null or empty input returns an empty string without calling the native routine, so
			// an empty password is sent as empty text.
			if(rawPassword == null || rawPassword.Length == 0)
			{
				return "";
			}
			else
			{
				// The builder's capacity of 512 sets the size of the buffer the marshaller hands
				// to the native function. The length argument, twice the character count, tells
				// the native side how much input to read.
				StringBuilder encryptedPassword = new StringBuilder(512);
				int encryptedCharCount = EncryptUnicodeOk(rawPassword, encryptedPassword, rawPassword.Length * 2); // Multiply by 2 because string is in bytes.
				// A zero count is treated as failure and yields an empty string. On success the
				// whole builder is returned; it is not cut to the reported count as in the ANSI
				// path.
				if(encryptedCharCount != 0)
				{
					return encryptedPassword.ToString();
				}
				else
				{
					return "";
				}
			}
		}
		
		/// <summary>
		/// Encrypt the password string. For non-unicode culture.
		/// </summary>
		private string EncryptPasswordAnsi(string rawPassword)
		{
			if ((null == rawPassword) || (0 == rawPassword.Length))
			{
				return "";
			}
			else
			{
				// The builder is pre-filled with 512 spaces so the marshalled buffer holds 512
				// characters, and its Length stays meaningful after the call for the trimming
				// below.
				StringBuilder encryptedPassword = new StringBuilder(new string(' ', 512));
				int encryptedCharCount = Encrypt(rawPassword, encryptedPassword, rawPassword.Length);
				if(encryptedCharCount != 0)
				{
                    // If the returned text is shorter than the reported count, it is padded with
                    // spaces up to that count, so the Substring cannot run past its end. For
                    // example, a 500-character result with a count of 504 is padded to 504 and
                    // returned whole.
                    if (encryptedPassword.Length < encryptedCharCount)
                    {
                        string encrypted = encryptedPassword.ToString().PadRight(encryptedCharCount, ' '); // Fix BUG 654. look like cause by ANSI being Ascii-extended region start over 127
                        return encrypted.Substring(0, encryptedCharCount); // Fix BUG 654
                    }
                    else
					    return encryptedPassword.ToString().Substring(0, encryptedCharCount);
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Decrypt the password.
		/// </summary>
		/// <param name="encryptedPassword"></param>
		/// <returns></returns>
		private string DecryptPassword(string encryptedPassword)
		{
			if(encryptedPassword == null || encryptedPassword.Length == 0)
			{
				return "";
			}

			// Output is limited to the 512-character buffer. As in EncryptPassword, the full
			// builder is returned on a non-zero count.
			StringBuilder rawPassword = new StringBuilder(512);
			int rawCharCount = DecryptUnicodeOk(encryptedPassword, rawPassword, 512);
			if(rawCharCount != 0 )
			{
				return rawPassword.ToString();
			}
			else
			{
				return "";
			}
		}
		
		/// <summary>
		/// Decrypt the password. For non-unicode locale.
		/// </summary>
		private string DecryptPasswordAnsi(string encryptedPassword)
		{
			if (string.IsNullOrEmpty(encryptedPassword))
			{
				return "";
			}

			// The buffer is sized to the encrypted text's length, on the basis that the decrypted
			// text is no longer than that. The result is then cut to the count the native routine
			// reports.
			StringBuilder rawPassword = new StringBuilder(new string(' ', encryptedPassword.Length));
			int rawCharCount = Decrypt(encryptedPassword, rawPassword, encryptedPassword.Length);
			if(rawCharCount != 0 )
			{
				return rawPassword.ToString().Substring(0, rawCharCount);
			}
			else
			{
				return "";
			}
		}

        /// <summary>
        /// Are we in a language which requires the unicode encryption functions.
        /// </summary>
        /// <returns></returns>
        bool AreWeUnicode()
        {
            bool unicode = false;
            // Korean, Japanese, Thai, Vietnamese and Chinese cultures use the Unicode entry
            // points, and every other language uses the ANSI ones. Because CurrentCulture is read
            // on each call, changing the thread culture changes the routine chosen.
            switch (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
            {
                case "ko":
                case "ja":
                case "th":
                case "vi":
                case "zh":
                    unicode = true;
                    break;
                default:
                    unicode = false;
                    break;
            }
            return unicode;
        }
		#endregion
		#region Encryption functions

        /// <summary>
        /// CharSet.Unicode marshals strings and StringBuilder buffers as UTF-16. The Ansi imports
        /// below convert through the system ANSI code page, so characters that code page lacks
        /// cannot pass through them unchanged.
        /// </summary>
        [DllImport("mitra_crypto.dll", CharSet = CharSet.Unicode)]
        private static extern int EncryptUnicodeOk(string password, StringBuilder encryptedPassword, int length);

        [DllImport("mitra_crypto.dll", CharSet = CharSet.Ansi)]
        private static extern int Encrypt(string password, StringBuilder encryptedPassword, int length);

        [DllImport("mitra_crypto.dll", CharSet = CharSet.Unicode)]
        private static extern int DecryptUnicodeOk(string encryptedPassword, StringBuilder decryptedPassword, int length);

        [DllImport("mitra_crypto.dll", CharSet = CharSet.Ansi)]
        private static extern int Decrypt(string encryptedPassword, StringBuilder decryptedPassword, int length);

		#endregion

		#region Constants
		/// <summary>
		/// These names are the eventName values passed to contextServerEvent subscribers, one per
		/// wrapper event handled above.
		/// </summary>
		public const string PerformUserValidationTriggerEvent = "PerformUserValidationTrigger";
		public const string AddToDisplayListTriggerEvent = "AddToDisplayListTrigger";
		public const string ResetDisplayListTriggerEvent = "ResetDisplayListTrigger";
		public const string ShowDisplayListTriggerEvent = "ShowDisplayListTrigger";
		public const string StudyIdentifierChangeEvent = "StudyIdentifierChange";
		public const string StudyStatusChangeEvent = "StudyStatusChange";
		public const string ActionEvent = "action";
		public const string PatientIdentifierChangeEvent = "PatientIdentifierChange";
		public const string AccessionNumberChangeEvent = "AccessionNumberChange";
		public const string UserNameChangeEvent = "UserNameChange";
		public const string PasswordChangeEvent = "PasswordChange";
		public const string StudyReadTriggerEvent = "StudyReadTrigger";
		public const string ScreenAttributeChangeEvent = "ScreenAttributeChange";
		public const string FontChangeEvent = "FontChange";
		public const string AlwaysOnTopChangeEvent = "AlwaysOnTopChange";
		public const string ApplicationNameChangeEvent = "ApplicationNameChange";
		public const string IconSizeChangeEvent = "IconSizeChange";
		public const string LaunchApplicationTriggerEvent = "LaunchApplicationTrigger";

		// method names
		public const string DoActionMethod = "DoAction";
		public const string PerformUserValidationMethod = "PerformUserValidation";
		public const string LaunchApplicationMethod = "LaunchApplication";
		public const string AddToDisplayListMethod = "AddToDisplayList";
		public const string ResetDisplayListMethod = "ResetDisplayList";
		public const string ShowDisplayListMethod = "ShowDisplayList";
		public const string StudyReadMethod = "StudyRead";


		// the different properties for the context server
		public const string AccessionNumberProperty = "AccessionNumber";
		public const string NumberOfXMonitorsProperty = "NumberOfXMonitors";
		public const string NumberOfYMonitorsProperty = "NumberOfYMonitors";
		public const string ScreenToCentreOnProperty = "ScreenToCentreOn";
		public const string FontNameProperty = "FontName";
		public const string FontSizeProperty = "FontSize";
		public const string IconSizeProperty = "IconSize";
		public const string StudyIdProperty = "StudyId";
		public const string StudyUidProperty = "StudyUid";
		public const string PatientIdProperty = "PatientId";
		public const string ApplicationNameProperty = "ApplicationName";
		public const string UserNameProperty = "UserName";
		public const string PasswordProperty = "Password";
		public const string AlwaysOnTopFlagProperty = "AlwaysOnTopFlag";
		/// <summary>
		/// StudyStatusProperty and StatusProperty share the value "StudyStatus". A switch may
		/// therefore list only one of them as a case label, since two labels with the same constant
		/// value do not compile.
		/// </summary>
		public const string StudyStatusProperty = "StudyStatus";
		public const string StatusProperty = "StudyStatus";
		public const string BrokerDSNProperty = "BrokerDSN";

		#endregion
}
}
