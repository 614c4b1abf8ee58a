/*
 * Each provider can point to a parent provider and finds formatters by a mapping string.
 */
namespace ZenlaDex.Framework.Handlers
{
    public interface IWorkListHandlerProvider
    {
        IWorkListHandlerProvider Parent { get; set; }
        IWorkListFormat FindFormatterByMapping(string mapping);
    }
}
