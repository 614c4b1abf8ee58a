using System.Xml.Serialization;

namespace ZenlaDex.WorkListConstraints
{
    /// <summary>
    /// The comments give the textual form of each operator; the member order fixes its numeric
    /// value.
    /// </summary>
    public enum BinaryOperator
    {
        LT,      // "<"
        LE,      // "<="
        GT,      // ">"
        GE,      // ">="
        EQ,      // "="
        NE,      // "!="	// Not Equal
        AND,     // "and"
        OR,      // "or"
        LIKE,    // "like"
        NOT_LIKE,// "not like"
        IS,      // "is", eg "is null"
        IN,      // "in", eg "in ()"
        // The same operators under the names the clinical data types use.
        LessThan = LT,
        LessEqual = LE,
        GreaterThan = GT,
        GreaterEqual = GE,
        Equal = EQ,
        NotEqual = NE,
        Like = LIKE,
        NotLike = NOT_LIKE,
        Is = IS,
    };
}
