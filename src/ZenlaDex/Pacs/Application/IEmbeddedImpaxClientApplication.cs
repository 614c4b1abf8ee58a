/*
 * Contract for hosting the client inside another program. It covers a lifecycle of Initialize,
 * RunApplication and ShutDown, and hooks for credential and password-change requests. It also
 * covers an authentication ticket, launch settings, and a host control that receives work lists.
 */
namespace ZenlaDex.Pacs.Application
{
    public interface IEmbeddedImpaxClientApplication
    {
        bool Initialize();
        ZenlaDex.Pacs.Application.ApplicationStates.RunState RunApplication();
        void ShutDown();

        /// <summary>
        /// Handlers are added and removed through paired methods, so a host detaches the same
        /// delegate it attached.
        /// </summary>
        void AddCredentialsRequestedEventHandler(ImpaxClientApplication.CredentialsRequestedEvent eventHandler);
        void RemoveCredentialsRequestedEventHandler(ImpaxClientApplication.CredentialsRequestedEvent eventHandler);

        void AddPasswordChangeRequestedEventHandler(ImpaxClientApplication.PasswordChangeRequestedEvent eventHandler);
        void RemovePasswordChangeRequestedEventHandler(ImpaxClientApplication.PasswordChangeRequestedEvent eventHandler);
        void SetAuthenticationTicket(string ticket, string ticketID);

        string Ticket { get; }
        string TicketID { get; }

        string LicenseType { get; set; }
        string LogLevel { get; set; }
        string ImageRepresentation { get; set; }

        System.Windows.Forms.Control DisplayContainer { get; set; }
        /// <summary>
        /// The flag chooses, by its name, whether the existing display list is cleared before these
        /// contents are added.
        /// </summary>
        void AddToDisplayList( WorkListContents workListContents, bool clearExistingDisplayList );
    }
}
