using System;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// EventArgs of the snapshot pop-up menu's rename/delete/comment events: the snapshot the action applies to.
	/// </summary>
	public class SnapshotEventArgs : EventArgs
	{
		private readonly SnapshotInfo snapshotInfo;

		public SnapshotEventArgs(SnapshotInfo snapshotInfo)
		{
			this.snapshotInfo = snapshotInfo;
		}

		public SnapshotInfo SnapshotInfo
		{
			get { return snapshotInfo; }
		}
	}
}
