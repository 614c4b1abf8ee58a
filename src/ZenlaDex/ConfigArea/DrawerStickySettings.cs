/*
 * Holds one drawer's remembered drawer, tab and sub-tab names and its active flag as public
 * fields, and converts them to and from XML through SerializationHelper.
 */
using System;
using ZenlaDex.Xml.Serialization;
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class DrawerStickySettings
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PreferenceConfigStickySettings));
		public string DrawerName = "";
		public string TabName = "";
		public string SubTabName = "";
		public bool Active = false;

		public string ToXmlString()
		{			
			try
			{
				return SerializationHelper.ToXml(this);
			}
			catch (Exception e)
			{
				log.Error(
					string.Format("{0} Couldn't serialize DrawerStickySettings.", "ToXmlString(): "), e);
			}

			return string.Empty;
		}

		/// <summary>
		/// Copies the four fields from the parsed XML into this instance. Null or empty input, a
		/// result of another type, or a thrown exception leaves the instance unchanged; an
		/// exception is also logged.
		/// </summary>
		public void FromXmlString(string xmlString)
		{
			if (string.IsNullOrEmpty(xmlString))
				return;

			try
			{
				var deserialized = SerializationHelper.FromXml(typeof(DrawerStickySettings), xmlString) as DrawerStickySettings;

				if (deserialized == null)
					return;

				this.Active = deserialized.Active;
				this.DrawerName = deserialized.DrawerName;
				this.TabName = deserialized.TabName;
				this.SubTabName = deserialized.SubTabName;
			}
			catch (Exception e)
			{
				log.Error(
					string.Format("{0} Problem Deserializing from string.", "FromXmlString(): "), e);
			}
		}
	}
}
