/*
 * Defines dictation status codes as public string constants in one class. Being const, each value
 * is copied into every assembly that references it at compile time, so changing a code means
 * rebuilding those callers.
 */
namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// Has only constants, so callers use the class name and never need an instance.
    /// </summary>
    public class DictationStatusConstant
    {
        /// <summary>
        /// All eighteen values are distinct strings, so each constant maps to exactly one code.
        /// </summary>
        public const string DICTSTAT_PENDING_CORRECTION = "PND_CORR";
        public const string DICTSTAT_PENDING_GROUP = "PND_GROUP";
        public const string DICTSTAT_PENDING_ASSIGN = "PND_ASSIGN";
        public const string DICTSTAT_PENDING_RECOG = "PND_RCG";
        public const string DICTSTAT_SAVED = "RDY_FIN";
        
        //cr10430
        public const string DICTSTAT_IN_EDIT = "IN_DICT";
        public const string DICTSTAT_IASUSPEND = "IA_SUSPEND";
        
        //cr10785
        public const string DICTSTAT_SUSPEND = "DICT_SVD";
        
        public const string DICTSTAT_OUTOFSYNC = "OUTOFSYNC";
        public const string DICTSTAT_REVIEW = "REVIEW";
        public const string DICTSTAT_PND_RCGONL = "PND_RCGONL"; 
        public const string DICTSTAT_PND_CORONL = "PND_CORONL";
        public const string DICTSTAT_IN_RCG = "IN_RCG";
        public const string DICTSTAT_IN_TRAN = "IN_TRAN";
        public const string DICTSTAT_IN_CORR = "IN_CORR";
        public const string DICTSTAT_IA_INEDIT = "IA_INEDIT";
        public const string DICTSTAT_RDY_FINONL = "RDY_FINONL";

        public const string DICTSTAT_PURGED = "PURGED"; 
    }
}
