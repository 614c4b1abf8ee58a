/*
 * Represents one disc. Its number serves as both Ref and UID, and it is shown as "<disc> N".
 * Volumes sort by number.
 */
#region Using Directives

using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.CDDlg
{
    public class VolumeNode :  Node
    {

        public VolumeNode(int number)
            : base(number, number.ToString(), "contents")
        {
            children = new System.Collections.ArrayList();
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", LR.GetString("LR_DISC"), Ref);
        }

        protected override Node CloneShallow()
        {
            // Clones start with number -1 rather than this volume's own number.
            return new VolumeNode(-1);
        }

        protected override int CompareTo(Node node)
        {
            if (node is VolumeNode == false)
                return -1;
            return Ref.CompareTo(node.Ref);
        }
    }
}
