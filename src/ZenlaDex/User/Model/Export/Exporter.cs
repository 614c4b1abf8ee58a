using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using log4net;

namespace ZenlaDex.User.Model.Export
{
	/// <summary>
	/// Manages the control of exporting from a user model.
	/// </summary>
	public class Exporter
	{
		#region Statics

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		private readonly UserModel model;

		/// <summary>
		/// Collects the ids of every role and user written so far; ExportPreferences later reads
		/// only these, so preferences of users appear only when users were exported.
		/// </summary>
		private HashSet<string> roleOrUserIdsExported = new HashSet<string>();

		/// <summary>
		/// What to map the http part of an URL to.
		/// </summary>
		private Dictionary<string, string> hrefMap = new Dictionary<string, string>();

		/// <summary>
		/// Create a exporter based on a user model. 
		/// </summary>		
        /// <param name="model">The model to export.</param>
		public Exporter(UserModel model)
		{
			this.model = model;
			if (model == null) throw new ArgumentNullException("model");
		}

		/// <summary>
		/// Export a model with the specified policy and writer.
		/// </summary>
		public void Export(ExportPolicy policy, XmlWriter writer)
		{			
			if (policy == null) throw new ArgumentNullException("policy");
			if (writer == null) throw new ArgumentNullException("writer");
			
			writer.WriteStartDocument();
			writer.WriteStartElement("export");
			writer.WriteAttributeString("date", DateTime.UtcNow.ToString("u"));

			// Must run before the other sections: its elements carry "path" attributes that seed
			// hrefMap.
			ExportRoleHierarchy(policy, writer);			
            writer.Flush();

			ExportRoleDetails(policy, writer);
			writer.Flush();

			if (policy.IncludeAccessControl)
			{
				ExportAccessControl(policy, writer);
                writer.Flush();
			}

			if (policy.IncludeUsers)
			{
				ExportUsers(policy, writer);
			}

            // Runs after roles and users so the id set is complete; an id whose preferences fail
            // is logged and skipped rather than aborting the export.
            ExportPreferences( policy, writer );

            if (policy.IncludeConfiguration) {
                ExportPolicies( policy, writer );
            }

		    writer.WriteEndElement(); // export
            writer.WriteEndDocument();
            writer.Flush();
		}

		/// <summary>
		/// We export the role hierarchy in a different structure than the actual role definitions.
		/// </summary>
		private void ExportRoleHierarchy(ExportPolicy policy, XmlWriter writer)
		{
			writer.WriteStartElement("roles");

			XElement root = RoleHierarchy.Hierarchical(model, string.Empty);
            ReplaceIdsWithPaths(root, hrefMap);
            root.WriteTo(writer);

			writer.WriteEndElement(); // roles
		}

