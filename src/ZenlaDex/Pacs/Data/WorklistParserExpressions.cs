/*
 * Holds regular-expression patterns for group(...) calls with four quoted arguments and names(...)
 * calls with three, capturing each argument by name.
 */
namespace ZenlaDex.Pacs.Data
{
    public class WorklistParserExpressions
    {
        public const string GroupParserPattern =
            "(?<function>group\\(\"(?<group_name>[^\"]*)\",\"(?<attribute_class>[^\"]*)\",\"(?<attribute_name>[^\"]*)\",\"(?<pattern>[^\"]*)\"\\))";
        public const string NamesParserPattern =
            "(?<function>names\\(\"(?<attribute_class>[^\"]*)\",\"(?<attribute_name>[^\"]*)\",\"(?<pattern>[^\"]*)\"\\))";
    }
}
