/*
 * Contract for one installer step: a display name and an Execute call that reports success.
 */
namespace ZenlaDex.PACS.Client.Setup.Commands
{
    public interface IInstallerAction
    {
        string Name { get; }

        bool Execute();
    }
}
