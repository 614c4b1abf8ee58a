using System;


namespace ZenlaDex.Framework
{
    /// <summary>
    /// This Factory-class is a 'replacement' for the ViewException class.
    /// The ViewException class is abstract and the ValueConverter (WorkListCaption) expects an instanceable ViewException. So a convenience class had to be introduced.
    /// </summary> 
	
	public class ViewExceptionFactory
	{
        /// <summary>
        /// The method is null for this overload.
        /// </summary>
        public ViewException Create(string message, Exception baseException)
        {
            return Create(message, baseException, null);
        }

        public ViewException Create(string message, Exception baseException, string method)
        {
            return new ViewException(message, baseException, method);
        }
	}
}
