namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	using System.Xml.XPath;
	using System.Drawing;
	

	/// <summary>
	/// This is a container class to hold a PluginInfo.ButtonBitmap, PluginInfo.ButtonTooltip, PluginInfo.FeatureID, and PluginInfo.PluginID.
	/// Only contains data types so no alterations to this class are/ should be required.
	/// </summary>
	public class PluginInfo
	{
		// Members to support structure
		private Bitmap buttonBitmap;
		private string buttonTooltip;
		private int featureID;
		private string pluginID;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public PluginInfo()
		{
		}

		/// <summary>
		/// Sets and gets the private member buttonBitmap;
		/// </summary>
		public Bitmap ButtonBitmap
		{
			set 
			{
				buttonBitmap = value; 
			}
			get
			{
				return buttonBitmap; 
			}
		}

		/// <summary>
		/// Sets and gets the private member buttonTooltip;
		/// </summary>
		public string ButtonTooltip
		{
			set 
			{
				buttonTooltip = value; 
			}
			get
			{
				return buttonTooltip; 
			}
		}

		/// <summary>
		/// Sets and gets the private member featureID;
		/// </summary>
		public int FeatureID
		{
			set 
			{
				featureID = value; 
			}
			get
			{
				return featureID; 
			}
		}

		/// <summary>
		/// Sets and gets the private member pluginID;
		/// </summary>
		public string PluginID
		{
			set 
			{
				pluginID = value;
			}
			get
			{
				return pluginID; 
			}
		}
	}  // PluginInfo

}  // namespace
