/*
 * Represents one series in the disc tree, keyed by UID. A null or blank series number is stored as
 * "-1". Sorting puts numeric series numbers in numeric order, orders text or placeholder numbers
 * by string comparison, and uses the UID to break ties. Equality depends on the UID alone.
 */
#region Using Directives

using System;
using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.CDDlg
{
    public class SeriesNode : Node
    {
        private readonly String seriesNumber;

        public SeriesNode(long reference, String uid, String seriesNumber)
            : base(reference, uid, "series")
        {
            children = new System.Collections.ArrayList();
            // Blank text such as "  " counts as missing, so the label reads "<series> -1".
            this.seriesNumber = (null == seriesNumber || seriesNumber.Trim().Length == 0) ? "-1" : seriesNumber;
        }

        public override String ToString()
        {
            return String.IsNullOrEmpty(seriesNumber) ? Uid : String.Format("{0} {1}", LR.GetString("LR_SERIES"), seriesNumber);
        }

        protected override Node CloneShallow()
        {
            return new SeriesNode(Ref, Uid, seriesNumber);
        }

        /// <summary>
        /// The number is parsed with Convert.ToInt32, and a parse failure becomes -1. "-1" and text
        /// values therefore take the text branch and sort before any non-negative number. Numeric
        /// values compare as integers, so "2" comes before "10".
        /// </summary>
        protected override int CompareTo(Node x)
        {
            if (x is SeriesNode == false)
                return -1;
            SeriesNode other = (SeriesNode) x;

            int iSerNum;
            try
            {
                iSerNum = Convert.ToInt32(seriesNumber);
            }
            catch
            {
                iSerNum = -1;
            }

            //means the seriesNumber is int, otherwise we leave it alone.
            if (iSerNum >= 0)
            {
                // For another series holding text, iSerNumOther is -1, so a numeric series always
                // sorts after it.
                int iSerNumOther;
                try
                {
                    iSerNumOther = Convert.ToInt32(other.seriesNumber);
                }
                catch
                {
                    iSerNumOther = -1;
                }
                if (iSerNum < iSerNumOther)
                    return -1;
                if (iSerNum > iSerNumOther)
                    return 1;
            }
            else //serNum is text
            {
                int iSerNumOther;
                if (Int32.TryParse(other.seriesNumber, out iSerNumOther) && iSerNumOther >= 0)
                    return -1;
                // Two text values are compared as strings, and ties go to the UID below.
                int iResult = seriesNumber.CompareTo(other.seriesNumber);
                if (iResult != 0)
                    return iResult;
            }

            return Uid.CompareTo(other.Uid);
        }

        public override System.Xml.XmlNode ToXml(System.Xml.XmlNode parent)
        {
            System.Xml.XmlNode node = base.ToXml(parent);
            AddAttributes(node, new[] {"series-number", "series-uid"}, new[] {seriesNumber, Uid});
            return node;
        }

        /// <summary>
        /// Series with the same UID are equal whatever their numbers.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null || obj is SeriesNode == false)
                return false;

            return ((SeriesNode) obj).Uid.Equals(Uid);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
