/*
 * Holds a settable cached copy of the enumerated values data.
 */
namespace ZenlaDex.Pacs.Framework
{
    public interface IEnumeratedAttributesConfiguration
    {
        Data.EnumeratedValuesData CachedEnumeratedValues { get; set; }
    }
}
