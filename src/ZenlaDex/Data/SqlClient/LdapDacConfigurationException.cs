namespace ZenlaDex.Data.SqlClient
{
  using System;
  
  /// <summary>
  /// Exception that gets thrown when a DAC could not be initialized because of missing or 
  /// incorrectly defined LDAP configuration entries.
  /// </summary>
  [Serializable]
  public class LdapDacConfigurationException : ApplicationExceptionBase
  {
    #region construction - destruction

    /// <summary>
    /// Creates a new instance of this exception class.
    /// </summary>
    public LdapDacConfigurationException()
    {
    }

    /// <summary>
    /// Creates a new instance of this exception class with the specified error
    /// message.
    /// </summary>
    /// <param name="message">The error message</param>
    public LdapDacConfigurationException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Creates a new instance of this exception class with the specified error
    /// message and the exception that is the cause of the current exception.
    /// If the innerException parameter is not a null reference, the current 
    /// exception is raised in a catch block that handles the inner exception.
    /// </summary>
    /// <param name="message">
    /// The error message
    /// </param>
    /// <param name="inner">
    /// The exception that is the cause of the current exception, or a null reference
    /// if no inner exception is specified
    /// </param>
    public LdapDacConfigurationException(string message, Exception inner)
      : base(message, inner)
    {
    }

    #endregion
  }
}
