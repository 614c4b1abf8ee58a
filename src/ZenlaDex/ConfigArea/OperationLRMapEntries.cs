/*
 * Keeps two shared Hashtables, and the static constructor calls Initialize once before either
 * table is first read through its property.
 */
using System.Collections;

namespace ZenlaDex.ConfigArea
{
    partial class OperationLRMapEntries
    {
        static Hashtable displayNameLRConstants = new Hashtable();
        static Hashtable descriptionLRConstants = new Hashtable();

        static OperationLRMapEntries()
        {
            Initialize();
        }

        /// <summary>
        /// Returns the shared table itself, not a copy, so any change a caller makes is seen by
        /// every reader.
        /// </summary>
        public static Hashtable DisplayNameLRConstants
        {
            get { return OperationLRMapEntries.displayNameLRConstants; }
        }

        public static Hashtable DescriptionLRConstants
        {
            get { return OperationLRMapEntries.descriptionLRConstants; }
        }

    }
}
