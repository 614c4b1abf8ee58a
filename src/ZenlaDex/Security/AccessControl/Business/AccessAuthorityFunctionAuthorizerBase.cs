using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZenlaDex.Data;
using ZenlaDex.Security.AccessControl.DataAccess;
using ZenlaDex.Security.Principal;
using log4net;

namespace ZenlaDex.Security.AccessControl.Business
{
    /// <summary>
    /// Responsible for making sure the current user has privileges to call the requested function
    /// </summary>
    public abstract class AccessAuthorityFunctionAuthorizerBase : IFunctionAuthorizer
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Abstract methods that must be overriden by derived classes
        /// <summary>
        /// Determine if the user has access to the provided function
        /// </summary>
        /// <remarks>If access denied, then a security exception is returned describing why access was denied.</remarks>
        /// <param name="function">Function to authorize</param>
        /// <param name="securityException"></param>
        /// <returns>Access of the user. If user is not authorized to access the function, return Denied.</returns>
        public abstract Access IsAuthorized(UserFunction function, out SecurityException securityException);

        /// <summary>
        /// Determines if the user has access to the provided study level function
        /// </summary> 
        /// <param name="function">Study level function</param>
        /// <param name="sc">Study-level data equipped with the extended attribute information required for the study specific constraint comparison</param>
        /// <param name="securityException"></param>
        /// <returns>Access of the user. If user is not authorized to access the function, return Denied.</returns>
        public abstract Access IsAuthorized(StudyFunction function, ISignableCapability sc, out SecurityException securityException);

        /// <summary>
        /// Determines if the user has access to the provided study and teaching function
        /// </summary> 
        /// <param name="function">Teaching function</param>
        /// <param name="sc">Study-level data equipped with the extended attribute information required for the study specific constraint comparison</param>
        /// <param name="securityException"></param>
        /// <returns>Access of the user. If user is not authorized to access the function, return Denied.</returns>
        public abstract Access IsAuthorized(TeachingFunction function, ISignableCapability sc, out SecurityException securityException);
        #endregion
        #region Protected Helpers

        /// <summary>
        /// Given two access level, return the best one.
        /// For example, if one is Denied and one is Granted, return Granted.
        /// </summary>
        private static Access BetterOf(Access a1, Access a2)
        {
            // Access ranks Granted above Emergency above Denied, so "better of" is simply the
            // higher rank.
            if (a1 == Access.Granted || a2 == Access.Granted)
                return Access.Granted;
            if (a1 == Access.Emergency || a2 == Access.Emergency)
                return Access.Emergency;
            
            return Access.Denied;
        }
        /// <summary>
        /// Builds a name list such as "A or B" for the denial message.
        /// </summary>
        private static string MakeListOfFunctionNames<T>(IEnumerable<T> functions)
        {
            return string.Join(" or ", 
                functions.Select(f => f.ToString()).ToArray());
        }

        protected virtual string UserCapability
        {
            // The general capability of the current identity is reported in denial exceptions for
            // user functions.
            get { return QuatenexIdentity.CurrentIdentity.Capabilities[FunctionType.GENERAL]; }
        }
        #endregion
        #region The other methods that can be overriden by derived classes
        /// <summary>
        /// Determine if the user has access to the provided function.
        /// If the user is not authorized to access the provided function,
        /// throw a SecurityException descriminating. Otherwise return
        /// the access level.
        /// </summary>
        public virtual Access IsAuthorized(UserFunction function)
        {
            SecurityException securityException;
            // The abstract overload reports a denial through its return value; this wrapper turns
            // Denied into an exception.
            Access access = IsAuthorized(function, out securityException);
            if (access == Access.Denied)
                throw SecurityAccessDeniedException.Create(function.ToString(), UserCapability, securityException);
            return access;
        }

        /// <summary>
        /// Determine if the user has access to the provided functions.
        /// If the user is not authorized to access any of the provided function,
        /// throw a SecurityException descriminating. Otherwise return
        /// the access level.
        /// </summary>
        public virtual Access IsAuthorizedOr(UserFunction[] functions)
        {
            // Stops at the first Granted. An Emergency result is kept while the remaining
            // functions are still tried in search of a Granted.
            Access access = Access.Denied;
            SecurityException securityException = null;
            foreach (UserFunction function in functions)
            {
                // Only the last function's exception is kept and then wrapped, so earlier denial
                // reasons are lost.
                access = BetterOf(access, IsAuthorized(function, out securityException));
                if (access == Access.Granted)
                    return Access.Granted;
            }

            if (access == Access.Denied)
            {
                // An empty array leaves access at Denied, so this throws.
                throw SecurityAccessDeniedException.Create(MakeListOfFunctionNames(functions), UserCapability, securityException);
            }

            return access;
        }

