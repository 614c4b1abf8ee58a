/*
 * Maps an access control rule between a directory entry one level below its search base, a rule
 * XML element and a REST resource. Alongside the base fields it adds a version, free-form
 * configuration XML, permission references and a rule class name, and All turns the model's rules
 * into lightweight search references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework.Rest.Linq;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Web.Rest;

namespace ZenlaDex.User.Model
{

	/// <summary>
	/// Represents an accesscontrol rule in the directory.
	/// </summary>
	[XmlRoot(ElementName="rule")]
	[ LinqLdapObject( ObjectClass = "zenlaDex-AccessControlRule", SearchBase = "CN=AccessControl,CN=Security,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.OneLevel)]
	[RestPath("rule","rule/q")]
	public class AccessControlRule : ZenlaDex.User.Model.ModelObject
	{	
		[LinqLdapAttribute(Name="zenlaDex-Revision")]
		[XmlAttribute(AttributeName="version")]
		public string Version { get; set; }
		
		/// <summary>
		/// XmlAnyElement binds an otherwise unmatched element in the rule XML here, so
		/// configuration content needs no fixed schema.
		/// </summary>
		[LinqLdapAttribute(Name="zenlaDex-Configuration")]
		[XmlAnyElement]
		public System.Xml.XmlElement Configuration { get; set; }

		[LinqLdapObjectRef(Name="zenlaDex-AccessPermittedBy", Prefix="../permission")]
		[XmlArray(ElementName="permissions")]
		[XmlArrayItem(ElementName="permission", Type=typeof(Ref))]
		public List<Ref> Permissions { get; set; }
		
		
		[LinqLdapAttribute(Name="zenlaDex-AccessControlFullClassName")]
		[XmlAttribute("ruleClass")]
		public string RuleClass { get; set; }

		/// <summary>
		/// HRef is plain concatenation, so path must carry its own trailing separator: path "rule/"
		/// and Id "abc" give "rule/abc".
		/// </summary>
		public static IEnumerable<SearchRef> All(string path, UserModel userModel)
		{
			return userModel.AccessControlRules.Select( rule => new SearchRef{ Name = rule.Name , HRef = path + rule.Id , Revision = rule.Revision, Type = "rule"} );
		}
	}

}
