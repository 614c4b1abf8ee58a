/*
 * Holds a saved constraint value that names a group rather than a literal. Unlike
 * FavouriteItemValue, it rewrites the constraint text into a group(...) call. Its display text
 * adds a member count that is not serialized. Equality and hashing use the group name with
 * trailing whitespace removed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace ZenlaDex.WorkListConstraints
{
    public class GroupedFavouriteItemValue : IFavouriteItemValue
    {
        [XmlElement("groupName")]
        public string GroupName { get; set; }

        public string DisplayValue
        {
            // Example: "Nerve" with 3 members shows "Nerve (3)" and with 1 member just "Nerve".
            // The default of 0 after deserializing shows "Nerve (0)".
            get { return NumberOfMembers == 1 ? GroupName : GroupName + " (" + NumberOfMembers + ")"; }

        }

        public string Value
        {
            get { return GroupName; }
        }

        [XmlIgnore]
        public int NumberOfMembers { get; set; }

        public GroupedFavouriteItemValue() { }

        public GroupedFavouriteItemValue(string groupName)
        {
            GroupName = groupName;
        }

        public string GetModifiedSqlConstraintString(string sqlConstraintString)
        {
            // The greedy class part backtracks to the last dot before the first space, so
            // "a.b.patient_name like x" gives class "a.b". If nothing matches, as with no dot or
            // no space, ArgumentException is thrown. GroupName must be non-empty for the Replace
            // calls below.
            Regex r = new Regex("(?<attribute_class>[^\" ]*)\\.(?<attribute_name>[^\" ]*) (?<op_and_val>.*)");
            var m = r.Match(sqlConstraintString);
            if (m.Success)
            {
                // We are changing from
                // study_location_view.patient_name like "person%" -to - 
                // group("Favourites/Nerve", "study_location_view", "patient_name", "like \"VALUE%\"")
                var patClass = m.Groups["attribute_class"].Value;
                var patName = m.Groups["attribute_name"].Value;
                var opVal = m.Groups["op_and_val"].Value;
                // Every occurrence of the group name in the operator text becomes the VALUE
                // placeholder. Quotes are then written as &#34; so they do not end the quoted
                // argument early.
                opVal = opVal.Replace(GroupName, "VALUE");
                opVal = opVal.Replace("\"", "&#34;");
                // Example with group "Nerve": study.patient_name = "Nerve" becomes
                // group("Nerve","study","patient_name","= &#34;VALUE&#34;").
                return String.Format("group(\"{0}\",\"{1}\",\"{2}\",\"{3}\")", GroupName.Replace("\"", "&#34;"), patClass, patName, opVal);
            }

            throw new ArgumentException("The constraint string is not in the correct format.", "sqlConstraintString");
        }

        public override bool Equals(object obj)
        {
            GroupedFavouriteItemValue groupObj = obj as GroupedFavouriteItemValue;
            if (groupObj == null)
            {
                return false;
            }
            string thisGroupName = (!ReferenceEquals(GroupName, null)) ? GroupName.TrimEnd() : null;
            string groupName = (!ReferenceEquals(groupObj.GroupName, null)) ? groupObj.GroupName.TrimEnd() : null;

            return string.Equals(thisGroupName, groupName);
        }

        public override int GetHashCode()
        {
            if (ReferenceEquals(GroupName, null))
                return 0;
            return GroupName.TrimEnd().GetHashCode();
        }
    }
}
