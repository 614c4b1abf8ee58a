/*
 * Keeps an in-memory, ordered set of snapshots together with a current selection. Snapshots are
 * stored in a SortedList as both key and value, so their order and every Contains or Remove lookup
 * go through SnapshotInfo.CompareTo: StudyRef first, then Index when both are set, else name.
 * AddSnapshot appends with the next free Index, while ReOrderSnapshot and DeleteSnapshot renumber
 * Index to 0..n-1 so position and Index stay in step; CurrentSnapshot may only point at a stored
 * snapshot or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using log4net;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Represents list of snapshots; keeps track of a number of snapshots for a study;
    /// the snapshots will be held in memory only.
    /// </summary>
    public class StudySnapshotList
    {
        /// <summary>
        /// Logger for this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(StudySnapshotList));

        private const int INVALIDINDEX = -1;

        private readonly long studyRef;
        
        private SnapshotInfo currentSnapshot;

        /// <summary>
        /// Key and value are the same object; because lookups use CompareTo rather than reference
        /// equality, two distinct snapshots with the same StudyRef and Index count as the same
        /// entry.
        /// </summary>
        private readonly SortedList snapshots = new SortedList();

        public StudySnapshotList(long studyRef)
        {
            this.studyRef = studyRef;
        }

        public long StudyRef
        {
            get { return studyRef; }
        }

        public SnapshotInfo CurrentSnapshot
        {
            get
            {
                return currentSnapshot;
            }
            set
            {
                if (value == null)
                {
                    log.Debug("CurrentSnapshot set: value is null. Set current snapshot to null.");
                    currentSnapshot = value;
                }
                else
                {
                    // A snapshot not found in the list is ignored without error, leaving the
                    // previous selection in place.
                    if (snapshots.Contains(value))
                    {
                        log.Debug("CurrentSnapshot set: Set snapshot as current snapshot. Name: "
                                  + value.Name + ", StudySnapshotRef: " + value.StudySnapshotRef);
                        currentSnapshot = value;
                    }
                    else
                    {
                        log.Debug("CurrentSnapshot set: Don't change current snapshot" +
                                  " because the snapshot is not in the snapshot list. Name: "
                                  + value.Name + ", StudySnapshotRef: " + value.StudySnapshotRef);
                    }
                }
                
            }
        }

        public void AddSnapshot(SnapshotInfo snapshot)
        {
            if (snapshot != null)
                log.Debug("AddSnapshot(): Starting to add snapshot. SnapshotName:" + snapshot.Name
                          + ", StudySnapshotRef:" + snapshot.StudySnapshotRef + ", Index: " + snapshot.Index);
            // The duplicate check runs before an Index is assigned, so a new snapshot with Index
            // -1 is compared by name: one whose StudyRef and name match a stored snapshot is
            // silently not added.
            if (snapshot != null && (!snapshots.ContainsKey(snapshot)))
            {
                if (INVALIDINDEX == snapshot.Index)
                {
                    log.Debug("AddSnapshot(): snapshots.Index is INVALIDINDEX." +
                              " The number of snapshot list: " + snapshots.Count);
                    // Appends at the end: with stored indices 0, 1, 2 the new snapshot gets 3 and
                    // sorts last among snapshots of the same study.
                    snapshot.Index = snapshots.Count;
                }
                snapshots.Add(snapshot, snapshot);
                log.Debug("AddSnapshot(): Successfully add snapshot to list. Snapshot name: " + snapshot.Name);
            }
            log.Debug("AddSnapshot(): Finishing snapshot adding.");
        }

        public void UpdateSnapshot(SnapshotInfo snapshot)
        {
            log.Debug("UpdateSnapshot(): Starting to update snapshot. SnapshotName:" +
                      snapshot.Name + ", StudySnapshotRef:" + snapshot.StudySnapshotRef);

            for (int i = 0; i < (snapshots.Keys.Count); i++)
            {
                SnapshotInfo keySnapshot=(SnapshotInfo)snapshots.GetKey(i);
                log.Debug("UpdateSnapshot(): i: " + i + ", snapshots.Keys.Count: "
                          + snapshots.Keys.Count + ", keySnapshot.StudySnapshotRef: " + keySnapshot.StudySnapshotRef);
                // Matches by database StudySnapshotRef rather than by CompareTo, and removes then
                // re-adds so the replacement is placed by its own StudyRef, Index and name.
                if (keySnapshot.StudySnapshotRef.Equals(snapshot.StudySnapshotRef))
                {
                    log.Debug("UpdateSnapshot(): Updating snapshot. Snapshot name: " +
                              snapshot.Name + ", i: " + i + ", keySnapshot name: " + keySnapshot.Name);
                    snapshots.Remove(keySnapshot);
                    snapshots.Add(snapshot,snapshot);
                }
            }

            log.Debug("UpdateSnapshot(): Finishing snapshot updating.");
        }


        /// <summary>
        /// Moves the snapshot at sourceIndex to targetIndex, both positions in current sort order
        /// and within 0..Count-1, e.g. A0, B1, C2 with source 0 and target 2 becomes B0, C1, A2.
        /// </summary>
        public void ReOrderSnapshot(int sourceIndex, int targetIndex)
        {
            log.Debug("ReOrderSnapshot(): Starting to reorder snapshot. sourceIndex: " 
                + sourceIndex + ", targetIndex: " + targetIndex);
            if (snapshots.Count < 1 || sourceIndex == targetIndex)
            {
                log.Debug("ReOrderSnapshot(): No snapshots or sourceIndex equals to targetIndex. sourceIndex: "
                    + sourceIndex + ", targetIndex: " + targetIndex);
            }
            else
            {
                ArrayList snapshotList = new ArrayList(snapshots.GetValueList());
                SnapshotInfo sourceSnapshot = snapshotList[sourceIndex] as SnapshotInfo;
                snapshotList.RemoveAt(sourceIndex);
                snapshotList.Insert(targetIndex, sourceSnapshot);

                // The list is cleared and each snapshot renumbered before it is re-added, since
                // its sort position comes from Index; adding with the old indices would restore
                // the previous order.
                snapshots.Clear();
                log.Debug("ReOrderSnapshot(): Resetting the snapshot index. snapshotList.Count"+ snapshotList.Count);
                for (int i = 0; i < snapshotList.Count; i++)
                {
                    SnapshotInfo snapShot = snapshotList[i] as SnapshotInfo;
                    snapShot.Index = i;
                    log.Debug("ReOrderSnapshot(): Adding snapshot to list. index: "+ i +",StudySnapshotRef: " 
                        + snapShot.StudySnapshotRef + ", snapshot name: " + snapShot.Name);
                    snapshots.Add(snapshotList[i],snapshotList[i]);
                }

            }

            log.Debug("ReOrderSnapshot(): Finishing snapshot reordering.");
        }

        public void DeleteSnapshot(SnapshotInfo snapshot)
        {
            log.Debug("DeleteSnapshot(): Starting to delete snapshot.");
            if (snapshot == null)
            {
                log.Error("DeleteSnapshot(): The snapshot to be deleted is null. Can't delete this snapshot.");
                return;
            }
            if (snapshots.ContainsKey(snapshot))
            {
                log.Debug("DeleteSnapshot(): Deleting snapshot. Snapshot name: " + snapshot.Name 
                    + ", StudySnapshotRef:" + snapshot.StudySnapshotRef);
                snapshots.Remove(snapshot);
                // Contains goes through CompareTo, so the current snapshot is cleared when it was
                // the one just removed.
                if (currentSnapshot != null && !snapshots.Contains(currentSnapshot))
                {
                    currentSnapshot = null;
                }
                // Remaining snapshots are renumbered in place in their existing order, e.g. A0,
                // B1, C2 less B becomes A0, C1; keeping the relative order means the sorted keys
                // need no re-insertion.
                ArrayList snapshotList = new ArrayList(snapshots.GetValueList());
                log.Debug("DeleteSnapshot(): Resetting snapshot index. "
                    + "The number of elements in snapshot list: "+ snapshotList.Count);
                for (int i = 0; i < snapshotList.Count; i++)
                {
                    SnapshotInfo snapShot = snapshotList[i] as SnapshotInfo;
                    snapShot.Index = i;
                }
            }
            else
            {
                log.Debug("DeleteSnapshot(): The snapshot to be deleted doesn't exist in snapshot list. "
                    + "Can't delete this snapshot.");
            }

            log.Debug("DeleteSnapshot(): Finishing snapshot deleting.");
        }

        /// <summary>
        /// A read-only view over the stored values in sort order, not a copy, so it reflects later
        /// changes.
        /// </summary>
        public IList Snapshots
        {
            get { return snapshots.GetValueList(); }
        }

 
    }
}
