/*
 * Holds string constants for workstation directory entries: the object class values for the
 * container, the workstation collection and the profile objects, plus column names for services
 * access, storage group and storage point data.
 */
namespace ZenlaDex.ConfigArea.Data
{
	public sealed class StationConfigConstants
	{
		public StationConfigConstants()
		{

		}

		public const string ContainerObjectClass = "zenlaDex-WorkstationContainer";

		public const string StationContainerObjectClass = "zenlaDex-Workstations";
	  /// <summary>
	  /// Gets the object class value of StationObjects.
	  /// </summary>
	  public const string StationObjectClass = "zenlaDex-WorkstationProfile";
		
		public const string ServicesAccessNameColumn = "Name";
		public const string ServicesAccessDNColumn = "DN";
		public const string ServicesAccessIdColumn = "ServicesAccessId";
		public const string ServicesAccessUrlColumn = "Url";

		public const string StorageGroupsIdColumn = "StorageGroupsId";
		public const string StorageGroupNameColumn = "Name";

		public const string StoragePointAeRefColumn = "AeRef";
	}
}
