/*
 * Compares a study value against a rule value and reports a match.
 */
namespace ZenlaDex.Security.AccessControl.DataAccess
{
    public interface IRuleEvaluator
    {

        bool EvaluateRule(string studyParam, string ruleParam);
    }
}
