// Stand-in for the application server's admin configuration service with the display configuration the image
// area reads at login (AdminConfigService.GetDisplayConfigData): the toolbars, feature groups and buttons of
// data/displayconfig.xml, always sent with the current time as its timestamp.
using System;
using System.IO;
using ZenlaDex.Cache;

namespace AppServer
{
	public partial class AdminConfigHandler
	{
		private readonly string file;

		public string GetDisplayConfigData(ref TimestampMetadata timestamp)
		{
			timestamp = new TimestampMetadata { Timestamp = DateTime.Now };
			return File.ReadAllText(file);
		}
	}
}
