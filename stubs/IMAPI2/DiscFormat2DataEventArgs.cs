// Stand-in for the progress object the IMAPI2 data writer (Windows' Image Mastering API v2) passes with Update.
namespace IMAPI2.Interop {
	public class DiscFormat2DataEventArgs : IDiscFormat2DataEventArgs {
		public DiscFormat2DataEventArgs(IMAPI_FORMAT2_DATA_WRITE_ACTION currentAction, int startLba, int sectorCount, int lastWrittenLba) {
			CurrentAction = currentAction;
			StartLba = startLba;
			SectorCount = sectorCount;
			LastWrittenLba = lastWrittenLba;
		}

		public int StartLba { get; private set; }

		public int SectorCount { get; private set; }

		public int LastWrittenLba { get; private set; }

		public IMAPI_FORMAT2_DATA_WRITE_ACTION CurrentAction { get; private set; }
	}
}
