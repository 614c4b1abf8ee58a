using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZenlaDex.Clinical.Data;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IUidConflict
    {
        /// <summary>
        /// The image_ref_vector will get populated if there are any clear uid conflicts. 
        /// These objects are ones who have the same UIDs as other objects.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetConflictObjectRefList(GlobalStudyId globalStudyId, ref List<long> image_ref_vector);

        /// <summary>
        /// This method clears out the in memory list of conflict objects.
        /// </summary>
        void ClearUidConflicts();
    }
}
