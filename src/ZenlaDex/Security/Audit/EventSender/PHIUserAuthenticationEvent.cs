namespace ZenlaDex.Security.Audit.EventSender
{
    using Quatenex.Healthcare.AuditEventLogger;

    /// <summary>
    /// User Authentication event receiver to handle user authentication events from Archive
    /// </summary>
    public class PHIUserAuthenticationEvent : PHIGeneralAuditEvent
    {
        /// <summary>
        /// user authentication audit event
        /// </summary>
        private readonly UserAuthenticationEvent userAuthenticationEvent = new UserAuthenticationEvent();

        /// <summary>
        /// Initializes a new instance of the <see cref="PHIUserAuthenticationEvent"/> class.
        /// </summary>
        /// <param name="action">login or logout action</param>
        /// <param name="mapEvent">MapEventEntity</param>
        public PHIUserAuthenticationEvent(string action, Data.MapEventEntity mapEvent)
            : base(mapEvent)
        {
            OutCome result = OutCome.Success;

            // Action strings are compared case-sensitively; any other value leaves the event
            // without details set.
            if (action == "Login") 
            {
                // Only the LoginFailed event type marks a login as failed; logouts are always
                // recorded as successes.
                if ((int)MapEvent.EVENT_TYPE == (int)ZenlaDex.Security.Audit.Data.MapEventType.USER_LOGIN_FAILED)
                {
                    result = OutCome.Failure;
                }

                userAuthenticationEvent.setDetails(UserAuthenticationEventAction.Login, MapEvent.EVENT_TYPE.ToString(), result);
            }
            else if (action == "Logout")
            {
                userAuthenticationEvent.setDetails(UserAuthenticationEventAction.Logout, MapEvent.EVENT_TYPE.ToString(), result);
            }
        }

        /// <summary>
        /// set user authentication event      
        /// </summary>
        /// <returns>AuditEvent</returns>
        public override AuditEvent SetEvent()
        {
            // The specific event is assigned before the base builds the record, since the base
            // fills in the shared fields on it.
            auditEvent = userAuthenticationEvent;
         
            return base.SetEvent();
        }
    }
}
