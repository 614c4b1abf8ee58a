/*
 * Implements the LINQ provider that turns chained Where, OrderBy and Select calls into LdapQuery
 * objects and answers First and FirstOrDefault by enumerating them. The constructor binds the
 * provider to a named LDAP connection pool, reusing one that already exists or building a new pool
 * from the connection's server list and credentials. CreateQuery expects each operator call to
 * carry the source LdapQuery as a constant first argument and a quoted lambda second. It returns a
 * copy with the matching clause replaced or, for Where, combined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using System.Reflection;
using ZenlaDex.DirectoryServices.Ldap;
using ZenlaDex.ResourcePool;
using System.Collections;

namespace ZenlaDex.DirectoryServices.Linq
{
    public class LdapQueryProvider : IQueryProvider
    {
        public LdapQueryProvider( Data.Connection connection )
        {
            // A connection without a pool name falls back to the shared pool named Linq, so all
            // such providers reuse that one pool.
            this.PoolName = connection.PoolName ?? "Linq";
            if( ResourcePoolFactory.PoolExists( PoolName ) )
            {
                Pool = ResourcePoolFactory.GetPool( PoolName );
            }
            else
            {
                // Reusing an existing pool needs no server list, but building a new one does, so
                // an unknown pool with no locations is rejected.
                if( connection.Location == null || connection.Location.Count == 0 ) { throw new NotSupportedException( "specified pool: " + PoolName + " does not exist and there is no connection info" ); }

                Ldap.LdapConnectionPolicy policy = new LdapConnectionPolicy();
                policy.Pool = this.PoolName;
                policy.Servers = connection.Location.Select( uri => uri.AbsoluteUri ).ToArray();

                policy.Retry = new LdapRetryPolicy() { Count = 3, ScalingFactor = 5, Interval = 1000000 };

                // Without a user id the pool binds with Kerberos; otherwise it uses a simple bind
                // with the given user id and password.
                if( connection.Userid == null )
                {
                    policy.AuthenticationMethod = AuthMethod.Kerberos_NoSeal_NoSign_Secure;
                    policy.Secure = false;
                    policy.Default = true;
                }
                else
                {

                    policy.AuthenticationMethod = AuthMethod.Simple;
                    policy.Userid = connection.Userid;
                    policy.Password = connection.Password;
                    policy.Secure = false;
                    policy.Default = true;
                }

                policy.PoolPolicy = new ResourcePolicy() { Maximum = 5, Minimum = 5 };
                this.Pool = Ldap.Ldap.CreatePool( policy );
            }
        }

        public string PoolName
        {
            get;
            set;
        }

        public IResourcePool Pool
        {
            get;
            set;
        }

        private Dictionary<string, object> contextData = new Dictionary<string, object>();

        public Dictionary<string, object> ContextData
        {
            get { return contextData; }
            set { contextData = value; }
        }

#region IQueryProvider implementation

        public IQueryable<TElement> CreateQuery<TElement>()
        {
            return new LdapQuery<TElement>( this );
        }

        public IQueryable<TElement> CreateQuery<TElement>( Expression expression )
        {
            MethodCallExpression expressionCall = expression as MethodCallExpression;

            //there are only 3 method calls supported
            // .Where
            // .Select
            // .OrderBy
            string methodName = expressionCall.Method.Name;

            //all methodcalls are expected to be called against the same LdapQuery object
            ConstantExpression arg1 = expressionCall.Arguments[0] as ConstantExpression;

            LdapQuery objQuery = (LdapQuery)arg1.Value;
            // Mutates the source query so that the copies made below inherit this provider through
            // the copy constructor.
            objQuery.Provider = this;

            //determine the lamda clause for the query method that was parsed, and set it
            //accordingly for reference when GetEnumerator is called
            UnaryExpression arg2 = expressionCall.Arguments[1] as UnaryExpression;
            LambdaExpression lambda = arg2.Operand as LambdaExpression;

            LdapQuery<TElement> result = null;

            switch( methodName )
            {
                case "Where":
                    result = new LdapQuery<TElement>( objQuery );
                    // Successive Where calls are merged into one lambda over the first filter's
                    // parameters, with the new lambda invoked on those parameters and ANDed on.
                    // For example, x => x.A == 1 followed by y => y.B == 2 yields x => x.A == 1 &&
                    // Invoke(y => y.B == 2, x).
                    result.WhereClause = objQuery.WhereClause == null ? lambda : Expression.Lambda( Expression.AndAlso( objQuery.WhereClause.Body, Expression.Invoke( lambda, objQuery.WhereClause.Parameters ) ), objQuery.WhereClause.Parameters );
                    break;
                case "OrderBy":
                    result = new LdapQuery<TElement>( objQuery );
                    // A later OrderBy replaces any earlier ordering rather than extending it, and
                    // a later Select likewise replaces the projection.
                    result.OrderByClause = lambda;
                    break;
                case "Select":
                    result = new LdapQuery<TElement>( objQuery );

                    result.SelectClause = lambda;
                    break;
                default:
                    // Any other operator, such as ThenBy or Take, fails here instead of being
                    // silently ignored.
                    throw new InvalidOperationException(methodName + " is unsupported");;
            }

            return result;

        }

        public IQueryable CreateQuery( Expression expression )
        {
            // Only the generic overloads are supported; the non-generic CreateQuery and Execute
            // both throw.
            throw new NotSupportedException();
        }

        public TResult Execute<TResult>( Expression expression )
        {

            MethodCallExpression expressionCall = expression as MethodCallExpression;
            
            MethodInfo methodInfo = expressionCall.Method;
            string methodName = methodInfo.Name;
            
            ConstantExpression arg1 = expressionCall.Arguments[0] as ConstantExpression;

            LdapQuery objQuery = (LdapQuery)arg1.Value;

            switch( methodName )
            {
                case "First":
                    // Casts the query to its own enumerable form and reads at most one element;
                    // the enumerator is disposed before the empty check, so it is released on both
                    // the success and the throwing path.
                    IEnumerator<TResult> tempQueryItems = ((IQueryable<TResult>)objQuery).GetEnumerator();
                    bool tempHasFirst = tempQueryItems.MoveNext();
                    TResult tempFirstResult = tempHasFirst ? tempQueryItems.Current : default( TResult );
                    tempQueryItems.Dispose();

                    if( !tempHasFirst )
                        throw new InvalidOperationException( "Sequence contains no elements" );

                    return tempFirstResult;

                    
                case "FirstOrDefault":
                    IEnumerator<TResult> tempQueryItems2 = ((IQueryable<TResult>)objQuery).GetEnumerator();
                    // Reads Current after a single MoveNext and disposes the enumerator before
                    // returning.
                    tempQueryItems2.MoveNext();
                    TResult tempFirstResult2 = tempQueryItems2.Current;
                    tempQueryItems2.Dispose();

                    return tempFirstResult2;

                default:
                    throw new NotSupportedException();

            }
        }

        public object Execute( Expression expression )
        {
            throw new NotSupportedException();
        }

#endregion
    }

}
