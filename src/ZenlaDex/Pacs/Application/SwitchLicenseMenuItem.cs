/*
 * A menu item that, when clicked, passes its license type and key, fixed at construction, to the
 * handler given to its constructor.
 */
using System.Windows.Forms;
using LanguageResources = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.Pacs.Application
{
	internal class SwitchLicenseMenuItem : MenuItem
	{
		public delegate void SwitchLicenseEvent(string LicenseType, string LicenseKey);

		private event SwitchLicenseEvent switchLicenseEvent;
		private readonly string licenseType;
		private readonly string licenseKey;

		public SwitchLicenseMenuItem(string caption, string licenseType, string licenseKey, SwitchLicenseEvent eventHandler) : base(caption)
		{
			this.licenseType = licenseType;
			this.licenseKey = licenseKey;

			Click += new System.EventHandler(SwitchLicenseMenuItem_Click);
			switchLicenseEvent += eventHandler;
		}

		private void SwitchLicenseMenuItem_Click(object sender, System.EventArgs e)
		{
			// The handler is added in the constructor, so the event always has that subscriber
			// when clicked.
			switchLicenseEvent(licenseType, licenseKey);
		}
	}
}
