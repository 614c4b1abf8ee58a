/*
 * Root of one burn job. Sort gathers every patient from the current volumes into one merged volume
 * and sorts it. It then reads two preferences to get the per-disc capacity and rebuilds the
 * children as numbered VolumeNodes under the chosen NodeSortPolicy. There are three policies: one
 * or more discs per patient, packing patients in order with splits, or searching for the patient
 * order that needs the fewest discs and then packing. The search is done by the nested SortProc,
 * which estimates disc counts with Convert and StoreNode.
 */
using System;
using System.Collections;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.CDDlg
{
    public class RootNode : Node
    {
        /// <summary>
        /// Seeded from DateTime.Now.Ticks divided by 1,000,000 (units of 0.1 s). Each public
        /// RootNode pre-increments it, so roots created in one run get distinct refs.
        /// </summary>
        private static long nodeRef;
        private NodeSortPolicy sortPolicy;
        private bool containsMultiplePatients;

        static RootNode()
        {
            nodeRef = (int) (DateTime.Now.Ticks/1000000);
        }

        public RootNode()
            : this(++nodeRef)
        {
        }

        /// <summary>
        /// The UID is the ref written as decimal text.
        /// </summary>
        private RootNode(long nodeRef)
            : base(nodeRef, String.Format("{0}", nodeRef), "root")
        {
            children = new ArrayList();
        }

        public bool ContainsMultiplePatients
        {
            get { return containsMultiplePatients; }
            set { containsMultiplePatients = value; }
        }

        public NodeSortPolicy SortPolicy
        {
            get { return sortPolicy; }
        }

        public override String ToString()
        {
            return string.Format("{0} {1}", LR.GetString("LR_JOB"), Ref);
        }

        protected override Node CloneShallow()
        {
            return new RootNode(Ref);
        }

        protected override int CompareTo(Node node)
        {
            if (node is RootNode == false)
                return -1;
            return Ref.CompareTo(node.Ref);
        }

        /// <summary>
        /// Sort reads this policy. If it was never set, sortPolicy holds the enum's default value.
        /// </summary>
        public void SetSortPolicy(NodeSortPolicy newPolicy)
        {
            sortPolicy = newPolicy;
        }


        public override void Sort(bool shallow)
        {
            // Collect all patients in one volume node
            VolumeNode grand = new VolumeNode(1);
            // Every root child is cast to VolumeNode. Each volume is emptied and then the root is
            // cleared, so all patients end up only in grand before redistribution.
            foreach (VolumeNode volume in children)
            {
                for (int i = 0; i < volume.ChildCount(); ++i)
                    grand.AddChild(volume.ChildAt(i));
                volume.Clear();
            }
            Clear();
            grand.Sort(false);

            // Retrieve preference values to decide the size of the media
            bool iv = CDBurnUtilities.GetInstance().GetBoolPreferenceValue("IncludeImageViewer", true);
            bool cd = CDBurnUtilities.GetInstance().GetBoolPreferenceValue("MediaIsCd", true);

            // Both preferences default to true when absent. The capacity is in the same units as
            // Node.Size().
            int totalSpace = NodeUtil.GetMediaCapacity(cd, iv);

            // start sorting the list and store it under this root node
            if (sortPolicy == NodeSortPolicy.SplitPatient)
                SortSplitPatient(grand, totalSpace);
            else if (sortPolicy == NodeSortPolicy.MultiplePatient)
                SortNotSplitPatient(grand, totalSpace);
            else
                SortMaximizeSpace(grand, totalSpace);
        }

        /// <summary>
        /// Each patient gets its own run of volumes, numbered from 1 across the whole job. The
        /// while loop ends only once SplitMe has brought the patient down to at most totalSpace.
        /// With capacity 700 and a 1500 patient, if each split takes a full 700, volumes 1 and 2
        /// get the split pieces and volume 3 gets the remaining 100.
        /// </summary>
        private void SortSplitPatient(VolumeNode volume, int totalSpace)
        {
            int count = 0;
            int wholeNumber = volume.ChildCount();
            VolumeNode newNode;

            for (int i = 0; i < wholeNumber; i++)
            {
                PatientNode child = (PatientNode) volume.ChildAt(i);
                // Every child of the merged volume is assumed to be a PatientNode.
                while (child.Size() > totalSpace)
                {
                    Node newChild = child.SplitMe(0, totalSpace);
                    newNode = new VolumeNode(++count);
                    newNode.AddChild(newChild);
                    AddChild(newNode);
                }
                newNode = new VolumeNode(++count);
                newNode.AddChild(child);
                AddChild(newNode);
            }
            volume.Clear();
            volume = null;
        }


        /// <summary>
        /// Fills discs in order, splitting content across disc boundaries. Each split piece becomes
        /// the next numbered volume, and the remaining volume itself takes the last number. For
        /// example, size 1500 with capacity 700 gives pieces 1 and 2, then the remainder as 3, if
        /// each split takes 700.
        /// </summary>
        private void SortNotSplitPatient(VolumeNode volume, int totalSpace)
        {
            int cdNumber = 0;

            while (volume.Size() > totalSpace)
            {
                VolumeNode newChild = (VolumeNode) volume.SplitMe(0, totalSpace);
                newChild.Ref = ++cdNumber;
                newChild.Uid = cdNumber.ToString();
                AddChild(newChild);
            }
            volume.Ref = ++cdNumber;
            volume.Uid = cdNumber.ToString();
            AddChild(volume);
        }

        /// <summary>
        /// Reorders patients by the Ref path from SortProc and then packs them with
        /// SortNotSplitPatient. When GetBestPath returns null, vol receives no children.
        /// </summary>
        private void SortMaximizeSpace(VolumeNode volume, int totalSpace)
        {
            SortProc proc = new SortProc(volume, totalSpace);
            long[] path = proc.GetBestPath();
            VolumeNode vol = new VolumeNode(0);

            for (int k = 0; path != null && k < path.Length; k++)
            {
                // Matching relies on the patients' Refs being distinct, which the PatientNode
                // counter provides for new nodes.
                for (int j = 0; j < volume.ChildCount(); j++)
                {
                    Node child = volume.ChildAt(j);
                    if (child.Ref == path[k])
                    {
                        vol.AddChild(child);
                        break;
                    }
                }
            }

            volume.Clear();
            volume = null;
            SortNotSplitPatient(vol, totalSpace);
        }


        /// <summary>
        /// Simulates writing a node that is too large for one disc, child by child. startSize is
        /// the fill of the current disc, passed in and out by ref, and the return value is the
        /// number of discs completed. A child that is over capacity and has children is handled by
        /// recursion. The current disc is closed first when it is partly used and the first
        /// grandchild would not fit. The search stops early once the count reaches limit.
        /// </summary>
        private static int StoreNode(SortNode node, ref int startSize, int totalSpace, int limit)
        {
            // Each disc part of this node also carries node.extra, so the space left for children
            // shrinks by that amount.
            totalSpace -= node.extra;

            SortNode[] children = node.children;
            int size = children.Length;
            int splitCount = 0;

            for (int i = 0; i < size; ++i)
            {
                int childSize = children[i].size;
                if (childSize > totalSpace && children[i].children != null)
                {
                    if (i > 0 || startSize > 0)
                    {
                        if (startSize + children[i].children[0].size > totalSpace)
                        {
                            splitCount++;
                            startSize = 0;
                        }
                    }
                    splitCount += StoreNode(children[i], ref startSize, totalSpace, limit - splitCount);

                    if (splitCount >= limit)
                        break;
                }
                else if (startSize + childSize >= totalSpace)
                {
                    splitCount++;
                    // A child exactly one disc in size takes a disc of its own. If the current
                    // disc already held data, that disc is closed too, which adds a second count.
                    if (childSize == totalSpace)
                    {
                        if (startSize > 0)
                            splitCount++;
                        startSize = 0;
                    }
                    else
                        startSize = (startSize + childSize == totalSpace ? 0 : childSize);
                    if (splitCount >= limit)
                        break;
                }
                else
                    startSize += childSize;
            }

            // A partly filled final disc also holds this node's extra.
            if (startSize > 0)
                startSize += node.extra;

            return splitCount;
        }

        /// <summary>
        /// Builds a size-only tree for the search. Only non-leaf nodes larger than capacity are
        /// expanded, and their children are measured against capacity minus a study's DocSize. All
        /// other nodes keep children null, which StoreNode treats as not splittable.
        /// </summary>
        private static SortNode Convert(Node node, int totalSpace)
        {
            SortNode result = new SortNode();
            result.size = node.Size();

            if (!node.IsLeaf() && node.Size() > totalSpace)
            {
                result.extra = (node is StudyNode ? ((StudyNode) node).DocSize : 0);
                totalSpace -= result.extra;

                int num = node.ChildCount();
                SortNode[] children = new SortNode[num];

                for (int i = 0; i < num; ++i)
                    children[i] = Convert(node.ChildAt(i), totalSpace);

                result.children = children;
            }
            return result;
        }

        /// <summary>
        /// Branch-and-bound search over patient orderings. cdNumberRequired is the best disc count
        /// found so far and starts at int.MaxValue. startCount and startSpace are the full discs
        /// and the current disc fill left by patients placed earlier.
        /// </summary>
        private class SortProc
        
        {
            private readonly PatientNode[] nodes;
            private int cdNumberRequired;
            private readonly int startCount;
            private readonly int startSpace;
            private readonly int totalSpace;

            public SortProc(VolumeNode node, int totalSpace)
                : this(ChildrenOf(node), int.MaxValue, 0, totalSpace, 0)
            {
            }

            private SortProc(PatientNode[] nodes, int cdNumber, int cdCount, int totalSpace, int currentSpace)
            {
                this.nodes = nodes;
                this.cdNumberRequired = cdNumber;
                this.startCount = cdCount;
                this.startSpace = currentSpace;
                this.totalSpace = totalSpace;
            }

            private static PatientNode[] ChildrenOf(VolumeNode node)
            {
                int num = node.ChildCount();
                PatientNode[] children = new PatientNode[num];

                for (int i = 0; i < num; ++i)
                    children[i] = (PatientNode) node.ChildAt(i);
                return children;
            }

            /// <summary>
            /// Tries each remaining patient as the next one, simulates placing it, and recurses on
            /// the others. It keeps the ordering with the fewest discs. The result is the chosen
            /// patient's Ref followed by the best sub-path, or null if no ordering beat
            /// cdNumberRequired.
            /// </summary>
            public long[] GetBestPath()
            {
                int num = nodes.Length;
                // With no patients the array is empty and no path is found.
                PatientNode[] innerNodes = new PatientNode[Math.Max(num - 1, 0)];
                long[] bestNodes = null;
                int locOfBestNodes = -1;
                long[] result;

                for (int i = 0; i < num; ++i)
                {
                    // Converted against the full capacity: oversized patients go through
                    // StoreNode, and others either fit on the current disc or close it.
                    SortNode entry = RootNode.Convert(nodes[i], totalSpace);
                    int currentSpace = startSpace;
                    int currentCount = startCount;

                    if (entry.size > totalSpace)
                        currentCount += StoreNode(entry, ref currentSpace, totalSpace, cdNumberRequired - currentCount);
                    else if (currentSpace + entry.size >= totalSpace)
                    {
                        currentCount++;
                        currentSpace = (currentSpace + entry.size == totalSpace ? 0 : entry.size);
                    }
                    else
                        currentSpace += entry.size;

                    // Base case: a partly filled disc counts as one more. The Ref is returned only
                    // if the total beats the bound. cdNumberRequired is updated so the parent can
                    // read it through CDNumber.
                    if (num == 1)
                    {
                        if (currentSpace > 0)
                            currentCount++;
                        result = (currentCount < cdNumberRequired ? new long[] {nodes[i].Ref} : null);
                        cdNumberRequired = currentCount;
                        return result;
                    }

                    // possible matched
                    if (currentCount < cdNumberRequired - 1)
                    {
                        // innerNodes is reused on every iteration. Each child search finishes
                        // before the next iteration refills the buffer.
                        int n = 0;
                        for (int j = 0; j < num; j++)
                        {
                            if (i != j)
                                innerNodes[n++] = nodes[j];
                        }
                        // try the best of other possibilities
                        SortProc proc = new SortProc(innerNodes, cdNumberRequired, currentCount, totalSpace, currentSpace);

                        long[] branch = proc.GetBestPath();
                        if (branch != null)
                        {
                            // The child's CDNumber holds the disc count of its best ordering.
                            int cd = proc.CDNumber;
                            if (cd < cdNumberRequired)
                            {
                                cdNumberRequired = cd;
                                locOfBestNodes = i;
                                bestNodes = branch;
                            }
                        }
                    }
                }
                if (locOfBestNodes == -1)
                    return null;

                result = new long[num];
                // Positions 1 to num-1 take the sub-path, and position 0 takes the patient chosen
                // at this level.
                Array.Copy(bestNodes, 0, result, 1, num - 1);
                result[0] = nodes[locOfBestNodes].Ref;
                return result;
            }

            private int CDNumber
            {
                get { return cdNumberRequired; }
            }
        }
    }
}
