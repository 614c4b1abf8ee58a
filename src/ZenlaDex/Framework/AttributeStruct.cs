/*
 * Describes a worklist attribute by class and name, together with its data type, format, input
 * type, match type and message identifier. Equality and hashing use only the "class.name" string,
 * so two values that differ in any other field are still equal. ToString computes its display text
 * once and caches it: the translated message identifier if one is set, otherwise the attribute
 * name.
 */
#region Using Directives

using System;
using System.Text;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.Framework
{
    public struct AttributeStruct
    {
        public readonly string attributeClass;
        public readonly string attributeName;
        public string attributeDataType;
        public string attributeDataFormat;
        public InputType attributeInputType;
        public MatchType attributeMatchType;
        public string attributeMessageIdentifier;
        private string displayText;

        /// <summary>
        /// Chaining to this() zero-initialises every field first, which a struct constructor needs
        /// before it may use "this". All fields other than class and name therefore start as null
        /// or default.
        /// </summary>
        public AttributeStruct(string attributeClass, string attributeName)
            : this()
        {
            this.attributeClass = attributeClass;
            this.attributeName = attributeName;
        }

        public override string ToString()
        {
            // Because this is a struct, the cache is stored in whichever copy ToString runs on. An
            // empty result, such as an empty name with no identifier, is recomputed on every call.
            if (String.IsNullOrEmpty(displayText))
            {
                displayText = !String.IsNullOrEmpty(attributeMessageIdentifier)
                    ? LR.GetString(attributeMessageIdentifier)	// translate attributeMessageIdentifier
                    : attributeName;				// else use attributeName
            }
            return displayText;
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(obj, null) || !(obj is AttributeStruct))
                return false;

            AttributeStruct obj_as = (AttributeStruct)obj;

            // Example: class "study" with name "keywords" compares as "study.keywords", so any
            // struct with the same pair is equal regardless of its data type or match type.
            return (attributeClass + '.' + attributeName).Equals(obj_as.attributeClass + '.' + obj_as.attributeName);
        }

        public override int GetHashCode()
        {
            return (attributeClass + '.' + attributeName).GetHashCode();
        }
    }
}
