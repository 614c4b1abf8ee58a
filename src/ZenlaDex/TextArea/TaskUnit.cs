using ZenlaDex;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data.Task;



namespace ZenlaDex.TextArea
{
	/// <summary>
	/// This class is used to watch for pending webservice requests.
	/// This is needed when using the textarea.i.e. watch to know when are the services down from being used
	/// so the user can continue.
	/// </summary>
	public class TaskUnit : ITaskUnit
	{
		/// <summary>
		/// Guards pendingRequests; events are raised while the lock is held, so handlers run inside
		/// it.
		/// </summary>
		private readonly object objLock =new object();
        private static readonly log4net.ILog log = LogManager.GetLogger("TaskUnit");
		private int pendingRequests;

		public delegate void SearchCompleteDelegate();
		public event SearchCompleteDelegate searchComplete;

		public delegate void SearchStartedDelegate();
		public event SearchStartedDelegate searchStarted;


		public void ResetRequest()
		{
			lock (this.objLock)
			{
				log.Debug("ResetRequest()");
				// Clears the count without raising searchComplete.
				this.pendingRequests = 0;
			}
		}
		/// <summary>
		/// When starting a webservice increase the totalrequests
		/// and present upon any component that subscribed to the searchStarted that the taskUnit is currently busy.
		/// The search Started snd SearchComplete are delgates used for layering purposes
		/// i.e. should not work directly with the PresentationLayer
		/// </summary>
		public void AddRequest()
		{
			lock (this.objLock)
			{
				this.pendingRequests++;
				if (this.searchStarted != null)
				{
					// Raised for every added request, not only the first one.
					this.searchStarted();
				}
			}
		}

		/// <summary>
		/// When an webservice is done then decrement the totalrequests.
		/// If no more request, notify any components that are busy taking notice of the taskunit's status.
		/// </summary>
		public void RemoveRequest()
		{
			lock (this.objLock)
			{
				// Unbalanced removals can drive the count below zero; the <= test still reports
				// completion in that case.
				this.pendingRequests--;
				// Fires only once nothing is pending, so overlapping requests report completion a
				// single time.
				if (this.searchComplete != null && this.pendingRequests <= 0)
				{
					this.searchComplete();
				}
			}
		}


	}
}
