using ZenlaDex.Configuration;
using ZenlaDex.Plugin;

namespace ZenlaDex.Configuration
{
    /// <summary>
    /// Direct Access Component for the /services sub-tree of the configuration
    /// </summary>
    public class ServiceConfigurationDac : ConfigurationDac
    {
        /// <summary>
        /// Prefixes cn=services to the base root, placing every lookup one level under it.
        /// </summary>
        public override string ConfigRelativeRootDn
        {
            get
            {
                // For example, a base root of cn=config gives cn=services,cn=config.
                return "cn=services," + base.ConfigRelativeRootDn;
            }
        }

        /// <summary>
        /// Creates a new LdapDataAccessObject using the default connection pool.
        /// </summary>
        public ServiceConfigurationDac()
            : base()
        {
        }

        /// <summary>
        /// Creates a new LdapDataAccessObject using the named connection pool.
        /// </summary>
        /// <param name="pool">Name of the connection pool to use.</param>
        public ServiceConfigurationDac(string pool)
            : base(pool)
        {
        }
    }
}
