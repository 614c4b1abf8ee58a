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
			// The first resolve ensures that the pools exist and then wraps the default pool. The
			// container disposes the single ScopedPool when the container itself is disposed.
			builder.Register(c =>
			{
				LdapDacBase.Configuration.CreatePools();
				return new ScopedPool(LdapDacBase.Configuration.DefaultPoolName);
			}).SingleInstance();

			// Resolving IResourcePool returns the pool of the shared ScopedPool, so ending a
			// lifetime scope does not destroy the pool.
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
