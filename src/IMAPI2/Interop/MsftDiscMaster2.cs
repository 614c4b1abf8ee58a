namespace IMAPI2.Interop {
	/// <summary>
	/// The list of recorders as the code names it (created as MsftDiscMaster2Class).
	/// </summary>
	public interface MsftDiscMaster2 : IDiscMaster2 {
	}
}
