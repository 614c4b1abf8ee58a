/*
 * Callbacks to comment on, delete or rename a snapshot, each given a sender and event arguments.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void CommentSnapshot(object sender, SnapshotEventArgs e);
    public delegate void DeleteSnapshot(object sender, SnapshotEventArgs e);
    public delegate void RenameSnapshot(object sender, SnapshotEventArgs e);
}
