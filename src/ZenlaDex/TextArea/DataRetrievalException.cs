using System;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea{
//Conditions in the data, which are non breaking but user needs to be informed about, should generate Infos. Example: More than 5000 studies from a VR search were found. -> Info :5000 of 8000 data records are shown.
//Conditions in the data, which mean that the current action is not possible, should generate Warnings. Example: A user tries to delete a protocol which is still used by another user. The user is informed by his client and can not perform the deletion. -> Warnings.
//Conditions in the data or in the complete setup which should never happen should generate a critical Error. Example: General errors where the application is not able to react properly or the data is corrupted.
    /// <summary>
    /// Base exception class for data retrieval.
    /// </summary>
    public abstract class DataRetrievalException : ApplicationException
    {
        /// <summary>
        /// Severity handed on to the user notification; fixed by each subclass constructor, never
        /// changed afterwards.
        /// </summary>
        private NotifyUserEventArgs.Errors _applEventErrorType;

        protected DataRetrievalException(string message, NotifyUserEventArgs.Errors errType) : base(message)
        {
            _applEventErrorType = errType;
        }

        protected DataRetrievalException(string message, Exception innerException, NotifyUserEventArgs.Errors errType) : base(message, innerException)
        {
            _applEventErrorType = errType;
        }

        /// <summary>
        /// Lets the catcher pick Info, Warning or Fatal reporting without testing the concrete
        /// exception type.
        /// </summary>
        public NotifyUserEventArgs.Errors ErrorType
        {
            get { return _applEventErrorType; }
        }
    }

    /// <summary>
    /// This exception should be thrown when the data is unavailable (eg. missing file)
    /// </summary>
    public class DataNotAvailableException : DataRetrievalException
    {
        /// <summary>
        /// Missing data is reported as Info, so the user is told but the action is not treated as
        /// failed.
        /// </summary>
        public DataNotAvailableException(string message): 
                       base(message,NotifyUserEventArgs.Errors.Info)
        {
        }

        public DataNotAvailableException(string message, Exception innerException): 
                       base(message,innerException,NotifyUserEventArgs.Errors.Info)
        {
        }
    }

    /// <summary>
    /// This exception should be thrown when the invalid data was detected
    /// </summary>
    public class DataIntegrityException : DataRetrievalException
    {
        /// <summary>
        /// Invalid data is reported as Warning: the current action cannot go on, but the
        /// application keeps running.
        /// </summary>
        public DataIntegrityException(string message): 
                       base(message,NotifyUserEventArgs.Errors.Warning)
        {
        }

        public DataIntegrityException(string message, Exception innerException): 
                       base(message,innerException,NotifyUserEventArgs.Errors.Warning)
        {
        }
    }

    /// <summary>
    /// This exception should be thrown when the webservice not available
    /// </summary>
    public class WebServiceNotRespondingException : DataRetrievalException
    {
        private string _url;

        /// <summary>
        /// Unreachable web service is Fatal; the message text is fixed and the address travels
        /// separately in Url.
        /// </summary>
        public WebServiceNotRespondingException(string url): 
                       base("Web service not responding.",NotifyUserEventArgs.Errors.Fatal)
        {
            _url = url;
        }

        public WebServiceNotRespondingException(string url, Exception innerException): 
                       base("Web service not responding.", innerException, NotifyUserEventArgs.Errors.Fatal)
        {
            _url = url;
        }

        /// <summary>
        /// Address given at construction, kept apart from Message so it can be logged or shown on
        /// its own.
        /// </summary>
        public string Url
        {
            get
            {
                return _url;
            }
        }
    }
}
