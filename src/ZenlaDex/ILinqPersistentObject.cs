/*
 * Persistent object contract exposing settable Id, Revision and Location strings.
 */
namespace ZenlaDex
{
    public interface ILinqPersistentObject
    {
        string Id { get; set; }
        string Revision { get; set; }
        string Location { get; set; }
    }
}
