/*
 * Supplies the COM disc-format data, recorder and disc-master objects through one interface.
 */
using IMAPI2.Interop;

namespace ZenlaDex.MediaExportClient
{
	/// <summary>
	/// Summary description for IImapiProvider.
	/// </summary>
	public interface IImapiProvider
	{
		#region Public Methods

		MsftDiscFormat2Data GetDiscFormat2Data();

        MsftDiscRecorder2 GetDiscRecorder();

        IDiscMaster2 GetDiscMaster();
		#endregion

	}
}
