/*
 * Represents one study in the disc tree. Its size is the base size plus infoSize, a per-study
 * overhead that defaults to 2. RootNode.Convert reads this overhead through DocSize and reserves
 * it per disc while estimating. SplitMe also takes it off the capacity before splitting. Studies
 * sort by their integer studyDate, then by UID.
 */
#region Using Directives

using System;
using System.Xml;
using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.CDDlg
{
    public class StudyNode : Node
    {
        private readonly string accessionNumber;
        private readonly int studyDate;
        /// <summary>
        /// The only field that can change after construction, through the write-only InfoSize
        /// property.
        /// </summary>
        private int infoSize;

        public StudyNode(long reference, string uid, string accessionNumber, int studyDate) :
            this(reference, uid, accessionNumber, studyDate, 2)
        {
        }

        public StudyNode(long reference, string uid, string accessionNumber, int studyDate, int infoSize)
            : base(reference, uid, "study")
        {
            children = new System.Collections.ArrayList();
            this.accessionNumber = accessionNumber;
            this.studyDate = studyDate;
            this.infoSize = infoSize;
        }

        /// <summary>
        /// A study whose base size is 500 with the default overhead reports 502.
        /// </summary>
        public override int Size()
        {
            return base.Size() + infoSize;
        }

        public int InfoSize
        {
            set { infoSize = value; }
        }

        public int DocSize
        {
            get { return infoSize; }
        }

        public String AccessionNumber
        {
            get { return accessionNumber; }
        }

        public override String ToString()
        {
            return String.IsNullOrEmpty(accessionNumber) ? Uid : String.Format("{0} {1}", LR.GetString("LR_STUDY"), accessionNumber);
        }

        public override Node SplitMe(int startSize, int totalSpace)
        {
            // Each piece is cut with capacity reduced by the overhead, so 700 becomes 698 when
            // infoSize is 2, matching the extra that RootNode.Convert reserves.
            totalSpace -= infoSize;
            return base.SplitMe(startSize, totalSpace);
        }

        protected override Node CloneShallow()
        {
            // The clone carries the current infoSize, including any value set through InfoSize.
            return new StudyNode(Ref, Uid, accessionNumber, studyDate, infoSize);
        }

        /// <summary>
        /// Non-study nodes always compare as later. Earlier dates sort first, and equal dates fall
        /// back to UID order.
        /// </summary>
        protected override int CompareTo(Node x)
        {
            if (x is StudyNode == false)
                return -1;
            StudyNode other = (StudyNode) x;

            if (studyDate < other.studyDate)
                return -1;
            if (studyDate > other.studyDate)
                return 1;
            
            return Uid.CompareTo(other.Uid);
        }

        public override XmlNode ToXml(XmlNode parent)
        {
            XmlNode node = base.ToXml(parent);
            AddAttributes(node, new[] {"study-uid", "accession-number", "study-date"}, new String[] {Uid, accessionNumber, studyDate.ToString()});
            return node;
        }

        /// <summary>
        /// Studies with the same UID are equal even if their dates or accession numbers differ.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null || obj is StudyNode == false)
                return false;

            return ((StudyNode) obj).Uid.Equals(Uid);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
