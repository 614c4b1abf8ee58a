using System;
using System.Xml.Serialization;
using System.Threading;

namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// Defines the rules specific to a generic resource type.
	/// </summary>
	[Serializable()]
	public class ResourcePolicy
	{
		#region Private Members
		private int					minimumResourceCount;
		private int					maximumResourceCount; 

		private TimeSpan			delayResourceCleanup;
		private TimeSpan			acquireResourceTimeout;
		private TimeSpan			idleConnectionLimit;

		private ThreadPriority		defaultThreadPriority;

		private string				name;
		#endregion

		#region Constructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ResourcePolicy()
		{
			// The defaults make a fixed pool of five. The setters never check that minimum is at
			// most maximum.
			maximumResourceCount = 5; minimumResourceCount = 5;
			// Ticks round-trip exactly, so MinValue is written as long.MinValue ticks and restored
			// unchanged.
			delayResourceCleanup = TimeSpan.MinValue;
			acquireResourceTimeout = TimeSpan.MaxValue;
			// Fifteen minutes, serialized through IdleConnectionLimitSeconds as 900.
			idleConnectionLimit = new TimeSpan(0, 15, 0);
			defaultThreadPriority = ThreadPriority.Normal;
			name = string.Empty;
		}

		#endregion

		[XmlAttribute(AttributeName = "maximum")]
		public int Maximum
		{
			get { return maximumResourceCount; }
			set { maximumResourceCount = value; }
		}

		[XmlAttribute(AttributeName = "minimum")]
		public int Minimum
		{
			get { return minimumResourceCount; }
			set { minimumResourceCount = value; }
		}

		/// <summary>
		/// A TimeSpan representing the minimum time before a resource will 
		/// be disposed of if there are more active resources than the 
		/// minimumResourceCount.
		/// </summary>
		[XmlIgnore]
		public TimeSpan DelayResourceCleanup
		{
			get { return delayResourceCleanup; }
			set { delayResourceCleanup = value; }
		}

		/// <summary>
		/// XML-friendly property for DelayResourceCleanup.
		/// </summary>
		[XmlAttribute(AttributeName = "resourceCleanupDelay")]
		public long DelayResourceCleanupTicks
		{
			// The XML value is in 100-nanosecond ticks, so 10000000 means one second.
			get { return delayResourceCleanup.Ticks; }
			set { delayResourceCleanup = new TimeSpan(value); }
		}

		/// <summary>
		/// A TimeSpan representing the maximum time to wait for a resource to 
		/// become available before giving up.
		/// </summary>
		[XmlIgnore]
		public TimeSpan AcquireResourceTimeout
		{
			get { return acquireResourceTimeout; }
			set { acquireResourceTimeout = value; }
		}

		/// <summary>
		/// XML-friendly property for AcquireResourceTimeout.
		/// </summary>
		[XmlAttribute(AttributeName = "acquireTimeout")]
		public long AcquireResourceTimeoutTicks
		{
			get { return acquireResourceTimeout.Ticks; }
			set { acquireResourceTimeout = new TimeSpan(value); }
		}

		/// <summary>
		/// The thread priority to enforce while the ResourceManager works 
		/// with resource objects on behalf of the client.
		/// </summary>
		[XmlAttribute(AttributeName = "threadPriority")]
		public ThreadPriority DefaultThreadPriority
		{
			get { return defaultThreadPriority; }
			set { defaultThreadPriority = value; }
		}

		/// <summary>
		/// A name for the resource policy, so that it can be identified in code.
		/// </summary>
		[XmlAttribute(AttributeName = "name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// TimeSpan has no usable XML attribute form, so the serializer sees only the seconds
		/// property.
		/// </summary>
		[XmlIgnore]
		public TimeSpan IdleConnectionLimit
		{
			get { return idleConnectionLimit; }
			set { idleConnectionLimit = value; }
		}

		[XmlAttribute(AttributeName = "idleConnectionLimitSeconds")]
		public double IdleConnectionLimitSeconds
		{
			get { return idleConnectionLimit.TotalSeconds; }
			// In .NET Framework, FromSeconds rounds to whole milliseconds. NaN or out-of-range
			// values throw during deserialization.
			set { idleConnectionLimit = TimeSpan.FromSeconds(value); }
		}
	}
}
