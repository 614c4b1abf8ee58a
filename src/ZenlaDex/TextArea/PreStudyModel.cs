/*
 * Exposes the shown study and order of the inherited task data to the text area, and builds
 * attachment sets for the shown order.
 */
using System.Collections;
using System.Security.Cryptography;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using log4net;
using System.Security.Principal;
using ZenlaDex.Pacs.Instrumentation;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Summary description for PreStudyModel.
    /// </summary>
    public class PreStudyModel : BaseTaStudyDetailsModel
    {
        /// <summary>
        /// Set by each GetAttachmentSets call, and 0 until the first one.
        /// </summary>
        private int attachmentCount;

        public PreStudyModel() : base() { }

        public bool DataLoaded
        {
            get
            {
                // False while no task data exists or no study is shown.
                if (taskData == null)
                    return false;
                else
                    return taskData.ShownStudyUid != null;
            }
        }

        public bool OrderDataLoaded
        {
            get
            {
                return ShownOrderInfo != null;
            }
        }

        public OrderInfo ShownOrderInfo
        {
            get
            {
                return taskData == null ? null : taskData.ShownOrderInfo;
            }
        }

        public int AttachmentCount
        {
            get
            {
                return attachmentCount;
            }
        }

        public Hashtable GetAttachmentSets()
        {
            // An order with no id text, or an empty one, has no attachments to look up, so the
            // count is reset to 0 and null is returned.
            if(ShownOrderInfo != null && ShownOrderInfo.ID != null && ShownOrderInfo.ID.IdText != null && ShownOrderInfo.ID.IdText.Length > 0) 
            {
                Attachment[] aList = taskData.GetOrderInfoAttachments(ShownOrderInfo.ID.IdText, taskData.ShownStudyUid);

                if(aList != null && aList.Length > 0) 
                {
                    // For example, three attachments set the count to 3 before they are grouped
                    // into sets. None gives 0 and null, not an empty table.
                    attachmentCount = aList.Length;
                    return AttachmentSet.CreateAttachmentSets(aList);
                } 
                else 
                {
                    attachmentCount = 0;
                    return null;
                }
            }
            else 
            {
                attachmentCount = 0;
                return null;
            }
        }

        /// <param name="verifyAndCorrect"></param>
        /// <returns></returns>
        public TaUseContexts GetUseContextForShownStudy(bool verifyAndCorrect)
        {
            // Forwards the flag unchanged to the task data.
            return taskData.GetUseContextForShownStudy(verifyAndCorrect);
        }
    }
}
