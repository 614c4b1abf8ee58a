using System;
using Autofac;
using ZenlaDex.Data.Common;
using ZenlaDex.DirectoryServices.Ldap;
using ZenlaDex.ResourcePool;
using log4net;

namespace ZenlaDex.Data.SqlClient
{
	/// <summary>
	/// Autofac module for LDAP DacFactory and LDAP connection pool
	/// </summary>
	public class LdapRepositoryModule : Module
	{

		protected override void Load(ContainerBuilder builder)
		{
			// Each resolve ensures that the pools exist and then wraps the default pool. The
			// container disposes the ScopedPool with its lifetime scope.
			builder.Register(c =>
			{
				LdapDacBase.Configuration.CreatePools();
				return new ScopedPool(LdapDacBase.Configuration.DefaultPoolName);
			}).InstancePerDependency();

			// Resolving IResourcePool creates a new ScopedPool each time, so its disposal also
			// destroys the pool.
			builder.Register(
			context => context.Resolve<ScopedPool>().Pool)
			.InstancePerDependency();
		}
	}

	/// <summary>
	/// Owns a named pool for the length of a scope. Dispose destroys the pool by name for every
	/// holder of that name, not only this one.
	/// </summary>
	public class ScopedPool : IDisposable
	{
		public IResourcePool Pool { get; private set; }
		public ScopedPool(string poolName)
		{
			Pool = ResourcePoolFactory.GetPool(poolName);
		}

		public void Dispose()
		{
			ResourcePoolFactory.DestroyPool(Pool.Name);
		}
	}
}
