using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Enterprise
{
	/// <summary>
	/// A query command executed against a location.
	/// </summary>
	public interface IQueryCommand
	{
		/// <summary>
		/// Writable, so UpdateStatus or callers can move the status on.
		/// </summary>
		CommandStatus Status
		{ get; set; }

		CommandType Type
		{ get; }

		GlobalAeId Location
		{ get; }

		int CommandKey
		{ get; set; }

		/// <summary>
		/// The result reports success.
		/// </summary>
		bool PerformQuery();

		void UpdateStatus();
	}
}
