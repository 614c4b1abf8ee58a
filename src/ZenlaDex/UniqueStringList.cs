using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenlaDex
{
    /// <summary>
    /// A list of strings in which each string stands at most once; adding a string already in the
    /// list leaves the list unchanged.
    /// </summary>
    public class UniqueStringList : Collection<string>
    {
        /// <summary>
        /// A shared empty list that cannot be changed.
        /// </summary>
        public static readonly UniqueStringList Empty = ReadOnly(new UniqueStringList());

        public UniqueStringList()
        {
        }

        /// <summary>
        /// The capacity is only a hint of how many strings will be added.
        /// </summary>
        public UniqueStringList(int capacity)
            : base(new List<string>(capacity))
        {
        }

        public UniqueStringList(IEnumerable<string> items)
        {
            AddRange(items);
        }

        private UniqueStringList(IList<string> wrapped, bool readOnly)
            : base(wrapped)
        {
        }

        /// <summary>
        /// Returns a view of the list that throws NotSupportedException on any change.
        /// </summary>
        public static UniqueStringList ReadOnly(UniqueStringList list)
        {
            return new UniqueStringList(new ReadOnlyCollection<string>(list), true);
        }

        public void AddRange(IEnumerable<string> items)
        {
            foreach (string item in items)
            {
                Add(item);
            }
        }

        public string[] ToArray()
        {
            string[] result = new string[Count];
            CopyTo(result, 0);
            return result;
        }

        protected override void InsertItem(int index, string item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }
}
