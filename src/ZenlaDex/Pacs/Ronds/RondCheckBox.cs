using System;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.Ronds
{
    /// <summary>
    /// The button-style check box that shows one instance of a scheduled work list on a day of the
    /// schedule calendar; its Tag holds the work list's WorkListMetaData.
    /// </summary>
    public class RondCheckBox : CheckBox
    {
        /// <summary>
        /// The first group of the work list, or an empty string when it has none.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// The date of the day this instance of the work list is shown on.
        /// </summary>
        public DateTime InstanceDate { get; set; }

        public string WorkListName { get; set; }
    }
}
