/*
 * Holds four settable values for one text attribute: a class string, a name, an integer message
 * index and a display name. The constructor fills all four, and each property reads or overwrites
 * its field directly with no checks, so null strings or any integer are kept as given.
 */
namespace ZenlaDex.ConfigArea
{
    public class TextAttribute
    {
        private string attributeClass;
        private string attributeName;
        /// <summary>
        /// Plain integer with no range check, so negative or large values are stored unchanged.
        /// </summary>
        private int attributeMessageIndex;
        private string displayName;

        public TextAttribute(string theAttributeClass, string theAttributeName, int theAttributeMessageIndex, string theDisplayName)
        {
            this.attributeClass = theAttributeClass;
            this.attributeName = theAttributeName;
            this.attributeMessageIndex = theAttributeMessageIndex;
            this.displayName = theDisplayName;
        }
        public string AttributeClass
        {
            get { return this.attributeClass; }
            set { this.attributeClass = value; }
        }
        public string AttributeName
        {
            get { return this.attributeName; }
            set { this.attributeName = value; }
        }
        public int AttributeMessageIndex
        {
            get { return this.attributeMessageIndex; }
            set { this.attributeMessageIndex = value; }
        }
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }
    }
}
