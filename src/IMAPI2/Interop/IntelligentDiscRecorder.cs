/*
 * Enumerations for item kinds, file-system choices and emulation modes.
 */
namespace IMAPI2.Interop {
	public enum FsiItemType {
		FsiItemNotFound = 0,
		FsiItemDirectory = 1,
		FsiItemFile = 2
	}

	/// <summary>
	/// The nonzero values are distinct bits and can be combined with bitwise OR; None is zero.
	/// </summary>
	public enum FsiFileSystems {
		FsiFileSystemISO9660 = 0x00000001,
		FsiFileSystemJoliet = 0x00000002,
		FsiFileSystemUDF = 0x00000004,
		FsiFileSystemUnknown = 0x40000000,
		FsiFileSystemNone = 0,
	}


	#region EmulationType

	public enum EmulationType {
		EmulationNone,
		Emulation12MFloppy,
		Emulation144MFloppy,
		Emulation288MFloppy,
		EmulationHardDisk
	}

	#endregion
}
