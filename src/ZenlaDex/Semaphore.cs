using System;
using System.Threading;

namespace ZenlaDex
{
	/// <summary>
	/// Simple throttling mechanism for applications accessing a single resource.
	/// </summary>
	public class Semaphore
	{
		public Semaphore() : this(1) { }
		public Semaphore(int count)
		{
			if (count < 0) throw new ArgumentException("Semaphore must have a count of at least 0.", "count");
			_count = count;
		}
		/// <summary>
		/// Releases one part of the semaphore.
		/// </summary>
		public void AddOne()
		{
			V();
		}
		/// <summary>
		/// Waits until one part of the semaphore is available and takes it.
		/// </summary>
		public void WaitOne()
		{
			P();
		}
		/// <summary>
		/// Dijkstra's P operation: waits until the count is positive, then decrements it.
		/// </summary>
		public void P()
		{
			lock (this)
			{
				// Loops because another thread may take the count between the Pulse and this
				// thread reacquiring the lock.
				while (_count <= 0)
					Monitor.Wait(this);
				_count--;
			}
		}
		public void V()
		{
			lock (this)
			{
				_count++;
				Monitor.Pulse(this);
			}
		}

		/// <summary>
		/// Does not Pulse, so raising the count here leaves current waiters blocked until the next
		/// V.
		/// </summary>
		public void Reset(int count)
		{
			lock (this) _count = count;
		}
		private int _count;
	}
}
