using System;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;

using log4net;
using ZenlaDex.Authentication.IdentityAgent;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Instrumentation;

namespace ZenlaDex.Authentication.IdentityAgent
{
    /// <summary>
    /// This is a Ticket API wrapper for getting Identity Agent tickets and
    /// requesting card actions.
    /// </summary>
    public class IdentityAgentProxy : IIdentityAgent, IDisposable
	{
        #region Private Fields

		bool disposed;
		
		const uint TCK_API_SUCCESS = 0x00000000;	
		/// <summary>
		/// This is the ticket buffer size in characters. It is reserved before each call and passed
		/// to the native side as the limit. A longer ticket comes back as
		/// TCK_API_ERR_BUFFER_TOO_SMALL, which maps to FAILED.
		/// </summary>
		const int bufferSize = 1000;
        /// <summary>
        /// This buffer is reused across calls, so GetTicket calls on the same instance must not
        /// overlap.
        /// </summary>
        private StringBuilder ticketBuffer = new StringBuilder();

        // The following holds a handle used for getting Identity Agent ticket and
        // card actions.
        int ticketHandle;

        // Logging
        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.Authentication.IdentityAgent.IdentityAgentProxy");

        #endregion
		
        /// <summary>
		/// Gets Identity Agent ticket API integer handle
		/// </summary>
		public int TicketHandle{ get { return ticketHandle; } }

        #region Public Methods

        /// <summary>
        /// Constructor for this Ticket API wrapper.
        /// This constructor will attempt to get a valid handle to the Ticket API 
        /// through the function call InitializeTicketApi.  If a valid handle is not
        /// given, a IdentityAgentNoTicketHandle exception is thrown.
        /// </summary>
		public IdentityAgentProxy() 
		{
            log.Debug("IdentityAgentProxy(): About to call InitializeTicketApi");
			
			// Intialize Ticket API
			InitializeTicketApi();

            log.Debug("IdentityAgentProxy(): Finished call to InitializeTicketApi");
			
			// Check to see if it initialized correctly
			uint ticketErrorCode = TCK_API_SUCCESS;
            string ticketErrorDescription = "";
			IAResult result = IAResult.FAILED;

            // The last error is only logged here. Construction succeeds whenever Initialize
            // returned a nonzero handle.
            GetError(out ticketErrorCode, out ticketErrorDescription, out result);

            // Example: code 0x80100006 is logged as 80100006.
            log.Debug("IdentityAgentProxy(): Last Error and Description from TicketApi: " + ticketErrorCode.ToString("X") + ", " + ticketErrorDescription);
		}

        /// <summary>
        /// Private method called during construction of this object.  If a valid handle
        /// to the Ticket API is not given, an IdentityAgentNoTicketHandleException is thrown.
        /// </summary>
        private void InitializeTicketApi()
        {
            ClientPerformanceLogger.LoginIdentityAgentInitializeStart(new Timestamp());
            int response = IdentityAgentUtilities.Initialize();
            ClientPerformanceLogger.LoginIdentityAgentInitializeEnd(new Timestamp());

            // A zero from Initialize means no handle. The field stays 0 on that path, so when the
            // finalizer runs on the half-built object it makes no Finalize call.
            if (response != 0)
            {
                this.ticketHandle = response;
            }
            else
            {
                this.ticketHandle = 0;	

                log.Error("InitializeTicketApi(): Could not get handle to Ticket API.");							
		
                throw new IdentityAgentNoTicketHandleException("Could not get handle to Ticket API.");
            }
        }

        /// <summary>
        /// Finds the last error a occurred through the Ticket API 
        /// and reports back the error code, description, and appropriate IAResult
        /// </summary>
        /// <param name="code">the TCK_API error code.</param>
        /// <param name="description">text description corresponding to code</param>
        /// <param name="result">Identity Agent result corresponding to code</param>
        public void GetError(out uint code, out string description, out IAResult result)
        {
            log.Debug("GetError(): Attempting to get the last error that occurred.");

            // get last error
            code = IdentityAgentUtilities.getLastError(this.ticketHandle);
					        
            // get error description and result
            description = IdentityAgentUtilities.GetErrorDescriptionAndAction(code, out result);      
        }

