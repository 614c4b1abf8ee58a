/*
 * Builds a tree of RoleNode objects for display. With an LDAP policy, GetRoot copies each Role
 * into a node whose Id has "role" replaced by "rolenode" and indexes the nodes by the original
 * role Id. It records each child-to-parent link and then attaches the children to their parents.
 * With no id, the root is the parentless role; with an id, it is the matching role, whose own
 * parent link is skipped. Without an LDAP policy, nodes come directly from model.RoleNodes.
 * getRole maps a node back to its Role through the same Id rewrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Rest.Linq;
using ZenlaDex.Framework.Web.Rest;

namespace ZenlaDex.User.Model
{
    [RestPath("rolenode")]
    [XmlRoot(ElementName = "role")]
    [LinqLdapObject(SearchBase="CN=Roles,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", ObjectClass="zenlaDex-Role", Scope=SearchScope.Subtree)]
    public class RoleNode : ModelObject
    {
        
        [XmlAttribute(AttributeName = "revision")]
        [RestETag]
        [LinqLdapAttribute(Name="whenChanged")]
        public override string Revision { get; set; }
        
        [XmlArray("roles")]
        [XmlArrayItem("role")]
        [LinqLdapChildObject("zenlaDex-Role")]
        public List<RoleNode> Children { get; set; }

        [XmlAttribute(AttributeName = "version")]
        [LinqLdapAttribute(Name="zenlaDex-Revision")]
        public string Version { get; set; }

        [XmlAttribute(AttributeName = "userCount")]
        public int UserCount { get; set; }

        public Role getRole()
        {
            // Matches by Id, either directly or through the "rolenode" id form that GetRoot builds.
            return Model.Roles.Where(role => role.Id == this.Id || role.Id.Replace("role", "rolenode") == this.Id).FirstOrDefault();
        }
        
        public static RoleNode GetRoot(UserModel model, String id)
        {
            RoleNode root = null;
            
            if (model.Policy.IsLdap)
            {
                // parentMap maps a child role Id to its parent role Id. roleMap maps an original
                // role Id, not the rewritten one, to its node.
                Dictionary<string, string> parentMap = new Dictionary<string, string>();
                Dictionary<string, RoleNode> roleMap = new Dictionary<string, RoleNode>();
                foreach (Role role in model.Roles)
                {
                    RoleNode node = new RoleNode
                                        {
                                            Name = role.Name,
                                            Id = role.Id.Replace("role", "rolenode"),
                                            Revision = role.Revision,
                                            Version = role.Version,
                                            Model = model,
                                            UserCount = (role.Users != null) ? role.Users.Count : 0
                                        };
                    
                    roleMap[role.Id] = node;
                    
                    if (id == null)
                    {
                        if (role.Parent != null)
                        {
                            parentMap[role.Id] = role.Parent.Id;
                        }
                        else
                        {
                            // If several roles have no parent, the last one enumerated becomes the
                            // root.
                            root = node;
                        }
                    } 
                    else if (role.Id.Equals(id))
                    {
                        root = node;
                        
                    }
                    else if (role.Parent != null)
                    {
                        parentMap[role.Id] = role.Parent.Id;
                    }
                }

                foreach (KeyValuePair<string, string> pair in parentMap)
                {
                    try
                    {
                        // A parent Id that is not among model.Roles makes the lookup throw
                        // KeyNotFoundException, which propagates to the caller.
                        RoleNode tempParent = roleMap[pair.Value];
                        RoleNode child = roleMap[pair.Key];
                        // Children stays null on nodes with no children.
                        if (tempParent.Children == null)
                        {
                            tempParent.Children = new List<RoleNode>();
                        }
                        tempParent.Children.Add(child);
                    }
                    catch(KeyNotFoundException keyNotFoundException)
                    {
                        throw keyNotFoundException;
                    }    
                }
            }
            else
            {
                if (id != null)
                {
                    // A null root is returned when no node has this id. In the LDAP branch, a
                    // missing id likewise leaves root null.
                    root = model.RoleNodes.Where(node => node.Id == id).FirstOrDefault();
                }
                else
                {
                    // The root is whichever node RoleNodes yields first.
                    root = model.RoleNodes.Select(node => node).FirstOrDefault();
                }
            }
            return root;
        }
    }
}
