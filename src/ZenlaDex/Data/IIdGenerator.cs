using System;

namespace ZenlaDex.Data
{
  /// <summary>
  /// Interface for generating IDs. Two types of IDs can be generated, namely single IDs 
  /// that represent rows in a table, and ID ranges, where one range can represent a number 
  /// of rows.
  /// </summary>
  public interface IIdGenerator
  {
    /// <summary>
    /// Gets a unique sequential ID, each time this method is called. This method is 
    /// normally used to retrieve unique ID's that represent rows in a table.
    /// </summary>
    /// <returns>A unique ID that represents one row in a table.</returns>
    object GetId();

    /// <summary>
    /// Gets a range of ID's for every call.
    /// </summary>
    /// <param name="count">Range size.</param>
    /// <returns>A contiguous range of unique ID's that represent rows in a table.</returns>
    object[] GetIdRange(int count);    
  }
}
