using System;
using System.Runtime.InteropServices;

namespace Quatenex.Healthcare.Impax.Integrations.Embedded
{
    /// <summary>
    /// This defines the public interface into an embedded viewer
    /// </summary>
    /// <remarks>This interface is *exactly* defined for the integrated viewer.  Changing the signature
    /// of any method on this interface will cause all .dlls who depend on the integrated viewer
    /// to be invalid.  It is strongly suggested that you recompile after making any modifications</remarks>
    [ComVisible(false)]
    public interface IEmbeddedViewer
    {

        /// <summary>
        /// This event is raised when an component requests login credentials from the host
        /// </summary>
        /// <remarks>The C# syntax for registering this event is:
        /// viewer.CredentialsRequested += new CredentialsRequestedHandler(CustomCredentialsHandler);
        /// The host method which handles the event must use the signature defined in
        /// Quatenex.Healthcare.Impax.Integrations.Embedded.CredentialsRequestedHandler
        /// </remarks>
        event CredentialsRequestedHandler CredentialsRequested;

        /// <summary>
        /// This event is raised when a password change request is generated
        /// </summary>
        /// <remarks>The C# syntax for registering this event is:
        /// viewer.PasswordChangeRequested += new PasswordChangeRequestedHandler(CustomPasswordChangeHandler);
        /// The host method which handles the event must have the signature defined 
        /// </remarks>
        event PasswordChangeRequestedHandler PasswordChangeRequested;

        /// <summary>
        /// Gets or sets the top location of the integrated viewer
        /// </summary>
        Int32 Top { get; set; }

        /// <summary>
        /// Gets or sets the left location of the integrated viewer
        /// </summary>
        Int32 Left { get; set; }

        /// <summary>
        /// Gets or sets the width of the integrated viewer
        /// </summary>
        Int32 Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the integrated viewer
        /// </summary>
        Int32 Height { get; set; }

        /// <summary>
        /// Gets or sets whether the viewer is displayed
        /// </summary>
        Boolean Visible { get; set; }

        /// <summary>
        /// Gets an error message that describes the last exception generated on the viewer
        /// </summary>
        /// <remarks>Check this member prior to calling display.  If called after display you may find
        /// the information inaccurate</remarks>
        String LastErrorMessage { get; }

        /// <summary>
        /// Gets the stack trace that describes the last exception generated on the viewer
        /// </summary>
        /// <remarks>Check this member prior to calling display.  If called after display you may find
        /// the information inaccurate</remarks>
        String LastStackTrace { get; }

        /// <summary>
        /// Gets or sets the logging level at which the viewer operates
        /// </summary>
        /// <remarks>Default: "NONE".  Valid values are:
        /// TESTING_ONLY, ERROR, INFO, DEBUG, WARN, EMPHASIZED_INFORMATION, NONE</remarks>
        String LogLevel { get; set; }

        /// <summary>
        /// Gets or sets how the license will constrain the behavior of the viewer
        /// </summary>
        /// <remarks>Default: "Diagnostic".  Valid values are:
        /// Diagnostic and Primary Reference</remarks>
        String LicenseType { get; set; }

        /// <summary>
        /// Gets or sets how images will be filtered
        /// </summary>
        /// <remarks>Default: "WorkstationObjectFormat".  Valid values are:
        /// WorkstationObjectFormat and ScreenDisplayFormat</remarks>
        String ImageRepresentation { get; set; }

        /// <summary>
        /// Gets the authentication ticket in use by the viewer.
        /// </summary>
        /// <remarks>Returns null if a ticket has not been set, or if the ticket does not apply to the current session</remarks>
        String Ticket { get; }

        /// <summary>
        /// Gets the identifer of the authentication ticket in use by the viewer.
        /// </summary>
        /// <remarks>Returns null if a ticket has not been set, or if the ticket does not apply to the current session</remarks>
        String TicketID { get; }

        /// <summary>
        /// Sets the authentication ticket which will be used when any image request is made in the next and future sessions
        /// until the ticket is changed or a username/password credential exchange occurs.
        /// </summary>
        /// <param name="ticket">The ticket value</param>
        /// <param name="ticketID">The ticket identifier</param>
        void SetAuthenticationTicket(String ticket, String ticketID);

        /// <summary>
        /// Initializes the viewer.
        /// </summary>
        /// <remarks>This method must be called prior to any other methods on the viewer - except for events</remarks>
        void Initialize();

        /// <summary>
        /// Should be called before the viewer.
        /// </summary>
        /// <remarks>This allows the viewer to clean up resources gracefully.</remarks>
        void ShutDown();

        /// <summary>
        /// Adds a patient id and accession number to the viewer.  This pair defines a unique study.
        /// </summary>
        /// <remarks>The display is not updated automatically.</remarks>
        /// <param name="patientID">The patient id</param>
        void AddPatientIDAndAccessionNumber(String patientID, String accessionNumber);

        /// <summary>
        /// Adds a global patient id and accession number to the viewer.  This pair defines a unique study.
        /// </summary>
        /// <remarks>The display is not updated automatically.</remarks>
        /// <param name="globalPatientID">The patient id</param>
        void AddGlobalPatientIDAndAccessionNumber(String globalPatientID, String accessionNumber);

        /// <summary>
        /// Adds a study-level UID to the viewer.
        /// </summary>
        /// <param name="studyUID">The UID as a DICOM formatted string</param>
        void AddStudyUID(String studyUID);

        /// <summary>
        /// Removes all the image requests and shows an empty window
        /// </summary>
        void BlankDisplay();

        /// <summary>
        /// Refreshes the display using the requests added with AddStudyUID, AddPatientIDAndAccessionNumber and AddGlobalPatientIDAndAccessionNumber
        /// </summary>
        void Refresh();

        /// <summary>
        /// Removes the contents of the display list.
        /// </summary>
        void ResetDisplayList();

        /// <summary>
        /// Launches the viewer.
        /// </summary>
        /// <returns>
        /// One of the EmbeddedViewerStatus values
        /// </returns>
        Int32 RunApplication();

        /// <summary>
        /// Shows the accessions and parallel lists
        /// </summary>
        void ShowDisplayList();

        /// <summary>
        /// Sets the background color of the image area
        /// </summary>
        /// <param name="red">The intensity of the red component</param>
        /// <param name="green">The intensity of the green component</param>
        /// <param name="blue">The intensity of the blue component</param>
        /// <remarks>Red, green and blue can vary from 0 to 255 inclusive</remarks>
        void SetBackColor(Int32 red, Int32 green, Int32 blue);
    }
}
