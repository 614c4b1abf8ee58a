using System.Collections;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Controller of the study comments preferences among the preference details. No screen
    /// of the client creates one yet; the preference details controller checks for null before
    /// each use.
    /// </summary>
    public class StudyCommentsConfigController : BaseConfigController
    {
        /// <summary>
        /// The DNs of the roles and users below the one being configured.
        /// </summary>
        public ArrayList ChildDNs { get; set; }

        /// <summary>
        /// True when there are changes not yet saved.
        /// </summary>
        public bool IsDirty { get; protected set; }
    }
}
