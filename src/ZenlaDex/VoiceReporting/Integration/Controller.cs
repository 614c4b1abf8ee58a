using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using System.Threading;
using Microsoft.Win32;
using log4net;
using Interop.TalkStation;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using System.Windows.Forms;

namespace ZenlaDex.VoiceReporting.Integration
{
	/// <summary>
	/// Integration of the viewer with the TalkStation reporting application.
	/// </summary>
	public static partial class Controller
	{
		#region Common Delegate Section

		public delegate void LoginCompleteDelegate();
		public delegate void LoginFailedDelegate();
		public delegate void LogoffCompleteDelegate();
		public delegate void LoadReportCompleteDelegate();
		public delegate void LoadReportFailedDelegate(uint error);
		public delegate void VisibilityChangedDelegate();
		public delegate void SignoffCompleteDelegate(ArrayList accessions);
		public delegate void ImpaxMaintainsFocusDelegate();
		public delegate void ImpaxForceFocusDelegate();
		public delegate void VADictationUpdateDelegate(bool integrationStatus);
		public delegate void ResetStatusDelegate(ArrayList accessions, PacsStudyStatus status);
		public delegate void AccessionListChangedDelegate(ArrayList accessions);
		public delegate void IntegrationStateChangedDelegate(bool validIntegration);
		public delegate void ReportDirtyDelegate(ArrayList accessions);
		public delegate void DictationModeChangeDelegate(ArrayList accessionsLoaded, bool dictationMode, ref bool cancel);

		#endregion

		public static event ImpaxMaintainsFocusDelegate ImpaxMaintainsFocus;
		public static event ImpaxForceFocusDelegate ImpaxForceFocus;
		public static event VADictationUpdateDelegate VADictationUpdate;
		public static event ResetStatusDelegate ResetStatus;
		public static event LoginCompleteDelegate LoginComplete;
		public static event LoginFailedDelegate LoginFailed;
		public static event LogoffCompleteDelegate LogoffComplete;
		public static event LoadReportCompleteDelegate LoadReportComplete;
		public static event LoadReportFailedDelegate LoadReportFailed;
		public static event VisibilityChangedDelegate VisibilityChanged;
		public static event SignoffCompleteDelegate SignoffComplete;
		public static event AccessionListChangedDelegate AccessionListChanged;
		public static event IntegrationStateChangedDelegate IntegrationStateChanged;
		public static event ReportDirtyDelegate ReportDirty;
		public static event DictationModeChangeDelegate DictationModeChange;

		#region Class Variables

		//common vairables
		private static string						errorMessage = null;
		private static string						tsTalkUserID = null;
		private static string						tsTalkPassword = null;
		private static string						tsTalkServerName = null;
		private static XmlNode						xmlUserPreferences = null;
		private static bool							vaSite = false;
		private static bool							integratedState = false;
		private static bool							discardReportOccurred = false;
		private static bool							loadReportThreadFlag = false;
		private static bool							navigationOptionSelected = false;
		private static bool							dictationOptionSelected = false;
		private static bool							displayAfterLoginSelected = false;
		private static bool							displayAfterBeginDictSelected = false;
		private static bool							displayAfterEndDictSelected = false;
		private static bool							displayAfterOpeningStudySelected = false;
		private static bool							defaultOptionSelected = false;
		private static bool							cycleOccurred = false;
		private static string						accessionLoadedOrderStatus = null;
		private static int							numOfProcessedAccessions = 0;
		private static string						reportingMethodSelected = null;
		private static string						currentLoadedAccession = null;
		private static string						currentLoadedUid = null;
		private static bool							multipleAccessionsLoaded = false;
		private static int							numberOfAccessionsLoaded = 0;
		/// <summary>
		/// Read once, when the class is first touched. A TalkStation installed or upgraded later is
		/// not seen until the process restarts. An empty string means the registry key was not
		/// found, and it turns off both the Talk initialization and the logon paths.
		/// </summary>
		private static readonly string				tsVersion = GetTalkVersion();
		private static bool							dictationStartFlag = true;
		private static PacsStudyStatus				currentImpaxStatus;

		//va site variables
		private static string						vaCharsStripped = "";
		private static int							vaStripLength = 0;
		//talk objects
		private static Exception					lastException = null;
		private static CApplicationClass			tsApplication = null;
		private static CConnector					tsConnector = null;
		private static int							lastAppState						= -1;
		private static int							lastAccessionsCount				= 0;
		private static ArrayList					currentAccessions				= new ArrayList();
		private static ArrayList					passedAccessions				= new ArrayList();
		private static ArrayList					passedSelectedAccessions				= new ArrayList();

		private static readonly ILog				log = LogManager.GetLogger(typeof(Controller));

		#endregion

		#region Public Section

		/// <summary>
		/// Init all talkstation integration methods and events.  This method
		/// will create the TalkStation ActiveX connector and application
		/// objects and their will call SetEvents to hook all talk objects
		/// events.
		/// </summary>
		/// <returns>
		/// Will return true if the talkstation application and connector
		/// objects were successfully initialized.
		/// </returns>
		public static bool Initialize()
		{
			bool retCode = true;
			
			try
			{
				string talkServerName = GetTalkServer();

				if (talkServerName.Length > 0)
				{
					if (!VerifyTalkObjects())
					{
						Uninitialize();

						// Objects are created only when the reporting method is exactly "Talk" and
						// the installed version parses to 3.2 or higher. Otherwise the old objects
						// are released and SetEvents still runs with null objects.
						if (ReportingMethod == "Talk" && tsVersion != String.Empty && (Double.Parse(tsVersion, System.Globalization.CultureInfo.InvariantCulture) >= 3.2))
						{
							try
							{
								LogMessage("[Controller.Initialize] Initializing TalkStation.", Common.LOG_LEVEL.Debug);
								tsConnector = new CConnectorClass();
								tsApplication = (CApplicationClass) tsConnector.TSApp;
							}
							catch
							{
								// The first COM creation can fail while TalkStation is still
								// starting. The code waits two seconds and tries once more before
								// it gives up and returns false.
								Thread.Sleep(2000);
								
								try
								{
									LogMessage("[Controller.Initialize] Initializing TalkStation Attempt 2.", Common.LOG_LEVEL.Debug);
									tsConnector = new CConnectorClass();
									tsApplication = (CApplicationClass) tsConnector.TSApp;
								}
								catch (Exception exception) //cause I could give a shit what it is
								{
									tsConnector = null;

									LogMessage("[Controller.Initialize] Unable To Connect To TalkStation.", exception, Common.LOG_LEVEL.Error);
									retCode = false;
								}
							}
						}
						
						// Hooks the TalkStation events again after every fresh creation, because
						// Uninitialize above has dropped the previous objects.
						SetEvents();
					}
				}
				else
				{
					tsConnector = null;
					LogMessage("[Controller.Initialize] TalkStation isn't installed on this machine.", Common.LOG_LEVEL.Warning);

					retCode = false;
				}
			}
			catch (Exception exception)
			{
				LogMessage("[Controller.Initialize] An Exception Has Occurred.", exception, Common.LOG_LEVEL.Error);
			}

			return retCode;
		}

