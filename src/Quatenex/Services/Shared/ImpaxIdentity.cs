/*
 * Adds authentication headers to outgoing WCF requests on the client and checks them on the
 * service before a call is authorized. ImpaxIdentityBehavior, created through the configuration
 * extension element, installs ImpaxClientMessageInspector on each client. Before every request the
 * inspector writes three headers in the namespace urn:Quatenex.Impax:v1: the default login
 * session's ticket, its ticket id, and the current ApplicationContext, binary-serialized and
 * Base64 encoded. On the service, ImpaxAuthorizationPolicy.Evaluate requires a Windows identity
 * and reads the same headers. When the ticket id differs from the current default session, it logs
 * in with the ticket and then restores ApplicationContext.Current and
 * ApplicationConfiguration.Current from the header. Header names and the namespace string must
 * match on both sides.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Claims;
using System.IdentityModel.Policy;
using System.IdentityModel.Tokens;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Security.Client;
using ZenlaDex.TextArea.Services.Shared.Context;
using log4net;

namespace Quatenex.Services.Shared
{
    public class ImpaxIdentityBehaviorExtensionElement : BehaviorExtensionElement
    {
        /// <summary>
        /// WCF configuration calls this to get the behavior, and each call returns a new instance.
        /// </summary>
        protected override object CreateBehavior()
        {
            return new ImpaxIdentityBehavior();
        }

        public override Type BehaviorType
        {
            get { return typeof (ImpaxIdentityBehavior); }
        }
    }

    internal static class MessageExtension
    {
        /// <summary>
        /// Wraps the value in a header under the namespace that ImpaxAuthorizationPolicy.GetHeader
        /// searches, so the two namespace literals have to stay identical.
        /// </summary>
        internal static void AddHeader(this Message request, string name, object value)
        {
            MessageHeader header = MessageHeader.CreateHeader(name, "urn:Quatenex.Impax:v1", value);
            request.Headers.Add(header);
        }
    }

    public class ImpaxIdentityBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint serviceEndpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Only the client runtime is changed: every channel built for this endpoint gets the
        /// header-writing inspector.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint serviceEndpoint, ClientRuntime behavior)
        {
            behavior.MessageInspectors.Add(new ImpaxClientMessageInspector());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint serviceEndpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint serviceEndpoint)
        {
        }
    }

    public class ImpaxClientMessageInspector : IClientMessageInspector
    {
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // Requires a default login session to exist, because its ticket and ticket id are what
            // the service compares and validates.
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            request.AddHeader("AuthenticationTicket", loginSession.AuthenticationTicket);
            request.AddHeader("AuthenticationTicketId", loginSession.AuthenticationTicketId);
            // The current configuration is copied into the context before it is serialized, so the
            // service can set ApplicationConfiguration.Current from the deserialized context.
            ApplicationContext.Current.ApplicationConfiguration = ApplicationConfiguration.Current;

            // The context travels as one Base64 string header, which Evaluate turns back into
            // bytes with Convert.FromBase64String and reads with BinaryFormatter.
            MemoryStream s = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(s, ApplicationContext.Current);
            string context = Convert.ToBase64String(s.ToArray());

            request.AddHeader("ApplicationContext", context);
            // The returned value becomes the correlation state passed to AfterReceiveReply, which
            // ignores it.
            return Guid.NewGuid();
        }
    }

    public class ImpaxAuthorizationPolicy : IAuthorizationPolicy
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (ImpaxAuthorizationPolicy));

        /// <summary>
        /// The id is fixed when the instance is created, so Id returns the same string for the
        /// lifetime of the policy.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        public string Id
        {
            get { return _id.ToString(); }
        }

        /// <summary>
        /// Returns true to authorize and false to deny, and turns every exception into a logged
        /// false, including missing headers, a non-Windows caller and bad Base64.
        /// </summary>
        public bool Evaluate(EvaluationContext evaluationContext, ref object state)
        {
            try
            {
                Log.Debug("start evaluating authorization");
                ServiceDescription sd = OperationContext.Current.Host.Description;
                // Requests addressed to an endpoint whose contract is IMetadataExchange are
                // accepted with the thread's current principal and skip every header and ticket
                // check.
                ServiceEndpoint mex =
                    sd.Endpoints.Find(OperationContext.Current.IncomingMessageHeaders.To);
                if (mex != null && mex.Contract != null && mex.Contract.ContractType == typeof (IMetadataExchange))
                {
                    evaluationContext.Properties["Principal"] = Thread.CurrentPrincipal;
                    return true;
                }
                System.Security.Principal.IIdentity client = GetClientIdentity(evaluationContext);
                var winIdentity = client as System.Security.Principal.WindowsIdentity;
                if (winIdentity == null)
                {
                    // This throws, but the catch below turns it into a denial rather than letting
                    // it propagate.
                    throw new SecurityTokenValidationException("Only Windows accounts supported");
                }
                evaluationContext.Properties["Principal"] = new QuatenexWindowsPrincipal(winIdentity);

                // Fast path: when the incoming ticket id equals the current default session's id,
                // the call is accepted without a new login, and the context header is not read, so
                // ApplicationContext.Current stays as it was.
                string ticketId = GetHeader<string>("AuthenticationTicketId");
                LoginSession loginSession = LoginSessionManager.GetDefaultSession();
                if (loginSession.AuthenticationTicketId == ticketId)
                {
                    return true;
                }

                string ticket = GetHeader<string>("AuthenticationTicket");
                SetSafeCredentials(loginSession);

                // The ticket is checked with the server before the context is deserialized, so
                // only a caller holding a valid ticket gets its data read.
                loginSession.LoginWithTicket(ticketId, ticket);
                // A rejected ticket denies the call before the context header is touched.
                if (!loginSession.IsValid())
                {
                    return false;
                }

                string serializedContext = GetHeader<string>("ApplicationContext");

                MemoryStream s = new MemoryStream(Convert.FromBase64String(serializedContext));
                BinaryFormatter formatter = new BinaryFormatter();
                ApplicationContext applicationContext = formatter.Deserialize(s) as ApplicationContext;
                // A payload that deserializes to some other type denies the call instead of
                // replacing the current context.
                if (applicationContext == null)
                {
                    return false;
                }
                // Both targets are static, so this replaces the context and configuration for the
                // whole process, not only for this request.
                ApplicationContext.Current = applicationContext;
                ApplicationConfiguration.Current = applicationContext.ApplicationConfiguration;

                // Makes this ticket the default session, so a later request with the same ticket
                // id takes the fast path above.
                LoginSessionManager.CreateDefaultSessionFromTicket(ticket, ticketId);

                Log.Debug("finished evaluating authorization");
                return true;
            }
            catch (Exception exception)
            {
                Log.Error("IAuthorizationPolicy.Evaluate", exception);
                return false;
            }
        }

        /// <summary>
        /// Runs only when the login module, its settings and the SetSafeCredentials flag are all
        /// present. The session proxy then uses the configured user name with an empty password;
        /// otherwise its credentials are left unchanged.
        /// </summary>
        private void SetSafeCredentials(LoginSession loginSession)
        {
            if (loginSession.LoginModule != null && loginSession.LoginModule.Settings != null && loginSession.LoginModule.Settings.SetSafeCredentials)
            {
                loginSession.Proxy.Credentials = new System.Net.NetworkCredential(loginSession.LoginModule.Settings.SafeCredentialUsername, string.Empty);
            }
        }

        /// <summary>
        /// FindHeader returns -1 when no header has this name and namespace. That case becomes a
        /// SecurityTokenValidationException so that Evaluate denies the call; duplicate headers
        /// make FindHeader itself throw.
        /// </summary>
        private static T GetHeader<T>(string name)
        {
            int headerIndex = OperationContext.Current.IncomingMessageHeaders.FindHeader(name, "urn:Quatenex.Impax:v1");
            if (headerIndex == -1)
            {
                throw new SecurityTokenValidationException(string.Format("Header with name {0} is not found!", name));
            }
            return OperationContext.Current.IncomingMessageHeaders.GetHeader<T>(name, "urn:Quatenex.Impax:v1");
        }

        /// <summary>
        /// Takes the first entry of the "Identities" property. A missing key, a value that is not a
        /// list of IIdentity, or an empty list all throw, and Evaluate turns that into a denial.
        /// </summary>
        private static System.Security.Principal.IIdentity GetClientIdentity(EvaluationContext evaluationContext)
        {
            object objIdentities;
            if (!evaluationContext.Properties.TryGetValue("Identities", out objIdentities))
                throw new Exception("No Identity found");

            var identities = objIdentities as IList<System.Security.Principal.IIdentity>;
            if (identities == null || identities.Count <= 0)
                throw new Exception("No Identity found");

            return identities[0];
        }

        public ClaimSet Issuer
        {
            get { return ClaimSet.System; }
        }
    }
}
