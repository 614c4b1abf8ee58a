/*
 * Empty common base for the property mapping attributes in this namespace.
 */
using System;

namespace ZenlaDex.DirectoryServices.Linq
{
    public class LinqLdapBaseAttribute : Attribute
    {
    }
}
