namespace ZenlaDex.Data
{
    /// <summary>
    /// Delegate function to be hold Custom validation method for a document
    /// </summary>
    public delegate void DocumentValidatorDelegate(); 
}
