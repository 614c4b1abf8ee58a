/*
 * Property-only attribute naming the database column a property maps to, with primary-key and
 * auto-fill flags and a settable PropertyInfo slot.
 */
using System;
using System.Reflection;

namespace ZenlaDex.Pacs.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DatabaseColumnAttribute : Attribute
    {
        /// <summary>
        /// Auto-fill is on unless a usage sets it false.
        /// </summary>
        private bool autoFillPrimaryKey = true;
        public DatabaseColumnAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }        
        public bool IsPrimaryKey { get; set; }        
        public bool AutoFillPrimaryKey
        {
            get { return autoFillPrimaryKey; }
            set { autoFillPrimaryKey = value; }
        }
        public PropertyInfo Property { get; set; }        
    }
}
