using log4net;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZenlaDex.Authentication.Common
{
  /// <summary>
  /// Class that provides Smart Card Utility functions.
  /// </summary> 
  /// 
  public class SmartCardUtilities : ISmartCardUtilities
	{
		#region Fields

		/// <summary>
		///		Class variable for logging.
		/// </summary> 
		private static readonly ILog log = 
			LogManager.GetLogger("ZenlaDex.Authentication.Common.SmartCardUtilities");
		
		/// <summary>
		/// Provider and flag passed to CertOpenStore so that "MY" opens the current user's personal
		/// system store.
		/// </summary>
		private const	int					CERT_STORE_PROV_SYSTEM			= 10;
		private const	int					CERT_SYSTEM_STORE_CURRENT_USER	= 0x00010000;
		private static	SmartCardPinForm	splashScreenForm				= null;
		private			X509CertificateCollection	myCertificates;

		#endregion // Fields

		#region Methods

		/// <summary>
		/// Returns the single typed instance of this interface.
		/// </summary>
		/// <remarks>
		/// This property will never return <see langword="null" />. All other members of this
		/// class should be called like this <c>SmartCardUtilities.Instance.Method()</c>.
		/// </remarks>
		public static ISmartCardUtilities Instance { get; private set; }

		[DllImport("CRYPT32",EntryPoint="CertOpenStore",CharSet=CharSet.Unicode,SetLastError=true)] 
		public static extern IntPtr  CertOpenStore(int storeProvider, int encodingType, int hcryptProv, int flags, String pvPara); 			
		[DllImport("CRYPT32",EntryPoint="CertEnumCertificatesInStore",CharSet=CharSet.Unicode,SetLastError=true)] 
		public static extern IntPtr CertEnumCertificatesInStore(IntPtr storeProvider, IntPtr prevCertContext);
		[DllImport("CRYPT32",EntryPoint="CertCloseStore",CharSet=CharSet.Unicode,SetLastError=true)] 
		public static extern bool CertCloseStore(IntPtr storeProvider, int flags); 		

		/// <summary>
		/// The static constructor runs once per AppDomain, so Instance is set before any member is
		/// reached and is never null.
		/// </summary>
		static SmartCardUtilities()
		{
			// Instantiate the singleton here to ensure it is evaluated only once (i.e., thread-safe)
			Instance = new SmartCardUtilities();
		}
		#endregion

		#region Constructors
		#endregion // Constructors

		#region Properties

		/// <summary>
		///		Property gets the loaded certificate if any.
		/// </summary>
		public X509CertificateCollection MyCertificates
		{
			get
			{
				// An empty collection is treated like an unloaded one, so each read re-queries the
				// store until at least one certificate is found.
				return (myCertificates == null || myCertificates.Count == 0)? GetCertificates(): myCertificates;
			}
		}

		#endregion
		#region Methods
		/// <summary>
		///		Get the certificates from the certificate store.
		/// </summary>
		private X509CertificateCollection GetCertificates()
		{
			try
			{
				// The existing collection is reused, so certificates found by an earlier call stay
				// in it and new ones are appended after them.
				if( myCertificates == null )
					this.myCertificates = new X509CertificateCollection();
			
				log.Debug("GetCertificates: Attempting to open certificate store.");

				IntPtr store = CertOpenStore(CERT_STORE_PROV_SYSTEM, 0, 0, CERT_SYSTEM_STORE_CURRENT_USER, "MY"); 
				IntPtr cert  = CertEnumCertificatesInStore(store, System.IntPtr.Zero); 
				
				log.Debug("GetCertificates: got the certificates in the certificate store.");

				int i = 0;
				// Each call passes the previous context, and CertEnumCertificatesInStore returns
				// IntPtr.Zero after the last certificate, which ends the loop.
				while(cert != System.IntPtr.Zero) 
				{ 
					this.myCertificates.Insert(i++, new X509Certificate(cert));
					cert = CertEnumCertificatesInStore(store, cert); 
				} 
				CertCloseStore(store, 0); 
				log.Debug("GetCertificates: Certificate store was successfully closed");
			}
			catch (Exception ex)
			{
				log.Error("GetCertificates: Could not get certificates from the certificate store.  Cannot login.", ex);
				// The caller gets a plain Exception with a fixed message; the original exception
				// is only in the log.
				throw new Exception("Could not get certificates from the certificate store.  Cannot login.");
			}

			return this.myCertificates;
		}
		
		/// <summary>
		///		Return certificate base on index.
		/// </summary>
		private X509Certificate this[int index]
		{ 
			get 
			{
				return (index < 0 || index >= this.myCertificates.Count)? null: this.myCertificates[index];
			}
		}

		/// <summary>
		///		Refresh the certificates loaded.
		/// </summary>
		public void RefreshCertificates()
		{
			if( this.myCertificates != null )
				this.myCertificates = null;

			// Setting the field to null first makes GetCertificates start a new collection instead
			// of appending to the old one.
			this.myCertificates = GetCertificates();
		}

		/// <summary>
		///		Show splash screen.
		/// </summary>
		public void ShowSplash()
		{
			// The form is static and shared, so repeated calls show the same window instead of
			// stacking new ones.
			if( splashScreenForm == null )
				splashScreenForm  = new SmartCardPinForm(false);
			
			log.Debug("ShowSplash: Showing splash screen.");

			splashScreenForm.Show();
			// Pumps pending messages so the form paints before the caller goes on with blocking
			// work on the UI thread.
			Application.DoEvents();

			return;
		}

		/// <summary>
		///		Stop showing splash screen.
		/// </summary>
		public void StopSplash()
		{
			if( splashScreenForm != null )
			{
				log.Debug("StopSplash: Closing splash screen.");
				splashScreenForm.Hide();
				splashScreenForm.Dispose();
				// Clearing the field lets the next ShowSplash create a new form instead of using a
				// disposed one.
				splashScreenForm = null;
			}
			return;
		}
		#endregion // Methods
	}
}
