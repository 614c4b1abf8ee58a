using System;

namespace ZenlaDex.Security.AccessControl.Data
{
    /// <summary>
    /// Class that represents a teaching file rule
    /// </summary>
    [Serializable]
    public class TeachingFolderRuleEntity : RuleEntityBase
    {
        /// <summary>
        /// The Reference that refers to a patient or study.
        /// </summary>
        private UniqueStringList reference;

        /// <summary>
        /// Gets / sets the Reference list.
        /// </summary>
        public UniqueStringList Reference
        {
            get
            {
                // The list is created on first read, so callers never get null from the getter and
                // can add to it directly.
                if (reference == null)
                {
                    reference = new UniqueStringList();
                }
                return reference;
            }
            set
            {
                // Assigning null is allowed; the next read then replaces it with a fresh empty
                // list.
                reference = value;
            }
        }
    }
}
