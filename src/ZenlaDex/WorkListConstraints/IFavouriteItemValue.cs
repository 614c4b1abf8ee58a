/*
 * Describes a favourite entry with a display value, a value, and a way to rewrite a given SQL
 * constraint string.
 */
namespace ZenlaDex.WorkListConstraints
{
    public interface IFavouriteItemValue
    {
        string DisplayValue { get; }
        string Value { get; }
        string GetModifiedSqlConstraintString(string sqlConstraintString);
        bool Equals(object obj);
        int GetHashCode();
    }
}
