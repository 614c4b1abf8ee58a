/*
 * Defines the attribute hierarchy used to map classes and properties onto directory entries.
 * LinqLdapObjectAttribute is the only class-level one and derives straight from Attribute, so it
 * is not a LinqLdapBaseAttribute. The rest mark properties as directory attributes, context
 * entries or references.
 */
using System;

namespace ZenlaDex.DirectoryServices.Linq
{
    [AttributeUsage( AttributeTargets.Property )]
    public class LinqLdapRefAttribute : LinqLdapBaseAttribute
    {
    }

    [AttributeUsage( AttributeTargets.Class )]
    public sealed class LinqLdapObjectAttribute : Attribute
    {
        public string ObjectClass { get; set; }
        public string SearchBase { get; set; }
        public SearchScope Scope { get; set; }
        public string Prefix { get; set; }
    }

    [AttributeUsage( AttributeTargets.Property )]
    public class LinqLdapContextAttribute : LinqLdapBaseAttribute
    {
        public LinqLdapContextAttribute( string name )
        {
            this.Name = name;
        }

        public string Name
        {
            get;
            set;
        }
    }

    [AttributeUsage( AttributeTargets.Property )]
    public sealed class LinqLdapObjectRefAttribute : LinqLdapRefAttribute
    {
        public string Name { get; set; }
        public string Prefix { get; set; }
    }

    [AttributeUsage( AttributeTargets.Property )]
    public class LinqLdapAttributeAttribute : LinqLdapBaseAttribute
    {
        public LinqLdapAttributeAttribute()
        {

        }

        public LinqLdapAttributeAttribute( string name )
        {
            this.Name = name;
        }

        public string Name
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has only a parameterless constructor, so its Name must be set with a named argument where
    /// the attribute is applied.
    /// </summary>
    [AttributeUsage( AttributeTargets.Property )]
    public sealed class LinqLdapHRefAttribute : LinqLdapAttributeAttribute
    {
    }
}
