namespace ZenlaDex.User.Data
{
	using System.Collections.Generic;

	/// <summary>
	/// The stations of the enterprise as the station web service returns them: the station list
	/// and one StationEntity per station with its configuration XML.
	/// </summary>
	public class StationContainerData
	{
		public StationListData StationListData { get; set; }

		public List<StationEntity> StationEntities { get; set; }
	} // StationContainerData
}
