using System.Data;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Runs a validation method on changes to the rows of one table.
    /// </summary>
    public class RowValidator : ValidatorBase
    {
        private readonly RowValidatorDelegate validator;

        public RowValidator(DataTable table, RowValidatorDelegate validator)
        {
            Table = table;
            this.validator = validator;
        }

        public DataTable Table { get; private set; }

        public void OnValidate(DataRowChangeEventArgs e)
        {
            validator(e);
        }
    }
}
