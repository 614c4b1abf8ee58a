// Stand-in for the application server's media export service (MediaExportService.asmx), the operations of
// the client's proxy MediaExportWebService (014) that the burn jobs call: the burn jobs the server keeps
// for the client's recorder, and their removal once a local burn has written them.
using System.Collections.Generic;

namespace AppServer
{
	public class MediaExportServiceHandler
	{
		private readonly DataStore data;

		/// <summary>
		/// References of the burn jobs that the client has had removed, in the order they came.
		/// </summary>
		public List<long> RemovedBurnJobs { get; private set; }

		public MediaExportServiceHandler(DataStore data)
		{
			this.data = data;
			RemovedBurnJobs = new List<long>();
		}

		public bool RemoveBurnJobs(long[] burnJobRefs)
		{
			lock (RemovedBurnJobs)
			{
				RemovedBurnJobs.AddRange(burnJobRefs);
			}
			return true;
		}
	}
}
