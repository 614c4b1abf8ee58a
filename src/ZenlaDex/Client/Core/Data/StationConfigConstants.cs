/*
 * String constants naming directory object classes for station containers and profiles, plus
 * column names for services-access and storage-group tables. Two different groups share the column
 * name "Name".
 */
namespace ZenlaDex.Client.Core.Data
{
    public sealed class StationConfigConstants
    {

        public const string ContainerObjectClass = "zenlaDex-WorkstationContainer";
        public const string StationContainerObjectClass = "zenlaDex-Workstations";
        public const string StationObjectClass = "zenlaDex-WorkstationProfile";

        public const string ServicesAccessNameColumn = "Name";
        public const string ServicesAccessDNColumn = "DN";
        public const string ServicesAccessIdColumn = "ServicesAccessId";
        public const string ServicesAccessUrlColumn = "Url";

        public const string StorageGroupsIdColumn = "StorageGroupsId";
        public const string StorageGroupsClusterIdColumn = "ClusterId";

        public const string StorageGroupNameColumn = "Name";
        public const string StoragePointAeRefColumn = "AeRef";

    }
}
