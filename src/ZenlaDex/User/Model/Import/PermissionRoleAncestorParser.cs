/*
 * Collects the permissions that apply to an exported role from an access-control element,
 * including those granted to each enclosing role element, into one PermissionMap keyed by type and
 * rule.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace ZenlaDex.User.Model.Import
{
    public class PermissionRoleAncestorParser : IPermissionParser
    {
        public PermissionMap Parse(XElement role, XElement accesscontrol)
        {
            PermissionMap map = new PermissionMap();

            // Walks from the role up through parents named role and stops at the first parent with
            // another name; grants from all these levels merge into the same map.
            for (var ancestor = role; ancestor != null; ancestor = ancestor.Parent != null && ancestor.Parent.Name.ToString() == "role" ? ancestor.Parent : null)
            {
                var roleId = ancestor.AttributeValue("href");

                // find all permissions in this assembly that belong to this role
                var pops = accesscontrol.Descendants("role").Where(r => r.AttributeValue("href") == roleId)
                    .Select(r => new { r, parent = r.Parent })
                    .Where(a => null != a.parent)
                    .Select(a => new { a, grandparent = a.parent.Parent })
                    .Where(a => null != a.grandparent)
                    .Select(a => a.grandparent);

                // Each permission element is the grandparent of a matching role reference; its
                // type and the name of its first rule form the key, and each op name beneath it is
                // added to that key's grants.
                foreach (var pop in pops)
                {
                    var rules = pop.Element("rules");
                    // With no rules element the key's Rule is null.
                    var rule = rules != null ? rules.Element("rule").AttributeValue("name") : null;

                    var key = new PermissionMap.TypeRuleKey()
                    {
                        Rule = rule,
                        Type = pop.AttributeValue("type"),
                    };

                    var grants = map.Get(key);

                    foreach (var grant in pop.Descendants("op"))
                    {
                        grants.Add(grant.AttributeValue("name"));
                    }
                }

            }

            return map;
        }
    }
}
