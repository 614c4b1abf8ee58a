namespace Interactive
{
    /// <summary>
    /// The type of form field. 
    /// </summary>
    public enum FillInFieldType
    {
        /// <summary>Guid as key to the form field & value is supplied.</summary>
        NamedFillInField = 0,

        /// <summary>Only a value is supplied for the form field.</summary>
        NamelessFillInField = 1,

        // The names the SpeechMagic layer (061) and the standard text editor (068) use for a fill-in field (jump point) with a name.
        Default = NamedFillInField,
        TextField = NamedFillInField
    }
}
