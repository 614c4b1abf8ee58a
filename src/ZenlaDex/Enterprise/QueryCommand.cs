using System;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Security.Client;
using log4net;
using System.Data;

namespace ZenlaDex.Enterprise
{
    /// <summary>
    /// Class Representing an Abstract 'QueryCommand'.
    /// </summary>
    /// <remarks>
    /// The QueryCommand is an abstract base class for all Query Commands.  It contains 
    /// < para/>
    /// some basic information that is common to ALL query commands.
    /// </remarks>
    public abstract class QueryCommand : IQueryCommand
    {
        /// <summary>
        /// The unique command key
        /// </summary>
        protected int commandKey;
        /// <summary>
        /// Current status for this command
        /// </summary>
        protected CommandStatus status;
        /// <summary>
        /// Current query result status for this command
        /// </summary>
        protected CommandStatus queryResultStatus;
        /// <summary>
        /// Command type for this command
        /// </summary>
        protected CommandType commandType;
        /// <summary>
        /// Command location device for this command
        /// </summary>
        protected GlobalAeId location;

        /// <summary>
        /// Each class that inherits from 'QueryCommand' has implement the Query function 'PerformQuery'
        /// </summary>
        public abstract bool PerformQuery();

        /// <summary>
        /// Unique command key
        /// </summary>
        public int CommandKey
        {
            // The key is freely settable; nothing here enforces that it is unique.
            get { return commandKey;}
            set { commandKey = value; }
        }
        /// <summary>
        /// Current status for this command
        /// </summary>
        public CommandStatus Status
        {
            get { return status; }
            set { status = value; }
        }
        /// <summary>
        /// Current query result status for this command
        /// </summary>
        public CommandStatus QueryResultStatus
        {
            get { return queryResultStatus; }
            set { queryResultStatus = value; }
        }
        /// <summary>
        /// Command type for this command
        /// </summary>
        public CommandType Type
        {
            // Read-only; subclasses are expected to set commandType themselves, since this base
            // class never assigns it.
            get { return commandType;}
        }
        /// <summary>
        /// Command location device for this command
        /// </summary>
        public GlobalAeId Location
        {
            // Read-only; subclasses are expected to set location themselves, since this base class
            // never assigns it.
            get { return location; }
        }

        /// <summary>
        /// Set Current status to Query Result Status 
        /// </summary>
        public void UpdateStatus()
        {
            // Copies the result status into the current status. Until this is called, Status and
            // QueryResultStatus may differ.
            status = queryResultStatus;
        }
    }

    /// <summary>
    /// Exception class for Query Command.
    /// Thrown when the specified argument is not valid for the operation. 
    /// Handlers and extensions in usage of QueryCommand framework are to provide an 
    /// inner exception that further describes the nature of this exception
    /// </summary>
    public class QueryCommandInvalidArgumentException : ArgumentException
    {
        /// <summary>
        /// Parameterless default constructor
        /// </summary>
        public QueryCommandInvalidArgumentException()
        {
        }
        /// <summary>
        /// Constructor with message argument passsed
        /// </summary>
        /// <param name="message">Message</param>
        public QueryCommandInvalidArgumentException(string message) : base(message)
        {
        }
        /// <summary>
        /// Constructor with argument message and inner exception passed
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner Exception</param>
        public QueryCommandInvalidArgumentException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
