using System.Data;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Runs a validation method on changes to one column.
    /// </summary>
    public class ColumnValidator : ValidatorBase
    {
        private readonly ColumnValidatorDelegate validator;

        public ColumnValidator(DataColumn column, ColumnValidatorDelegate validator)
        {
            Column = column;
            this.validator = validator;
        }

        public DataColumn Column { get; private set; }

        public void OnValidate(DataColumnChangeEventArgs e)
        {
            validator(e);
        }
    }
}
