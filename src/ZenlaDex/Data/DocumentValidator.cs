namespace ZenlaDex.Data
{
    /// <summary>
    /// Runs a validation method on the document as a whole.
    /// </summary>
    public class DocumentValidator : ValidatorBase
    {
        private readonly DocumentValidatorDelegate validator;

        public DocumentValidator(DocumentValidatorDelegate validator)
        {
            this.validator = validator;
        }

        public void OnValidate()
        {
            validator();
        }
    }
}
