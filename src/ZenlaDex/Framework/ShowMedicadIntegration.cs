/*
 * Carries a writable GlobalStudyId under the event name LaunchMedicad, which differs from the
 * class name.
 */
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    public class ShowMedicadIntegration : ApplicationEventArgs
    {
        /// <summary>
        /// SHOW MED INTERGRATION
        /// </summary>
        public ShowMedicadIntegration(GlobalStudyId globalStudyUid)
            : base("LaunchMedicad")
        {
            StudyUid = globalStudyUid;
        }

        public GlobalStudyId StudyUid { get; set; }
    }
}
