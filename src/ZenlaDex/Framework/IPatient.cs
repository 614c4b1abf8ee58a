/*
 * Declares a patient's identifier, name and snapshot string, all of them read-write.
 */
namespace ZenlaDex.Framework
{
	/// <summary>
	/// Patient interface.
	/// </summary>
	public interface IPatient
	{
		PatientIdentifier PatientId
		{ get; set; }

		string PatientName
		{ get; set; }

		string Snapshot
		{ get; set; }
	}
}
