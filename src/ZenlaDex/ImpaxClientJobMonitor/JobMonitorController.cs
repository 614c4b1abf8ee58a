/*
 * Connects the job monitor view and model. Initialize creates both, routes the view's refresh
 * requests to the model's GetCurrentCounts and routes the model's in-progress and failed count
 * events back to the view. Count updates may arrive off the UI thread, so they are marshalled with
 * BeginInvoke and dropped once ShutDown has run.
 */
using ZenlaDex.Framework;

namespace ZenlaDex.ImpaxClientJobMonitor
{
	/// <summary>
	/// Controller class for the ImpaxClient JobMonitor MenuItem.
	/// </summary>
	public class JobMonitorController : BaseController
	{
		private JobMonitorView jobMonitorView;
		private JobMonitorModel jobMonitorModel;
		/// <summary>
		/// viewLock guards viewShutDown. ShutDown sets the flag under the lock before disposing the
		/// view, so no update starts once disposal has begun.
		/// </summary>
		private readonly object viewLock = new object();
		private bool viewShutDown;

		/// <summary>
		/// Gets the JobMonitorView
		/// </summary>
		public JobMonitorView View
		{
			get { return jobMonitorView; }
		}

		public override bool Initialize()
		{
			jobMonitorView = new JobMonitorView();
			jobMonitorView.Name = "jobMonitorView";
			lock (viewLock)
			{
				viewShutDown = false;
			}
			// The handler is attached before view.Initialize, which starts the refresh timer that
			// raises this event.
			jobMonitorView.getCurrentCountsEvent += new ZenlaDex.ImpaxClientJobMonitor.JobMonitorView.GetCurrentCounts(jobMonitorView_getCurrentCounts);
			jobMonitorView.Initialize();

			jobMonitorModel = new JobMonitorModel();
			jobMonitorModel.updateHappyCounts += new JobMonitorModel.UpdateJobCounts(jobMonitorModel_updateHappyCounts);
			jobMonitorModel.updateSadCounts += new JobMonitorModel.UpdateJobCounts(jobMonitorModel_updateSadCounts);
			// The model's handlers are attached before Initialize, so counts it reports straight
			// away are not missed.
			jobMonitorModel.Initialize();
			return true;
		}

		public override void ShutDown()
		{
			lock (viewLock)
			{
				viewShutDown = true;
			}
			if (jobMonitorView != null)
			{
				jobMonitorView.ShutDown(); 
				jobMonitorView.Dispose();
			}
			if (jobMonitorModel != null)
			{
				jobMonitorModel.ShutDown();
			}
		}
		public void Refresh()
		{
			if (jobMonitorModel != null)
			{
				jobMonitorModel.GetCurrentCounts();
			}
		}

		private void jobMonitorModel_updateHappyCounts(int happyCount)
		{
			UpdateCount(jobMonitorView.UpdateForHappyCounts, happyCount);
		}

		private void jobMonitorModel_updateSadCounts(int sadCount)
		{
			UpdateCount(jobMonitorView.UpdateForSadCounts, sadCount);
		}

		private void UpdateCount(JobMonitorView.UpdateCountDelegate update, int count)
		{
			lock (viewLock)
			{
				if (viewShutDown)
				{
					return;
				}
				// The lock is held across both the check and BeginInvoke. An update queued this
				// way can still run after disposal, and the view's UpdateFor methods check for
				// that.
				if (jobMonitorView.InvokeRequired)
				{
					jobMonitorView.BeginInvoke(update, new object[] {count});
				}
				else
				{
					update(count);
				}
			}
		}

		private void jobMonitorView_getCurrentCounts()
		{
			jobMonitorModel.GetCurrentCounts();
		}
	}
}
