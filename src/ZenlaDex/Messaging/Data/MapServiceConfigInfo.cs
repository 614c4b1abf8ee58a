/*
 * Hostname and port of a map service.
 */
namespace ZenlaDex.Messaging.Data
{
	public struct MapServiceConfigInfo
	{
		#region Constants
		/// <summary>
		/// Marker values for an unknown host or port; a default struct holds null and 0 instead,
		/// not these markers.
		/// </summary>
		public const string UnknownHostname = "";
		public const int UnknownPort = -1;
		#endregion

		#region Public Variables
		public string Hostname;
		public int Port;
		#endregion

		public MapServiceConfigInfo(string hostname, int port)
		{
			Hostname = hostname;
			Port = port;
		}
	}
}
