namespace ZenlaDex.Client.Core.Data
{
    public class StationContainerCustomData : System.Data.DataSet
    {
        public class ServiceDataTable : System.Data.DataTable { }
    }
}
