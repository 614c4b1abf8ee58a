using ZenlaDex.Security.AccessControl.Data;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
    /// <summary>
    /// public inteface for the rule.
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// evaluates the rule 
        /// </summary>
        /// <param name="study">the study to evaluate against</param>
        bool Evaluate(IContext study);
    }
}
