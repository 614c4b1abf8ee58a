using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class to hold the snapshot when sending the AddSnapshot-event.
    /// </summary>
    public class AddSnapshotEventArgs : ApplicationEventArgs
	{
        /// <summary>
        /// Gets a reference to the snapshot.
        /// </summary>
        public SnapshotInfo Snapshot { get; private set; }

        /// <summary>
        /// Carries the manager along with the snapshot so handlers can add it to that manager.
        /// </summary>
        public SnapshotManager SnapshotManager { get; private set; }


        #region constructor

        /// <summary>
        /// Constructor: builds and incializes the object.
        /// </summary>
        public AddSnapshotEventArgs(SnapshotInfo snapshot, SnapshotManager snapshotManager)
            : base("AddSnapshot")
        {
            Snapshot = snapshot;
            SnapshotManager = snapshotManager;
        }

        #endregion

	}
}
