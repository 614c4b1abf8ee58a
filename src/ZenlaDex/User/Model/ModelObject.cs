/*
 * Base for directory-backed model objects. Attributes tie the model context, revision, id and name
 * to LDAP, REST and XML, and equality compares the runtime type plus Revision, Id, Name and
 * Location.
 */
using System;
using System.Xml.Serialization;
using ZenlaDex.Framework.Web.Rest;
using ZenlaDex.Framework.Rest.Linq;
using ZenlaDex.DirectoryServices.Linq;


namespace ZenlaDex.User.Model
{
	public abstract class ModelObject : ILinqPersistentObject
	{

		protected ModelObject ()
		{
		}		

		private UserModel model;
		
		[RestContext("model"), LinqLdapContext("model"), XmlIgnore]
		public virtual UserModel Model
		{
			get{ return model; }
			set{ model = value; }
		}
		
		[RestETag,LinqLdapAttribute(Name="whenChanged"), XmlIgnore]
		public virtual string Revision{ get; set; }

		[LinqLdapHRef(Name="objectGUID")]
		[RestIdentifier("href")]
		[ XmlAttribute( AttributeName = "href" )]
		public virtual string Id{ get; set; }

		[ LinqLdapAttribute( Name = "cn" ) ]
		[ XmlAttribute( AttributeName = "name" ) ]
		public virtual string Name{ get; set; }

		[ XmlIgnore]
		public virtual string Location{ get; set; }

		/// <summary>
		/// Uses the same four fields as Equals plus the runtime type, so objects that compare equal
		/// always hash equally.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = GetType().GetHashCode();
			if( Revision != null ) hashCode = Revision.GetHashCode();
			if( Id != null ) hashCode ^= Id.GetHashCode();
			if( Name != null ) hashCode ^= Name.GetHashCode();
			if( Location != null ) hashCode ^= Location.GetHashCode();
			return hashCode;
		}

		public override bool Equals( object obj )
		{			
			if( obj == null ) return false;
			// The type check lives here rather than in Equals(ModelObject), so calling that
			// overload directly treats different subclasses with equal fields as equal.
			return GetType().Equals( obj.GetType() ) && this.Equals( obj as ModelObject );
		}

		public bool Equals( ModelObject o )
		{
			if( o == null ) return false;

			return Revision == o.Revision && Id == o.Id && Name == o.Name && Location == o.Location;
		}
	
	
	}

}
