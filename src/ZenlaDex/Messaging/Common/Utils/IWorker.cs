namespace ZenlaDex.Messaging.Common.Utils
{
	using System;

	public interface IWorker
	{
		// Starts the work thread
		void Start();

		// Requests that the work thread stop, returns immediately
		void Stop();


		event WorkerExceptionHandler UnhandledExceptionOccurred;

		event WorkerStateChangedHandler Stopped;

		event WorkerStateChangedHandler StopRequested;


		bool IsStarted { get; }

		bool IsStopping { get; }

		bool IsStopped { get; }
	}




	public delegate void WorkerExceptionHandler(AbstractWorker worker, Exception ex);

	public delegate void WorkerStateChangedHandler(AbstractWorker worker);
}
