/*
 * Describes a permission in the directory: the roles and access rules it grants and the operations
 * it allows. When no type has been set, PermissionType derives one from the first listed
 * operation, looked up in the model's full operation list, but only under an LDAP policy. All
 * turns every permission into a search reference whose link is the given path followed by the
 * permission id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Rest.Linq;
using ZenlaDex.Framework.Web.Rest;
using log4net;

namespace ZenlaDex.User.Model
{
    [RestPath("permission", "permissions")]
    [LinqLdapObject(
        ObjectClass = "zenlaDex-Permission",
        // only look in the immediate Permissions container 
        SearchBase = "CN=Permissions,CN=Security,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com",
        Scope = SearchScope.OneLevel
        )]
    [XmlRoot(ElementName = "permission")]
    public class Permission : ModelObject
    {
        [XmlAttribute(AttributeName = "version")]
        [LinqLdapAttribute(Name = "zenlaDex-Revision")]
        public string Version { get; set; }

        private string permType;
        [XmlAttribute(AttributeName = "type")]
        public string PermissionType
        {
            get
            {
                // Derivation runs only while no type is stored, so a type that was set explicitly
                // or derived earlier always wins.
                if ((permType == null) && (Model != null) && (Model.Policy.IsLdap) && (Operations != null) && (Operations.Count > 0))
                {

                    // Grab first operation type and use it.
                    //  Note that this assumes that all operations are the same type, however do not
                    //  know how to handle other scenarios
                    try
                    {
                        // Only the first operation is consulted; for example, operations numbered
                        // 5 and 9 give the permission the type of operation 5.
                        Operation parentOperation = Operation.AllOperations(Model)[Operations[0].Number];
                        permType = parentOperation.OperationType;
                    }
                    catch (KeyNotFoundException)
                    {
                        // An unknown operation number leaves the type null, so the lookup is tried
                        // again on the next read.
                        permType = null;
                    }
                }

                return permType;
            }
            set { permType = value; }
        }
        [XmlArrayItem("role")]
        [LinqLdapObjectRef(Name = "zenlaDex-PermittedRoles", Prefix = "../role")]
        [XmlArray("roles")]
        public List<Ref> Roles { get; set; }        
        
        [LinqLdapObjectRef(Name = "zenlaDex-PermittedAccess", Prefix = "../rule")]
        [XmlArray("rules")]
        [XmlArrayItem("rule")]    
        public List<Ref> Rules { get; set; }

        [XmlArray("operations")]
        [XmlArrayItem("op")]
        [LinqLdapObjectRef(Name = "zenlaDex-PermittedOperations")]
        public List<OperationRef> Operations { get; set; }
        
        public static IEnumerable<SearchRef> All(string path, UserModel userModel)
        {
            // The query is deferred, so Permissions is enumerated again each time the result is
            // enumerated.
            return from o in userModel.Permissions
                   select new SearchRef {
                       Name = o.Name,
                       HRef = path + o.Id,
                       Revision = o.Revision,
                       Type = "permission"
                   };
        }

    }
}
