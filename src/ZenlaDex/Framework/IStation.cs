namespace ZenlaDex.Framework
{
	/// <summary>
	/// Station interface.
	/// </summary>
	public interface IStation
	{
		/// <summary>
		/// All three names are checked.
		/// </summary>
		bool IsBanned(string stationName, string departmentName, string institutionName);
	}
}
