/*
 * A study date finder: DateControlBase bound to study.study_date, with an empty default, saving
 * its token under "DateSticky".
 */
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.SimpleFinder
{
    public class StudyDateControl : DateControlBase
    {
        public StudyDateControl(): base(LanguageResources.LR.GetString("LR_STUDY_DATE"), "study.study_date",
                                                        "", "DateSticky")
        {
        }
    }
}
