using System;
using System.Collections;
using System.Threading;

namespace ZenlaDex.Messaging.Common.Utils
{
    /// <summary>
    /// Bounded FIFO ring buffer. m_head is the next item to read, m_tail the next free slot, and
    /// m_currentCount is always between 0 and m_maxCapacity. Producers block while the queue is
    /// full and consumers block while it is empty, both using Monitor on m_syncRoot.
    /// </summary>
    public sealed class WaitQueue : IWaitQueue, ICollection, IEnumerable
    {
        /// <summary>
        /// Occurs when the queue has reached its maximum capacity.
        /// </summary>
        public event QueueHandler ReachedMaximumCapacity
        {
            add
            {
                // The event accessors lock on this while every other member locks m_syncRoot. The
                // handler field is read under m_syncRoot, so the two locks do not exclude each
                // other.
                lock (this)
                {
                    m_maxCapacityReachedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_maxCapacityReachedHandler -= value;
                }
            }
        }

        public const int DefaultMaximumCapacity = 1000;

        private QueueHandler m_maxCapacityReachedHandler;
        private readonly object m_syncRoot = new object();
        private readonly object[] m_buffer;
        private int m_currentCount;
        private readonly int m_maxCapacity;
        private int m_head;
        private int m_tail;
        private DateTime lastConsumptionDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitQueue"/> class with the given maximum capacity.
        /// </summary>
        /// <param name="maximumCapacity">Maximum capacity of the queue.</param>
        public WaitQueue(int maximumCapacity)
        {
            // At least one slot is required; a capacity of 0 would make the modulo arithmetic
            // below divide by zero.
            if (maximumCapacity < 1)
            {
                throw new ArgumentOutOfRangeException("maximumCapacity", "Maximum capacity must be greater then zero.");
            }

            m_maxCapacity = maximumCapacity;
            m_buffer = new object[m_maxCapacity];
            m_currentCount = 0;
            m_head = 0;
            m_tail = 0;
            // LastConsumptionDate starts at construction time, not DateTime.MinValue.
            lastConsumptionDate = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitQueue"/> class with <see cref="DefaultMaximumCapacity"/>.
        /// </summary>
        public WaitQueue() : this(DefaultMaximumCapacity)
        {
        }

        /// <summary>
        /// Adds an object to the Queue, blocking while the queue is full.
        /// </summary>
        /// <param name="element">The element which should be added to the Queue.</param>
        public void Enqueue(object element)
        {
            // A timeout of -1 is Timeout.Infinite, so this waits forever.
            Enqueue(element, -1);
        }

        /// <summary>
        /// Adds an object to the wait queue. This method can throw <see cref="QueueTimeoutException"/>
        /// if the given time-out was reached before the element could be added to the queue.
        /// </summary>
        /// <param name="element">The element which should be added to the wait queue.</param>
        /// <param name="millisTimeout">The time to wait in milliseconds before timeout.</param>
        public void Enqueue(object element, int millisTimeout)
        {
            QueueHandler tempHandler;
            lock (m_syncRoot)
            {
                // A while loop and not an if, because PulseAll wakes every waiter and another
                // producer may fill the freed slot first. The timeout restarts on every wakeup, so
                // the total wait can exceed millisTimeout.
                while (m_currentCount == m_maxCapacity)
                {
                    try
                    {
                        if (!Monitor.Wait(m_syncRoot, millisTimeout))
                        {
                            throw new QueueTimeoutException();
                        }
                    }
                    catch
                    {
                        //In case if an other threads waits forever (millisTimeout == -1).
                        Monitor.PulseAll(m_syncRoot);
                        throw;
                    }
                }

                m_buffer[m_tail] = element;
                // Wraparound example: with capacity 3 and tail at 2, the next tail is 0.
                m_tail = (m_tail + 1) % m_maxCapacity;
                m_currentCount++;

                // The handler is captured inside the lock and invoked outside it, so a subscriber
                // can call back into the queue without deadlocking.
                tempHandler = (m_currentCount == m_maxCapacity) ? m_maxCapacityReachedHandler : null;
                
                // Pulsing only on the empty-to-one transition is enough, because only then can
                // consumers be waiting for items.
                if (m_currentCount == 1)
                {
                    Monitor.PulseAll(m_syncRoot);
                }
            }

            if (tempHandler != null)
            {
                tempHandler(this);
            }
        }

        /// <summary>
        /// Adds an object to the queue. In difference to <see cref="Enqueue(object)"/>
        /// this method doesn't block if the queue is full, instead of blocking, the method
        /// returns false.
        /// </summary>
        /// <param name="element">The element to add to the queue.</param>
        /// <returns>True if the element has been successfully added to the queue, false otherwise.</returns>
        public bool TryEnqueue(object element)
        {
            QueueHandler tempHandler;

            lock (m_syncRoot)
            {
                if (m_currentCount == m_maxCapacity)
                {
                    // This never blocks and never raises the capacity event when the queue is
                    // already full.
                    return false;
                }

                m_buffer[m_tail] = element;
                m_tail = (m_tail + 1) % m_maxCapacity;
                m_currentCount++;
                tempHandler = (m_currentCount == m_maxCapacity) ? m_maxCapacityReachedHandler : null;
                
                if (m_currentCount == 1)
                {
                    Monitor.PulseAll(m_syncRoot);
                }
            }

            if (tempHandler != null)
            {
                tempHandler(this);
            }

            return true;
        }

        /// <summary>
        /// Returns first available object in the queue or blocks until an object is available. 
        /// The returned object is removed from the queue.
        /// </summary>
        /// <returns>The first avilable object in the queue.</returns>
        public object Dequeue()
        {
            bool temp;
            return Dequeue(-1, out temp);
        }

        /// <summary>
        /// Returns and removes first available object in the queue, if any. In case if the queue
        /// is empty, the method blocks and waits at most till a given time-out.
        /// </summary>
        /// <param name="millisTimeout">The time in milliseconds for which the method should
        /// block, if queue is empty.</param>
        /// <param name="objectOnQueue">if set to <c>TRUE</c>, an object was
        /// received on the queue, otherwise the queue was not populated with an object during
        /// a given time-out.</param>
        /// <returns>The first available object on the queue or null.</returns>
        public object Dequeue(int millisTimeout, out bool objectOnQueue)
        {
            lock (m_syncRoot)
            {
                int tempTimeout = millisTimeout;
                // The remaining wait is reduced by the time already spent, so spurious or stolen
                // wakeups do not extend the total. Example: with a 1000 ms timeout and a wakeup
                // after 400 ms that finds the queue still empty, the next wait is 600 ms.
                while (m_currentCount == 0)
                {
                    //preserving time
                    DateTime startTime = DateTime.Now;
                    if (!Monitor.Wait(m_syncRoot, tempTimeout))
                    {
                        objectOnQueue = false;
                        //In case if an other threads waits forever (millisTimeout == -1).
                        Monitor.PulseAll(m_syncRoot);
                        return null;
                    }
                    if (m_currentCount == 0 && tempTimeout != Timeout.Infinite)
                    {
                        //preserving time
                        tempTimeout = tempTimeout - (int)((DateTime.Now.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond);
                        if (0 >= tempTimeout)
                        {
                            objectOnQueue = false;
                            return null;
                        }
                    }
                }

                objectOnQueue = true;

                object old = m_buffer[m_head];
                // The slot is cleared so the queue does not keep the dequeued object reachable.
                m_buffer[m_head] = null;
                m_head = (m_head + 1) % m_maxCapacity;
                m_currentCount--;

                lastConsumptionDate = DateTime.Now;

                // Producers can only be waiting when the queue was full, so one pulse on the
                // full-to-one-free transition is enough.
                if (m_currentCount == m_maxCapacity - 1)
                {
                    Monitor.PulseAll(m_syncRoot);
                }

                return old;
            }
        }

        /// <summary>
        /// Tries to get an object from the queue. The Dequeue method returns true
        /// if the element has been successfully dequeued, false otherwise.
        /// </summary>
        /// <param name="element">The element which has been dequeued.</param>
        /// <returns>True if the element has been successfully dequeued, false otherwise.</returns>
        public bool TryDequeue(out object element)
        {
            lock (m_syncRoot)
            {
                if (m_currentCount == 0)
                {
                    element = null;
                    return false;
                }

                object old = m_buffer[m_head];
                m_buffer[m_head] = null;
                m_head = (m_head + 1) % m_maxCapacity;
                m_currentCount--;

                lastConsumptionDate = DateTime.Now;

                if (m_currentCount == m_maxCapacity - 1)
                {
                    Monitor.PulseAll(m_syncRoot);
                }

                element = old;
                return true;
            }
        }

        /// <summary>
        /// Returns first available object on the queue.
        /// The returned object is not removed from the queue.
        /// </summary>
        /// <returns>The first available object on the queue.</returns>
        /// <exception cref="InvalidOperationException">If queue is empty.</exception>

        public object Peek()
        {
            lock (m_syncRoot)
            {
                if (m_currentCount == 0)
                {
                    throw new InvalidOperationException("The Queue is empty.");
                }
                return m_buffer[m_head];
            }
        }

        /// <summary>
        /// Returns first available object in the queue, if any. In case if the queue
        /// is empty, the method blocks and waits at most till a given time-out.
        /// </summary>
        /// <param name="millisTimeout">The time in milliseconds for which the method should
        /// block, if queue is empty.</param>
        /// <param name="objectOnQueue">if set to <c>TRUE</c>, an object was
        /// received on the queue, otherwise the queue was not populated with an object during
        /// a given time-out.</param>
        /// <returns>The first available object on the queue or null.</returns>
        public object Peek(int millisTimeout, out bool objectOnQueue)
        {
            lock (m_syncRoot)
            {
                int tempTimeout = millisTimeout;
                while (m_currentCount == 0)
                {
                    //preserving time
                    DateTime startTime = DateTime.Now;
                    // This uses the same remaining-timeout logic as Dequeue but leaves the item in
                    // place.
                    if (!Monitor.Wait(m_syncRoot, tempTimeout))
                    {
                        objectOnQueue = false;
                        //In case if an other threads waits forever (millisTimeout == -1).
                        Monitor.PulseAll(m_syncRoot);
                        return null;
                    }
                    if (m_currentCount == 0 && tempTimeout != Timeout.Infinite)
                    {
                        //preserving time
                        tempTimeout = tempTimeout - (int)((DateTime.Now.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond);
                        if (0 >= tempTimeout)
                        {
                            objectOnQueue = false;
                            return null;
                        }
                    }
                }

                objectOnQueue = true;
                return m_buffer[m_head];
            }
        }
        /// <summary>
        /// Tries to peek at the next element to dequeue if any. The method returns true
        /// if the element has been successfully peeked from the queue.
        /// </summary>
        /// <param name="element">The element which has been peeked from the the queue.</param>
        /// <returns>True if the element has been successfully peeked from the queue, false otherwise.</returns>
        public bool TryPeek(out object element)
        {
            lock (m_syncRoot)
            {
                if (m_currentCount == 0)
                {
                    element = null;
                    return false;
                }

                element = m_buffer[m_head];
                return true;
            }
        }

        /// <summary>
        /// Removes all items from the queue.
        /// </summary>
        /// <remarks>This method clears the internal buffer and PULSEs all waiting threads.</remarks>
        public void Clear()
        {
            lock (m_syncRoot)
            {
                // Reset to the empty state, and wake blocked producers because all capacity is
                // free again.
                m_currentCount = 0;
                m_head = 0;
                m_tail = 0;

                for (int i = 0; i < m_buffer.Length; i++)
                {
                    m_buffer[i] = null;
                }

                Monitor.PulseAll(m_syncRoot);
            }
        }

        /// <summary>
        /// Gets the maximum capacity of the queue.
        /// </summary>
        /// <value>The maximum capacity of the queue.</value>
        public int MaximumCapacity
        {
            get { return m_maxCapacity; }
        }

        #region ICollection Members

        /// <summary>
        /// Gets a value indicating whether this <see cref="WaitQueue"/> is synchronized.
        /// Wait queue is always synchronized.
        /// </summary>
        /// <value><c>true</c> if synchronized; otherwise, <c>false</c>.</value>
        public bool IsSynchronized
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the count of the <see cref="WaitQueue"/> instance.
        /// The result (count) of this method is only accurate
        /// if no other threads are queueing.
        /// </summary>
        /// <value>The current count of the <see cref="WaitQueue"/> instance.</value>
        public int Count
        {
            get
            {
                lock (m_syncRoot)
                {
                    return m_currentCount;
                }
            }
        }

        /// <summary>
        /// Copies the elements of <see cref="WaitQueue"/> to an 
        /// provided <see cref="Array"/>.
        /// The result of this method is only accurate if no other
        /// threads are queueing.
        /// </summary>
        /// <param name="array">A target array.</param>
        /// <param name="index">The begin of copy.</param>
        /// <exception cref="ArgumentNullException">If the target
        /// array is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If the given
        /// index is invalid for the target array.</exception>
        public void CopyTo(Array array, int index)
        {
            object[] values = Values;
            values.CopyTo(array, index);
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the
        /// <see cref="WaitQueue"/>.
        /// </summary>
        /// <value>An object that can be used to synchronize access to the
        /// <see cref="WaitQueue"/>.</value>
        public object SyncRoot
        {
            get { return m_syncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumeration of the <see cref="WaitQueue"/> contents is not supported;
        /// use <see cref="Values"/> instead.
        /// </summary>
        /// <exception cref="NotImplementedException">Always thrown.</exception>
        public IEnumerator GetEnumerator()
        {
            throw new NotImplementedException("Not Implemented.");
        }

        #endregion

        /// <summary>
        /// Gets or sets the last date at which an object was dequeued.
        /// </summary>
        /// <value>The last consumption time.</value>
        public DateTime LastConsumptionDate
        {
            get
            {
                lock (m_syncRoot)
                {
                    return lastConsumptionDate;
                }
            }
            set
            {
                lock (m_syncRoot)
                {
                    lastConsumptionDate = value;
                }
            }
        }

        /// <summary>
        /// Gets an copy of the queue contents as an array.
        /// </summary>
        /// <value>The queue contents.</value>
        public object[] Values
        {
            get
            {
                lock (m_syncRoot)
                {
                    // The copy starts at m_head, so the array is in FIFO order even when the
                    // buffer has wrapped.
                    object[] values = new object[m_currentCount];

                    int index = m_head;
                    for (int i = 0; i < m_currentCount; i++)
                    {
                        values[i] = m_buffer[index];
                        index = ((index + 1) % m_maxCapacity);
                    }

                    return values;
                }
            }
        }
    }
}