		/// <summary>
		/// When the calling application is going down this method must be called to
		/// cleanup.  This method wil logout the current user if one is logged on
		/// and shutdown the talkstation application.
		/// </summary>
		/// <returns>
		/// True if TalkStation was uninitialize without any problems.
		/// </returns>
		public static bool Uninitialize()
		{
			bool success = true;

			try
			{
				LogMessage("[Controller.Uninitialize] Uninitializing TalkStation.", Common.LOG_LEVEL.Debug);

				if (ValidIntegration() && LoggedOn())
				{
					LogMessage("[Controller.Uninitialize] Attempting Logoff.", Common.LOG_LEVEL.Debug);

					success = Logoff();

					if (!success)
					{
						LogMessage("[Controller.Uninitialize] Unable to logoff TalkStation.", Common.LOG_LEVEL.Error);
					}
				}

				//close talkstation
				if (tsApplication != null)
				{
					LogMessage("[Controller.Uninitialize] Terminating TalkStation.", Common.LOG_LEVEL.Debug);
					tsApplication.Terminate();
				}

				tsConnector = null;
				tsApplication = null;
			}
			catch (Exception e)
			{
				LogMessage("[Controller.Uninitialize] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
			}

			return success;
		}

		/// <summary>
		/// This method triggers a talkstation logon, the event LogonComplete should
		/// fire when logon is complete.
		/// </summary>
		public static void Logon(string talkUserID, string talkPassword)
		{
			try
			{
				if (talkUserID.Length > 0)
				{
					tsTalkUserID = talkUserID;
				}

				if (talkPassword.Length > 0)
				{
					tsTalkPassword = talkPassword;
				}

				tsTalkServerName = GetTalkServer();

				if (tsTalkServerName.Length > 0)
				{
					loadReportThreadFlag = false;
					DoLogonThread();
				}
				else
				{
					LogMessage("[Controller.Logon] Unable to logon at this time.  Talkstation is not installed on this machine.", Common.LOG_LEVEL.Warning);

					if (LoginFailed != null)
					{
						LoginFailed();
					}
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.Logon] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
			}
		}

		/// <summary>
		/// This method triggers a talkstation logoff, the event LogoffComplete should
		/// fire when logoff is complet.
		/// </summary>
		/// <returns>
		/// True if logoff was successful.
		/// </returns>
		public static bool Logoff()
		{
			try
			{
				if (!LoggedOn())
				{
					LogMessage("[Controller.Logoff] No Valid User Logged On.", Common.LOG_LEVEL.Warning);
					return false;
				}
				
				if (!ValidIntegration())
				{
					LogMessage("[Controller.Logoff] Unknown User Already Logged On,", Common.LOG_LEVEL.Warning);
					return false;
				}

				return LogoffUnprotected();
			}
			catch (Exception e)
			{
				LogMessage("[Controller.Logoff] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
				return false;
			}
		}

		/// <summary>
		/// This method triggers the talkstation integration to create or open a talkstation
		/// report given a list of accessions.
		/// </summary>
		/// <param name="accessions">
		/// The accessions to report on.
		/// </param>
		/// <param name="selectedAccessions">
		/// The selected accessions; used instead of accessions when not empty.
		/// </param>
		public static bool LoadReport(ArrayList accessions, ArrayList selectedAccessions)
		{
			bool retCode = false;

			// Stored for LoadCreateReport, which may run later from the AppStateChanged handler
			// after a deferred logon. A newer call replaces these lists.
			passedAccessions = accessions;
			passedSelectedAccessions = selectedAccessions;
			
			try
			{
				// Runs on every load. Initialize does nothing when the existing TalkStation
				// objects still answer.
				Initialize();

				if (VerifyTalkObjects())
				{
					if (!LoggedOn())
					{
						loadReportThreadFlag = true;
						DoLogonThread();
					}
					else
					{
						if (!(retCode = LoadCreateReport()))
						{
							if (LoadReportFailed != null && tsApplication.Visible == false)
							{
								// The failure is raised only while TalkStation is hidden. When it
								// is visible the user sees TalkStation's own message.
								LoadReportFailed(0x80050004);
							}
						}
					}
				}
				else
				{
					LogMessage("[Controller.LoadReport] Not Initialized.", Common.LOG_LEVEL.Error);
					
					if (LoadReportFailed != null)
					{
						// Code 4 means the objects could not be verified and code 5 means an
						// exception was thrown. These are the integration's own codes, apart from
						// TalkStation's 0x8005xxxx range.
						LoadReportFailed(0x00000004);
						return false;
					}
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.LoadReport] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
				
				if (LoadReportFailed != null)
				{
					LoadReportFailed(0x00000005);
					return false;
				}
			}

			return retCode;
		}

		public static bool CloseReport()
		{
			bool retCode = true;

			try
			{
				if (tsApplication != null)
				{
					if (!LoggedOn())
					{
						LogMessage("[Controller.CloseReport] No Valid User Logged On.", Common.LOG_LEVEL.Warning);
						return false;
					}
					
					if (!ValidIntegration())
					{
						LogMessage("[Controller.CloseReport] Unknown User Already Logged On,", Common.LOG_LEVEL.Warning);
						return false;
					}

					LogMessage("[Controller.CloseReport] Attempting To Close Current Report.", Common.LOG_LEVEL.Debug);

					int talkReturn = tsApplication.CloseCurrentReport();

					// Return values 1 and 2 count as closed. 0 means nothing was open and 3 means
					// the user cancelled. Other values are logged as unknown.
					if (talkReturn != 2 && talkReturn != 1) //successful
					{
						string error;

						switch (talkReturn)                 //error
						{
							case 0:
								error = "No Report Currently Opened.";
								break;
							case 3:
								error = "User Canceled Closing Report.";
								break;
							default:
								error = "Unknown Return Value:" + talkReturn;
								break;
						}
						
						LogMessage("[Controller.CloseReport] " + error, Common.LOG_LEVEL.Error);

						retCode = false;
					}
				}
				else
				{
					LogMessage("[Controller.CloseReport] Not Initialized.", Common.LOG_LEVEL.Error);

					retCode = false;
				}

				// VA sites run the discard path here themselves. DiscardReport acts only while no
				// cycle is active, so it does nothing if the close left CycleOccurred true.
				if (VASite && currentLoadedAccession != null && VADictationUpdate != null)
				{
					// TalkStation holds accessions without their VA prefix, so the prefix is
					// removed before the discard lookup.
					string strippedAccession = currentLoadedAccession.Remove(0, vaStripLength);
					ArrayList tempAccession = new ArrayList();
					tempAccession.Add(strippedAccession);
					VADictationUpdate(false);
					DiscardReport(tempAccession);
				}

				ReportAccessionsChanged();

				// The cycle and the cached accessions are cleared only after a successful close.
				// The loaded count drops by one only in multiple-accession mode.
				if (retCode)
				{
					currentAccessions.Clear();
					CycleOccurred = false;
					if (IsMultipleAccessionsLoaded)
					{
						NumberOfAccessionsLoaded--;
					}
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.CloseReport] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
				retCode = false;
			}

			return retCode;
		}

		/// <summary>
		/// Remove a report from talkstation.  This method doesn't delete
		/// the report from the database.  It only removes it from Talkstation.
		/// </summary>
		/// <param name="strAccessions">
		/// Comma delimited string of accessions.
		/// </param>
		public static void ClearReport(string strAccessions)
		{
			ArrayList talkAccessions = new ArrayList(strAccessions.Split(','));

			log.Debug("ClearReport(string): talkAccessions.Count = " + talkAccessions.Count);

			if (talkAccessions.Count > 0)
			{
				// Splitting "A,B," gives a trailing empty entry. Remove takes out only the first
				// empty string, so input with several blank entries keeps the rest.
				talkAccessions.Remove(string.Empty);
				DiscardReport(talkAccessions);
			}
		}

		/// <summary>
		/// This method is called by the impaxui when the impaxui goes in and
		/// out of focus.  It is essentially the impaxui's way of communicating
		/// to talkstation integration.  If another impaxui instance occurs
		/// outside of this integration the impaxui should call this method to
		/// keep Talk focus.
		/// </summary>
		public static void FocusOccurence()
		{
			if (ImpaxMaintainsFocus != null)
			{
				ImpaxMaintainsFocus();
			}
		}

		#endregion

		#region Common Properties Section

		public static string Uid
		{
			get
			{
				return currentLoadedUid;
			}
			set
			{
				currentLoadedUid = value;
			}
		}

		public static bool IsMultipleAccessionsLoaded
		{
			get
			{
				return multipleAccessionsLoaded;
			}
			set
			{
				multipleAccessionsLoaded = value;
			}
		}

		public static int NumberOfAccessionsLoaded
		{
			get
			{
				return numberOfAccessionsLoaded;
			}
			set
			{
				numberOfAccessionsLoaded = value;
			}
		}

		public static XmlNode XMLUserPreferences
		{
			get
			{
				return xmlUserPreferences;
			}
			set
			{
				xmlUserPreferences = value;
			}
		}

		public static string AccessionLoaded
		{
			get
			{
				return currentLoadedAccession;
			}
			set
			{
				currentLoadedAccession = value;
				if (DisplayAfterOpeningStudy)
				{
					SetVisibility(true);
				}
			}
		}

		public static PacsStudyStatus ImpaxStudyStatus
		{
			get
			{
				return currentImpaxStatus;
			}
			set
			{
				currentImpaxStatus = value;
			}
		}

		public static bool UserSpeechMikeOption
		{
			get
			{
				return dictationOptionSelected;
			}
			set
			{
				dictationOptionSelected = value;
			}
		}

		public static bool DisplayAfterLogin
		{
			get
			{
				return displayAfterLoginSelected;
			}
			set
			{
				displayAfterLoginSelected = value;
			}
		}

		public static bool DisplayAfterBeginDict
		{
			get
			{
				return displayAfterBeginDictSelected;
			}
			set
			{
				displayAfterBeginDictSelected = value;
			}
		}

		public static bool DisplayAfterEndDict
		{
			get
			{
				return displayAfterEndDictSelected;
			}
			set
			{
				displayAfterEndDictSelected = value;
			}
		}

		public static bool DisplayAfterOpeningStudy
		{
			get
			{
				return displayAfterOpeningStudySelected;
			}
			set
			{
				displayAfterOpeningStudySelected = value;
			}
		}

		/// <summary>
		/// True if a discard occurred for the loaded accession.  This
		/// property is used by progressive print so that the
		/// progressive printing queue isn't updated when
		/// a report isn't discarded.
		/// </summary>
		public static bool DiscardReportOccurred
		{
			get
			{
				return discardReportOccurred;
			}
			set
			{
				discardReportOccurred = value;
			}
		}

		public static bool DiscardDictationOccurred { get; set; }

		/// <summary>
		/// True if we're integrated with the RIS using the talkstation
		/// lookup or ris prefetch method.
		/// </summary>
		public static bool IntegratedState
		{
			get
			{
				return integratedState;
			}
			set
			{
				integratedState = value;
			}
		}

		/// <summary>
		/// True id navigation synch is turned on.
		/// </summary>
		public static bool NavigationOption
		{
			get
			{
				return navigationOptionSelected;
			}
			set
			{
				navigationOptionSelected = value;
			}
		}

		/// <summary>
		/// The reporting method selected in the sites web preferences.
		/// </summary>
		public static string ReportingMethod
		{
			get
			{
				return reportingMethodSelected;
			}
			set
			{
				reportingMethodSelected = value;
			}
		}

		/// <summary>
		/// True if a cycle occurred.  A cycle happens after a report is sent
		/// to the RIS.
		/// </summary>
		public static bool CycleOccurred
		{
			get
			{
				return cycleOccurred;
			}
			set
			{
				cycleOccurred = value;
			}
		}

		/// <summary>
		/// Returns the loaded accession order status
		/// </summary>
		public static string AccessionLoadedOrderStatus(string accession)
		{
			if (LoggedOn())
			{
				accessionLoadedOrderStatus = tsApplication.get_OrderStatus(accession);
				return accessionLoadedOrderStatus;
			}
			else
			{
				LogMessage("[Controller.AccessionLoadedOrderStatus] No Valid User Logged On.", Common.LOG_LEVEL.Error);
				return "";
			}
		}

		/// <summary>
		/// The number of accessions that have been processed.  This
		/// public property is used by the progressive print code.
		/// Talkstation doesn't know how many accessions are loaded,
		/// but the impaxui does.  The impaxui can set this property
		/// to the number of accessions, and the progressive print
		/// code can act accordingly.
		/// </summary>
		public static int ProcessedAccessions
		{
			get
			{
				return numOfProcessedAccessions;
			}
			set
			{
				numOfProcessedAccessions = value;
			}
		}

		/// <summary>
		/// True if default option is selected.
		/// </summary>
		public static bool DefaultOption
		{
			get
			{
				return defaultOptionSelected;
			}
			set
			{
				defaultOptionSelected = value;
			}
		}

		#endregion

		#region Common Actions Section

		/// <summary>
		/// This method triggers the talkstation signoff report action.
		/// </summary>
		/// <returns>
		/// True if the signoff was successful.
		/// </returns>
		public static bool SignoffReport()
		{
			try
			{
				if (tsApplication != null)
				{
					if (!LoggedOn())
					{
						LogMessage("[Controller.SignoffReport] No Valid User Logged On.", Common.LOG_LEVEL.Warning);
						return false;
					}
					
					if (!ValidIntegration())
					{
						LogMessage("[Controller.SignoffReport] Unknown User Already Logged On,", Common.LOG_LEVEL.Warning);
						return false;
					}

					LogMessage("[Controller.SignoffReport] Attempting To Signoff The Current Report.", Common.LOG_LEVEL.Debug);

					// Signs with the password stored at logon. Any nonzero return is a TalkStation
					// error code and is logged through LogErrorMessage.
					uint talkReturn = (uint) tsApplication.SignCurrentReport(tsTalkPassword);
					
					if (talkReturn != 0)
					{
						LogErrorMessage(talkReturn);
						return false;
					}
				}
				else
				{
					LogMessage("[Controller.SignoffReport] Not Initialized.", Common.LOG_LEVEL.Error);
					return false;
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.SignoffReport] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// This method sends the current report for a specifc user to the
		/// correctionist
		/// </summary>
		/// <returns></returns>
		public static bool SendToCorrectionist()
		{
			try
			{
				if (tsApplication != null)
				{
					if (!LoggedOn())
					{
						LogMessage("[Controller.SendToCorrectionist] No Valid User Logged On.", Common.LOG_LEVEL.Warning);
						return false;
					}

					if (!ValidIntegration())
					{
						LogMessage("[Controller.SendToCorrectionist] Unknown User Already Logged On,", Common.LOG_LEVEL.Warning);
						return false;
					}

					LogMessage("[Controller.SendToCorrectionist] Attempting To Send To Correctionist.", Common.LOG_LEVEL.Debug);
					
					// A report already in "Pending-Correction" is not sent again. The user gets a
					// dialog, which needs a UI thread.
					if (tsApplication.get_ReportStatus(currentLoadedAccession) != "Pending-Correction")
					{
						tsApplication.SendToCorrectionist();
                    }
					else
					{
						ErrorDialog errorU = new ErrorDialog( LR.GetString( "LR_TALK" ) , LR.GetString("LR_SEND_TO_CORRECTIONIST_ERROR") , MessageBoxButtons.OK );
						errorU.ShowDialog();
						return false;
					}
				}
				else
				{
					LogMessage("[Controller.SendToCorrectionist] Not Initialized.", Common.LOG_LEVEL.Error);
					return false;
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.SendToCorrectionist] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
				return false;
			}

			return true;
		}

		public static bool TalkOrderIsTemp()
		{
			return tsApplication.HasTempOrder;
		}

		public static bool TalkReportIsTemp()
		{
			// Looks up report status by PatientID, not by accession, and treats only "Temporary"
			// as temporary.
			if (tsApplication.get_ReportStatus(tsApplication.PatientID) == "Temporary")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public static void TemporaryOrderError()
		{
			ErrorDialog error = new ErrorDialog( LR.GetString( "LR_TALK" ) , LR.GetString("LR_TEMP_ORDER_ERROR") , MessageBoxButtons.OK );
			error.ShowDialog();
		}

		/// <summary>
		/// Returns an arraylist of the loaded accessions.
		/// </summary>
		/// <returns></returns>
		public static ArrayList GetTalkAccessions()
		{
			ArrayList talkOrders = new ArrayList();

			try
			{
				if (tsApplication != null)
				{
					if (!LoggedOn())
					{
						LogMessage("[Controller.GetTalkAccessions] No Valid User Logged On.", Common.LOG_LEVEL.Warning);
						// Null, not an empty list, means the list could not be read. Callers must
						// tell null apart from "no orders".
						talkOrders = null;
					}
					else if (!ValidIntegration())
					{
						LogMessage("[Controller.GetTalkAccessions] Unknown User Already Logged On,", Common.LOG_LEVEL.Warning);
						talkOrders = null;
					}
					else
					{
						LogMessage("[Controller.GetTalkAccessions] Building Accessions Array List.", Common.LOG_LEVEL.Debug);

						// TalkStation orders are numbered from 1, so the loop runs to CountOrders
						// inclusive.
						for (int i = 1; i <= tsApplication.CountOrders; i++)
						{
							string thisAccession = tsApplication.get_Order(i);
							talkOrders.Add(thisAccession);
						}

						LogMessage("[Controller.GetTalkAccessions] Talk has: " + tsApplication.CountOrders + " orders loaded", Common.LOG_LEVEL.Debug);
					}
				}
				else
				{
					LogMessage("[Controller.GetTalkAccessions] Not Initialized.", Common.LOG_LEVEL.Error);
					talkOrders = null;
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.GetTalkAccessions] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
				talkOrders = null;
			}

			return talkOrders;
		}

		#endregion

		#region VA Site Property Section

		/// <summary>
		/// True if this talk integration is for a va facility.
		/// </summary>
		public static bool VASite
		{
			get
			{
				return vaSite;
			}
			set
			{
				LogMessage("[Controller.set_VSSite] Setting VA Site To:" + value.ToString(), Common.LOG_LEVEL.Debug);
				vaSite = value;
			}
		}

		/// <summary>
		/// If this a VA site it will try to retreive the characters
		/// that were stripped before processing from somewhere else.
		///	(Impax UI ex. Impax could store this at login)
		/// </summary>
		public static string VACharsStripped
		{
			get
			{
				return vaCharsStripped;
			}
			set
			{
				LogMessage("[Controller.set_VSStripLength] Setting VA Characters Stripped To: " + value, Common.LOG_LEVEL.Debug);
				vaCharsStripped = value;
			}
		}

		/// <summary>
		/// The number of character to always strip from the accession.
		/// This property is always needed when the va site property is
		/// true.
		/// </summary>
		public static int VAStripLength
		{
			get
			{
				return vaStripLength;
			}
			set
			{
				LogMessage("[Controller.set_VSStripLength] Setting VA Strip Length To: " + value, Common.LOG_LEVEL.Debug);
				vaStripLength = value;
			}
		}

		#endregion

		#region Common Properties Section

		public static string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
		}

		public static Exception LastException
		{
			get
			{
				return lastException;
			}
			set
			{
				lastException = value;
			}
		}

		public static string ServerName
		{
			get
			{
				try
				{
					tsTalkServerName = GetTalkServer();
				}
				catch (Exception e)
				{
					LogMessage("[Controller.get_ServerName] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
					tsTalkServerName = "";
				}

				return tsTalkServerName;
			}
		}

		public static bool IsLoggedOn
		{
			get
			{
				try
				{
					if (ValidIntegration() && LoggedOn())
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception e)
				{
					LogMessage("[Controller.get_IsLoggedOn] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
					return false;
				}
			}
		}

		public static bool Visible
		{
			get
			{
				try
				{
					if (tsApplication != null)
					{
						return tsApplication.Visible;
					}
					else
					{
						return false;
					}
				}
				catch (Exception e)
				{
					LogMessage("[Controller.get_Visible] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
					return false;
				}
			}
			set
			{
				LogMessage("[Controller.set_Visible] Attempting To Set TalkStation Visibility To:" + value.ToString(), Common.LOG_LEVEL.Debug);

				try
				{
					SetVisibility(value);
				}
				catch (Exception e)
				{
					LogMessage("[Controller.set_Visible] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
				}
			}
		}

		#endregion

		#region Integration Methods Section

		/// <summary>
		/// Synchranizes impax and talkstation with the given accessions.  The impax user may
		/// or may not have a report loaded.  The impaxui will supply accning to impax custom
		/// methods / fields.
		/// </summary>
		/// <param name="accessions"></param>
		public static uint synchronize(ArrayList accessions)
		{
			uint returnCode = 0;
			
			int reportedIndex = GetFirstReportedIndex(accessions);

			string lookupAccession = AccessionLoaded;

			if (VASite)
			{
				// The loaded accession keeps its VA prefix and only the lookup uses the stripped
				// form. StripVACoding also records the stripped prefix the first time it runs.
				lookupAccession = StripVACoding(AccessionLoaded);
			}

			string accessionStatus = tsApplication.get_OrderStatus(lookupAccession);
			
			// Runs the open or create step once per cycle for a single accession. When several
			// accessions are loaded it runs every time, so each navigation resyncs the report.
			if (!CycleOccurred || IsMultipleAccessionsLoaded)
			{
				CycleOccurred = true;

				// Only "Reported" and "Reported(P)" open the existing report here. Complete and NA
				// orders fall to NewReport unless OpenReport is reached through
				// GetFirstReportedIndex.
				if ((accessionStatus == "Reported(P)" || accessionStatus == "Reported") && reportedIndex != -1)
				{
					 returnCode = OpenReport(accessions, reportedIndex);
				}
				else
				{
					returnCode = NewReport(accessions);
				}

				tsApplication.ContinuousReco = true;

				if (ImpaxMaintainsFocus != null)
				{
					ImpaxMaintainsFocus();
				}
			}
			
			if (returnCode == 0)
			{
				if (VASite)
				{
					if (VADictationUpdate != null)
					{
						VADictationUpdate(true);
					}
				}
			}

			return returnCode;
		}
		
		/// <summary>
		/// A PacsStudy is supplied by Impax when the user supplies a navigation
		/// event.  In this case we should load the talkstation report
		/// if the option is turned on in the user preferences.
		/// </summary>
		/// <param name="studyToAdd"></param>
		public static void synchOnImpaxNavigation(PacsStudy studyToAdd)
		{
			ArrayList accessions = new ArrayList();

			if (tsApplication == null)
			{
				LogMessage("[Controller.synchOnImpaxNavigation] tsApplication not initialized.", Common.LOG_LEVEL.Error);
				
				return;
			}

			accessions.Add(studyToAdd.ColumnData["study.accession_number"]);

			if (NavigationOption)
			{
				synchronize(accessions);
			}
		}

		/// <summary>
		/// This method is called whenevr a user puts the speechmike into dictation mode.
		/// The method will bring talkstation into focus and synchrnoize it with the impax
		/// studies currently loaded.
		/// </summary>
		public static void synchUsingSpeechMike()
		{
            uint returnCode;
            
            ArrayList tempArray = new ArrayList();

			// Called for its logging only; the result is not used.
			GetTalkAccessions();

			//if the speechmike option and an accession are loaded go with it
			if (UserSpeechMikeOption && !String.IsNullOrEmpty(AccessionLoaded))
			{
				tempArray.Add(AccessionLoaded);

				returnCode = synchronize(tempArray);

				// A failure is reported only while TalkStation is hidden, as in LoadReport.
				if (returnCode != 0)
				{
					if (!tsApplication.Visible)
					{
						if (LoadReportFailed != null)
						{
							LoadReportFailed(returnCode);
						}
					}
				}
			}
		}
		#endregion

		#region Talkstation Event Handlers Section

		/// <summary>
		/// This event used to be called 'LoginComplete', but this event always seems
		/// to trigger borked results.  The fix is to use AppStateChanged and check the
		/// state variables.
		/// </summary>
		/// <param name="qAppState"></param>
		private static void tsApplication_AppStateChanged(ref int qAppState)
		{
			LogMessage("[Controller.tsApplication_AppStateChanged] TalkStation ''AppStateChanged'' Event Fired.  AppState:" + qAppState, Common.LOG_LEVEL.Debug);

			if (ValidIntegration() && LoggedOn())
			{
				// AppState 2 is the dictation window. LoginComplete fires only on the move into 2
				// from 1 or from -1, the unknown state set at startup and after logoff, so
				// repeated state-2 events do not log in twice.
				if (tsApplication.AppState == 2)
				{
					if (lastAppState == 1 || lastAppState == -1)
					{
						LogMessage("[Controller.tsApplication_AppStateChanged] TalkStation Has Opened The Dictation Window And The Last State Was Either Logon or Unknown.", Common.LOG_LEVEL.Debug);
						if (LoginComplete != null)
						{
							LoginComplete();
						}

						// A LoadReport made before logon sets this flag. The deferred load runs
						// here once the logon has finished, and the flag is cleared first so the
						// load happens a single time.
						if (loadReportThreadFlag)
						{
							LogMessage("[Controller.tsApplication_AppStateChanged] Load Report Flag Set Triggering Report Load.", Common.LOG_LEVEL.Debug);

							loadReportThreadFlag = false;

							//load report here
							LoadCreateReport();
						}
					}
				}

				// Holds the previous state for the check above. It is stored only while the
				// integration is valid and a user is logged on, so a change made while logged off
				// is never remembered.
				lastAppState = qAppState;

				if (tsApplication.AppState == 2)
				{
					//this should fire an accessionchanged event just in case TalkStation has updated 
					//and not told us about the changed accessions - for example if opening from scratch
					//in the tsApplication.AppState == 2 situation, above
					LogMessage("[Controller.tsApplication_AppStateChanged] Talk is dictating - reporting accessions changed",
								Common.LOG_LEVEL.Debug);
					// Refreshes the accession list on every state-2 event, because TalkStation may
					// load orders without raising a report-state change.
					ReportAccessionsChanged();
				}
			}
		}

		private static void tsApplication_ClearOccurence(string strAccessions)
		{
			CycleOccurred = false;
			ClearReport(strAccessions);
		}

		private static void tsApplication_DiscardOccurence(string strAccessions)
		{
			CycleOccurred = false;
			ClearReport(strAccessions);
		}

		/// <summary>
		/// Both focus gain and focus loss pass the focus back through ImpaxMaintainsFocus. Handlers
		/// decide what to do.
		/// </summary>
		private static void tsApplication_HasFocusOccurence()
		{
			FocusOccurence();
		}

		private static void tsApplication_LostFocusOccurence()
		{
			FocusOccurence();
		}

		private static void tsApplication_StartDictationOccurence()
		{

			if (UserSpeechMikeOption)
			{
				synchUsingSpeechMike();
			}

			if (DisplayAfterBeginDict)
			{
				SetVisibility(true);
				if (ImpaxMaintainsFocus != null)
				{
					ImpaxMaintainsFocus();
				}
			}
		}

		private static void tsApplication_StopDictationOccurence()
		{
			if (DisplayAfterEndDict)
			{
				SetVisibility(true);
			}

			if (ImpaxForceFocus != null)
			{
				ImpaxForceFocus();
			}
		}

		private static void tsApplication_SendToCorrectionistOccurance(string strAccessions)
		{
			ArrayList talkAccessions = new ArrayList(strAccessions.Split(','));

			// After a send or a signoff TalkStation stays visible only if it is set to display
			// after login. The viewer then takes focus; otherwise TalkStation is hidden.
			if (tsApplication.Visible)
			{
				if (DisplayAfterLogin)
				{
					if (ImpaxForceFocus != null)
					{
						ImpaxForceFocus();
					}
				}
				else
				{
					tsApplication.Visible = false;
				}
			}

			if (SignoffComplete != null && talkAccessions.Count > 0)
			{
				// The empty entry is removed only after the count check, so a lone empty string
				// still raises SignoffComplete with an empty list.
				talkAccessions.Remove(string.Empty);
				SignoffComplete(talkAccessions);
			}

			CycleOccurred = false;
		}

		private static void tsApplication_SignOffOccurence()
		{
			if (tsApplication.Visible)
			{
				if (DisplayAfterLogin)
				{
					if (ImpaxForceFocus != null)
					{
						ImpaxForceFocus();
					}
				}
				else
				{
					tsApplication.Visible = false;
				}
			}

			CycleOccurred = false;
		}

		private static void tsApplication_SpeechMicButtonUp(short buttonCode, short Shift)
		{
			LogMessage("[Controller.tsApplication_SpeechMicButtonUp] SpeechMike Button Up Event Fired: buttonCode:" + buttonCode + "  Shift:" + Shift, Common.LOG_LEVEL.Debug);

			// Button code 0 toggles TalkStation's visibility. Other buttons are only logged.
			if (buttonCode == 0) //just do something for the stop/play button
			{
				if (tsApplication.Visible == false)
				{
					SetVisibility(true);
				}
				else
				{
					SetVisibility(false);
				}
				
				if (ImpaxMaintainsFocus != null)
				{
					ImpaxMaintainsFocus();
				}
			}
		}

		private static void tsApplication_ReportStateChangedEx(ref int qReportState, ref string strReportID)
		{
			LogMessage("[Controller.tsApplication_ReportStateChangedEx] ''TalkStations ReportStateChangedEx'' Event Has Fired.  ReportState:" + qReportState + "  ReportID:" + strReportID, Common.LOG_LEVEL.Debug);

			if (ValidIntegration() && LoggedOn())
			{
				// Report state 4 marks new dictation, 3 marks a signoff and 0 or 1 mark report
				// changes that need a fresh accession list. The numbers come from TalkStation's
				// event values.
				if (qReportState == 4)
				{
					TriggerReportDirty();
				}

				//SignoffComplete
				if (qReportState == 3)
				{
					if (SignoffComplete != null)
					{
						SignoffComplete(currentAccessions);
					}
				}

				if (qReportState == 0 || qReportState == 1)
				{
					ReportAccessionsChanged();
				}
            }
		}

		/// <summary>
		/// Event handler for the TalkStation dictation mode change.
		/// </summary>
		/// <param name="dictationMode">
		/// The new dictation mode.
		/// </param>
		private static void tsApplication___CApplication_Event_DictationMode(ref bool dictationMode)
		{
			bool cancelDictation = false;
			LogMessage("[Controller.tsApplication___CApplication_Event_DictationMode] TalkStations CApplication_Event_DictationMode Event Fired.  Mode:" + dictationMode, Common.LOG_LEVEL.Debug);

			//Don't call SynchronizeWithImpax if the atuo create temp order feature is on,
			//because if TalkStation is in RIS pending mode this method with cause a
			//crash in TalkStation.  I have been told is a fatal crash.
			if (IsMultipleAccessionsLoaded && UserSpeechMikeOption)
			{
				//catch dictation mode prior to the initial report open
				if (dictationMode && !CycleOccurred)
				{
					synchUsingSpeechMike();
				}
			}

			// When TalkStation creates temporary orders itself, the viewer is not asked. Otherwise
			// DictationModeChange runs only when TalkStation has no orders, or they could not be
			// read, and it can cancel the focus hand-back below.
			if (DictationModeChange != null && !tsApplication.AutoCreateTempOrders)
			{
				ArrayList accessions = GetTalkAccessions();

				if (accessions == null || accessions.Count == 0)
				{
					DictationModeChange(accessions, dictationMode, ref cancelDictation);
				}
			}

			if (!cancelDictation)
			{
				if (ValidIntegration() && LoggedOn())
				{
					if (!dictationMode)
					{
						if (ImpaxMaintainsFocus != null)
						{
							ImpaxMaintainsFocus();
						}
					}
				}
			}
		}

		/// <summary>
		/// Event fired when a zap control item is called (zap.AddOrders, zap.NewReport, zap.OpenReport). 
		/// </summary>
		/// <param name="action">
		/// Action as specified in document. "See Actions Enumeration for constants used in this call."
		/// </param>
		private static void tsApplication_ActionIssued(short action)
		{
			LogMessage("[Controller.tsApplication.ActionIssued] TalkStations ActionIssued Event Fired.  Action:" + (int) action, Common.LOG_LEVEL.Debug);
		}
		
		#endregion

		#region Private Section

		/// <summary>
		/// Hooks the TalkStation application's events to the handlers above. Does nothing while there
		/// is no application object.
		/// </summary>
		private static void SetEvents()
		{
			if (tsApplication == null)
			{
				return;
			}

			tsApplication.AppStateChanged += new __CApplication_AppStateChangedEventHandler(tsApplication_AppStateChanged);
			tsApplication.ClearOccurrence += new __CApplication_ClearOccurrenceEventHandler(tsApplication_ClearOccurence);
			tsApplication.DiscardOccurrence += new __CApplication_DiscardOccurrenceEventHandler(tsApplication_DiscardOccurence);
			tsApplication.HasFocusOccurrence += new __CApplication_HasFocusOccurrenceEventHandler(tsApplication_HasFocusOccurence);
			tsApplication.LostFocusOccurrence += new __CApplication_LostFocusOccurrenceEventHandler(tsApplication_LostFocusOccurence);
			tsApplication.StartDictationOccurrence += new __CApplication_StartDictationOccurrenceEventHandler(tsApplication_StartDictationOccurence);
			tsApplication.StopDictationOccurrence += new __CApplication_StopDictationOccurrenceEventHandler(tsApplication_StopDictationOccurence);
			tsApplication.SendToCorrectionistOccurrence += new __CApplication_SendToCorrectionistOccurrenceEventHandler(tsApplication_SendToCorrectionistOccurance);
			tsApplication.SignOffOccurrence += new __CApplication_SignOffOccurrenceEventHandler(tsApplication_SignOffOccurence);
			tsApplication.SpeechMicButtonUp += new __CApplication_SpeechMicButtonUpEventHandler(tsApplication_SpeechMicButtonUp);
			tsApplication.ReportStateChangedEx += new __CApplication_ReportStateChangedExEventHandler(tsApplication_ReportStateChangedEx);
			tsApplication.__CApplication_Event_DictationMode += new __CApplication_DictationModeEventHandler(tsApplication___CApplication_Event_DictationMode);
			tsApplication.ActionIssued += new __CApplication_ActionIssuedEventHandler(tsApplication_ActionIssued);
		}

		/// <summary>
		/// This method will init the logon thread.  This will prevent .Net
		/// from blowing its cache when talkstation dialog windows are being opened
		/// closed and thrown around.
		/// </summary>
		private static void DoLogonThread()
		{
			LogMessage("[Controller.DoLogonThread] Starting ''TalkStation Integration Logon Thread''.", Common.LOG_LEVEL.Debug);
			// Logon runs on a separate thread, so Logon and LoadReport return before it finishes.
			// Results arrive through LoginComplete, LoginFailed and the AppStateChanged handler.
			new Thread
				(
					new ThreadStart(LogonThread)
				)
			{
					Name = "TalkStation Integration Logon Thread"
			}
			.Start();
		}

		/// <summary>
		/// The actual logon code runs in this thread.  This is a protected
		/// thread method which means only the constructor and LogoffCleanup
		/// method calls this method.
		/// </summary>
		private static void LogonThread()
		{
			bool visible;
			bool errorOccurred = false;
			
			// The integrated state is reset without raising IntegrationStateChanged, so the next
			// ValidIntegration call reports any valid state as a change.
			integratedState = false;
			LogMessage("[Controller.LogonThread] Logon Thread Started.", Common.LOG_LEVEL.Debug);

			try
			{
				if (ReportingMethod == "Talk" && tsVersion != String.Empty)
				{
					if (Double.Parse(tsVersion, System.Globalization.CultureInfo.InvariantCulture) < 3.2)
					{
						ErrorDialog errorD = new ErrorDialog( LR.GetString( "LR_TALK" ) , LR.GetString("LR_TALK_LOGON_ERROR") , MessageBoxButtons.OK );
						errorD.ShowDialog();
					}
					else
					{
						if (Initialize())
						{
							SetupApplication();

							visible = tsApplication.Visible;

							// The window is hidden while logging on unless WindowState is 1. The
							// visibility read above is put back afterwards.
							if (tsApplication.WindowState != 1 && !LoggedOn())
							{
								SetVisibility(false);
							}


							// A different TalkStation user is logged off first. If that fails, no
							// logon is tried and LoginFailed fires.
							if (tsApplication.UserID != tsTalkUserID)
							{
								LogMessage("[Controller.LogonThread] UserID's Don't Jive.  TalkStation:" + tsApplication.UserID
									+ "  Impax:" + tsTalkUserID, Common.LOG_LEVEL.Debug);

								errorOccurred = !LogoffUnprotected();

							}

							if (!errorOccurred)
							{
								
								if (!LoggedOn())
								{
									LogMessage("[Controller.LogonThread] Attempting TalkStation Logon.  UserID:" + tsTalkUserID
										+ "  Server:" + tsTalkServerName, Common.LOG_LEVEL.Debug);
									uint talkReturn = (uint) tsApplication.Logon(tsTalkUserID, tsTalkPassword, tsTalkServerName);

									if (talkReturn != 0)
									{
										// A logon that was started by LoadReport reports the
										// TalkStation error code through LoadReportFailed as well
										// as LoginFailed.
										if (loadReportThreadFlag)
										{
											LogMessage("[Controller.LogonThread] Unable to load report.", Common.LOG_LEVEL.Error);
											if (LoadReportFailed != null)
											{
												LoadReportFailed(talkReturn);
											}
										}

										LogErrorMessage(talkReturn);
										errorOccurred = true;
									}
								}
								else
								{
									LogMessage("[Controller.LogonThread] User Already Logged In Or Login In Progress.", Common.LOG_LEVEL.Warning);
									if (LoginComplete != null)
									{
										LoginComplete();
									}
								}

								// Called for its side effect of refreshing the integrated flag and
								// raising IntegrationStateChanged after the logon.
								ValidIntegration();
								tsApplication.ContinuousReco = true;
							}

							if (tsApplication.WindowState != 1)
							{
								SetVisibility(visible);
							}
						}
						else
						{
							LogMessage("[Controller.LogonThread] Not Initialized.", Common.LOG_LEVEL.Error);
							errorOccurred = true;
						}

						if (errorOccurred)
						{
							// After any failure TalkStation is shown so that the user can see its
							// own error.
							SetVisibility(true);

							if (LoginFailed != null)
							{
								LoginFailed();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.LogonThread] An Exception Has Occurred.", e, Common.LOG_LEVEL.Error);
			}
		}

		/// <summary>
		/// This method will trigger a report dirty event if Talkstation determines that the user has dictated
		/// on a new report
		/// </summary>
		private static void TriggerReportDirty()
		{
			LogMessage("[Controller.TriggerReportDirty] refreshing talk accessions",
						Common.LOG_LEVEL.Debug);
			currentAccessions = GetTalkAccessions();
			LogMessage("[Controller.TriggerReportDirty] dictation start flag: " + dictationStartFlag.ToString() +
						", accessions: " + currentAccessions.Count.ToString(),
						Common.LOG_LEVEL.Debug);
			// ReportDirty fires once for each accession set. The flag is cleared here and set back
			// to true only by ReportAccessionsChanged when TalkStation's list differs from ours.
			if (dictationStartFlag && currentAccessions.Count > 0)
			{
				dictationStartFlag = false;
				if (ReportDirty != null)
				{
					ReportDirty(currentAccessions);
				}
			}
		}

		/// <summary>
		/// Loads or creates a report based upon the current environment
		/// that talkstation exists in.  This method will make the determination
		/// wether to load a new or an existing report based upon the speechmike
		/// mode and the uid and accession from the impaxui.
		/// </summary>
		private static bool LoadCreateReport()
		{
			bool retCode;

			DiscardReportOccurred = false;

			LogMessage("[Controller.LoadCreateReport] Load Report Thread Triggered.", Common.LOG_LEVEL.Debug);
			// This only records TalkStation's behaviour in the log. A hidden window with a report
			// that failed to send to the RIS can load nothing with no error, which the order check
			// at the end of this method catches.
			LogMessage("[Controller.LoadCreateReport] NOTE: There is a bug in TalkStation that will not load a report if TalkStation isn't visible and the report your are trying to load has failed to be sent to the RIS.  No report load error will be fired also.", Common.LOG_LEVEL.Debug);
			
			try
			{
				if (!ValidIntegration())
				{
					LogMessage("[Controller.LoadCreateReport] Unknown User Already Logged On,", Common.LOG_LEVEL.Warning);
					retCode = false;
				}
				else
				{
					//to prevent discard occurences
					CloseReport();

					ArrayList loadAccessions;

					// Selected accessions, when there are any, replace the full list for the load.
					// The reported index is worked out from the list that is loaded.
					if (passedSelectedAccessions.Count == 0)
					{
						loadAccessions = passedAccessions;
					}
					else
					{
						loadAccessions = passedSelectedAccessions;
					}

					int reportedIndex = GetFirstReportedIndex(loadAccessions);

					uint talkReturn;

					// An index of -1 means no order has an existing report or a status of Complete
					// or NA, so a new report is made. Any other index opens or restarts from that
					// order.
					if (reportedIndex == -1)
					{
							talkReturn = NewReport(loadAccessions);
					}
					else
					{
						talkReturn = OpenReport(loadAccessions, reportedIndex);
					}

					retCode = talkReturn == 0;
				}
				
				tsApplication.ContinuousReco = true;

				ReportAccessionsChanged();

				if (ImpaxMaintainsFocus != null)
				{
					ImpaxMaintainsFocus();
				}
			}
			catch(Exception exception)
			{
				// An exception whose message holds "Order does not exist" is logged only as a
				// warning. The test uses > 0, so the text must not sit at the very start of the
				// message.
				if (exception.Message.IndexOf("Order does not exist") > 0)
				{
					LogMessage("[Controller.LoadCreateReport] Order(s) not found in TalkStation.", Common.LOG_LEVEL.Warning);
				}
				else
				{
					LogMessage("[Controller.LoadCreateReport] An Exception Has Occurred.", exception, Common.LOG_LEVEL.Error);
				}
				
				retCode = false;
			}

			//just to make sure talk loaded the report.
			ArrayList talkAccessions = GetTalkAccessions();

			if (talkAccessions == null)
			{
				retCode = false;
			}
			else if (talkAccessions.Count == 0)
			{
				if (retCode)
				{
					LogMessage("[Controller.LoadCreateReport] Successful returned from TalkStation, but no report actually loaded.", Common.LOG_LEVEL.Warning);
					retCode = false;
				}
			}

			if (retCode)
			{
				// Marks the report as opened. synchronize and DiscardReport then take the
				// opened-report path until a close, a discard or a signoff clears this flag.
				CycleOccurred = true;

				if (LoadReportComplete != null)
				{
					LoadReportComplete();
				}
			}

			return retCode;
		}
		/// <summary>
		/// Make sure talkstation server is represented in the registry.
		/// </summary>
		/// <returns>
		/// True if the talk server path is registered.
		/// </returns>
		private static bool VerifyTalkObjects()
		{
			bool retCode = true;

			try
			{
				if (tsApplication != null)
				{
					string server = tsApplication.Server;

					LogMessage("[Controller.VerifyTalkObjects] Current TalkServer = '" + server + "'", Common.LOG_LEVEL.Debug);
				}
				else
				{
					LogMessage("[Controller.VerifyTalkObjects] Talk objects have not been initialized.", Common.LOG_LEVEL.Debug);
					retCode = false;
				}
			}
			catch (Exception e)
			{
				LogMessage("[Controller.VerifyTalkObjects] Something happened to TalkStation.", e, Common.LOG_LEVEL.Debug);
				retCode = false;
			}
			
			return retCode;
		}

		/// <summary>
		/// This method acutally logs off TalkStation.  The public method
		/// LogoffUnprotected will typically call this method after integration
		/// verification.
		/// </summary>
		private static bool LogoffUnprotected()
		{
			LogMessage("[Controller.LogoffUnprotected] TalkStation Logoff Triggered.", Common.LOG_LEVEL.Debug);

			if (tsApplication != null)
			{
				// Logoff is attempted only when a user is logged on. Otherwise the method still
				// returns true without raising LogoffComplete.
				if (tsApplication.AppState > 1)
				{
					// SetupApplication sets AllowLogOff to false. It must be true here for LogOff
					// to go ahead, and SetupApplication below sets it back.
					tsApplication.AllowLogOff = true;
					SetVisibility(false);

					LogMessage("[Controller.LogoffUnprotected] Attempting TalkStation Logoff.", Common.LOG_LEVEL.Debug);
					uint talkReturn = (uint) tsApplication.LogOff(false);

					if (talkReturn != 0)
					{
						LogErrorMessage(talkReturn);
						return false;
					}

					// Resets the remembered state so that the next move into dictation counts as a
					// fresh logon in AppStateChanged.
					lastAppState = -1;

					SetupApplication();

					if (LogoffComplete != null)
					{
						//fire the event
						LogoffComplete();
					}
				}
			}
			else
			{
				LogMessage("[Controller.LogoffUnprotected] Not Initialized.", Common.LOG_LEVEL.Error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Check to make sure Talkstation and Impax have the same user logged on.
		/// </summary>
		/// <returns>
		/// True if the talkstation and impax usernames are equal in value.
		/// </returns>
		private static bool ValidIntegration()
		{
			bool retCode = true;

			if (tsApplication != null)
			{
				LogMessage("[Controller.ValidIntegration] Checking That TalkStations UserID Jives With Impax.  TalkStation:" + tsApplication.UserID + 
					"  Impax:" + tsTalkUserID, Common.LOG_LEVEL.Debug);

				// A mismatch counts only while someone is logged on. When nobody is logged on,
				// TalkStation's user ID is not compared.
				if (tsApplication.UserID != tsTalkUserID && LoggedOn())
				{
					retCode = false;
				}
			}
			else
			{
				LogMessage("[Controller.ValidIntegration] Not Initialized.", Common.LOG_LEVEL.Error);
				retCode = false;
			}

			// Each call can raise IntegrationStateChanged, so even a read-only check such as
			// IsLoggedOn may notify listeners.
			UpdateIntegratedFlag(retCode);

			return retCode;
		}

		/// <summary>
		/// This method checks whether the newState differs from the current state.  If so
		/// it fires the IntegrationStateChanged event.  This method
		/// is used to keep various properties and code in sync.
		/// </summary>
		/// <param name="newState"></param>
		private static void UpdateIntegratedFlag(bool newState)
		{
			LogMessage("[Controller.UpdateIntegrationFlag] Updating Integration Flag. NewState:" + newState.ToString(), Common.LOG_LEVEL.Debug);
			if (integratedState != newState)
			{
				if (IntegrationStateChanged != null)
				{
					IntegrationStateChanged(newState);
				}
			}
			// The new state is stored after the event has fired, so handlers still see the old
			// value in IntegratedState.
			integratedState = newState;
		}

		/// <summary>
		/// Check for accessions changed
		/// </summary>
		private static bool AccessionsChanged()
		{
			LogMessage("[Controller.AccessionsChanged] fetching talk accessions", Common.LOG_LEVEL.Debug);
			ArrayList accessions = GetTalkAccessions();
			LogMessage("[Controller.AccessionsChanged] talk has accessions: " + accessions.Count, Common.LOG_LEVEL.Debug);
			if (accessions.Count == 0)
			{
				LogMessage("[Controller.AccessionsChanged] Talk has no orders loaded.", Common.LOG_LEVEL.Debug);
				return true;
			}
			else
			{
				LogMessage("[Controller.AccessionsChanged] Checking To See If Our Accessions List Jives With TalkStations.", Common.LOG_LEVEL.Debug);
				if (currentAccessions != null && accessions != null)
				{
                    
					if (currentAccessions.Count != accessions.Count)
					{
						LogMessage("[Controller.AccessionsChanged] List Counts Differ.", Common.LOG_LEVEL.Debug);
						return true;
					}

					for (int x = 0; x < accessions.Count; x++)
					{
						bool foundIt = false;

						string newAccession = (string) accessions[x];

						for (int i = 0; i < currentAccessions.Count; i++)
						{
							string oldAccession = (string) currentAccessions[i];
							LogMessage("[Controller.AccessionsChanged] TalkStation" + x + ":" + 
										newAccession + "  Ours" + i + ":" + oldAccession, Common.LOG_LEVEL.Debug);
							if (newAccession == oldAccession)
							{
								foundIt = true;
								break;
							}
						}

                        if (!foundIt)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// This method need to be called after checking for report accessionsChanged. If if returns as true.
		/// This method will retrieve the talkstation accessions into the currentAccessions object.  +
		/// The dictation startflag will also be set to true.
		/// </summary>
		private static void ReportAccessionsChanged()
		{
			//only fire this event if the accessions have change
			if (AccessionsChanged())
			{
				LogMessage("[Controller.ReportAccessionsChanged] Resetting Our Accessions List And Firing ''AccessionListChanged'' Event.", Common.LOG_LEVEL.Debug);
				currentAccessions = GetTalkAccessions();

				// The event fires only when the number of accessions differs from the last count
				// reported. Swapping one accession for another with the same count refreshes
				// currentAccessions but raises no event.
				if (AccessionListChanged != null && currentAccessions.Count != lastAccessionsCount)
				{
					AccessionListChanged(currentAccessions);
					lastAccessionsCount = currentAccessions.Count;
				}

				//NOTE make sure this is set back to false if URM encounters a 
				//"Open" call from TalkStation before the "DictationStarted" event fires.
				dictationStartFlag = true;
			}
		}

		/// <summary>
		/// True if a user is logged in to TalkStation.
		/// </summary>
		private static bool LoggedOn()
		{
			try
			{
				// AppState above 1 counts as logged on. Checking it also sets IntegrationState on
				// TalkStation each time, so this query changes TalkStation's state.
				if (tsApplication != null && tsApplication.AppState > 1)
				{
					//from the help "Indicates if TalkStation is interacting with a host system. Set for integrated systems or if the Radiologist is logged on 
					//either integrated or native."
					tsApplication.IntegrationState = true;

					LogMessage("[Controller.LoggedOn] TalkStation Is Logged On.", Common.LOG_LEVEL.Debug);
					return true;
				}
				else
				{
					LogMessage("[Controller.LoggedOn] TalkStation Is NOT Logged On.", Common.LOG_LEVEL.Debug);
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// This method will open a new report given an array list of accessions.
		/// </summary>
		/// <param name="accessions">
		/// An arraylist of accessions to extract to a delimited
		/// string and open in a new report.
		/// </param>
		private static uint NewReport(ArrayList accessions)
		{
			StringBuilder accessionString = new StringBuilder();
			LogMessage("[Controller.NewReport] New Report Started.", Common.LOG_LEVEL.Debug);

			foreach (string strAccession in accessions)
			{
				// Each accession gets a leading backslash, so ["A","B"] becomes "\A\B". AddOrders
				// builds its list in the same form.
				accessionString.Append("\\");
				accessionString.Append(StripVACoding(strAccession));
			}
			
			LogMessage("[Controller.NewReport] Attempting TalkStation New Report Call.", Common.LOG_LEVEL.Debug);
			uint returnCode = (uint) tsApplication.NewReport(accessionString.ToString());

			if (returnCode != 0)
			{
				LogErrorMessage(returnCode);
			}
			else
			{
				if (VASite)
				{
					if (VADictationUpdate != null)
					{
						VADictationUpdate(true);
					}
				}
			}

			return returnCode;
		}

		/// <summary>
		/// This method will open a report given an array list of accessions.
		/// Orders with a "Complete" or "NA" status are started as a new report;
		/// otherwise the report is opened.
		/// </summary>
		/// <param name="accessions">
		/// An arraylist of accessions to extract to a delimited
		/// string and open in a report.
		/// </param>
		private static uint OpenReport(ArrayList accessions, int reportedIndex)
		{
			LogMessage("[Controller.OpenReport] Open Report Started.", Common.LOG_LEVEL.Debug);

			uint returnCode;
			// reportedIndex must be a valid index into accessions. A value of -1 here throws
			// ArgumentOutOfRangeException, so callers pass only the result of
			// GetFirstReportedIndex when it is not -1.
			string accession = StripVACoding((string) accessions[reportedIndex]);
			string orders = "";

			if (accessions.Count > 1)
			{
				for (int i = 0; i < accessions.Count; i++)
				{
					orders = orders + StripVACoding((string) accessions[i]) + "/";
				}

				// A Complete or NA order cannot be reopened, so a new report is started. The order
				// list gets a leading "/", giving "/A/B/" for accessions A and B. OpenReport
				// instead receives the list without the leading slash.
				if (tsApplication.get_OrderStatus(accession) == "Complete")
				{
					returnCode = (uint) tsApplication.NewReport("/" + orders);
				}
				else if (tsApplication.get_OrderStatus(accession) == "NA")
				{
					returnCode = (uint) tsApplication.NewReport("/" + orders);
				}
				else
				{
					returnCode = (uint) tsApplication.OpenReport(orders);
				}
			}
			else
			{
				if (tsApplication.get_OrderStatus(accession) == "Complete")
				{
					returnCode = (uint) tsApplication.NewReport("/" + accession);
				}
				else if (tsApplication.get_OrderStatus(accession) == "NA")
				{
					returnCode = (uint) tsApplication.NewReport("/" + accession);
				}
				else
				{
					returnCode = (uint) tsApplication.OpenReport(accession);
				}
			}

			if (returnCode != 0)
			{
				LogErrorMessage(returnCode);
				return returnCode;
			}
			else
			{
				if (VASite)
				{
					if (VADictationUpdate != null)
					{
						VADictationUpdate(true);
					}
				}
			}

			return returnCode;
		}

		private static uint AddOrders(ArrayList accessions)
		{
			StringBuilder accessionString = new StringBuilder();
			LogMessage("[Controller.AddOrders] AddOrders Started.", Common.LOG_LEVEL.Debug);

			foreach (string strAccession in accessions)
			{
				accessionString.Append("\\");
				accessionString.Append(StripVACoding(strAccession));
			}

			LogMessage("[Controller.AddOrders] Attempting TalkStation AddOrders Call.", Common.LOG_LEVEL.Debug);
			uint returnCode = (uint) tsApplication.AddOrders(accessionString.ToString());

			if (returnCode != 0)
			{
				LogErrorMessage(returnCode);
			}

			return returnCode;
		}

		/// <summary>
		/// This method is called when Talkstation has closed a
		/// report dialog window.  This method checks to see
		/// if Impax was the dialog that needs to process
		/// the discard or if talkstation independantly closed
		/// the dialog.
		/// </summary>
		/// <param name="talkAccessions"></param>
		private static void DiscardReport(ArrayList talkAccessions)
		{
			int accessionCount = 0;
			
			// Uses the accession the viewer has loaded, not the discarded ones, to read the order
			// status that drives the status reset below.
			string accessionFormat = StripVACoding(AccessionLoaded);
			string orderStatus = tsApplication.get_OrderStatus(accessionFormat);
			LogMessage("[Controller.DiscardReport] Discard Report Received.", Common.LOG_LEVEL.Debug);

			//some parts of impax do not have to be notified
			//of the discard.  If the discard is occurring
			//while we are dictating (or in dictation mode) then
			//we don't want to handle the 'discard'
			if (!CycleOccurred)
			{
				if (talkAccessions != null && talkAccessions.Count > 0)
				{
					if (ResetStatus != null)
					{
						//take in an array of accessions..?  May not be possible
						if (orderStatus == "Complete")
						{
							ImpaxStudyStatus = PacsStudyStatus.New;
						}
						else if (orderStatus == "Reported")
						{
							if (ImpaxStudyStatus == PacsStudyStatus.New)
							{
								ImpaxStudyStatus = PacsStudyStatus.Reported;
							}
						}

						while (accessionCount < talkAccessions.Count)
						{
							log.Debug("DiscardReport(ArrayList): VASite = " + VASite);
							log.Debug("DiscardReport(ArrayList): ImpaxStudyStatus = '" + ImpaxStudyStatus + "'");

							//NOTE this logic is funky (sorry).  But it is needed if 
							//zero, one, or more than one accessions need to be discarded...
							if (!VASite)
							{
								log.Debug("DiscardReport(ArrayList): accessionCount = " + accessionCount);
								log.Debug("DiscardReport(ArrayList): AccessionLoaded = '" + AccessionLoaded + "'");
								log.Debug("DiscardReport(ArrayList): talkAccessions[accessionCount] = '" + talkAccessions[accessionCount] + "'");

								// ResetStatus gets the whole list once for each entry that equals
								// the loaded accession. A list holding that accession twice resets
								// it twice.
								if (AccessionLoaded == talkAccessions[accessionCount].ToString())
								{
									ResetStatus(talkAccessions, ImpaxStudyStatus);
									DiscardReportOccurred = true;
								}
							}
							else if (AccessionLoaded == VACharsStripped + talkAccessions[accessionCount].ToString())
							{
								log.Debug("DiscardReport(ArrayList): AccessionLoaded = '" + AccessionLoaded + "'");
								log.Debug("DiscardReport(ArrayList): VACharsStripped = '" + VACharsStripped + "'");
								log.Debug("DiscardReport(ArrayList): talkAccessions[accessionCount] = '" + talkAccessions[accessionCount] + "'");

								ResetStatus(talkAccessions, ImpaxStudyStatus);
								DiscardReportOccurred = true;
								VADictationUpdate(false);
								VACharsStripped = "";
							}

							accessionCount++;
						}
					}
				}
			}

			// With navigation sync on, the cycle flag survives a discard. The next navigation then
			// goes through synchronize's multiple-accession rule, not a fresh open.
			if (!NavigationOption)
			{
				CycleOccurred = false;
			}
		}

		/// <summary>
		/// This method will setup the default application state.  Any
		/// application state setup changes should take place here.
		/// </summary>
		private static void SetupApplication()
		{
			LogMessage("[Controller.SetupApplication] Setting Up TalkStation.", Common.LOG_LEVEL.Debug);
			if (tsApplication != null)
			{
				tsApplication.AllowLogOff = false;
				tsApplication.AutoSaveReports = true;

				SetStealFocus();
			
				// Showing after login wins. Otherwise only the show-on-opening-study option keeps
				// TalkStation always on top.
				if (DisplayAfterLogin)
				{
					SetVisibility(true);
				}
				else
				{
					if (DisplayAfterBeginDict)
					{
						tsApplication.AlwaysOnTop = false;
					}
					else if (DisplayAfterEndDict)
					{
						tsApplication.AlwaysOnTop = false;
					}
					else if (DisplayAfterOpeningStudy)
					{
						tsApplication.AlwaysOnTop = true;
					}
					else
					{
						tsApplication.AlwaysOnTop = false;
					}
				}
			}
		}

		/// <summary>
		/// Set the registry keys to steal focus from other applications.
		/// </summary>
		public static void SetStealFocus()
		{
			string subKeyName = @"Control Panel\Desktop";

			RegistryKey baseKey = null;

			try
			{
				baseKey = Registry.CurrentUser.OpenSubKey(subKeyName, true);
			}
			catch (Exception e)
			{
				log.Debug(e.Message);
			}
			
			if (baseKey != null)
			{
				// Writes a per-user Windows desktop setting that makes a blocked foreground change
				// flash the taskbar once. It affects every application for this user, not only
				// TalkStation.
				baseKey.SetValue("ForegroundFlashCount", 1);
				baseKey.Close();
			}
		}

		/// <summary>
		/// Get the version of talkstation installed.
		/// </summary>
		/// <returns>
		/// A string representing the format  X.X where
		/// X is the major version and X is the minor version.
		/// </returns>
		public static string GetTalkVersion()
		{
			string retCode = String.Empty;

			string subKeyName = @"Software\Talk Technology\Talkstation";

			RegistryKey baseKey = null;

			try
			{
				baseKey = Registry.LocalMachine.OpenSubKey(subKeyName);
			}
			catch (Exception e)
			{
				log.Debug(e.Message);
			}
			
			if (baseKey != null)
			{
				retCode = (string) baseKey.GetValue("Version");

				//format our version to "5.4"
				retCode = retCode.Substring(0, 3);
			}

			return retCode;
		}

		/// <summary>
		/// Discovers if TalkStation server is installed on this computer.
		/// </summary>
		/// <returns>
		/// The talkstation server.
		/// </returns>
		private static string	talkServer = null;

		private static string GetTalkServer()
		{
			// The registry is read only once. An empty result is cached too, so installing
			// TalkStation later needs a restart.
			if (talkServer==null)
			{
				LogMessage("[Controller.GetTalkServer] Attempting To Get TalkStation Server Registry Entry.", Common.LOG_LEVEL.Debug);
				string server = "";

				RegistryKey hklmKey = Registry.LocalMachine;

				RegistryKey versionKey = hklmKey.OpenSubKey(@"SOFTWARE\Talk Technology\TS_Radiology");

				if (versionKey != null)
				{
					object dbServer = versionKey.GetValue("DBServer");
					
					if (dbServer != null)
					{
						server = dbServer.ToString();
					}
				}

				if (server.Length > 0)
				{
					LogMessage("[Controller.GetTalkServer] TalkStation Server:" + server, Common.LOG_LEVEL.Debug);
				}
				else
				{
					LogMessage("[Controller.GetTalkServer] TalkStation server registry entry not found.", Common.LOG_LEVEL.Debug);
				}

				talkServer = server;
			}

			return talkServer;
			// Cache the value.  This has been known to cause registry access problems and
			// GetTalkAccessions can be called very often, when all we need to do is 
			// check against a string.
		}

		/// <summary>
		/// This method should be used after an OpenReport call is made that has multiple
		/// accessions supplied.  Typically the accession that was actually reported has
		/// to be opened first and then the remainder of the accessions can be added.
		///
		///!!VERY BAD METHOD!!
		/// </summary>
		private static int GetFirstReportedIndex(ArrayList accessions)
		{
			LogMessage("[Controller.GetFirstReportedIndex] Getting The First Reported Accession Value.", Common.LOG_LEVEL.Debug);

			if (tsApplication == null)
			{
				LogMessage("[Controller.GetFirstReportedIndex] tsApplication Not Initialized.", Common.LOG_LEVEL.Error);
				return -1;
			}

			// Complete and NA count as "reported" here, so LoadCreateReport sends those orders to
			// OpenReport, which then starts a new report for them.
			for (int i = 0; i < accessions.Count; i++)
			{
				string accession = StripVACoding((string) accessions[i]);
					string accessionStatus = tsApplication.get_OrderStatus(accession);

					LogMessage("[Controller.GetFirstReportedIndex] Accession:" + accession +
								"  Status:" + accessionStatus, Common.LOG_LEVEL.Debug);

					if (accessionStatus == "Reported" || accessionStatus == "Reported(P)" ||
						accessionStatus == "Complete" || accessionStatus == "NA")
					{
						return i;
					}
			}
				
			return -1;
		}

		/// <summary>
		/// This method will strip the accessions prefix from the VA
		/// talkstation integration.
		/// </summary>
		/// <param name="accession"></param>
		/// <returns></returns>
		public static string StripVACoding(string accession)
		{
			LogMessage("[Controller.StripVACoding] Strip VA Coding Started.", Common.LOG_LEVEL.Debug);
			string retCode;

			//only strip the va coding if this is a va site
			if (VASite)
			{
				LogMessage("[Controller.StripVACoding] VA Site Detected.", Common.LOG_LEVEL.Debug);

				//These accessions are now always of the form xx-aaaa...a
				retCode = accession.Substring(VAStripLength, accession.Length - VAStripLength);
                
				// Only the first accession seen keeps its prefix. DiscardReport clears it back to
				// empty after a VA discard so that the next accession can set it again.
				if (VACharsStripped == "")
				{
					VACharsStripped = accession.Substring(0, VAStripLength);
				}

				LogMessage("[Controller.StripVACoding] OldAccess:" + accession + "  NewAccession:" + retCode, Common.LOG_LEVEL.Debug);
			}
			else
			{
				LogMessage("[Controller.StripVACoding] VA Site NOT Detected.", Common.LOG_LEVEL.Debug);
				retCode = accession;
			}

			return retCode;
		}

		private static bool IsAccessionLoaded(string accession)
		{
			LogMessage("[Controller.IsAccessionLoaded] Check For Loaded Accession Started.", Common.LOG_LEVEL.Debug);
			// Starts at 1, as GetTalkAccessions does.
			for (int i = 1; i <= tsApplication.CountOrders; i++)
			{
				if (tsApplication.get_Order(i) == accession)
				{
					LogMessage("[Controller.IsAccessionLoaded] Accession:" + accession + "  Loaded:TRUE", Common.LOG_LEVEL.Debug);
					return true;
				}
			}

			LogMessage("[Controller.IsAccessionLoaded] Accession:" + accession + "  Loaded:FALSE", Common.LOG_LEVEL.Debug);
			return false;
		}

		/// <summary>
		/// Set the visibility of TalkStation.
		/// </summary>
		/// <param name="visible">
		/// True for visible, false to hide.
		/// </param>
		private static bool SetVisibility(bool visible)
		{
			LogMessage("[Controller.SetVisibility] Setting TalkStation Visibility.  Value:" + visible.ToString(), Common.LOG_LEVEL.Debug);

			if (tsApplication != null)
			{
				// Every visibility change also sets AlwaysOnTop to true, which overrides the false
				// set by SetupApplication.
				tsApplication.Visible = visible;
				tsApplication.AlwaysOnTop = true;

				if (VisibilityChanged != null)
				{
					VisibilityChanged();
				}
			}
			else
			{
				LogMessage("[Controller.SetVisibility] Not Initialized.", Common.LOG_LEVEL.Error);
				return false;
			}

			return true;
		}

		#endregion

		#region Private Utility Section

		[System.Diagnostics.DebuggerStepThrough]
		private static void LogMessage(string message)
		{
			LogMessage(message, null, Common.LOG_LEVEL.Info);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private static void LogMessage(string message, Common.LOG_LEVEL logLevel)
		{
			LogMessage(message, null, logLevel);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private static void LogMessage(string message, Exception exception, Common.LOG_LEVEL logLevel)
		{
			bool storeErrorMessage = false;

			if (exception != null)
			{
				// Any logged exception, even at Debug level, replaces LastException.
				lastException = exception;
			}

			// Warning, Error and Fatal messages also become ErrorMessage. Debug falls back to Info
			// when Debug is disabled, so debug text can appear in Info logs.
			switch (logLevel)
			{
				case Common.LOG_LEVEL.Debug:
					if (log.IsDebugEnabled)
					{
						log.Debug(message, exception);
					}
					else
					{
						log.Info(message, exception);
					}
					break;
				case Common.LOG_LEVEL.Error:
					storeErrorMessage = true;
					if (log.IsErrorEnabled)
					{
						log.Error(message, exception);
					}
					else
					{
						log.Info(message, exception);
					}
					break;
				case Common.LOG_LEVEL.Info:
					log.Info(message, exception);
					break;
				case Common.LOG_LEVEL.Fatal:
					storeErrorMessage = true;
					if (log.IsFatalEnabled)
					{
						log.Fatal(message, exception);
					}
					else
					{
						log.Info(message, exception);
					}
					break;
				case Common.LOG_LEVEL.Warning:
					storeErrorMessage = true;
					if (log.IsWarnEnabled)
					{
						log.Warn(message, exception);
					}
					else
					{
						log.Info(message, exception);
					}
					break;
			}
			
			if (storeErrorMessage)
			{
				errorMessage = message;
			}
		}

		private static void LogErrorMessage(uint talkErrorCode)
		{
			string strError;

			switch (talkErrorCode)
			{
				case 0x80050001:
					strError = "Order Not Reported.";
					break;
				case 0x80050002:
					strError = "Order Already Reported.";
					break;
				case 0x80050003:
					strError = "No Attending.";
					break;
				case 0x80050004:
					strError = "Invalid Order.";
					break;
				case 0x80050005:
					strError = "One Or More Invalid Orders.";
					break;
				case 0x80050006:
					strError = "No Report.";
					break;
				case 0x80050007:
					strError = "No User Logged In.";
					break;
				case 0x80050010:
					strError = "System Preference User Problem.";
					break;
				case 0x80050011:
					strError = "User Is Already Logged On.";
					break;
				case 0x80050012:
					strError = "Invalid Order Patient.";
					break;
				case 0x80050013:
					strError = "No Attending User Assigned.";
					break;
				case 0x80050014:
					strError = "Invalid Accession Type.";
					break;
				case 0x80050015:
					strError = "Invalid User Type.";
					break;
				case 0x80050016:
					strError = "No Report Order.";
					break;
				case 0x80050017:
					strError = "No Section Found.";
					break;
				case 0x80050020:
					strError = "Report Pending Send To The RIS.";
					break;
				case 0x80050021:
					strError = "Unable To Connect.";
					break;
				case 0x80050022:
					strError = "Bad Status.";
					break;
				case 0x80050023:
					strError = "User Not Authorized To Signoff Report.";
					break;
				case 0x80050024:
					strError = "User Not Authorized To Open.";
					break;
				case 0x80050025:
					strError = "User Not Authorized To Delete.";
					break;
				case 0x80050026:
					strError = "User Not Authorized To Reassign.";
					break;
				case 0x80050027:
					strError = "User Not Assigned.";
					break;
				case 0x80050030:
					strError = "Shared Path Not Found.";
					break;
				case 0x80050032:
					strError = "Invalid Login.";
					break;
				case 0x80050033:
					strError = "Invalid Login.";
					break;
				case 0x80050034:
					strError = "Error Wtih Multiple Logons.";
					break;
				case 0x80050035:
					strError = "Server Error.";
					break;
				case 0x80050036:
					strError = "Error With Shared Path.";
					break;
				case 0x80050037:
					strError = "No Autdio Path Specified.";
					break;
				case 0x80050040:
					strError = "Invalid User Type.";
					break;
				case 0x80050041:
					strError = "Error With Speaker.";
					break;
				case 0x80050042:
					strError = "Bad Event.";
					break;
				case 0x80050043:
					strError = "Error in Method.";
					break;
				case 0x80050044:
					strError = "Error Getting Property.";
					break;
				case 0x80050045:
					strError = "Error Setting Property.";
					break;
				case 0x80050046:
					strError = "Unable To Activate Server.";
					break;
				case 0x80050047:
					strError = "Opened By Another User.";
					break;
				case 0x80050050:
					strError = "Not Configured For Digital Dictation.";
					break;
				case 0x80050051:
					strError = "User Not Authorized To Signoff Digital.";
					break;
				case 0x80050052:
					strError = "User Not Authorized To Signoff Text.";
					break;
				case 0x80050053:
					strError = "Invalid Procedure Code.";
					break;
				case 0x80050054:
					strError = "Invalid Procedure Codes.";
					break;
				case 0x80050055:
					strError = "Unable To Save Empty Report.";
					break;
				case 0x80050056:
					strError = "Unable To Save Without An Assigned Attending.";
					break;
				case 0x80050057:
					strError = "Error Saving Recording.";
					break;
				case 0x80050060:
					strError = "Error Closing Recording.";
					break;
				case 0x80050061:
					strError = "Unable To Activate SpeechMike.";
					break;
				case 0x80050062:
					strError = "No Active Form.";
					break;
				case 0x80050063:
					strError = "Invalid Mode.";
					break;
				case 0x80050064:
					strError = "Invalid Socket State.";
					break;
				case 0x80050065:
					strError = "Not An NT User.";
					break;
				case 0x80050066:
					strError = "Recovery Is Missing A Field.";
					break;
				case 0x80050067:
					strError = "User Not Authorized To Signoff Corrections.";
					break;
				case 0x80050070:
					strError = "No Report Definition.";
					break;
				case 0x80050071:
					strError = "Canceled By User.";
					break;
				case 0x80050072:
					strError = "Error Signing Report.";
					break;
				case 0x80050073:
					strError = "Error logging in with no department.";
					break;
				case 0x80050075:
					strError = "Error signing off report. Sign off is disabled.";
					break;
				case 0x80050076:
					strError = "Trying to sign off when there is no text in the report.";
					break;
				case 0x80050077:
					strError = "Error signing off report with invalid ICD9 codes.";
					break;
				case 0x80050078:
					strError = "Error signing off Mammography report with no BI-RADS codes.";
					break;
				case 0x80050079:
					strError = "Talkstation component(s) are not licenced.";
					break;
				case 0x8005007A:
					strError = "Error creating a temporary report";
					break;
				case 0x8005007B:
					strError = "Error opening a report saved with audio";
					break;
				case 0x8005007C:
					strError = "Order is pending. Cannot dictate upon a pending order.";
					break;
				// 0xFFFFFFFF is -1 after the cast to uint and is reported as a speech engine start
				// failure.
				case 0xFFFFFFFF:
					strError = "Unable To Start Speech Engine.";
					break;
				default:
					strError = "Unknown Error:" + talkErrorCode;
					break;
			}

			LogMessage(strError, Common.LOG_LEVEL.Error);
		}

		#endregion
	}
}
