namespace ZenlaDex.AdvancedSearch
{
    /// <summary>
    /// Marks the advanced finder's controller. Callers use AdvancedSearchController itself, so the
    /// interface declares no members of its own.
    /// </summary>
    public interface IAdvancedSearchController
    {
    }
}
