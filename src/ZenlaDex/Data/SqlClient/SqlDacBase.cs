/*
 * Gives SQL data-access classes a SqlConnection and a Fill/Update surface that subclasses must
 * override. The constructor first creates the connection through InitializeComponent, then sets
 * its connection string from DbHelper.ProviderType. For any other provider type the string stays
 * unset. Fill with a ListDictionary copies its entries into a SqlParameterCollection and passes
 * them to the typed Fill overload, which throws unless overridden.
 */
#region

using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using ZenlaDex.Data.Common;

#endregion

namespace ZenlaDex.Data.SqlClient
{
    public class SqlDacBase : DacBase
    {
        /// <summary>
        /// Protected so derived classes can reach it; it is null until InitializeComponent runs in
        /// the constructor.
        /// </summary>
        protected SqlConnection SqlConnection;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        public SqlDacBase()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Must follow InitializeComponent, which creates SqlConnection; assigning earlier
            // would throw NullReferenceException.
            if (DbHelper.ProviderType == ProviderTypes.ImpaxDB)
                SqlConnection.ConnectionString = SqlHelper.DefaultInstance.ConnectionString;

            if (DbHelper.ProviderType == ProviderTypes.WindowsDevelopmentSqlClientProvider)
            {
                var connectionStringKey = "ZenlaDex.Data.SqlClient.SqlDacBase.ConnectionString";
                try
                {
                    var appSettingsReader = new AppSettingsReader();
                    // A missing key makes AppSettingsReader throw; that is rewrapped as
                    // ConfigurationErrorsException naming the key, with the original kept as inner
                    // exception.
                    SqlConnection.ConnectionString =
                        (string) appSettingsReader.GetValue(connectionStringKey, typeof (string));
                }
                catch (Exception ex)
                {
                    throw new ConfigurationErrorsException(
                        "Cannot find " + connectionStringKey +
                        " in appsettings section of <drive>:\\Program Files\\Microsoft Visual Studio .NET 2003\\Common7\\IDE\\devenv.exe.config",
                        ex);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SqlConnection = new SqlConnection();
        }

        #endregion

        public override int Fill(EntityBase entity, ListDictionary parameters)
        {
            // SqlParameterCollection has no public constructor, so one is taken from a throwaway
            // SqlCommand.
            SqlParameterCollection paramsTemp = new SqlCommand().Parameters;
            foreach (DictionaryEntry o in parameters)
            {
                // Keys become parameter names via ToString, e.g. key "@id" with value 5 becomes
                // parameter @id = 5; ListDictionary rejects duplicate keys, so names are unique.
                paramsTemp.AddWithValue(o.Key.ToString(), o.Value);
            }
            return Fill(entity, paramsTemp);
        }

        /// <summary>
        /// This method hydrates a database entity
        /// </summary>
        /// <returns>Number of objects Filled</returns>
        public virtual int Fill(EntityBase entity, SqlParameterCollection parameters)
        {
            throw new InvalidOperationException("Fill must be overridden");
        }

        /// <summary>
        /// The base only throws; a derived class must override it before it can be called.
        /// </summary>
        public virtual int Update(EntityBase entity, SqlTransaction transaction)
        {
            throw new InvalidOperationException("Update must be overridden");
        }
    }
}
