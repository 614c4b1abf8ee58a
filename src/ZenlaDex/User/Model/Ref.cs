using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model {

	/// <summary>
	/// A reference to an object in the directory.
	/// </summary>
	[RestPath( "ref" )]
	[XmlRoot( ElementName = "ref" )]
	[LinqLdapObject( ObjectClass = "*", SearchBase = "CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Subtree )]
	public class Ref : ModelObject {

		/// <summary>
		/// The revision is read from the directory's whenChanged attribute.
		/// </summary>
		[LinqLdapAttribute( Name = "whenChanged" )]
        [XmlAttribute( AttributeName = "revision" )]
		public override string Revision { get; set; }

		[XmlElement( "parent" )]
		public Ref Parent { get; set; }

		[XmlAttribute( "type" )]
		public string Type { get; set; }

		/// <summary>
		/// XmlSerializer's Specified pattern: type is written only when non-empty.
		/// </summary>
		public bool TypeSpecified {
			get { return Type != null && Type.Length > 0; }
		}

		[XmlAttribute( "inherited" )]
		public bool Inherited { get; set; }

		/// <summary>
		/// Inherited is written only when true; false is omitted.
		/// </summary>
		public bool InheritedSpecified {
			get { return Inherited; }
		}

        /// <summary>
        /// Retrieves the revision for the provided ref id in a efficient manner
        /// </summary>
        /// <param name="id">The ref id</param>
        /// <param name="model">The model to retrieve from</param>
        /// <returns>The revision</returns>
        public static string GetRevision(string id, UserModel model)
        {
            // Projects only the revision so the query fetches one attribute; First throws if no
            // ref has that id.
            IQueryable<string> target = model.Refs.Where(o => o.Id == id).Select(o => o.Revision);
            return target.First();
        }
	}
}
