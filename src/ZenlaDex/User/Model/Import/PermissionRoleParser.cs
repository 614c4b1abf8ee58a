/*
 * Collects the operations an access control document grants to one role, grouped by rule name and
 * type. It matches role elements by href anywhere in the document, then climbs two levels to the
 * enclosing element. Every op name under that element goes into the set kept for its rule and
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenlaDex.User.Model.Import
{
    public class PermissionRoleParser : IPermissionParser
    {
        public PermissionMap Parse(XElement role, XElement accesscontrol)
        {
            PermissionMap permissionMap = new PermissionMap();
            // Matches without a parent or grandparent are dropped. For each remaining match, the
            // grandparent is the element whose type, rules and ops are read.
            IEnumerable<XElement> roleElements = from r in accesscontrol.Descendants("role")
                                                 where r.AttributeValue("href") == role.AttributeValue("href")
                                                 select new { current = r, parent = r.Parent } into a where null != a.parent
                                                 select new { a.current, a.parent, grandparent = a.parent.Parent } into a 
                                                 where null != a.grandparent
                                                 select a.grandparent;
            foreach (XElement nthelement in roleElements)
            {
                XElement rules = nthelement.Element("rules");
                // Only the first rule under rules is read; with no rules element the key's Rule is
                // null.
                string rulename = rules != null ? rules.Element("rule").AttributeValue("name") : null;

                PermissionMap.TypeRuleKey key = new PermissionMap.TypeRuleKey()
                {
                    Rule = rulename,
                    Type = nthelement.AttributeValue("type")
                };
                HashSet<string> permissions = permissionMap.Get(key);

                // Descendants searches the whole enclosing element, so ops at any depth beneath it
                // are counted, and the set ignores repeated names.
                foreach (XElement xop in nthelement.Descendants("op"))
                {
                    permissions.Add(xop.AttributeValue("name"));
                }
            }
            return permissionMap;
        }
    }
}
