/*
 * Lists the two sync modes: SyncOnly and DeleteAndSync.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.SyncProfiles
{
    public enum SyncOption
    {
        SyncOnly,
        DeleteAndSync
    }
}
