/*
 * Represents one image as a leaf in the disc tree, holding its image number, source path and a
 * size given by the caller. The label, sort order and XML attributes come from the image number,
 * the path's file name and the UID. Equality depends on the UID alone.
 */
#region Using Directives

using System;
using System.Xml;
using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.CDDlg
{
    public class ObjectNode : Node
    {
        private readonly int imageNumber;
        private readonly string imagePath;
        private readonly string imageName;
        private readonly int imageSize;

        public ObjectNode(long reference, string uid, int imageNumber, string imagePath, int imageSize)
            : base(reference, uid, "object")
        {
            this.imageNumber = imageNumber;
            this.imagePath = imagePath;
            // The file name is the text after the last backslash, in upper case, so "C:\img\a.dcm"
            // becomes "A.DCM". With no backslash, LastIndexOf returns -1, the +1 makes it 0, and
            // the whole path is kept.
            this.imageName = imagePath.Substring(imagePath.LastIndexOf("\\") + 1).ToUpper();
            this.imageSize = imageSize;
        }

        public string ImagePath
        {
            get { return this.imagePath; }
        }

        public override String ToString()
        {
            // An image number of zero or less is left out of the label, giving only "<image> -
            // NAME".
            return imageNumber > 0
                       ? String.Format("{0} {1} - {2}", LR.GetString("LR_IMAGE"), imageNumber, imageName)
                       : String.Format("{0} - {1}", LR.GetString("LR_IMAGE"), imageName);
        }

        /// <summary>
        /// Returns the size passed to the constructor, not a value computed from children.
        /// </summary>
        public override int Size()
        {
            return imageSize;
        }

        protected override Node CloneShallow()
        {
            return new ObjectNode(Ref, Uid, imageNumber, imagePath, imageSize);
        }

        /// <summary>
        /// Non-object nodes always compare as later. Two images are ordered by image number, so 3
        /// against 7 gives -1, and equal numbers fall back to UID order.
        /// </summary>
        protected override int CompareTo(Node x)
        {
            if (x is ObjectNode == false)
                return -1;            

            ObjectNode other = (ObjectNode) x;
            
            if (imageNumber < other.imageNumber)
                return -1;
            if (imageNumber > other.imageNumber)
                return 1;

            return Uid.CompareTo(other.Uid);
        }

        public override XmlNode ToXml(XmlNode parent)
        {
            XmlNode node = base.ToXml(parent);
            AddAttributes(node, new[] {"sop-instance-uid", "image-number"}, new string[] {Uid, imageNumber.ToString()});
            return node;
        }

        /// <summary>
        /// Two images with the same UID are equal even when their paths or numbers differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj is ObjectNode == false)
                return false;

            return ((ObjectNode) obj).Uid.Equals(Uid);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
