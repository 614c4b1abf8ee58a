/*
 * Holds an AE reference number together with its AE title and an alias.
 */
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class MapAeEntity
    {
        public long AeRef { get; set; }
        public string AeTitle { get; set; }
        public string Alias { get; set; }
    }
}
