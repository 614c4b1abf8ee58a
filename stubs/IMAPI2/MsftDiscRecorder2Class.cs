// Stand-in for the IMAPI2 disc recorder COM class (Windows' Image Mastering API v2): the drive is a folder
// (see DiscRecorderStandIn); exclusive access is kept per object.
using System.Runtime.InteropServices;

namespace IMAPI2.Interop {
	public class MsftDiscRecorder2Class : MsftDiscRecorder2 {
		private string recorderUniqueId;
		private string exclusiveAccessOwner = "";

		public void EjectMedia() {
			// The next Write takes a new disc folder; nothing to open.
		}

		public void InitializeDiscRecorder(string recorderUniqueId) {
			if (recorderUniqueId != DiscRecorderStandIn.RecorderUniqueId) {
				// IMAPI_E_DEVICE_NOTPRESENT
				throw new COMException("No recorder with ID " + recorderUniqueId, unchecked((int)0xC0AA0209));
			}
			this.recorderUniqueId = recorderUniqueId;
		}

		public object[] VolumePathNames {
			get { return recorderUniqueId == null ? new object[0] : new object[] { DiscRecorderStandIn.VolumePath }; }
		}

		public string ExclusiveAccessOwner {
			get { return exclusiveAccessOwner; }
		}

		public void AcquireExclusiveAccess(bool force, string clientName) {
			exclusiveAccessOwner = clientName ?? "";
		}

		public void ReleaseExclusiveAccess() {
			exclusiveAccessOwner = "";
		}
	}
}
