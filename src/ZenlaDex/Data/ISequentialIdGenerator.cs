using System.Linq;
using ZenlaDex.Data.Common;

namespace ZenlaDex.Data
{
  /// <summary>
  /// Provides the semantics for generating a provable sequential 
  /// ID.
  /// </summary>
  public interface ISequentialIdGenerator : IIdGenerator  
  {
    /// <summary>
    /// Registers the Data Access Class that will be used to read from and
    /// write to the database.
    /// </summary>
    /// <param name="dac">The Data Access Class.</param>
    void RegisterDbBlockDac(IDbIdBlockDac dac);

    /// <summary>
    /// Gets the the first id of a contiguous range id, reserving the
    /// specified count id's.
    /// </summary>
    /// <param name="count">The id count.</param>
    /// <returns>The first id of a contiguous range id.</returns>
    long GetContiguousRange(int count);
  }
}
