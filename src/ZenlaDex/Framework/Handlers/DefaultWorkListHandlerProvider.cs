/*
 * Resolves the IWorkListFormat for a mapping string by checking locally registered handlers first,
 * then asking the parent provider if one is set, and otherwise falling back to one shared
 * IdentityWorkListFormat. Registering replaces any earlier handler under the same mapping.
 * Providers can be chained through Parent, so lookups walk up the chain.
 */
using System.Collections.Generic;

namespace ZenlaDex.Framework.Handlers
{
    public class DefaultWorkListHandlerProvider : IWorkListHandlerProvider
    {
        public DefaultWorkListHandlerProvider() : this(null)
        {
        }

        private readonly IDictionary<string, IWorkListFormat> mappingToHandler = new Dictionary<string, IWorkListFormat>();

        private static readonly IWorkListFormat defaultFormat = new IdentityWorkListFormat();

        public DefaultWorkListHandlerProvider(IWorkListHandlerProvider parentProvider)
        {
            Parent = parentProvider;
        }

        public IWorkListFormat RegisterHandler(string mapping, IWorkListFormat handler)
        {
            IWorkListFormat result;
            // TryGetValue leaves result null when nothing was registered, so callers get the
            // replaced handler or null.
            mappingToHandler.TryGetValue(mapping, out result);
            mappingToHandler[mapping] = handler;
            return result;
        }
        
        public IWorkListHandlerProvider Parent { get; set; }
        
        public IWorkListFormat FindFormatterByMapping(string mapping)
        {
            // A null or empty mapping returns the default without touching the dictionary, which
            // would throw on a null key.
            if (string.IsNullOrEmpty(mapping))
            {
                return defaultFormat;
            }

            IWorkListFormat result;
            if (mappingToHandler.TryGetValue(mapping, out result))
            {
                return result;
            }

            return Parent != null ? Parent.FindFormatterByMapping(mapping) : defaultFormat;
        }
    }
}
