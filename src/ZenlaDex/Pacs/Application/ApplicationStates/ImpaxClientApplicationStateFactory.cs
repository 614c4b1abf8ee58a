/*
 * Turns a requested application state value into a new state object tied to the given client
 * application, or into null. Callers must check for null, because it comes back when the owning
 * application is null or when the value matches none of the four handled cases. Both of those
 * cases are logged as errors. Each call builds a fresh instance, and nothing is cached or shared
 * between calls.
 */
namespace ZenlaDex.Pacs.Application.ApplicationStates
{
    class ImpaxClientApplicationStateFactory
    {
        #region Private Member Variables

        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(
                "ZenlaDex.Pacs.Application.ApplicationStates.ImpaxClientApplicationStateFactory");

        #endregion Static Variables

        /// <summary>
        /// The private constructor stops instances from being created, so CreateApplicationState is
        /// only reached through the type.
        /// </summary>
        private ImpaxClientApplicationStateFactory()
        {
        }

        #region Public Methods

        /// <summary>
        /// Creates the requested application state if it is valid
        /// </summary>
        /// <param name="impaxClientApplication">Owning impax client application</param>
        /// <param name="applicationState">Requested application state</param>
        public static ImpaxClientApplicationState CreateApplicationState
            (ImpaxClientApplication impaxClientApplication,
            Framework.ApplicationConfiguration.ApplicationStates applicationState)
        {
            // This check runs before the switch so that no state is ever built without an owner;
            // it logs and returns null instead of throwing.
            if (impaxClientApplication == null)
            {
                log.Error("CreateApplicationState(): Invalid parent client application");
                return null;
            }

            // This stays null unless a case below matches, so an unhandled value falls through to
            // the null return.
            ImpaxClientApplicationState state = null;

            log.Debug("CreateApplicationState(): Searching for requested state: " + applicationState.ToString());

            switch (applicationState)
            {
                case Framework.ApplicationConfiguration.ApplicationStates.EmbeddedEprIntegrationState:
                    state = new ImpaxClientApplicationEmbeddedState(impaxClientApplication);
                    break;
                case Framework.ApplicationConfiguration.ApplicationStates.UrlEprIntegrationState:
                    state = new ImpaxClientApplicationUrlState(impaxClientApplication);
                    break;
                case Framework.ApplicationConfiguration.ApplicationStates.ImpaxClientState:
                    state = new ImpaxClientApplicationMainState(impaxClientApplication);
                    break;
                case Framework.ApplicationConfiguration.ApplicationStates.RemoteState:
                        state = new ImpaxClientApplicationRemoteState(impaxClientApplication);
                    break;
                // Any other value, such as an enum member with no case here, leaves state null,
                // and the caller receives null after the error is logged.
                default:
                    log.Error("CreateApplicationState(): Unknown application state requested: " + applicationState.ToString());
                    break;
            }            

            return state;
        }

        #endregion Public Methods
    }
}
