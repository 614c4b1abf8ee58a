/*
 * Attribute holding a table name, a column name, two key names and a settable PropertyInfo; with
 * no AttributeUsage it may be placed on any element.
 */
using System;
using System.Reflection;

namespace ZenlaDex.Pacs.Data
{
    public sealed class DatabaseFillBeforeUpdateAttribute : Attribute
    {
        public String Table { get; set; }
        public String Column { get; set; }
        public String ThisKey { get; set; }
        public String Key { get; set; }
        public PropertyInfo Property { get; set; }
    }
}
