using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
    //
    //Functionality to the Key Image Note is not meant to be used by anyone else but the client
    //process.
    //

    public interface IKinDocumentTitleUtil
    {
         /// <summary>
        /// This function will return a list of all document titles available on the client machine.
        /// </summary>
        List<DocumentTitleIdentifier> AvailableDocumentTitles();

        /// <summary>
        /// This function will return a list of the user's favorite document title options from SelfAdmin.
        /// </summary>
        List<DocumentTitleIdentifier> FavoriteDocumentTitles();

        /// <summary>
        /// This function will return the comment that is associated with a specific Key image
        /// note.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)] bool GetKinComment(GlobalStudyId gsid, Int64 kosd_ref, ref String kinCommentTooltipTitle, ref String kinCommentTooltip);
    }
}
