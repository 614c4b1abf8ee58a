/*
 * Maps the COM disc master interface into .NET. It exposes recorder entries as indexed or
 * enumerated strings, their count and an environment-support flag.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace IMAPI2.Interop {
	#region IDiscMaster2 Interface

	[Guid("27354130-7F64-5B0F-8F00-5D77AFBE261E"), TypeLibType((short)4416)]
	[ComImport]
	public interface IDiscMaster2 {
		/// <summary>
		/// DispId -4 is COM's standard enumerator id, so foreach works on this interface.
		/// </summary>
		[DispId(-4), TypeLibFunc((short)65)]
		IEnumerator GetEnumerator();

		[DispId(0)]
		string this[int index] { [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(1)]
		int Count { get; }

		[DispId(2)]
		bool IsSupportedEnvironment { [return: MarshalAs(UnmanagedType.VariantBool)] get; }
	}

	#endregion
}
