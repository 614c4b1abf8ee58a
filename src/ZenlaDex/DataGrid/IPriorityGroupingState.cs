/*
 * Declares a single read-only flag telling whether priority studies are present.
 */
namespace ZenlaDex.DataGrid
{
    public interface IPriorityGroupingState
    {
        bool HasPriorityStudies { get; }
    }
}
