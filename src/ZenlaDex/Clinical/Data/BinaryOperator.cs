/*
 * Names comparison, logical, pattern-match and IS operators as enum values.
 */
using ZenlaDex.Data;
using log4net;

namespace ZenlaDex.Clinical.Data
{
    public enum BinaryOperator
    {        
        /// <summary>
        /// Members take implicit values from zero in declared order.
        /// </summary>
        LT,
        LE,
        GT,
        GE,
        EQ,
        NE,
        AND,
        OR,
        LIKE,
        NOT_LIKE,
        IS
    }
}