        /// <summary>
        /// Determines if the user has access to the provided study level functions
        /// </summary> 
        /// <param name="functions">Study level functions. One function out of all is sufficient for a successful authorization.</param>
        /// <param name="sc">Study-level data equipped with the extended attribute information required for the study specific constraint comparison</param>
        /// <param name="securityException"></param>
        /// <returns>Access of the user. If user is not authorized to access one of the provided functions, return Denied.</returns>
        public virtual Access IsAuthorizedOr(StudyFunction[] functions, ISignableCapability sc, out SecurityException securityException)
        {
            // Returns Denied with an exception through the out parameter rather than throwing,
            // which also applies to an empty array.
            Access access = Access.Denied;
            securityException = null;
            foreach (StudyFunction function in functions)
            {
                access = BetterOf(access, IsAuthorized(function, sc, out securityException));
                if (access == Access.Granted)
                    return Access.Granted;
            }
            if (access == Access.Denied)
                securityException = SecurityAccessDeniedException.Create(
                    MakeListOfFunctionNames(functions), sc.Capability, securityException);
            return access;

        }

        /// <summary>
        /// Throwing variant that rethrows the exception prepared by the out-parameter overload.
        /// </summary>
        public virtual Access IsAuthorizedOr(StudyFunction[] functions, ISignableCapability sc)
        {
            SecurityException securityException;
            Access access = IsAuthorizedOr(functions, sc, out securityException);
            if (access == Access.Denied)
                throw securityException;
            return access;
        }

        /// <summary>
        /// Determine if the user has access to the provided function.
        /// If the user is not authorized to access the provided function,
        /// throw a SecurityException descriminating. Otherwise return
        /// the access level.
        /// </summary>
        public virtual Access IsAuthorized(StudyFunction function, ISignableCapability sc)
        {
            SecurityException securityException;
            Access access = IsAuthorized(function, sc, out securityException);
            if (access == Access.Denied)
                throw SecurityAccessDeniedException.Create(function.ToString(), sc.Capability, securityException);
            return access;
        }

        /// <summary>
        /// Determine if the user has access to the provided function.
        /// If the user is not authorized to access the provided function,
        /// throw a SecurityException descriminating. Otherwise return
        /// the access level.
        /// </summary>
        public virtual Access IsAuthorized(TeachingFunction function, ISignableCapability sc)
        {
            SecurityException securityException;
            Access access = IsAuthorized(function, sc, out securityException);
            if (access == Access.Denied)
                throw SecurityAccessDeniedException.Create(function.ToString(), sc.Capability, securityException);
            return access;
        }

        public virtual void IsAuthorized(AccessControlEntity accessControlEntity)
        {
            if (accessControlEntity == null)
                throw new ArgumentNullException("accessControlEntity", "The accessControlEntity cannot be null");

            if (accessControlEntity.Operation == null)
            {
                log.Warn("IsAuthorized: there are no operations to check");
                return;
            }

            foreach (Operation operation in accessControlEntity.Operation)
            {
                try
                {
                    // Operation names with dots are mapped to enum member names by replacing the
                    // dots, for example "A.B" becomes "A_B". Enum.Parse is case-sensitive here.
                    string canonicalOperationName = operation.Name.Replace(".", "_");
                    UserFunction userFunction = (UserFunction)Enum.Parse(typeof(UserFunction), canonicalOperationName);
                    SecurityException securityException;
                    Access access = this.IsAuthorized(userFunction, out securityException);
                    // Emergency access is recorded as not authorized. Only Granted sets the flag.
                    operation.Authorized = (Access.Granted == access);
                }
                catch (Exception)
                {
                    // An unknown operation name, a null name or any failure during authorization
                    // marks that operation as not authorized and does not stop the loop.
                    operation.Authorized = false;
                }
            }
        }
        #endregion
    }
}
