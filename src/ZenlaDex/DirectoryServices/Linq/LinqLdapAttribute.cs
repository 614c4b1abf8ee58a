/*
 * Declares property-level mapping attributes: a mapped-attribute variant that stores an optional
 * directory attribute name, and two reference attributes, one naming a parent with root and prefix
 * settings and one naming the object class of child entries.
 */
using System;

namespace ZenlaDex.DirectoryServices.Linq
{
    [AttributeUsage( AttributeTargets.Property )]
    public class LinqLdapMappedAttributeAttribute : LinqLdapAttributeAttribute
    {
        public LinqLdapMappedAttributeAttribute()
        {

        }

        public LinqLdapMappedAttributeAttribute( string name )
        {
            // Name is inherited from LinqLdapAttributeAttribute.
            this.Name = name;
        }
    }

    [AttributeUsage( AttributeTargets.Property )]
    public sealed class LinqLdapParentRefAttribute : LinqLdapRefAttribute
    {
        public string Name { get; set; }
        public string Root { get; set; }
        public string Prefix { get; set; }
    }



    [AttributeUsage( AttributeTargets.Property )]
    public sealed class LinqLdapChildObjectAttribute : LinqLdapRefAttribute
    {
        public LinqLdapChildObjectAttribute( string objectClass )
            : base()
        {
            this.ObjectClass = objectClass;
        }

        public string ObjectClass
        {
            get;
            set;
        }
    }

}
