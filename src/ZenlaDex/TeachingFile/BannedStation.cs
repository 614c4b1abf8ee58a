/*
 * Plain data holder for one station entry: a numeric reference, name, alias, department,
 * institution, cluster identifier and a banned flag, each exposed as a read-write property over a
 * private field with no checks.
 */
namespace ZenlaDex.TeachingFile
{
    /// <summary>
    /// Summary description for BannedStation.
    /// </summary>
    public class BannedStation
    {
         /// <summary>
         /// Until set, stationRef is 0, the string fields are null rather than empty, and isBanned
         /// is false.
         /// </summary>
         private long stationRef;
         private string stationName;
         private string alias;
         private string departmentName;
         private string institutionName;
         private string clusterId;
         private bool isBanned;
        
        /// <summary>
        /// Empty constructor; every value is filled in afterwards through the property setters.
        /// </summary>
        public BannedStation()
        {
            
        }

        public long StationRef
        {
            get { return stationRef; }
            set { stationRef = value; }
        }

        public string StationName
        {
            get { return stationName; }
            set { stationName = value; }
        }

        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        public string InstitutionName
        {
            get { return institutionName; }
            set { institutionName = value; }
        }

        public string ClusterId
        {
            get { return clusterId; }
            set { clusterId = value; }
        }

        public bool IsBanned
        {
            get { return isBanned; }
            set { isBanned = value; }
        }


    }
}
