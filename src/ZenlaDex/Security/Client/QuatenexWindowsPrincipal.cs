using System.Security.Principal;

using ZenlaDex.Framework;

namespace ZenlaDex.Security.Client
{
	/// <summary>
	/// Runtime principal, which represents a user and the roles it belongs to.
	/// This instance must be assigned to the Thread.CurrentPrincipal property.
	/// </summary>	
	public class QuatenexWindowsPrincipal : WindowsPrincipal
	{
        private LoginSession session;

		/// <summary>
		/// Create a new principal.
		/// </summary>
		/// <param name="ntIdentity">The associated Windows NT identity (user).</param>
        public QuatenexWindowsPrincipal(WindowsIdentity ntIdentity) : this(ntIdentity, null)
		{
		}

        /// <summary>
        /// The session may be null; ProfileGuid then returns null rather than throwing.
        /// </summary>
        public QuatenexWindowsPrincipal(WindowsIdentity ntIdentity, LoginSession loginSession) : base(ntIdentity)
        {
            this.session = loginSession;
        }

        public LoginSession Session
        {
            get { return session; }
            set { session = value; }
        }

        public string ProfileGuid
        {
            get
            {
                if (this.session == null || this.session.LoginResult == null)
                {
                    return null;
                }
                return this.session.LoginResult.ProfileGuid;
            }
        }
	}
}
