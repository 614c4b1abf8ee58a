namespace IMAPI2.Interop {
	#region IDiscRecorder2 Interface

	/// <summary>
	/// One optical drive. Only the members the burn code calls are declared; the disc recorder
	/// stand-in (stubs/IMAPI2) implements them.
	/// </summary>
	public interface IDiscRecorder2 {
		/// <summary>
		/// Ejects the media, if any, and opens the tray.
		/// </summary>
		void EjectMedia();

		/// <summary>
		/// Binds this object to the recorder with the unique ID that IDiscMaster2 lists.
		/// </summary>
		void InitializeDiscRecorder(string recorderUniqueId);

		/// <summary>
		/// The drive letters or mount points of the recorder (strings).
		/// </summary>
		object[] VolumePathNames { get; }

		/// <summary>
		/// Name of the client holding exclusive access; empty when the drive is free.
		/// </summary>
		string ExclusiveAccessOwner { get; }

		void AcquireExclusiveAccess(bool force, string clientName);

		void ReleaseExclusiveAccess();
	}

	#endregion
}
