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
    }
}
