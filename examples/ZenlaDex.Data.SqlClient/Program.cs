using System;
using System.Data;
using ZenlaDex.Data.Common;
using ZenlaDex.Data.SqlClient;

// Reads one map_ini setting through the SQL Server data access: the connection string is parsed into the helper's
// connection info, MapIniDac builds its parameterized query, and DbHelper opens the connection and runs it.
class Program
{
    static void Main(string[] args)
    {
        string connection = args.Length > 0 ? args[0] : "Server=localhost;Database=mvf;User ID=demo;Password=demo;Connect Timeout=5";
        SqlHelper.DefaultInstance.ConnectionInfo = SqlConnectionInfo.Parse(connection);
        Console.WriteLine("connection: {0}", SqlHelper.DefaultInstance.ConnectionString);

        MapIniDac.ExecuteReader = command =>
        {
            Console.WriteLine("query: {0}", DbHelper.FormatCommand(command));
            return DbHelper.ExecuteReader(command);
        };
        try
        {
            using (IDbConnection db = DbHelper.CreateConnection())
                Console.WriteLine("GENERAL/TEACHING_FILE_URL = {0}", MapIniDac.Get(db, "GENERAL", "TEACHING_FILE_URL"));
        }
        catch (Exception ex)
        {
            Console.WriteLine("database not reached: {0}", ex.Message);
        }
    }
}
