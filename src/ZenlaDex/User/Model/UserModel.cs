using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.Data;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{
    /// <summary>
    /// The root of the user model: the roles, users, permissions, operations, rules, profiles
    /// and policies of the ImpaxUser service, read as queryable collections over the connection
    /// that Policy describes, and the calls that add, change and delete them. Each object read
    /// gets this model in its Model property.
    /// </summary>
    public class UserModel
    {
        private RestConnection provider;

        public Connection Policy { get; set; }

        private RestConnection Provider
        {
            get
            {
                if (provider == null)
                {
                    provider = new RestConnection(Policy);
                }
                return provider;
            }
        }

        public IQueryable<Role> Roles { get { return CreateQuery<Role>(); } }

        public IQueryable<User> Users { get { return CreateQuery<User>(); } }

        public IQueryable<LdapUser> LdapUsers { get { return CreateQuery<LdapUser>(); } }

        public IQueryable<Profile> Profiles { get { return CreateQuery<Profile>(); } }

        public IQueryable<Permission> Permissions { get { return CreateQuery<Permission>(); } }

        public IQueryable<Operation> Operations { get { return CreateQuery<Operation>(); } }

        public IQueryable<AccessControlRule> AccessControlRules { get { return CreateQuery<AccessControlRule>(); } }

        public IQueryable<Workstation> Workstations { get { return CreateQuery<Workstation>(); } }

        public IQueryable<Ref> Refs { get { return CreateQuery<Ref>(); } }

        public IQueryable<RoleNode> RoleNodes { get { return CreateQuery<RoleNode>(); } }

        public IQueryable<PreferencePolicy> PreferencePolicy { get { return CreateQuery<PreferencePolicy>(); } }

        public IQueryable<ImpaxSecurityPolicy> ImpaxSecurityPolicy { get { return CreateQuery<ImpaxSecurityPolicy>(); } }

        public IQueryable<LicenseWorkingSet> LicenseWorkingSets { get { return CreateQuery<LicenseWorkingSet>(); } }

        /// <summary>
        /// Reads every object of a kind from the service.
        /// </summary>
        public IQueryable<T> CreateQuery<T>() where T : ModelObject
        {
            string eTag = null;
            XElement list = Provider.GetEntities(Provider.ListUri(typeof(T)), ref eTag, typeof(T));
            List<T> result = new List<T>();
            if (list != null)
            {
                foreach (XElement element in list.Elements())
                {
                    T obj = (T)RestConnection.Read(element, typeof(T));
                    obj.Model = this;
                    result.Add(obj);
                }
            }
            return result.AsQueryable();
        }

        /// <summary>
        /// Stores a new object and returns its id.
        /// </summary>
        public string Add<T>(T obj) where T : ModelObject
        {
            obj.Model = this;
            return Provider.CreateEntity(obj);
        }

        public bool Update(ModelObject obj)
        {
            Provider.UpdateEntity(obj);
            return true;
        }

        /// <summary>
        /// Stores a new object below a parent object and returns its id.
        /// </summary>
        public string AddChild(ModelObject child, ModelObject parent)
        {
            child.Model = this;
            return Provider.CreateChildEntity(child, parent);
        }

        public void Delete(ModelObject obj)
        {
            Provider.DeleteEntity(obj);
        }

        public void DeleteRecursive(ModelObject obj)
        {
            Provider.DeleteEntityRecursive(obj);
        }

        /// <summary>
        /// The preferences stored on a role or user, or null when it has none.
        /// </summary>
        public XmlDocument GetPreferences(string id)
        {
            string eTag = null;
            return Provider.GetXmlDocument("preferences/" + Uri.EscapeDataString(id), ref eTag);
        }

        public void SavePreferences(string id, XmlDocument preferences)
        {
            Provider.PutXmlDocument("preferences/" + Uri.EscapeDataString(id), preferences);
        }

        /// <summary>
        /// The roles with their users, as a tree of role and user elements.
        /// </summary>
        public XElement RoleUserHierarchy()
        {
            return Model.RoleUserHierarchy.Get(this);
        }
    }
}
