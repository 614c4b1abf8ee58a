using System;
using System.Runtime.CompilerServices;

namespace ZenlaDex
{
	/// <summary>
	/// Singleton represents a delegate style Singleton object.  It provides a common means to create objects only once
	/// to service multiple consumers.
	/// </summary>
	public class Singleton
	{
		private SingletonCreator	createMethod;
		private object				instance;

		// Ctor.  Needs a creation delegate.
		public Singleton ( SingletonCreator createMethod_ )
		{
			this.createMethod = createMethod_;
		}

		// Instance is the instance of the singleton.
		public object Instance
		{
			get
			{
				// Double-checked so that reads after creation take no lock.
				if ( this.instance == null )
				{
					lock ( this )
					{
						// This delay-creates the instance when requested the first time.  Only one thread can do this at a time.
						if ( this.instance == null )
						{
							// Throws only when nothing has been assigned through the setter.
							if ( this.createMethod == null )
								throw new ArgumentNullException( "createMethod", "Singleton was created with null createMethod delegate.  Must explicitly set Instance before getting it." );

							// If the delegate returns null, the next get calls it again.
							this.instance = this.createMethod();
						}
					}
				}
				
				// This is safe for multi-threading since you can only assign it atomically - so you either get a null, or a fully init'd guy.
				return this.instance;
			}
			set
			{
				lock ( this )
					this.instance = value;
			}
		}

		// IsNull returns true if this Singleton's Instance property has not been materialized yet.
		public bool IsNull
		{
			get
			{
				// Read without the lock, so the result may already be out of date.
				return this.instance == null;
			}
		}
	}
}
