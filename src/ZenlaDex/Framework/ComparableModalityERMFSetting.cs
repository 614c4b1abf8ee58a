using ZenlaDex.Pacs.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Special handler to compare only the Body-Part and Modality Parts from the Server Setting
    /// </summary>
    public class ComparableModalityERMFSetting : IEqualityComparer<DefaultModalityERMFSetting>
    {
        /// <summary>
        /// Two settings count as equal when body part and modality match, whatever their other
        /// fields hold.
        /// </summary>
        public bool Equals(DefaultModalityERMFSetting x, DefaultModalityERMFSetting y)
        {
            return x.BodyPart == y.BodyPart && x.Modality == y.Modality;
        }
        public int GetHashCode(DefaultModalityERMFSetting obj)
        {
            return base.GetHashCode();
        }
    }
}
