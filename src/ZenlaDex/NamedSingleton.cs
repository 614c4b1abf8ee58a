using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace ZenlaDex
{
	/// <summary>
	/// Holds one lazily created instance per name.
	/// </summary>
	public class NamedSingleton
	{
		private NamedSingletonCreator	createMethod;
		private Hashtable				instances;

		// Ctor.  Needs a creation delegate.
		public NamedSingleton ( NamedSingletonCreator createMethod_ )
		{
			this.createMethod	= createMethod_;
			// Synchronized so that the Contains and indexer reads outside the lock see consistent
			// data.
			this.instances		= Hashtable.Synchronized( new Hashtable() );
		}

		// Instance is the instance of the singleton.
		public object this[string name]
		{
			get
			{
				// Uses Contains, not a null test. A null returned by the delegate is therefore
				// cached and not re-created. A null name throws ArgumentNullException.
				if ( !instances.Contains( name ) )
				{
					lock ( this )
					{
						// This delay-creates the instance when requested the first time.  Only one thread can do this at a time.
						if ( !instances.Contains( name ) )
						{
							if ( this.createMethod == null )
								throw new ArgumentNullException( "createMethod", "NamedSingleton was created with null createMethod delegate.  Must explicitly set instance before getting it." );

							// The delegate runs under the lock for every name, so slow creation
							// blocks creation for all other names.
							instances[name] = this.createMethod( name );
						}
					}
				}
				
				// This is safe for multi-threading since you can only assign it atomically - so you either get a null, or a fully init'd guy.
				return instances[name];
			}
			set
			{
				lock ( this )
					instances[name] = value;
			}
		}

		// IsNull returns true if this Singleton's Instance property has not been materialized yet.
		public bool IsNull ( string name )
		{
			return !this.instances.Contains( name );
		}

		// Remove returns the old instance version.
		public object Remove ( string name )
		{
			// Returns null when the name is absent, or when its stored value was null.
			object instance = null;
			if ( instances.Contains( name ) )
			{
				lock (this)
				{
					if ( instances.Contains( name ) )
					{
						instance = instances[name];
						instances.Remove(name);
					}
				}
			}

			return instance;
		}
	}
}
