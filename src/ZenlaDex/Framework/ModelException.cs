using System;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// An error of a model (for example saving its data failed); the message is the text for the user.
    /// </summary>
    public class ModelException : ClientException
    {
        public ModelException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ModelException(string message, Exception innerException, string method)
            : base(message, innerException, method)
        {
        }

        public override string GetDisplayMessage()
        {
            return Message;
        }
    }
}
