using System.Data;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Delegate function to be hold Custom validation method for a document attribute
    /// </summary>
    /// <param name="e">row</param>
    public delegate void ColumnValidatorDelegate(DataColumnChangeEventArgs e); 
}
