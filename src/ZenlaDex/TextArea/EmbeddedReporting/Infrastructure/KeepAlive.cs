namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Threading;
	using log4net;

	/// <summary>
	/// Process-wide singleton that restarts listed processes once they no longer appear by name.
	/// The process list is an ArrayList shared with the watcher thread and guarded by its SyncRoot.
	/// </summary>
	public class KeepAlive
	{
		private static readonly KeepAlive Instance = new KeepAlive();
		private static readonly ILog Log = LogManager.GetLogger(typeof (KeepAlive));
		private Thread _keepAliveThread;
		/// <summary>
		/// Polling period in milliseconds. SetInterval can change it at any time, and a new value
		/// takes effect after the current sleep.
		/// </summary>
		private int _interval = 500;
		private readonly ArrayList _processes = new ArrayList();
		/// <summary>
		/// Volatile so the watcher thread sees Stop's write. Start checks and sets it under _startLock.
		/// </summary>
		private volatile bool _threadRunning;
		private readonly object _startLock = new object();

		private KeepAlive() 
		{
		}

		/// <summary>
		/// Returns an instance of the KeepAlive object
		/// </summary>
		/// <returns>KeepAlive instance</returns>
		public static KeepAlive GetInstance()
		{
			return Instance;
		}

		/// <summary>
		/// Adds a process to the KeepAlive. KeepAlive monitors the state of all the processes it has got in its list and makes sure    
		/// those processes keep running.
		/// </summary>
		/// <param name="name">The name of the process without path</param>
		/// <param name="path">The path of the process without the name</param>
		/// <returns>True if the process is added, false if not</returns>
		public bool AddProcess(String name, String path)
		{
			Log.Info("adding process - Name = " + name + " - Path = " + path);

			// Path is stored but never used. Restarting relies on Name alone being resolvable.
			var process = new KeepAliveProcess {Name = name, Path = path};

			// The friendly name is the part before the last dot, e.g. "viewer.exe" gives "viewer",
			// which is the form GetProcessesByName expects.
			int i = name.LastIndexOf(".");

			// Rejects names with no dot or with a leading dot (".exe"). A null name throws here
			// after the log call.
			if (i < 1)
			{
				return false;
			}
		
			process.Friendlyname = name.Substring(0, i);
			bool found = false;

			lock (_processes.SyncRoot)
			{
				for (i = 0; i < _processes.Count; i++)
				{
					// Default struct equality compares all three fields, so the same name with a
					// different path counts as a new entry.
					if (((KeepAliveProcess) _processes[i]).Equals(process))
					{
						found = true;
					}
				}

				if (!found)
				{
					_processes.Add(process);
					Log.Info("process added");
				}
				else
				{
					Log.Info("process not added - allready present");
				}
			}

			// Returns true for a duplicate as well. The result only means the name had a usable
			// extension.
			return true;
		}

		/// <summary>
		/// Adds a process to the KeepAlive. KeepAlive monitors the state of all the processes it has got in its list and makes sure    
		/// those processes keep running.
		/// </summary>
		/// <param name="name">The name of the process without path</param>
		/// <returns>True if the process is added, false if not</returns>
		public bool AddProcess(String name)
		{
			return AddProcess(name, null);
		}

		/// <summary>
		/// Clears the process list
		/// </summary>
		public void ClearProcesses()
		{
			Log.Info("_processes cleared");
			lock (_processes.SyncRoot)
			{
				_processes.Clear();
			}
		}

		/// <summary>
		/// Starts the KeepAlive thread. From now on for each at the interval (default 0.5 seconds) it checks if the processes in 
		/// the intern process list are currently running. If a process is down the KeepAlive will try to start it.
		/// </summary>
		public void Start()
		{
			lock (_startLock)
			{
				if (!_threadRunning)
				{
					if (_keepAliveThread != null)
					{
						_keepAliveThread.Join();
					}

					_threadRunning = true;
					// The thread is a foreground thread, so a running loop keeps the process alive
					// until Stop is called.
					ThreadStart threadStart = CheckProcesses;

					_keepAliveThread = new Thread(threadStart);
					_keepAliveThread.Start();
				}
			}
		}

		/// <summary>
		/// Stops the KeepAlive thread - and all the processes in the list of the KeepAlive instance.
		/// </summary>
		public void Stop()
		{
			// Clearing the flag ends the loop after its current sleep, but the thread is not
			// joined. A check already in progress can restart a process that is killed just below.
			_threadRunning = false;

			lock (_processes.SyncRoot)
			{
				for (int i = 0; i < _processes.Count; i++)
				{
					// Kills every process with a matching friendly name, including ones this class
					// never started. An exception from Kill is logged, and the others are still killed.
					KillProcess((KeepAliveProcess) _processes[i]);
				}
			}
		}

		/// <summary>
		/// Sets the KeepAlive thread interval in milliseconds
		/// </summary>
		public void SetInterval(int interval)
		{
			_interval = interval;
		}

		private void CheckProcesses()
		{
			Log.Info("CheckProcesses loop started");

			while(_threadRunning)
			{
				// A snapshot is taken under the list lock, so AddProcess or ClearProcesses on
				// another thread cannot change it mid-iteration.
				object[] snapshot;
				lock (_processes.SyncRoot)
				{
					snapshot = _processes.ToArray();
				}

				for (int i = 0; i < snapshot.Length; i++)
				{
					CheckProcess((KeepAliveProcess) snapshot[i]);
				}

				Thread.Sleep(_interval);
			}
			
			Log.Info("CheckProcesses loop ended");
		}

		private static void CheckProcess(KeepAliveProcess process)
		{
			try
			{
				// Any process with the same name counts as alive, whoever started it.
				Process[] p = Process.GetProcessesByName(process.Friendlyname);

				foreach (Process t in p)
				{
					t.Dispose();
				}

				if (p.Length < 1)
				{
					Log.Info("process " + process.Name + " down - restarting...");
					// Started by Name only, with no path, so it has to be resolvable through the
					// usual shell lookup.
					using (Process.Start(process.Name))
					{
					}
				}
			}
			catch(Exception e)
			{
				// Only the message is logged. A process that keeps failing to start is retried and
				// logged on every interval.
				Log.Error(e.Message);
			}
		}

		private static void KillProcess(KeepAliveProcess process)
		{
			Process[] p = Process.GetProcessesByName(process.Friendlyname);

			foreach (Process t in p)
			{
				try
				{
					t.Kill();
				}
				catch (Exception e)
				{
					Log.Error(e.Message);
				}
			}
		}

		private struct KeepAliveProcess
		{
			public string Friendlyname;
			public string Name;
			public string Path;
		}
	}
}
