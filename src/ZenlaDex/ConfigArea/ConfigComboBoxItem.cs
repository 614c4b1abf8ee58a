/*
 * Holds one combo box entry: the text shown to the user, a separate data value, and an optional
 * tag. Constructors leave any field they are not given as an empty string rather than null.
 */
using System;

namespace ZenlaDex.ConfigArea
{
    public class ConfigComboBoxItem
    {
        public String DisplayString = "";
        public String DataString = "";
        public String Tag = "";
        public ConfigComboBoxItem()
        {
            DisplayString = "";
            DataString = "";
            Tag = "";
        }
        /// <summary>
        /// The tag stays empty here, so code reading Tag need not check for null.
        /// </summary>
        public ConfigComboBoxItem(String displayString, String dataString)
        {
            DisplayString = displayString;
            DataString = dataString;
            Tag = "";
        }
        public ConfigComboBoxItem(String displayString, String dataString, String tag)
        {
            DisplayString = displayString;
            DataString = dataString;
            Tag = tag;
        }

        public override string ToString()
        {
            // Generates the text shown in the combo box
            return DisplayString;
        }
    }
}
