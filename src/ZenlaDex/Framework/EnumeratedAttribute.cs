using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
    /// <summary>
    ///	Class which stores enumerated values from the pacsdb and optionally the message file key.
    /// </summary>
    public class EnumeratedAttribute
    {
        private string lrConstant = "";
        private string attributeValue = "";
        public EnumeratedAttribute(string attrMsgId, string attrValue)
        {
            lrConstant = attrMsgId;
            attributeValue = attrValue;
        }
        public EnumeratedAttribute(string attrValue)
        {
            attributeValue = attrValue;
            lrConstant = "";
        }

        /// <summary>
        /// Gets the underlying value of this enumerated attribute.
        /// </summary>
        /// <value>
        /// The underlying value of this enumerated attribute.
        /// </value>
        public string AttributeValue
        {
            get { return attributeValue; }
        }

        /// <summary>
        /// Get the enumerated value without any additional uppercasing, which is appended to the original value in 
        /// the ToString implementation.
        /// </summary>
        public string DisplayString
        {
            get { return ToString(); }
        }

        #region Overrides

        /// <summary>
        /// Checks if same by comparing value strings.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality and the hash code use only the raw value, so two attributes with different
            // message keys but the same value are equal.
            if (obj is EnumeratedAttribute)
            {
                EnumeratedAttribute o = (EnumeratedAttribute)obj;
                return string.Equals(AttributeValue, o.AttributeValue);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null value hashes to 0, which fits Equals treating two nulls as equal.
            if (!ReferenceEquals(AttributeValue, null))
                return AttributeValue.GetHashCode();
            else
                return 0;
        }

        public override string ToString()
        {
            // With a message key the localized text is shown; otherwise the raw value is shown,
            // and null if the value was null.
            if (lrConstant.Length > 0)
            {
                // This special case added for notification message
                // For these messages there can only be one of this type so we do not get set up confusion.
                if (lrConstant == "LR_STAT_WORKLIST_NOTIFIER")
                    return LR.GetString(lrConstant) + "!";
                else
                    return LR.GetString(lrConstant);
            }
            else
                return attributeValue;
        }

        #endregion
    }
}
