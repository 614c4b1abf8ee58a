using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// This class combines the coding scheme with the code values to identify a specific type of
    /// serialized presentation state.
    /// </summary>
    public class DocumentTitleIdentifier : IEquatable<DocumentTitleIdentifier>
    {
        //The Document Title <CodedValueType> Identifier
        private int mID;
        //Coding scheme specific to DICOM GSPS data fields
        private String mCodingScheme;
        //Code value to specify the coding scheme for this data type
        private String mCodeValue;
        //Coding scheme specific to key image significance
        private String mModifierCodingScheme;
        //Code value to specify the coding scheme for this data type
        private String mModifierCodeValue;
        //The String to display in the Viewer in User defined language
        private String mDocumentTitleDisplayString;


        /// <summary>
        /// The ID is stored but takes no part in Equals, so two titles with different IDs can
        /// compare equal.
        /// </summary>
        public DocumentTitleIdentifier(int dtHashCode, String codingScheme, String codeValue, String modifierCodingScheme, String modifierCodeValue)
        {
            mID = dtHashCode;
            mCodingScheme = codingScheme;
            mCodeValue = codeValue;
            mModifierCodingScheme = modifierCodingScheme;
            mModifierCodeValue = modifierCodeValue;
        }

        public virtual int ID
        {
            get { return mID; }
        }

        public virtual String CodingScheme
        {
            get { return mCodingScheme; }
        }

        public virtual String CodeValue
        {
            get { return mCodeValue; }
        }

        public virtual String ModifierCodingScheme
        {
            get { return mModifierCodingScheme; }
        }

        public virtual String ModifierCodeValue
        {
            get { return mModifierCodeValue; }
        }

        public virtual String DocumentTitleDisplayString
        {
            get { return mDocumentTitleDisplayString; }
            set { mDocumentTitleDisplayString = value; }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // A null argument falls back to reference equality against this instance, which is
            // always false.
            if (obj == null)
            {
                //Not the same as this object
                return base.Equals(obj);
            }
            // An argument of any other type is not equal to this instance.
            if (!(obj is DocumentTitleIdentifier))
                return false;
            return this.Equals((DocumentTitleIdentifier)obj);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(DocumentTitleIdentifier rhs)
        {
            // Equality uses the four code strings only, compared by value; the display string is
            // ignored. GetHashCode uses the same four strings, so equal titles hash alike.
            return (mCodingScheme == rhs.mCodingScheme &&
                    mCodeValue == rhs.mCodeValue &&
                    mModifierCodingScheme == rhs.mModifierCodingScheme &&
                    mModifierCodeValue == rhs.mModifierCodeValue);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (mCodingScheme == null ? 0 : mCodingScheme.GetHashCode());
                hash = hash * 31 + (mCodeValue == null ? 0 : mCodeValue.GetHashCode());
                hash = hash * 31 + (mModifierCodingScheme == null ? 0 : mModifierCodingScheme.GetHashCode());
                hash = hash * 31 + (mModifierCodeValue == null ? 0 : mModifierCodeValue.GetHashCode());
                return hash;
            }
        }
    }
}
