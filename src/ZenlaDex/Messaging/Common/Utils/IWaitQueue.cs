namespace ZenlaDex.Messaging.Common.Utils
{
	using System;

	public delegate void QueueHandler(IWaitQueue source);

	/// <remarks>Implements System.ICollection since calling code should require no knowledge of the underlying
	/// generic structure unless preferable.</remarks>
	public interface IWaitQueue : System.Collections.ICollection
	{
		// place an element on the back of the queue, will block indefinitely if at capacity waiting for space
		// to become available
		void Enqueue(object element);

		// place an element on the back of the queue, will block for maximum of millisTimeout if at capacity waiting for space
		// to become available
		void Enqueue(object element, int millisTimeout);


		// place an element on the back of the queue, will return immediately but value will be false if at capacity
		// and unable to enqueue
		bool TryEnqueue(object element);

		// remove an element from the front of the queue, will block indefinitely if the queue is empty waiting for
		// an element to be enqueued
		object Dequeue();

		// remove an element from the front of the queue, will block for maximum of millisTimeout if the queue is empty waiting for
		// an element to be enqueued
		object Dequeue(int millisTimeout, out bool objectOnQueue);

		// remove an element from the front of the queue, will return immediately but value will be false if queue is empty
		bool TryDequeue(out object element);

		// check the element at the front of the queue, but do not remove item, will block if queue is currently empty
		// waiting for an element to be enqueued
		object Peek();

		// check the element at the front of the queue, but do not remove item, will block for maximum of millisTimeout if the queue is empty waiting for
		// an element to be enqueued
		object Peek(int millisTimeout, out bool objectOnQueue);

		// check the element at the front of the queue, but do not remove item, return immediately but value will 
		// be false if the queue is empty
		bool TryPeek(out object element);

		// remove all elements from the queue
		void Clear();

		// The maximum number of objects that can exist in the queue at a time
		int MaximumCapacity { get; }


		// The last time at which an object was consumed (via dequeue) from the queue instance
		DateTime LastConsumptionDate { get; }

		event QueueHandler ReachedMaximumCapacity;
	}
}
