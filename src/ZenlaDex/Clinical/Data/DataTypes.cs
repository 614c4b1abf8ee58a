/*
 * Sorts patient names and converts query operators between an enum and their SQL-style text.
 * PersonNameComparer checks three name variants in turn. It passes each pair to NameComparer,
 * which compares five name parts one by one under the current culture and stops at the first
 * difference. Criterion holds one filter term: the table and column it targets, the value as text,
 * and an operator. The operator can be set as the enum or as its symbol, and OpSymbol converts
 * between the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace ZenlaDex.Clinical.Data
{
    public class PersonNameComparer : IComparer
    {
        /// <summary>
        /// Nulls sort first, and two nulls or the same instance compare equal. A non-null argument
        /// that is not a PersonNameType throws InvalidCastException.
        /// </summary>
        public int Compare(object x, object y)
        {         
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            PersonNameType personNameX = (PersonNameType)x;
            PersonNameType personNameY = (PersonNameType)y;

            IComparer comparer = new NameComparer();

            // The ideographic name decides first, then the single-byte name, then the phonetic
            // name. A later variant only counts when every earlier one ties. Example: with equal
            // ideographic names and single-byte last names "Ames" and "Berg", the result is
            // negative and the phonetic names are never compared.
            int result = comparer.Compare(personNameX.IdeographicName, personNameY.IdeographicName);
            if (result == 0)
            {
                result = comparer.Compare(personNameX.SingleByteName, personNameY.SingleByteName);
                if (result == 0)
                    result = comparer.Compare(personNameX.PhoneticName, personNameY.PhoneticName);
            }

            return result;
        }
    }

    public class NameComparer : IComparer
    {
        /// <summary>
        /// Uses the same null rules as PersonNameComparer, so a missing NameType sorts before a
        /// present one.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            NameType nameX = (NameType)x;
            NameType nameY = (NameType)y;

            // The order follows the thread's current culture, so the same two names can sort
            // differently on machines with different culture settings.
            System.Collections.IComparer comparer = new System.Collections.Comparer(System.Globalization.CultureInfo.CurrentCulture);

            // Parts are compared in the order last, first, middle, prefix, suffix. The arrays are
            // local, so replacing nulls below leaves the NameType objects unchanged.
            string[] strX = { nameX.LastName, nameX.FirstName, nameX.MiddleName, nameX.Prefix, nameX.Suffix };
            string[] strY = { nameY.LastName, nameY.FirstName, nameY.MiddleName, nameY.Prefix, nameY.Suffix };

            for (int i = 0; i < strX.Length; i++)
            {
                // A null part counts as empty, so a null middle name and "" compare equal instead
                // of the null sorting first.
                if (strX[i] == null) strX[i] = "";
                if (strY[i] == null) strY[i] = "";
                
                int result = comparer.Compare(strX[i], strY[i]);
                if (result != 0)
                    return result;
            }
            // Reached only when all five parts match, with null and empty treated as the same.
            return 0;
        }
    }

    /// <summary>
    /// One constraint term. DbTable and DbColumn name where it applies, and CriterionValue and
    /// DataType hold the compared value as text.
    /// </summary>
    public class Criterion
    {
        public string Identifier {get; set; }
        public ZenlaDex.WorkListConstraints.BinaryOperator Op { get; set; }
        public string CriterionValue { get; set; }
        public string DataType { get; set; }
        public string DbTable { get; set; }
        public string DbColumn{ get; set; }

        /// <summary>
        /// Any unlisted operator reads back as an empty string.
        /// </summary>
        public string OpSymbol
        {
            // Op is the only stored value and this getter just renders it, so the enum and the
            // symbol can never disagree.
            get
            {
                switch (Op)
                {
                    case ZenlaDex.WorkListConstraints.BinaryOperator.AND:
                        return "AND";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.Equal:
                        return "=";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.GreaterEqual:
                        return ">=";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.GreaterThan:
                        return ">";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.LessEqual:
                        return "<=";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.Like:
                        return "LIKE";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.NotLike:
                        return "NOT LIKE";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.LessThan:
                        return "<";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.NotEqual:
                        return "<>";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.OR:
                        return "OR";
                    case ZenlaDex.WorkListConstraints.BinaryOperator.Is:
                        return "IS";
                    default:
                        return "";
                }
            }
            set
            {
                // ToUpper lets "like" or "Not Like" match. Text with extra or surrounding spaces,
                // such as "NOT  LIKE", matches no case. A null value throws NullReferenceException
                // before any case is checked.
                switch (value.ToUpper())
                {
                    case "AND":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.AND;
                        break;
                    case "=":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.Equal;
                        break;
                    case ">=":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.GreaterEqual;
                        break;
                    case ">":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.GreaterThan;
                        break;
                    case "<=":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.LessEqual;
                        break;
                    case "LIKE":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.Like;
                        break;
                    case "NOT LIKE":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.NotLike;
                        break;
                    case "<":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.LessThan;
                        break;
                    case "<>":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.NotEqual;
                        break;
                    case "OR":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.OR;
                        break;
                    case "IS":
                        Op = ZenlaDex.WorkListConstraints.BinaryOperator.Is;
                        break;
                    default:
                        // Text that is not recognised leaves Op unchanged, so reading OpSymbol
                        // afterwards returns the earlier operator, not the rejected text.
                        break;
                }
            }
        }
    }
}
