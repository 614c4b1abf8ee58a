using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop {
	#region IDiscFormat2Data Interface

	/// <summary>
	/// Writes a data stream (a file system image) to write-once or rewritable media. Only the
	/// members the burn code calls are declared; the disc recorder stand-in (stubs/IMAPI2)
	/// implements them.
	/// </summary>
	public interface IDiscFormat2Data {
		bool IsRecorderSupported(IDiscRecorder2 recorder);

		bool IsCurrentMediaSupported(IDiscRecorder2 recorder);

		bool MediaPhysicallyBlank { get; }

		IDiscRecorder2 Recorder { get; set; }

		bool ForceMediaToBeClosed { get; set; }

		IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType { get; }

		IMAPI_FORMAT2_DATA_MEDIA_STATE CurrentMediaStatus { get; }

		string ClientName { get; set; }

		/// <summary>
		/// Writes the stream to the media; progress is reported through the Update event of
		/// DiscFormat2Data_Events.
		/// </summary>
		void Write(IStream data);
	}

	#endregion
}
