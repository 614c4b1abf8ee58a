/*
 * An exception type that adds no state of its own; each constructor passes its arguments unchanged
 * to ApplicationExceptionBase.
 */
namespace ZenlaDex.Data.SqlClient
{
  using System;
  using System.Runtime.Serialization;
  
  public class UnsupportedClusterException : ApplicationExceptionBase
  {
    public UnsupportedClusterException() : base()
    {
    }

    public UnsupportedClusterException(string message) : 
      base(message)
    {
    }

    public UnsupportedClusterException(string message, Exception inner) : 
      base(message, inner)
    {
    }

    /// <summary>
    /// Serialization uses this constructor to rebuild an instance, handing the stored data to the
    /// base class.
    /// </summary>
    protected UnsupportedClusterException(SerializationInfo info, StreamingContext context) : 
      base(info, context)
    {
    }
  }
}
