/*
 * Reads a signing certificate from a smart card through the GemPlusPKCS11 bindings to a PKCS#11
 * (Cryptoki) library, and fills an ImpaxToken with it. PKCS11Initialize must succeed before any
 * instance is built, and PKCS11Finalize clears that shared state. The constructor binds to the
 * first reader slot. Login, Logout and GetToken query CardPresent before touching the card. Login
 * and GetToken then call InitSession, which opens or reuses one session handle, and
 * GetSigningCertificate and LoadCertificateData use that handle. The logged-in flag is static, so
 * every instance sees it, and GetToken signs the token only while it is set.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography; 
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text.RegularExpressions;
using log4net;

using ZenlaDex.Security.Certificates;


// Impax ImpaxToken classes
using ZenlaDex.User.Security.Data;


namespace ZenlaDex.Authentication.SmartCard
{
	public class CryptokiDevice : ISmartCardDevice, IDisposable
	{
		#region -------------------------- Private Data Members ---------------------------

		/// <summary>
		/// Static, so shared by every instance; Login sets it, and Logout, Dispose or a missing card clears it.
		/// </summary>
		private static bool m_loggedIn = false;
		/// <summary>
		/// Set only by a successful C_Initialize in PKCS11Initialize and cleared by PKCS11Finalize;
		/// the constructor throws while it is false.
		/// </summary>
		private static bool m_pkcs11Initialized = false;
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Authentication.SmartCard.CryptokiDevice");

		private uint m_slotID = 0;				// PKCS#11 slot for this smart card device
		/// <summary>
		/// Zero means no session is open; InitSession opens one on demand, and CardPresent resets
		/// the handle to 0 when the card is gone.
		/// </summary>
		private uint m_hSession = 0;			// PKCS#11 session for this smart card device
		private bool disposed = false;

		#endregion -------------------- End Private Data Members ------------------------

		#region -------------------------- Constructors -----------------------------------

		/// <summary>
		/// Uses the PKCS#11 two-call pattern: a null array returns the slot count, then a sized
		/// array is filled. The first argument 0 (tokenPresent false) lists every reader, with or
		/// without a card.
		/// </summary>
		public CryptokiDevice ()
		{
			uint CKR = 0;

			if (m_pkcs11Initialized)
			{
				// Get the number of Smart Card Interface Devices (IFD's) attached to this client
				uint numSlots = 0;
				CKR = GemPlusPKCS11.C_GetSlotList(0, null, ref numSlots);
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					throw new CryptokiDeviceException("Failed to enumerate the attached Smartcard readers. PKCS#11 Error: " + CKR.ToString("x8"));
				}
				if (numSlots <= 0)
				{
					throw new CryptokiDeviceIFDNotFoundException();
				}
 
				// Get the list of slot ID's
				uint[] slotArray = new uint[numSlots];
				CKR = GemPlusPKCS11.C_GetSlotList(0, slotArray, ref numSlots);
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					throw new CryptokiDeviceException("Failed to enumerate the attached Smartcard readers. PKCS#11 Error: " + CKR.ToString("x8"));
				}
				// Only the first slot is kept; with readers reported as {1, 5}, this device binds
				// to slot 1, and a card in slot 5 never counts as present.
				m_slotID = slotArray[0];
			}
			else
			{
				throw new CryptokiDeviceException("PKCS11Initialize must be called prior to creating a CryptokiDevice object.");
			}
		}

		/// <summary>
		/// Dispose ignores its disposing argument, so the finalizer path also calls C_Logout and
		/// C_CloseSession when a session handle is set.
		/// </summary>
		~CryptokiDevice()
		{
			Dispose(false);
		}
		#endregion --------------------- End Constructors ------------------------------------

		#region -------------------------- ImpaxTokenManager Cryptoki SDK helpers ------------------------

		/// <summary>
		/// Repeat calls do nothing while the flag is set; on failure the flag stays false, the code
		/// is logged and a CryptokiDeviceException is thrown.
		/// </summary>
		public static void PKCS11Initialize()
		{
			if (!m_pkcs11Initialized)
			{
				uint CKR = GemPlusPKCS11.C_Initialize(null);
				if (CKR == GemPlusPKCS11.CKR_OK)
				{
					m_pkcs11Initialized = true;
					log.Debug("PKCS11Initialize(): PKCS#11 library initialized.");
				}
				else
				{
					m_pkcs11Initialized = false;
					log.Error("PKCS11Initialize(): Failed to initialize PKCS#11 library. PKCS#11 Error: " + CKR.ToString("x8"));
					throw new CryptokiDeviceException("PKCS#11 library initialization failed.");
				}
			}
		}

		public static void PKCS11Finalize() 
		{
			uint CKR = 0;

			log.Debug("PKCS11Finalize(): Finalizing PKCS#11 library...");
			// Up to five attempts. Success or "not initialized" ends
			// the loop; any other code retries.
			for (int x=0; x < 5; x++)
			{
				CKR = GemPlusPKCS11.C_Finalize(null);
				if (CKR == GemPlusPKCS11.CKR_OK)
				{
					log.Debug("PKCS11Finalize(): PKCS#11 library finalized.");
					break;
				}
				else if (CKR == GemPlusPKCS11.CKR_CRYPTOKI_NOT_INITIALIZED)
				{
					log.Error("PKCS11Finalize(): PKCS#11 library is not initialized.");
					break;
				}
				else
				{
					log.Error("PKCS11Finalize(): Failed to finalize PKCS#11 library. PKCS#11 Error: " + CKR.ToString("x8") + ". Retrying...");
				}
			}

			// Cleared even if all five attempts failed, so a later PKCS11Initialize calls
			// C_Initialize again.
			m_pkcs11Initialized = false;
		}
		#endregion ----------- End ImpaxTokenManager Cryptoki SDK helpers ------------------------


		#region -------------------------- Public Properties ------------------------------

		/// <summary> Determines if a smartcard is present in this client. </summary>
		public bool CardPresent
		{
			// Unlike the constructor, passes tokenPresent 1, so only slots holding a card are
			// listed, and the card counts as present only if m_slotID is among them. Reading this
			// property has side effects: a missing card zeroes the session handle and clears the
			// shared login flag, and an enumeration error clears the flag before throwing.
			get
			{
				uint CKR = 0;
				uint numSlots = 0;

				// Check to make sure a card is in this slot
				CKR = GemPlusPKCS11.C_GetSlotList(1, null, ref numSlots);
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					m_loggedIn = false;
					throw new CryptokiDeviceException("Failed to enumerate the attached Smartcard readers. PKCS#11 Error: " + CKR.ToString("x8"));
				}
				if (numSlots <= 0)
				{
					m_hSession = 0;
					m_loggedIn = false;
					return false;
				}
 
				uint[] slotArray = new uint[numSlots];
				CKR = GemPlusPKCS11.C_GetSlotList(1, slotArray, ref numSlots);
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					m_loggedIn = false;
					throw new CryptokiDeviceException("Failed to enumerate the attached Smartcard readers. PKCS#11 Error: " + CKR.ToString("x8"));
				}

				foreach (uint slotID in slotArray)
				{
					if (slotID == m_slotID)
					{
						return true;
					}
				}

				m_hSession = 0;
				m_loggedIn = false;
				// CKR is CKR_OK at this point, since both enumeration calls succeeded.
				log.Info("CardPresent(): A smartcard was inserted into a different slot from IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
				return false;
			}
		}

		/// <summary> Returns the current User Token ID signed with smart card passed via GetToken or null </summary>
		public string UserId
		{
			// Each read calls GetToken, so it queries the card and signs the token when logged in.
			// Unless SignedContent comes back null, the value read on the next lines replaces the
			// empty string set for FAILURE or WRONG_PIN.
			get
			{
				string userName = null;

				ImpaxToken impaxToken = new ImpaxToken();
				SmartCardDeviceCode returnVal = GetToken(ref impaxToken);
				if ((SmartCardDeviceCode.FAILURE == returnVal) || (SmartCardDeviceCode.WRONG_PIN == returnVal))
				{
					userName = "";
				}
				if ((impaxToken != null) && (impaxToken.SignedContent != null))
				{
					userName = impaxToken.SignedContent.UserId;
				}
				return userName;
			}
		}
		#endregion ---------------------- End Public Properties --------------------------------

		#region -------------------------- Public Methods ---------------------------------

		/// <summary>
		/// Null or empty PINs throw. Otherwise the result is NO_CARD_IN_SLOT, FAILURE when no
		/// session opens, WRONG_PIN, or SUCCESS, and CKR_USER_ALREADY_LOGGED_IN also counts as
		/// SUCCESS.
		/// </summary>
		public SmartCardDeviceCode Login(string smartCardPIN)
		{
			if (smartCardPIN == null)
			{
				throw new ArgumentNullException("CryptokiDevice.Login", "The PIN argument cannot be null.");
			}
			if (smartCardPIN.Length <= 0)
			{
				throw new ArgumentException("CryptokiDevice.Login", "The PIN argument cannot be empty.");
			}
			
			SmartCardDeviceCode returnVal = SmartCardDeviceCode.FAILURE;
			
			if (!CardPresent)
			{
				returnVal = SmartCardDeviceCode.NO_CARD_IN_SLOT;
			}
			else
			{
				if (InitSession())
				{
					// The PIN length is passed as its character count.
					uint CKR = GemPlusPKCS11.C_Login(m_hSession, GemPlusPKCS11.CK_USERTYPE.CKU_USER, smartCardPIN, (uint)smartCardPIN.Length); 
					if (CKR != GemPlusPKCS11.CKR_OK)
					{
						if (CKR == GemPlusPKCS11.CKR_USER_ALREADY_LOGGED_IN)
						{
							log.Debug ("Login(): Attempted to login user that is already logged into smart card in IFD " + m_slotID + ".");
							returnVal = SmartCardDeviceCode.SUCCESS;
						}
						else if (CKR == GemPlusPKCS11.CKR_PIN_INCORRECT)
						{
							log.Info("Login(): Incorrect PIN entered for smart card in IFD " + m_slotID + ".");
							returnVal = SmartCardDeviceCode.WRONG_PIN;
						}
						else
						{
							log.Error("Login(): Failed to Login to Smartcard in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
							returnVal = SmartCardDeviceCode.FAILURE;
						}
					}
					else
					{
						log.Info("Login(): Logged user into smart card in IFD " + m_slotID + ".");
						returnVal = SmartCardDeviceCode.SUCCESS;
					}
				}
			}

			// The static flag follows the latest Login on any instance, so a failed login here
			// clears it for every CryptokiDevice.
			m_loggedIn = (returnVal == SmartCardDeviceCode.SUCCESS);
			return returnVal;
		}
		

		public SmartCardDeviceCode Logout()
		{
			// Cleared before the card check, so the flag is false whatever the outcome.
			m_loggedIn = false;
			SmartCardDeviceCode returnVal = SmartCardDeviceCode.FAILURE;
			if (!CardPresent)
			{
				returnVal = SmartCardDeviceCode.NO_CARD_IN_SLOT;
			}
			else
			{
				uint CKR = GemPlusPKCS11.C_Logout(m_hSession);
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					log.Debug("Logout(): Failed to Logout Smartcard in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
					if (CKR == GemPlusPKCS11.CKR_USER_NOT_LOGGED_IN)
					{
						// Raised only when the library reports no user is logged in; other error
						// codes return FAILURE.
						throw new CryptokiDeviceInvalidLogout();
					}
					else
					{
						returnVal = SmartCardDeviceCode.FAILURE;
					}
				}
				else
				{
					log.Info("Logout(): User logged out from smart card in IFD " + m_slotID + ".");
					returnVal = SmartCardDeviceCode.SUCCESS;
				}
			}
		
			return returnVal;
		}
 

		/// <summary>
		/// A null token is replaced through the ref parameter, and SignedContent is created before
		/// any early return. The UserId and certificate are filled even when not logged in; signing
		/// happens only while m_loggedIn is set.
		/// </summary>
		public SmartCardDeviceCode GetToken(ref ImpaxToken impaxToken)
		{
			if (impaxToken == null)
			{
				impaxToken = new ImpaxToken();
			}

			if (impaxToken.SignedContent == null)
			{
				impaxToken.SignedContent = new ImpaxTokenSignedContent();
			}

			if (!CardPresent)
			{
				log.Error("GetToken(): Unable to GetToken from smart card in IFD " + m_slotID + ". There is no card in the reader.");
				return SmartCardDeviceCode.NO_CARD_IN_SLOT;
			}
			if (!InitSession())
			{
				return SmartCardDeviceCode.FAILURE;
			}

			X509Certificate cert = GetSigningCertificate(); 
			if (cert == null)
			{
				log.Error("GetToken(): Failed to get certificate from smart card in IFD " + m_slotID + ".");
				return SmartCardDeviceCode.FAILURE;
			}
			log.Info("GetToken(): Obtained signing certificate from smart card in IFD " + m_slotID + ".");
			// A subject of "CN=user01, O=Org" yields "user01".
			impaxToken.SignedContent.UserId = GetX509CommonName(cert.Subject);
			impaxToken.UserSigningCertificate = cert;

			if (m_loggedIn)
			{
				log.Debug("GetToken(): Attempting to digitally sign ImpaxToken...");
				SmartCardDSig smartCardDSig = new SmartCardDSig();
				if (smartCardDSig != null)
				{
					log.Info("GetToken(): Digitally signed token using smart card in IFD " + m_slotID + ".");
					if (!(smartCardDSig.SignImpaxToken(impaxToken, cert)))
					{
						return SmartCardDeviceCode.FAILURE;
					}
				}
				else
				{
					log.Error("GetToken(): Failed to create SmartCardDSig object. Unable to sign the Impax Token.");
					return SmartCardDeviceCode.FAILURE;
				}
			}

			return SmartCardDeviceCode.SUCCESS;
		}
		#endregion ------------------- End Public Methods --------------------

		#region ----------------------- Private Methods ---------------------

		/// <summary>
		/// When a handle exists, the session info is queried only to log it. A new session is
		/// opened when there is no handle, or when that query reports CKR_SESSION_HANDLE_INVALID;
		/// any other query error keeps the current handle and returns true.
		/// </summary>
		private bool InitSession()
		{
			uint CKR = 0;

			if (m_hSession != 0)
			{
				GemPlusPKCS11.CK_SESSION_INFO sessionInfo = new GemPlusPKCS11.CK_SESSION_INFO();
				CKR = GemPlusPKCS11.C_GetSessionInfo(m_hSession, ref sessionInfo);
				StringBuilder logMsg = new StringBuilder("InitSession(): Smart card session info for IFD " + m_slotID + ". ");
				logMsg.Append("\tSession state: " + sessionInfo.state.ToString());
				logMsg.Append("\tSession slot ID: " + sessionInfo.slotID.ToString());
				logMsg.Append("\tSession flags: " + sessionInfo.flags.ToString());
				log.Debug(logMsg);
			}

			// Reopens when there is no handle, or when the info query found the handle invalid.
			if (m_hSession == 0 || CKR == GemPlusPKCS11.CKR_SESSION_HANDLE_INVALID)
			{
				log.Info("InitSession(): Opening new session for smart card in IFD " + m_slotID + ".");
				// Only CKF_SERIAL_SESSION is passed, without the read-write flag, so PKCS#11 opens
				// a read-only session with no notify callback.
				CKR = GemPlusPKCS11.C_OpenSession(m_slotID, (uint)GemPlusPKCS11.CKF_SERIAL_SESSION, IntPtr.Zero, IntPtr.Zero, ref m_hSession); 
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					if (CKR == GemPlusPKCS11.CKR_PIN_INCORRECT)
					{
						log.Info("InitSession(): Incorrect PIN entered for Smartcard in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
					}
					else
					{
						log.Error("InitSession(): Failed to open smart card session in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
						// The handle is reset on every open failure except CKR_PIN_INCORRECT,
						// where it is left as it was.
						m_hSession = 0;
					}
					return false;
				}
			}
			return true;
		}

		
		/// <summary>
		/// Searches with a one-attribute template (CKA_CLASS = CKO_CERTIFICATE) and reads at most
		/// 64 handles in a single C_FindObjects call. It returns the first certificate whose
		/// IntendedKeyUsage equals "Digital Signature (80)", or null.
		/// </summary>
		private X509Certificate GetSigningCertificate()
		{
			X509Certificate x509Cert = null;
			GemPlusPKCS11.CK_ATTRIBUTE findTemplate = new GemPlusPKCS11.CK_ATTRIBUTE();

			findTemplate.pValue = IntPtr.Zero;
			try
			{
				uint certificateClass = GemPlusPKCS11.CKO_CERTIFICATE;
				
				findTemplate.type = GemPlusPKCS11.CKA_CLASS;
				// The class value is copied into unmanaged memory so the native search can read
				// it; the finally block frees it.
				findTemplate.pValue = Marshal.AllocHGlobal(Marshal.SizeOf(certificateClass));	// this is allocated in unmanaged memory
				Marshal.StructureToPtr (certificateClass, findTemplate.pValue, true);
				findTemplate.valueLen = (uint)Marshal.SizeOf(certificateClass);
 
				uint CKR = GemPlusPKCS11.C_FindObjectsInit(m_hSession, ref findTemplate, 1);
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					log.Error("GetSigningCertificate(): Failed to initialize FindObjects in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
				}
				else
				{
					uint certObjectMax = 64;
					uint certsFoundCount = 0;
					uint[] certObject = new uint[certObjectMax];

					CKR = GemPlusPKCS11.C_FindObjects(m_hSession, certObject, certObjectMax, ref certsFoundCount);
					if ((CKR != GemPlusPKCS11.CKR_OK) || (certsFoundCount == 0))
					{
						log.Error("GetSigningCertificate(): Failed to find any certificates in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
					}
					else
					{ 
						bool signingCertFound = false;
						for (int x=0;x<certsFoundCount;x++)
						{
							x509Cert = LoadCertificateData(certObject[x]);
							if (x509Cert != null)
							{
								Certificate cert = new Certificate(x509Cert);
								if (cert.IntendedKeyUsage == "Digital Signature (80)")
								{
									log.Debug("GetSigningCertificate(): Found signing certificate in IFD " + m_slotID + ".");
									signingCertFound = true;
									break;
								}
							}
						}
						if (!signingCertFound)
						{
							log.Error("GetSigningCertificate(): No signing certificate found in IFD " + m_slotID + ".");
							// Cleared because x509Cert still holds the last certificate loaded in
							// the loop.
							x509Cert = null;
						}
					}
				}
			}
			catch (ArgumentException e)
			{
				log.Error("GetSigningCertificate(): Failed to load the certificate in " + m_slotID + "." + e.Message);
				x509Cert = null;
			}
			finally
			{
				if (findTemplate.pValue != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(findTemplate.pValue);
				}
				// Runs on every path, including when C_FindObjectsInit failed.
				GemPlusPKCS11.C_FindObjectsFinal(m_hSession);
			}

			return x509Cert;
		}


		/// <summary>
		/// Two-call read of CKA_VALUE: with pValue zero, the first call reports only the length,
		/// for example 1200. A buffer of that size is then allocated and filled by the second call,
		/// copied into a managed array, and parsed as a DER certificate. Any error or a zero length
		/// returns null.
		/// </summary>
		private X509Certificate LoadCertificateData(uint certificateHandle)
		{
			X509Certificate x509Cert = null;

			// Zero is the PKCS#11 invalid handle value, so it is rejected before any library call.
			if (certificateHandle == 0)
			{
				throw new ArgumentException("CryptokiDevice.LoadDERCertificate", "The certificateHandle argument must be a non-zero value.");
			}

			GemPlusPKCS11.CK_ATTRIBUTE certData = new GemPlusPKCS11.CK_ATTRIBUTE();		

			certData.pValue = IntPtr.Zero;
			try
			{
				certData.type = GemPlusPKCS11.CKA_VALUE;
				certData.pValue = IntPtr.Zero;
				certData.valueLen = 0;

				uint CKR = GemPlusPKCS11.C_GetAttributeValue(m_hSession, certificateHandle, ref certData, 1); 
				if (CKR != GemPlusPKCS11.CKR_OK)
				{
					log.Error("LoadCertificateData(): Failed to get the attribute value for certificateHandle " + certificateHandle + " in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
				}
				else if (certData.valueLen > 0)
				{
					certData.pValue = Marshal.AllocHGlobal( (int)certData.valueLen );
					CKR = GemPlusPKCS11.C_GetAttributeValue(m_hSession, certificateHandle, ref certData, 1); 
					if (CKR != GemPlusPKCS11.CKR_OK)
					{
						log.Error("LoadCertificateData(): Failed to load the certificate data for certificateHandle "  + certificateHandle + " in IFD " + m_slotID + ". PKCS#11 Error: " + CKR.ToString("x8"));
					}
					else
					{
						byte[] DERdata = new byte[certData.valueLen];
						Marshal.Copy(certData.pValue, DERdata, 0, (int)certData.valueLen);
						x509Cert = new X509Certificate(DERdata);
					}
				}
			}
			finally
			{
				if (certData.pValue != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(certData.pValue);
				}
			}

			return x509Cert;
		}


		/// <summary>
		/// The lookbehind accepts one or more C, N and = characters, case-insensitively, then takes
		/// everything up to the next comma.
		/// </summary>
		private string GetX509CommonName(string X509Subject)
		{
			// Find the 'CN=' search pattern and get the value following it, up to the next ','. 
			Regex r = new Regex("(?<=C+N+=+)[^,]+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
 
			Match m = r.Match(X509Subject);
			// Returns only the first match; with no CN the failed Match gives an empty string.
			return m.ToString();
		}
 
		#endregion --------- End Private Methods ----------

		#region ------------------------ IDisposable Members ------------------------

		/// <summary>
		/// Suppressing finalization keeps the finalizer from repeating the native logout and close.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
 
 
		// Non-public implementation:
		// Called by both the public Dispose method and ~CryptokiDevice to do the actual disposal.
		protected void Dispose(bool disposing)
		{
			// The disposed guard turns repeat calls into no-ops; the disposing argument is not
			// consulted.
			if(!this.disposed)
			{
				{
					// We usually don't want to keep a smartcard session open after application shuts down
					if (m_hSession > 0)
					{
						log.Debug("Dispose(): Session is open... logging out and closing smart card session.");
						GemPlusPKCS11.C_Logout(m_hSession);
						GemPlusPKCS11.C_CloseSession(m_hSession);
						// The flag is static, so closing this session marks every instance as
						// logged out.
						m_loggedIn = false;
					}

					m_slotID = 0;
					m_hSession = 0;
				}
			}
			disposed = true;
		}
		#endregion -------------------- End of IDisposable Members -------------------------------
	}
}
