/*
 * Declares delegate signatures for record-read, row-validation and saving callbacks; row
 * validators receive no sender.
 */
using System.Data;

namespace ZenlaDex.Data
{
  public delegate void RecordReadEventHandler(object sender, RecordReadEventArgs e);
  public delegate void RowValidatorDelegate(DataRowChangeEventArgs e);
  public delegate void SavingEventHandler(object sender, SavingEventArgs e);
}
