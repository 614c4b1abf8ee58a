using System;
using log4net;
using System.Xml;
using System.Collections.Specialized;

namespace ZenlaDex.TeachingFile.AccessControl
{
    /// <summary>
    /// Abstract class defining access to a resource.
    /// 
    /// Basically contains either a single role, or a collection of roles
    /// which each may be granted access to a resource.
    /// </summary>
    internal abstract class AbstractAccess
    {
        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.TeachingFile.AccessControl.AbstractAccess");

        private const string ROOT_XML_NODE_NAME = "permission";
        private const string NAME_XML_NODE_NAME = "name";
        private const string ID_XML_NODE_NAME = "id";
        private const string ROLE_XML_NODE_NAME = "role";
        private const string ROLE_PROFILE_XML_NODE_NAME = "datasrcname";

        /// <summary>
        /// Created on the first AddRole. While it is null the object has no roles, so every reader
        /// must check for null first.
        /// </summary>
        private StringCollection rolesWithAccess;

        /// <summary>
        /// The id of a resource, or the DN of a role.
        /// </summary>
        public abstract string ID { get; }

        /// <summary>
        /// The name of a resource. If this object is a Role, then this is the role.Name attribute,
        /// not the distinguished name.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Adds a role to the collection of roles which can access a resource.
        /// </summary>
        /// <param name="roleProfileDN">The uniqueId of a role, typically obtained from Role.ProfileId,
        /// which defines a unique object of type Role.</param>
        public void AddRole(string roleProfileDN)
        {
            if (this.rolesWithAccess == null)
            {
                this.rolesWithAccess = new StringCollection();
            }

            // Duplicates are ignored, so each DN is kept and written to XML once. The comparison
            // is exact and case-sensitive, so "OU=A" and "ou=A" are two different roles.
            if (!this.rolesWithAccess.Contains(roleProfileDN))
            {
                this.rolesWithAccess.Add(roleProfileDN);
            }
        }

        /// <summary>
        /// Removes a role from the collection of roles which can access a resource.
        /// </summary>
        /// <param name="roleProfileDN">The uniqueId of a role, typically obtained from Role.ProfileId,
        /// which defines a unique object of type Role.</param>
        public void RemoveRole(string roleProfileDN)
        {
            if (this.rolesWithAccess == null)
            {
                return;
            }

            if (this.rolesWithAccess.Contains(roleProfileDN))
            {
                // Removes only the first match, which is the only one because AddRole keeps no
                // duplicates. An unknown DN is a no-op.
                this.rolesWithAccess.Remove(roleProfileDN);
            }
        }

        /// <summary>
        /// Checks if this category extends access to the role.
        /// </summary>
        /// <param name="roleProfileDN">The role being checked. This should be
        /// role.ProfileId.</param>
        /// <returns>True if this category extends access to the role. False will also be returned
        /// if there are no roles added to this category.</returns>
        public bool ContainsRole(string roleProfileDN)
        {
            if (this.rolesWithAccess == null)
            {
                return false;
            }

            return this.rolesWithAccess.Contains(roleProfileDN);
        }

        /// <summary>
        /// Called by <see cref="CategoryRole"/> so that it can store in its
        /// config file what roles have access to which categories.
        /// </summary>
        /// <param name="xw">a XmlTextWriter object, passed by ref.</param>
        public void AppendXml(ref XmlTextWriter xw)
        {
            // Writes <permission><name/><id/><role><datasrcname/></role>...</permission>. FromXml
            // reads back these same element names, so any rename must be made in both places.
            xw.WriteStartElement(ROOT_XML_NODE_NAME);

            xw.WriteStartElement(NAME_XML_NODE_NAME);
            xw.WriteString(this.Name);
            xw.WriteEndElement();

            xw.WriteStartElement(ID_XML_NODE_NAME);
            xw.WriteString(this.ID);
            xw.WriteEndElement();

            // With no roles, only name and id are written, and FromXml reads that back as an
            // object with zero roles.
            if (this.rolesWithAccess != null)
            {
                foreach (string id in this.rolesWithAccess)
                {
                    xw.WriteStartElement(ROLE_XML_NODE_NAME);

                    xw.WriteStartElement(ROLE_PROFILE_XML_NODE_NAME);
                    xw.WriteString(id);
                    xw.WriteEndElement();

                    xw.WriteEndElement();
                }
            }

            xw.WriteEndElement();
        }    

        /// <summary>
        /// The number of roles associated with this access object.
        /// </summary>
        /// <returns>The number of roles associated with this access object.</returns>
        public int Count()
        {
            if (this.rolesWithAccess == null)
            {
                return 0;
            }

            return this.rolesWithAccess.Count;
        }

        /// <summary>
        /// Returns the distinguished name of the role at the given index.
        /// </summary>
        /// <param name="index">index of the role.</param>
        /// <returns>the distinguished name of the role, which looks like "OU=RoleName" or "cn=RoleName, DC=xxx, DC=yyy, ...".
        /// </returns>
        public string GetRoleDN(int index)
        {
            // The index must be between 0 and Count() - 1. If no role was ever added, the
            // collection is null and this throws even for index 0.
            return this.rolesWithAccess[index];
        }

        /// <summary>
        /// Creates an object from configuration xml.
        /// </summary>
        /// <param name="xml">the configuration xml.</param>
        /// <returns>The object from the xml, else null if the xml cannot be parsed.</returns>
        public static AbstractAccess FromXml(string xml)
        {
            if (xml == null || xml.Length == 0)
            {
                return null;
            }

            XmlDocument xd = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing
            // configuration text.
            xd.XmlResolver = null;
            try
            {
                // A parse failure is only logged. Execution goes on with an empty document, where
                // the root lookup below finds nothing and the method returns null.
                xd.LoadXml(xml);
            }
            catch (Exception ex)
            {
                log.Error("Error creating an access object from: " + xml, ex);
            }

            AbstractAccess a;

            // process the xml document
            string id = "";
            string name = "";

            // "//" matches the first permission element at any depth, so it may be wrapped in
            // other elements. Any further permission elements are ignored.
            XmlNode rootNode = xd.SelectSingleNode("//" + ROOT_XML_NODE_NAME);
            if (rootNode == null)
            {
                return null;
            }

            // A missing id or name element leaves the empty string rather than null.
            XmlNode node = rootNode.SelectSingleNode(ID_XML_NODE_NAME);
            if (node != null)
            {
                id = node.InnerText;
            }

            node = rootNode.SelectSingleNode(NAME_XML_NODE_NAME);
            if (node != null)
            {
                name = node.InnerText;
            }

            // The result is always a GenericAccess, whatever subclass wrote the XML.
            a = new GenericAccess(id, name);

            // now read the collection of roles who are allowed access
            XmlNodeList children = rootNode.SelectNodes(ROLE_XML_NODE_NAME);
            if (children != null && children.Count > 0)
            { 
                foreach (XmlNode child in children)
                {
                    // A role element without datasrcname is skipped. Repeated DNs collapse through
                    // AddRole.
                    node = child.SelectSingleNode(ROLE_PROFILE_XML_NODE_NAME);
                    if (node != null)
                    {
                        // configure the restriction
                        a.AddRole(node.InnerText);
                    }
                }
            }

            return a;
        }
    }
}
