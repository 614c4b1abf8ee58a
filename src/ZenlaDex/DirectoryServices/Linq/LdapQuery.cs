/*
 * Holds the clauses of a LINQ query against the directory: the latest filter, projection and
 * ordering lambdas, the element type and the provider that built it. The copy constructor lets the
 * provider derive a new query from an existing one and then overwrite only the clause that the new
 * operator changes.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using ZenlaDex.ResourcePool;
using ZenlaDex.DirectoryServices.Ldap;


namespace ZenlaDex.DirectoryServices.Linq
{
    public class LdapQuery
    {
        
        public LdapQuery() : base()
        {
        }
        public LdapQuery( LdapQuery referencedObject )
            : this()
        {
            // Copies references, so the derived query shares the source's lambda objects and
            // provider.
            this.WhereClause = referencedObject.WhereClause;
            this.SelectClause = referencedObject.SelectClause;
            this.OrderByClause = referencedObject.OrderByClause;
            this.OriginalType = referencedObject.OriginalType;
            this.Provider = referencedObject.Provider;
        }

        public LambdaExpression WhereClause
        {
            get;
            internal set;
        }

        public LambdaExpression SelectClause
        {
            get;
            internal set;
        }

        public LambdaExpression OrderByClause
        {
            get;
            internal set;
        }

        public Type OriginalType
        {
            get;
            internal set;
        }

        public IQueryProvider Provider
        {
            get;
            internal set;
        }

    }

}
