/*
 * Attribute with the same table, column, key and PropertyInfo members as the fill-before-update
 * attribute, and likewise no usage restriction.
 */
using System;
using System.Reflection;

namespace ZenlaDex.Pacs.Data
{
    public sealed class DatabaseRelationAttribute : Attribute
    {
        public String Table { get; set; }
        public String Column { get; set; }
        public String ThisKey { get; set; }
        public String Key { get; set; }
        public PropertyInfo Property { get; set; }
    }
}
