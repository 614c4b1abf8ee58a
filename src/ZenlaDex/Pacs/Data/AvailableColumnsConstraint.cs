/*
 * Serializable holder for a column constraint: two strings, Searchable and Displayable, and an
 * integer ListType, each read and written through a plain property.
 */
using System;

namespace ZenlaDex.Pacs.Data
{
    [Serializable()]
    public class AvailableColumnsConstraint
    {
        /// <summary>
        /// ListType starts at 0 until a caller sets it, while both strings start null.
        /// </summary>
        private int listType = 0;
        private string searchable;
        private string displayable;

        public string Searchable {
            get { return searchable; }
            set { searchable = value; }
        }

        public string Displayable {
            get { return displayable; }
            set { displayable = value; }
        }

        public int ListType {
            get { return listType; }
            set { listType = value; }
        }
    }
}
