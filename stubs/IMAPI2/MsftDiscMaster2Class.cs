// Stand-in for the IMAPI2 disc master COM class (Windows' Image Mastering API v2): lists the one stand-in recorder.
using System.Collections;

namespace IMAPI2.Interop {
	public class MsftDiscMaster2Class : MsftDiscMaster2 {
		public IEnumerator GetEnumerator() {
			return new string[] { DiscRecorderStandIn.RecorderUniqueId }.GetEnumerator();
		}

		public string this[int index] {
			get {
				if (index != 0) {
					throw new System.ArgumentOutOfRangeException("index");
				}
				return DiscRecorderStandIn.RecorderUniqueId;
			}
		}

		public int Count {
			get { return 1; }
		}

		public bool IsSupportedEnvironment {
			get { return true; }
		}
	}
}
