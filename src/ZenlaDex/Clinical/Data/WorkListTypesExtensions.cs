/*
 * Extension methods that sort WorkListTypes values into three overlapping groups. RisScheduled is
 * both scheduled and Ris, and RisUser is both Ris and user. Any value not listed in a method
 * returns false from it.
 */
namespace ZenlaDex.Clinical.Data
{
    public static class WorkListTypesExtensions
    {
        public static bool IsScheduled(this WorkListTypes worklistType)
        {
            return (worklistType == WorkListTypes.Scheduled || worklistType == WorkListTypes.RisScheduled);
        }

        public static bool IsRis(this WorkListTypes worklistType)
        {
            return (worklistType == WorkListTypes.RisScheduled || worklistType == WorkListTypes.RisStandardInterpretation || worklistType == WorkListTypes.RisUser);
        }

        public static bool IsUser(this WorkListTypes worklistType)
        {
            return (worklistType == WorkListTypes.User || worklistType == WorkListTypes.RisUser);
        }
    }
}
