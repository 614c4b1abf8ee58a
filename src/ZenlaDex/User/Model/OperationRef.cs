/*
 * Maps an operation entry to a model object whose name comes from zenlaDex-OperationName and whose
 * number is the entry's cn, both serialized as XML attributes.
 */
namespace ZenlaDex.User.Model
{
    using System.Xml.Serialization;
    using ZenlaDex.DirectoryServices.Linq;

    /// <summary>
    /// Operation
    /// </summary>
    [LinqLdapObject]
    public class OperationRef : ModelObject
    {
        [LinqLdapAttribute(Name = "zenlaDex-OperationName")]
        [XmlAttribute(AttributeName = "name")]
        public override string Name
        {
            get;
            set;
        }

        [LinqLdapAttribute(Name = "cn")]
        [XmlAttribute(AttributeName = "number")]
        public string Number
        {
            get;
            set;
        }
    }
}
