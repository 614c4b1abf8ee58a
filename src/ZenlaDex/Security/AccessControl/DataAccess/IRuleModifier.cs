namespace ZenlaDex.Security.AccessControl.DataAccess
{
    public interface IRuleModifier
    {
        /// <summary>
        /// Implementations should modify the IRule instance to suite their purposes
        /// </summary>
        void Modify(IRule rule);

        /// <summary>
        /// A type of function that the modifer can be used for
        /// </summary>
        FunctionType FunctionType { get; }
    }
}
