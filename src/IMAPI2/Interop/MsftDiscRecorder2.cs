namespace IMAPI2.Interop {
	/// <summary>
	/// The disc recorder object as the code names it (created as MsftDiscRecorder2Class).
	/// </summary>
	public interface MsftDiscRecorder2 : IDiscRecorder2 {
	}
}
