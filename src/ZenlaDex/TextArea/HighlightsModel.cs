/*
 * Study-details model that reports whether a study is shown and passes use-context lookups to its
 * task data.
 */
using ZenlaDex.Clinical.Data;

using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
    public class HighlightsModel : BaseTaStudyDetailsModel

    {
        public HighlightsModel()
            : base()
        {

        }

        public bool DataLoaded
        {
            get
            {
                // False before any task data exists; otherwise true only when the shown study UID
                // is non-empty.
                if (taskData == null)
                    return false;
                else
                    return taskData.ShownStudyUid.Length > 0;
            }
        }

        public TaUseContexts GetUseContextForShownStudy(bool verifyAndCorrect)
        {
            // The verifyAndCorrect flag is handed to the task data unchanged.
            return taskData.GetUseContextForShownStudy(verifyAndCorrect);
        }

        protected override void OnModelChanged(bool clearing)
        {
            base.OnModelChanged(clearing);
        }
    }
}
