/*
 * Declares the native ticket library's exported functions through P/Invoke and translates its
 * numeric error codes into a text description plus an IAResult. The proxy calls Initialize once to
 * get a handle, passes that handle to getTicket or getNewTicket along with a StringBuilder it
 * owns, and reads getLastError when the return value is nonzero. It then hands that code to
 * GetErrorDescriptionAndAction to decide between FAILED and SELF_SIGNED, and calls Finalize to
 * release the handle. The class is sealed, has a private constructor and only static members, so
 * it is never instantiated.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ZenlaDex.Authentication.IdentityAgent
{
    /// <summary>
    /// Provides  constants and utilities for use with the Identity Agent
    /// </summary>
    public sealed class IdentityAgentUtilities
    {
        
        // The following constants are for communication with the Identity Agent
        // ticketing system

        // Return values
        private const uint TCK_API_SUCCESS = 0x00000000;	
        /// <summary>
        /// Success is zero and every error sets the high bit. Each error constant ORs this mask
        /// with a group number and a serial, so TCK_API_ERR_INTERNAL = 0x80000000 | 0x100001 =
        /// 0x80100001.
        /// </summary>
        private const uint TCK_ERR_GRP_MASK = 0x80000000;
	
        // General errors
        private const uint TCK_API_ERR_INTERNAL = (TCK_ERR_GRP_MASK| 0x100001);
        private const uint TCK_API_ERR_NOT_INITIALIZED = (TCK_ERR_GRP_MASK| 0x100002);
        private const uint TCK_API_ERR_INVALID_PARAMETER = (TCK_ERR_GRP_MASK| 0x100003);
        /// <summary>
        /// The proxy always passes a fixed 1000-character buffer. This code maps to FAILED below,
        /// so a ticket longer than that buffer is reported as a failure rather than retried.
        /// </summary>
        private const uint TCK_API_ERR_BUFFER_TOO_SMALL = (TCK_ERR_GRP_MASK| 0x100004);
        private const uint TCK_API_ERR_INVALID_INSTANCE_HANDLE = (TCK_ERR_GRP_MASK| 0x100005);
        private const uint TCK_API_ERR_SERVER_BUSY = (TCK_ERR_GRP_MASK| 0x100006);
        private const uint TCK_API_ERR_SERVER_COMM_FAILED = (TCK_ERR_GRP_MASK| 0x100007);
        private const uint TCK_API_ERR_RESOURCE_ALLOCATION_FAILED = (TCK_ERR_GRP_MASK| 0x100008);
        private const uint TCK_API_ERR_TICKET_NOT_AVAILABLE = (TCK_ERR_GRP_MASK| 0x100009);
        /// <summary>
        /// This is distinct from TCK_API_ERR_INTERNAL (0x8010000A versus 0x80100001), yet both map
        /// to SELF_SIGNED in the switch.
        /// </summary>
        private const uint TCK_API_ERR_INTERNAL_ERROR = (TCK_ERR_GRP_MASK| 0x10000A);
        private const uint TCK_API_ERR_NOT_IMPLEMENTED = (TCK_ERR_GRP_MASK| 0x10000B);
	
        // Reader errors
        private const uint TCK_API_ERR_SMARTCARD_NOT_SUPPORTED = (TCK_ERR_GRP_MASK| 0x200001);
        /// <summary>
        /// Reader errors use group 0x200000, so for example TCK_API_ERR_PIN_BLOCKED is 0x80200004.
        /// </summary>
        private const uint TCK_API_ERR_READER_NOT_AVAILABLE = (TCK_ERR_GRP_MASK| 0x200002);
        private const uint TCK_API_ERR_SMARTCARD_NOT_VALID = (TCK_ERR_GRP_MASK| 0x200003);
        private const uint TCK_API_ERR_PIN_BLOCKED = (TCK_ERR_GRP_MASK| 0x200004);
        private const uint TCK_API_ERR_CARD_TRANSACTION_FAILED = (TCK_ERR_GRP_MASK| 0x200005);
        private const uint TCK_API_ERR_NO_CERT_FOUND = (TCK_ERR_GRP_MASK| 0x200006);
        private const uint TCK_API_ERR_NO_KEY_FOUND = (TCK_ERR_GRP_MASK| 0x200007);
	
        // Ticket errors
        private const uint TCK_API_ERR_VERSION_CONFLICT = (TCK_ERR_GRP_MASK| 0x800001);
        /// <summary>
        /// Ticket errors use group 0x800000 and therefore carry both high bits, for example
        /// TCK_API_ERR_NOT_INSTALLED = 0x80800002.
        /// </summary>
        private const uint TCK_API_ERR_NOT_INSTALLED = (TCK_ERR_GRP_MASK| 0x800002);
        private const uint TCK_API_ERR_NO_SERVERFOUND = (TCK_ERR_GRP_MASK| 0x800003);
        private const uint TCK_API_ERR_LOAD_RES_FAILED = (TCK_ERR_GRP_MASK| 0x800004);
        private const uint TCK_API_ERR_AUTHMETHOD_NOT_AVAILABLE = (TCK_ERR_GRP_MASK| 0x800005);
        private const uint TCK_API_ERR_AUTHMETHOD_NOT_POSSIBLE = (TCK_ERR_GRP_MASK| 0x800006);
        private const uint TCK_API_ERR_RESOURCE_NOT_AVAILABLE = (TCK_ERR_GRP_MASK| 0x800007);
	
        //	Authentication Errors
        private const uint TCK_API_ERR_USER_ABORT = (TCK_ERR_GRP_MASK| 0x400001);
        /// <summary>
        /// Authentication errors use group 0x400000 even though they are declared after the ticket
        /// group. Declaration order does not matter because the switch matches on value only.
        /// </summary>
        private const uint TCK_API_ERR_AUTHENTICATION_FAILED = (TCK_ERR_GRP_MASK| 0x400002);
        private const uint TCK_API_ERR_AUTHENTICATION_NOT_POSSIBLE = (TCK_ERR_GRP_MASK| 0x400003);
        private const uint TCK_API_ERR_USER_NOT_VALID = (TCK_ERR_GRP_MASK| 0x400004);
        private const uint TCK_API_ERR_AUTHSERVER_NOT_AVAILABLE = (TCK_ERR_GRP_MASK| 0x400005);
        private const uint TCK_API_ERR_AUTHDATA_SYNTAX_ERROR = (TCK_ERR_GRP_MASK| 0x400006);
        private const uint TCK_API_ERR_AUTH_NOT_VALID = (TCK_ERR_GRP_MASK| 0x400007);
        private const uint TCK_API_ERR_AUTHMETHOD_NOT_SUPPORTED = (TCK_ERR_GRP_MASK| 0x400008);
        
        #region Driver Imports

        /// <summary>
        /// Returns the instance handle, with zero meaning none. The proxy throws
        /// IdentityAgentNoTicketHandleException on zero, and every other import expects this
        /// nonzero value. EntryPoint maps each .NET name to a different exported symbol, so
        /// renaming a method here does not change which function is called.
        /// </summary>
        [DllImport(@"TicketApiDll.dll", EntryPoint = "_TcktApi_Initialize")]
        public static extern int Initialize();

        /// <summary>
        /// The returned long is ignored by the proxy's Dispose, which sets its handle to zero right
        /// after this call so that it is released only once.
        /// </summary>
        [DllImport(@"TicketApiDll.dll", EntryPoint = "_TcktApi_Finalize")]
        public static extern long Finalize(int ticketApiHandle);

        /// <summary>
        /// Writes an ANSI (LPStr) string into ticketBuffer and returns a TCK code, zero on success.
        /// The marshaler sizes the native buffer from the StringBuilder's capacity, which is why
        /// the proxy calls EnsureCapacity(bufferSize) before every call. ticketBufferUsed is passed
        /// by ref to receive the used length.
        /// </summary>
        [DllImport(@"TicketApiDll.dll", EntryPoint = "_TcktApi_getTicket")]
        public static extern uint getTicket(int ticketApiHandle,[MarshalAs(UnmanagedType.LPStr)]StringBuilder ticketBuffer,int ticketBufferSize, ref int ticketBufferUsed);
		
        /// <summary>
        /// Same contract as getTicket; the proxy selects it for TicketTypeEnum.NEW_TICKET.
        /// </summary>
        [DllImport(@"TicketApiDll.dll", EntryPoint = "_TcktApi_getNewTicket")]
        public static extern uint getNewTicket(int ticketApiHandle,[MarshalAs(UnmanagedType.LPStr)]StringBuilder ticketBuffer,int ticketBufferSize, ref int ticketBufferUsed);

        [DllImport(@"TicketApiDll.dll", EntryPoint = "_TcktApi_destroyTicket")]
        public static extern void destroyTicket(int ticketApiHandle);

        /// <summary>
        /// Returns the code of the last error on the given handle. The proxy reads it right after
        /// Initialize and after any nonzero getTicket or getNewTicket return, then feeds it to
        /// GetErrorDescriptionAndAction.
        /// </summary>
        [DllImport(@"TicketApiDll.dll", EntryPoint = "_TcktApi_getLastError")]
        public static extern uint getLastError(int ticketApiHandle);

        /// <summary>
        /// Uses the same buffer convention as getTicket: an ANSI StringBuilder whose capacity must
        /// cover descriptionBufferSize, a ref count of characters used, and a TCK return code.
        /// </summary>
        [DllImport(@"TicketApiDll.dll", EntryPoint = "_TcktApi_getErrorDescription")]
        public static extern uint getErrorDescription(int ticketApiHandle, uint error, [MarshalAs(UnmanagedType.LPStr)]StringBuilder descriptionBuffer, int descriptionBufferSize, ref int descriptionBufferUsed);
        #endregion

        /// <summary>
        /// Private so the class cannot be constructed; its members are reached only statically.
        /// </summary>
        private IdentityAgentUtilities()
        {
        }

        /// <summary>
        /// Static method that given a code from the Identity Agent will provide
        /// the corresponding text description of the code and appropriate IAResult.
        /// </summary>
        /// <param name="code">code from identity agent</param>
        /// <param name="result">IAResult correpsonding to code</param>
        /// <returns>text description corresponding to code</returns>
        public static string GetErrorDescriptionAndAction(uint code, out IAResult result)
        {
            string pErrorDescription = "";
	
	        // Every case, including default, assigns both the out result and the description,
	        // which C# requires before return. Switching on the constants works because they are
	        // compile-time uint values. For example, 0x80100006 matches TCK_API_ERR_SERVER_BUSY
	        // and yields SELF_SIGNED.
	        switch(code)
	        {
		        // getLastError returns zero when no error is pending, as in the proxy
		        // constructor's check after a successful Initialize, so the caller gets SUCCESS
		        // with a neutral message.
		        case TCK_API_SUCCESS:  
			        result = IAResult.SUCCESS; 
			        pErrorDescription = "The last method call returned SUCCESS."; 
			        break;
	
		        // general errors
		        case TCK_API_ERR_INTERNAL:                                               
			        // Twelve codes spread over all four groups map to SELF_SIGNED, the fall-back
			        // outcome documented on IAResult. Every other recognized nonzero code, and any
			        // unrecognized one, maps to FAILED. Moving a code between these outcomes
			        // changes what a caller of GetTicket does after a failure.
			        result = IAResult.SELF_SIGNED; 
			        pErrorDescription = "An internal error has occurred in the GAC Ticket Engine."; 
			        break;
		        case TCK_API_ERR_NOT_INITIALIZED:                                        
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "Some parts of the GAC Ticket Engine have not been correctly initialized."; 
			        break;
		        case TCK_API_ERR_INVALID_PARAMETER:                                  
			        result = IAResult.FAILED;
			        pErrorDescription = "A parameter from the function does have the expected value."; 
			        break;
		        case TCK_API_ERR_BUFFER_TOO_SMALL:                               
			        result = IAResult.FAILED;
			        pErrorDescription = "The buffer used to information from the Ticket API is too small."; 
			        break;
		        // This is the code that arrives when a stale or zeroed handle reaches the library.
		        // The proxy never makes that call itself, because it throws before calling when
		        // its handle is zero.
		        case TCK_API_ERR_INVALID_INSTANCE_HANDLE:                   
			        result = IAResult.FAILED;
			        pErrorDescription = "The Ticket API handle given to the Ticket API function was not valid."; 
			        break;
		        case TCK_API_ERR_SERVER_BUSY:                                   
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "The server was busy."; 
			        break;
		        case TCK_API_ERR_SERVER_COMM_FAILED:                        
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "Server communication has failed."; 
			        break;
		        case TCK_API_ERR_RESOURCE_ALLOCATION_FAILED:             
			        result = IAResult.FAILED;
			        pErrorDescription = "Allocation of resources (memory, cards, reader, etc.) has failed. There may not be enough memory or the reader driving is NotFiniteNumberException working."; 
			        break;
		        case TCK_API_ERR_TICKET_NOT_AVAILABLE:                         
			        result = IAResult.FAILED;
			        pErrorDescription = "No ticket exists in the system."; 
			        break;
		        case TCK_API_ERR_INTERNAL_ERROR:                                     
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "An internal error has occurred."; 
			        break;
		        case TCK_API_ERR_NOT_IMPLEMENTED:                                  
			        result = IAResult.FAILED;
			        pErrorDescription = "The function has not yet been implemented."; 
			        break;

		        // reader errors
		        case TCK_API_ERR_SMARTCARD_NOT_SUPPORTED:
			        result = IAResult.FAILED;
			        pErrorDescription = "The card is not recognized or not supported.";
			        break;
		        case TCK_API_ERR_READER_NOT_AVAILABLE:
			        result = IAResult.FAILED;
			        pErrorDescription = "There is no smart card reader available.";
			        break;
		        case TCK_API_ERR_SMARTCARD_NOT_VALID:
			        result = IAResult.FAILED;
			        pErrorDescription = "The smart card is not valid.";
			        break;
		        case TCK_API_ERR_PIN_BLOCKED:
			        result = IAResult.FAILED;
			        pErrorDescription = "The PIN is blocked by the smart card.";
			        break;
		        case TCK_API_ERR_CARD_TRANSACTION_FAILED:
			        // A failed card transaction is treated like a missing certificate or key and
			        // maps to SELF_SIGNED, while an invalid or unsupported card maps to FAILED.
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "Transaction has failed.  Only applies to the Generic CARD interface.";
			        break;
		        case TCK_API_ERR_NO_CERT_FOUND:
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "No certificate or no matching certificate was found on the card.";
			        break;
		        case TCK_API_ERR_NO_KEY_FOUND:
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "There is no private key for the chosen certificate on the card.";
			        break;
	
		        // ticket errors
		        case TCK_API_ERR_VERSION_CONFLICT:                              
			        result = IAResult.FAILED;
			        pErrorDescription = "The versions of the Ticket API components (Client library, TicketApiDll.dll, GAC engine) is not the right version."; 
			        break;
		        case TCK_API_ERR_NOT_INSTALLED:                                       
			        result = IAResult.FAILED;
			        pErrorDescription = "The TicketApiDll.dll is not correctly installed."; 
			        break;
		        case TCK_API_ERR_NO_SERVERFOUND:                                     
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "The TicketApiDll.dll was not able to connect to the GAC engine."; 
			        break;
		        case TCK_API_ERR_LOAD_RES_FAILED:                                     
			        result = IAResult.FAILED;
			        pErrorDescription = "The signature of the resource of the GAC engine is not valid. The signature in the registry does not match the existing dll."; 
			        break;
		        case TCK_API_ERR_AUTHMETHOD_NOT_AVAILABLE:                     
			        result = IAResult.FAILED;
			        pErrorDescription = "The authorization method is not available."; 
			        break;
		        case TCK_API_ERR_AUTHMETHOD_NOT_POSSIBLE:                      
			        result = IAResult.FAILED;
			        pErrorDescription = "The authorization method is not possible."; 
			        break;
		        case TCK_API_ERR_RESOURCE_NOT_AVAILABLE:                        
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "The GAC engine was not able to load the resource.  The resource DLL does not exist or the registry key is wrong."; 
			        break;
	
		        // authentication errors
		        case TCK_API_ERR_USER_ABORT:                   
			        // A user pressing Cancel maps to FAILED. No case in this switch produces
			        // CANCELLED or IDENTITY_AGENT_UNVAILABLE, so a caller that relies on this
			        // mapping sees only SUCCESS, SELF_SIGNED or FAILED.
			        result = IAResult.FAILED;
			        pErrorDescription = "The user has aborted the authentication process.  Cancel button on PIN dialog has been pressed."; 
			        break;
		        case TCK_API_ERR_AUTHENTICATION_FAILED:        
			        result = IAResult.FAILED;
			        pErrorDescription = "Authorization failed due to an invalid PIN."; 
			        break;
		        case TCK_API_ERR_AUTHENTICATION_NOT_POSSIBLE:  
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "Authentication is not possible."; 
			        break;
		        case TCK_API_ERR_USER_NOT_VALID:               
			        result = IAResult.FAILED;
			        pErrorDescription = "An error has been received from the authentication server. The user may not be known by the authentication server."; 
			        break;
		        case TCK_API_ERR_AUTHSERVER_NOT_AVAILABLE:     
			        // An unreachable authentication server maps to SELF_SIGNED, while a reachable
			        // server that rejects the user or returns malformed data maps to FAILED in the
			        // neighbouring cases.
			        result = IAResult.SELF_SIGNED;
			        pErrorDescription = "The Authentication server is not reachable.  There could be a network problem."; 
			        break;
		        case TCK_API_ERR_AUTHDATA_SYNTAX_ERROR:        
			        result = IAResult.FAILED;
			        pErrorDescription = "The response from the authentication server is not well formed."; 
			        break;
		        case TCK_API_ERR_AUTH_NOT_VALID:               
			        result = IAResult.FAILED;
			        pErrorDescription = "Authorization is not valid."; 
			        break;
		        case TCK_API_ERR_AUTHMETHOD_NOT_SUPPORTED:     
			        result = IAResult.FAILED;
			        pErrorDescription = "The requested authentication method is not supported.  The wrong resource dll may be used."; 
			        break;
		        // Any value not listed falls here, for example a bare group value such as
		        // 0x80100000 or a code added to the library later, so unknown failures default to
		        // FAILED and never fall back to SELF_SIGNED.
		        default: 
			        result = IAResult.FAILED;
			        pErrorDescription = "An unrecognized error has occurred."; 
			        break;
	        }
	
	        // The result has already been assigned by the matching case; the proxy logs this text
	        // together with the hexadecimal code.
	        return pErrorDescription;
        }

    }
}
