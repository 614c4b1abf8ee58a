namespace ZenlaDex.Data.Common
{
    /// <summary>
    /// The database providers the data-access classes run on (DbHelper.ProviderType).
    /// </summary>
    public enum ProviderTypes
    {
        MicrosoftSql,
        ImpaxDB,
        WindowsDevelopmentSqlClientProvider,
        Oracle
    }
}
