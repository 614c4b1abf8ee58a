/*
 * Serializable holder of two strings, AttributeClass and AttributeName, each exposed by a plain
 * get/set property and null until set.
 */
using System;

namespace ZenlaDex.Pacs.Data
{
    [Serializable()]
    public class EnumeratedValuesConstraint
    {
        private string attributeClass;
        private string attributeName;

        public string AttributeClass {
            get { return attributeClass; }
            set { attributeClass = value; }
        }

        public string AttributeName {
            get { return attributeName; }
            set { attributeName = value; }
        }
    }
}