        /// <summary>
        /// Gets a ticket or new ticket for the current user.
        /// Throws an IdentityAgentNoTicketHandleException exception if the ticket handle
        /// is no longer valid.
        /// </summary>
        /// <param name="result">IAResult corresponding to ticket request</param>
        /// <param name="ticket">The Identity Agent ticket</param>
        /// <param name="ticketType">TicketTypeEnum type for a ticket or new ticket </param>
        public void GetTicket(out IAResult result, out String ticket, TicketTypeEnum ticketType)
        {
            // Initialize variables to be used
            uint response = TCK_API_SUCCESS;
			uint ticketErrorCode = TCK_API_SUCCESS;
            string ticketErrorDescription = "";
            ticket = null;
			
            // bufferUsed will store how big the stringBuffer in the ticket is after usage.
            int bufferUsed = 0;
            
            // Clear and ensure capacity of ticket buffer 
            ticketBuffer.Length = 0;
            // Clearing the length first keeps text from an earlier call out of this ticket. The
            // capacity must reach bufferSize because the native call writes up to that many
            // characters into this buffer.
            ticketBuffer.EnsureCapacity(Convert.ToInt32(bufferSize));
                                   	
			// Try to get Ticket here...
			if(ticketHandle != 0)
			{	
                switch (ticketType)
                {
                    case TicketTypeEnum.TICKET:

			            log.Debug("GetTicket(): About to call getTicket with parameter TicketTypeEnum.TICKET");

                        log.Debug("GetTicket(): Input parameters to getTicket: ticketHandle = " + ticketHandle + 
                                                                            " ticketBuffer =  " + ticketBuffer + 
                                                                            " bufferSize = " + bufferSize + 
                                                                            " bufferUsed = " + bufferUsed);

                        log.Debug("GetTicket(): ticketBuffer capacity: " + ticketBuffer.Capacity);

                        ClientPerformanceLogger.LoginIATicketRequestStart(new Timestamp());
                        response = IdentityAgentUtilities.getTicket(this.ticketHandle, 
                                                                                    ticketBuffer, 
                                                                                    bufferSize,
                                                                                    ref bufferUsed);
                        ClientPerformanceLogger.LoginIATicketRequestEnd(new Timestamp());

                        log.Debug("GetTicket(): Finished call to IdentityAgentUtilities.getTicket.");
			
			            break;
                    case TicketTypeEnum.NEW_TICKET:

			            log.Debug("GetTicket(): About to call getTicket with parameter TicketTypeEnum.NEWTICKET");

                        log.Debug("GetTicket(): Input parameters to getTicket: ticketHandle = " + ticketHandle + 
                                                        " ticketBuffer =  " + (StringBuilder) ticketBuffer + 
                                                        " bufferSize = " + bufferSize + 
                                                        " bufferUsed = " + bufferUsed);
                        
                        log.Debug("GetTicket(): ticketBuffer capacity: " + ticketBuffer.Capacity);

                        ClientPerformanceLogger.LoginIATicketRequestStart(new Timestamp());
                        response = IdentityAgentUtilities.getNewTicket(this.ticketHandle, 
                                                                                        ticketBuffer, 
                                                                                        bufferSize,
                                                                                        ref bufferUsed);
                        ClientPerformanceLogger.LoginIATicketRequestEnd(new Timestamp());

                        log.Debug("GetTicket(): Finished call to IdentityAgentUtilities.getNewTicket.");
                        break;
                }
				
				// Check if getTicket or getNewTicket worked
                if (response == TCK_API_SUCCESS)
                {
                    // The whole buffer becomes the ticket; bufferUsed is not used to trim it.
                    ticket = ticketBuffer.ToString();
                    result = IAResult.SUCCESS;

                    log.Debug("GetTicket(): Ticket was successfully obtained from Identity Agent");
                }
                else // unsuccessful in getting ticket, so get an error and send error message
                {
                    // Here result comes from the last recorded error, not from response. Callers
                    // use it to choose between a self-signed fallback and failure.
                    GetError(out ticketErrorCode, out ticketErrorDescription, out result);

                    ticket = null;
				
                    log.Error("GetTicket(): Ticket could not be obtained from Identity Agent. Error Code: " + ticketErrorCode.ToString("X") + " ErrorDescription: " + ticketErrorDescription);

                }	
            }
			// Warning message, no valid TicketHandle should never be created.
			else
			{
                // After Dispose the handle is 0, so any later GetTicket call ends here.
                log.Error("GetTicket(): No handle to Ticket API.  Call to GetTicket() failed.");
				throw new IdentityAgentNoTicketHandleException("No handle to Ticket API.  Call to GetTicket() failed.");
			}
		}
        #endregion
        
        #region IDisposable Members and Implementation Code

        /// <summary>
        /// IdentityAgentProxy finalizer
        /// </summary>
        ~IdentityAgentProxy() 
        {
            Dispose(false); 
        }

        /// <summary>
        /// Releases the Ticket API handle
        /// </summary>
        public void Dispose() 
        {
            Dispose(true);
            // The handle has already been released, so the finalizer does not need to run.
            GC.SuppressFinalize(this); 
        }
        
        /// <summary>
        /// Releases the Ticket API handle
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // check to see if there has been a disposal.  If there has, no need to do anything
            if(!disposed)
            {
                // Finalize Ticket API Handle
                if(ticketHandle != 0)
                {
                    ClientPerformanceLogger.LoginIdentityAgentFinalizeStart(new Timestamp());
                    // The disposing flag is not consulted. Only the native handle is released, so
                    // the explicit path and the finalizer path do the same work.
                    IdentityAgentUtilities.Finalize(ticketHandle);
                    ClientPerformanceLogger.LoginIdentityAgentFinalizeEnd(new Timestamp());
                    // Zeroing the handle makes a second Dispose a no-op and makes any later
                    // GetTicket throw.
                    this.ticketHandle = 0;
                }
            }
        
            // Note that the object has been disposed of
            disposed = true;
        }	
        #endregion
	}

    /// <summary>
    /// Represents an expection thrown if the object no longer has a valid
    /// ticket handle to the Identity Agent Ticket API.
    /// </summary>
    public class IdentityAgentNoTicketHandleException : System.ApplicationException
    {
        public IdentityAgentNoTicketHandleException() {}
        public IdentityAgentNoTicketHandleException(string message) : base(message) {}
        public IdentityAgentNoTicketHandleException(string message, Exception inner) : base (message, inner) {}
    }
}