		/// <summary>
		/// Export the full definition of each role.
		/// </summary>
		private void ExportRoleDetails(ExportPolicy policy, XmlWriter writer)
		{
			writer.WriteStartElement("roleDetails");

			// One serializer is reused for all roles instead of being created per item.
			XmlSerializer serializer = Xml.SerializerFactory.Create(typeof(Role));
			foreach (var role in model.Roles)
			{
                XElement element = serializer.SerializeAsXElement( role );
				ReplaceIdsWithPaths( element, hrefMap );
                roleOrUserIdsExported.Add( role.Id );
                element.WriteTo( writer );
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Export the full ACL.
		/// </summary>
		private void ExportAccessControl(ExportPolicy policy, XmlWriter writer)
		{
			XmlSerializer serializer = Xml.SerializerFactory.Create(typeof(Permission));
			writer.WriteStartElement("accessControl");

            foreach ( Permission permission in model.Permissions ) {
                // Permissions with no roles are left out entirely.
                if ( permission.Roles != null ) {
                    // lets us substitute the ids with paths in a more generic way.
                    XElement element = serializer.SerializeAsXElement( permission );
                    ReplaceIdsWithPaths( element, hrefMap );
                    element.WriteTo( writer );
                }
            }

            writer.WriteEndElement();
		}

		/// <summary>
		/// Export all users.
		/// </summary>
		private void ExportUsers(ExportPolicy policy,XmlWriter writer)
		{
			XmlSerializer serializer = Xml.SerializerFactory.Create(typeof(User));
			writer.WriteStartElement("users");
            foreach ( User user in model.Users ) {
                roleOrUserIdsExported.Add( user.Id );
                XElement element = serializer.SerializeAsXElement( user );
                ReplaceIdsWithPaths( element, hrefMap );
                element.WriteTo( writer );
                writer.Flush();
            }
            writer.WriteEndElement();
		}

        /// <summary>
        /// Exports all preferences of all roles and users that have been exported.
        /// </summary>
        private void ExportPreferences(ExportPolicy policy, XmlWriter writer)
        {
            writer.WriteStartElement("preferences");

            // Iterating a HashSet gives no guaranteed order, so preference elements may appear in
            // any order.
            foreach(string id in roleOrUserIdsExported)
            {
                try 
                {
                    XmlDocument prefs = model.GetPreferences(id);
                    if(prefs != null) 
                    {
                        // The href holds the raw id here and is then rewritten to a path, or to
                        // nothing, by ReplaceIdsWithPaths.
                        XElement e = new XElement("preference",
                            new XAttribute("href", id),
                            prefs.ToXElement());
                        ReplaceIdsWithPaths(e, hrefMap);
                        e.WriteTo(writer);
                        writer.Flush();
                    }
                } 
                catch (Exception x) 
                {
                    log.Warn("ExportPreferences: Unable to export preferences for id: " + id, x);
                }
            }

            writer.WriteEndElement();
        }


		private void ExportPolicies(ExportPolicy policy, XmlWriter writer)
		{
			writer.WriteStartElement("policies");
			// Writes a nested "policies" element inside this one, so the output has
			// policies/policies.
			ExportPolicies().WriteTo(writer);
			writer.WriteEndElement();
		}

		private XElement ExportPolicies()
		{
            XElement result = new XElement("policies", null);
		    XmlSerializer serializer = Xml.SerializerFactory.Create( typeof( PreferencePolicy ) );

		    foreach (PreferencePolicy policy in model.PreferencePolicy)
		    {
		        XElement e = serializer.SerializeAsXElement( policy );
		        result.Add(e);
		    }
		    ReplaceIdsWithPaths(result, hrefMap);
			return result;
		}

		/// <summary>
		/// Do a substituition xml part.
		/// </summary>
		private static void ReplaceIdsWithPaths(XElement element, IDictionary<string, string> idToPathMap)
		{
			// Snapshot with ToList because attributes are changed and removed while iterating.
			var elementsWithHref = from element1 in element.DescendantsAndSelf() where element1.Attribute("href") != null select element1;
			foreach (XElement element1 in elementsWithHref.ToList())
			{
				XAttribute href = element1.Attribute("href");
				if (href != null)
				{
					// Only the last segment is the key, so "a/b/42" and "x/42" both map through id
					// "42".
					string id = href.Value.Split('/').Last();
					// The first path seen for an id wins; later paths for the same id are ignored.
					if (element1.Attribute("path") != null && !idToPathMap.ContainsKey(id))
					{
						idToPathMap.Add(id, element1.Attribute("path").Value);						
					}

					// we don't remove if we havent defined it.
					if (idToPathMap.ContainsKey(id))
					{
						href.Value = idToPathMap[id];
					}
					else
					{
						// if we have dependant objects that are not defined, remove them - we dont want a partially defined ACL.
						XAttribute name = element1.Attribute("name");
						// An unresolved reference with no name loses its href so no partial link
						// is emitted; with a name, the name stands in for the path.
						if (name == null)
						{
							href.Remove();
						}
						else
						{
							// we still map it - we just don't' know the path, usually for
							// integration reasons.
							if (element1.Attribute("href") != null)
							{
								href.Value = name.Value;
							}
						}
					}
					// lets not include the Valueless path here
					XAttribute path = element1.Attribute("path");
					// The path was only needed to seed the map, so it is always dropped from the
					// output.
					if (path != null)
						path.Remove();
				}

			}
		}
	}
}
