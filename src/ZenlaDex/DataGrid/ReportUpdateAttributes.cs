/*
 * Names the report attributes whose update can be tracked.
 */
namespace ZenlaDex.DataGrid
{
    public enum ReportUpdateAttributes { Status };
}
