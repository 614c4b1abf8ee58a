/*
 * Lists the three merge outcomes; the zero default of this enum is Success.
 */
namespace ZenlaDex.QC
{
    public enum MergeStatus { Success, Failed, TimedOut};
}
