using System.Security.Cryptography.X509Certificates;

namespace ZenlaDex.Authentication.Common
{
	/// <summary>
	/// Interface for the Smart Card Utility functions.
	/// </summary>
	public interface ISmartCardUtilities
	{
		/// <summary>
		///		Gets the loaded certificates.
		/// </summary>
		X509CertificateCollection MyCertificates { get; }

		/// <summary>
		///		Refresh the certificates loaded.
		/// </summary>
		void RefreshCertificates();

		/// <summary>
		///		Show splash screen.
		/// </summary>
		void ShowSplash();

		/// <summary>
		///		Stop showing splash screen.
		/// </summary>
		void StopSplash();
	}
}
