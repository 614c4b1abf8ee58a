/*
 * Identifies a coded concept by its coding scheme and code value. A meaning text and an LR
 * constant are carried along but kept out of identity. Equality, UniqueIdStr and hashing all rest
 * on the string scheme:code. The hash is cached in a field that only the scheme and code setters
 * clear.
 */
namespace ZenlaDex.Clinical.Data
{
    using System;

    [Serializable]
    public class CodingId : IEquatable<CodingId>
    {
        /// <summary>
        /// Cached hash, where 0 means not yet computed. A key whose string hash happens to be 0 is
        /// therefore recomputed on every call.
        /// </summary>
        private int hashValue;
        private string codingScheme = "DCM";
        private string codeValue = "";
        private string codeMeaning = "";
        private string lrConstant = "";

        /// <summary>
        /// The default instance has scheme DCM but an empty code. GetHashCode, Equals and
        /// UniqueIdStr throw ArgumentException until CodeValue is set.
        /// </summary>
        public CodingId() { }

        public CodingId(string codingSchemeParam, string codeValueParam, string codeMeaningParam, string lrConstantParam)
        {
            this.codingScheme = codingSchemeParam;
            this.codeValue = codeValueParam;
            this.codeMeaning = codeMeaningParam;
            this.lrConstant = lrConstantParam;
        }

        /// <summary>
        /// Example: scheme DCM and code X1 give DCM:X1. Only empty strings are rejected. A null
        /// scheme passes the check and concatenates as empty, giving :X1.
        /// </summary>
        private string ConstructUniqueStr() {
            if (this.codingScheme == String.Empty || this.codeValue == String.Empty) {
                throw new ArgumentException("'codeValue' is not set, can't construct hash value");
            }
            return this.codingScheme + ":" + this.codeValue;
        }

        private int ConstructHashValue()
        {
            string tmpStr = this.ConstructUniqueStr();
            if (tmpStr == String.Empty)
            {
                throw new ArgumentException("'codeValue' is not set, can't construct hash value");
            }
            return tmpStr.GetHashCode();
        }

        public string CodingScheme
        {
            get { return this.codingScheme; }
            // The cached hash is cleared here, so changing the scheme or code after GetHashCode
            // has run makes the next call recompute it.
            set { this.codingScheme = value; this.hashValue = 0; }
        }

        public string CodeValue
        {
            get { return this.codeValue; }
            set { this.codeValue = value; this.hashValue = 0; }
        }

        /// <summary>
        /// The meaning and LR constant setters leave the cached hash alone because neither takes
        /// part in identity.
        /// </summary>
        public string CodeMeaning
        {
            get { return this.codeMeaning; }
            set { this.codeMeaning = value; }
        }

        public string LRConstant
        {
            get { return this.lrConstant; }
            set { this.lrConstant = value; }
        }

        public string UniqueIdStr
        {
            get
            {
                return this.ConstructUniqueStr();
            }
        }

        public override int GetHashCode()
        {
            if (this.hashValue == 0)
            {
                this.hashValue = this.ConstructHashValue();
            }
            return this.hashValue;
        }

        /// <summary>
        /// Both unique strings are built, so this throws ArgumentException rather than returning
        /// false when either side lacks a scheme or a code.
        /// </summary>
        public bool Equals(CodingId rhs)
        {
            return ((object)rhs != null && this.UniqueIdStr == rhs.UniqueIdStr);
        }

        /// <summary>
        /// The as cast yields null for any other type, so such objects compare false.
        /// </summary>
        public override bool Equals(object obj)
        {
            CodingId rhs = obj as CodingId;
            return this.Equals(rhs);
        }
    }
}
