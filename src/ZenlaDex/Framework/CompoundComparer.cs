using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Chains comparers: the first one to report a difference decides the order, and later ones
    /// only break ties.
    /// </summary>
    public class CompoundComparer : IComparer
    {
        readonly IEnumerable<IComparer> comparers;

        ///<param name="comparers">Order of the comparers determines precedence of comparison.
        ///Highest precedence is at the beginning of the sequence</param>
        public CompoundComparer(IEnumerable<IComparer> comparers)
        {
            if (comparers == null)
            {
                throw new ArgumentNullException("comparers");
            }

            // Enumerates the sequence once here. The sequence is stored, not copied, and is
            // enumerated again on every Compare.
            if (comparers.Any(comparer => comparer == null))
            {
                throw new ArgumentNullException("comparers", "Contains a null element");
            }

            this.comparers = comparers;
        }

        /// <summary>
        /// Compares two objects with each comparer in turn and returns the first non-zero result.
        /// </summary>
        public int Compare(object firstObject, object secondObject)
        {
            // With no comparers, or when all of them tie, the result is 0.
            int result = 0;
            foreach (IComparer currentComparer in comparers) //sort order or precedence
            {
                result = currentComparer.Compare(firstObject, secondObject);
                if (result != 0)
                {
                    break; //got a result
                }
            }
            return result;
        }
    }
}
