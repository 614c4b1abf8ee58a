/*
 * Sends user authentication audit events, such as login and logout, to an audit event handler.
 * Each event carries an audit source and an initiator describing the current HTTP request. The
 * initiator, client node, audit source and handler are each built on first use and then reused, so
 * one wrapper reports the same user and client for all of its events. The constructor sets the
 * source type, which already builds the audit source and reads the client node. Errors from the
 * handler are logged and not thrown.
 */
using System;
using System.Web;
using Quatenex.Healthcare.AuditEventLogger;
using ZenlaDex.Security.Principal;
using log4net;

namespace ZenlaDex.Security.Audit
{
    public class AuditEventLoggerWrapper
    {
        #region Fields
        private static readonly ILog log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Stored through the HttpContext property, but the lazily built initiator and node read
        /// the static HttpContext.Current rather than this field.
        /// </summary>
        private HttpContext httpContext = null;
        private Initiator initiator = null;
        private CommNode commNode = null;
        private AuditSource auditSource = null;
        private AuditEventHandler auditEventHandler = null;
        #endregion

        #region Properties
        protected HttpContext HttpContext
        {
            set { httpContext = value; }
            get { return httpContext; }
        }

        /// <summary>
        /// Built once per wrapper from the current request's user name; with no current HTTP
        /// context or user, the first access throws.
        /// </summary>
        protected Initiator Initiator
        {
            get
            {
                if (null == initiator)
                {
                    initiator = new Initiator();
                    initiator.userId = HttpContext.Current.User.Identity.Name;
                }
                return initiator;
            }
        }

        /// <summary>
        /// Captures the requesting client's host name and address once and keeps them for the
        /// wrapper's lifetime.
        /// </summary>
        protected CommNode CommNode
        {
            get
            {
                if (null == commNode)
                {
                    commNode = new CommNode();
                    commNode.hostName = HttpContext.Current.Request.UserHostName;
                    commNode.ipAddress = HttpContext.Current.Request.UserHostAddress;
                }
                return commNode;
            }
        }

        /// <summary>
        /// Uses CommNode as its node. Because the constructor sets the source type through this
        /// property, the client details are read while the wrapper is being constructed.
        /// </summary>
        protected AuditSource AuditSource
        {
            get
            {
                if (null == auditSource)
                {
                    auditSource = new AuditSource();
                    auditSource.node = CommNode;
                }
                return auditSource;
            }
        }

        /// <summary>
        /// Created by AuditHandlerFactory on first send and reused for every later event from this
        /// wrapper.
        /// </summary>
        protected AuditEventHandler AuditEventHandler
        {
            get
            {
                if (null == auditEventHandler)
                {
                    auditEventHandler = AuditHandlerFactory.CreateAuditEventHandler();
                }
                return auditEventHandler;
            }
        }
        #endregion

        #region Constructor(s)
        public AuditEventLoggerWrapper(HttpContext httpContext)
            : this(httpContext, AuditSourceType.Application)
        {
        }

        /// <summary>
        /// HttpContext must be set before AuditSource is touched, because reading AuditSource here
        /// creates the source and its node.
        /// </summary>
        public AuditEventLoggerWrapper(HttpContext httpContext, AuditSourceType auditSourceType)
        {
            this.HttpContext = httpContext;
            this.AuditSource.type = auditSourceType;
        }
        #endregion

        #region Sending Audit Events
        /// <summary>
        /// login
        /// </summary>
        public void Login(string description, bool successfulLogin)
        {
            UserAuthentication(UserAuthenticationEventAction.Login, description, successfulLogin);
        }

        /// <summary>
        /// logout
        /// </summary>
        public void Logout(string description, bool successfulLogout)
        {
            UserAuthentication(UserAuthenticationEventAction.Logout, description, successfulLogout);
        }

        /// <summary>
        /// user authentication (e.g.: login, logout)
        /// </summary>
        /// <param name="action">login, logout, ...</param>
        /// <param name="description">description of event, e.g. network address and browser type </param>
        /// <param name="outcome">success, failure</param>
        public void UserAuthentication(UserAuthenticationEventAction action, string description, bool outcome)
        {
            UserAuthenticationEvent auditEvent = new UserAuthenticationEvent();
            // Maps the bool onto the event outcome: true becomes Success and false becomes
            // Failure.
            auditEvent.setDetails(action, description, outcome?OutCome.Success:OutCome.Failure);

            SendAuditEvent(auditEvent);
        }
        #endregion

        /// <summary>
        /// Fills in source and initiator before handing the event over. Initiator is read outside
        /// the try, so an error there reaches the caller, while handler creation and sending errors
        /// do not.
        /// </summary>
        protected void SendAuditEvent(AuditEvent auditEvent)
        {
            auditEvent.source = AuditSource;
            auditEvent.initiator = Initiator;
            try
            {
                AuditEventHandler.handleEvent(auditEvent);
                if (log.IsDebugEnabled)
                    log.Debug(String.Format("{0}Sent Audit Event Logger event {1}", "SendAuditEvent: ", auditEvent));
            }
            catch (Exception ex)
            {
                // The failure is logged together with the event and then swallowed, so callers of
                // Login and Logout never see audit errors.
                log.Error(String.Format("{0}Error sending Audit Event Logger event {1}", "SendAuditEvent: ", auditEvent), ex);
            }
        }
    }
}
