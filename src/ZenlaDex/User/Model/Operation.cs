/*
 * Models a security operation read from the directory and sorts operations into display
 * categories. AllOperations loads every operation once into a process-wide dictionary keyed by
 * Number. GetAllOperations queries afresh on each call, orders by Name and files each operation
 * into one of five categories by name prefix. It splits client operations by OperationType, which
 * is derived lazily from the first linked function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.Framework.Rest.Linq;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{

	[ RestPath( "operation", "operations" ) ]
	[ XmlRoot( ElementName = "operation" ) ]
	[ LinqLdapObject( ObjectClass = "zenlaDex-Operation", SearchBase = "CN=Operations,CN=Security,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.OneLevel, Prefix = "../operation" ) ]
	public class Operation : ModelObject
	{
		/// <summary>
		/// Shared by all callers once filled; later calls return it whatever model they pass.
		/// </summary>
		private static Dictionary<string, Operation> operationsCollection;

		private string operationType;

		public static Dictionary<string, Operation> AllOperations( UserModel model )
		{
			if( operationsCollection == null )
			{
				lock( typeof( Operation ) )
				{
					// Checked again inside the lock so that two threads which both saw null build
					// the dictionary only once. The dictionary is published only after it is fully
					// filled.
					if( operationsCollection == null )
					{
						Dictionary<string, Operation> collection = new Dictionary<string, Operation>();
						IQueryable<Operation> operations = from op in model.Operations select op;
						foreach( Operation operation in operations )
						{
							// Add throws on a duplicate Number, which leaves the cache null, so
							// the next call retries the load.
							collection.Add( operation.Number, operation );
						}
						operationsCollection = collection;
					}
				}
			}
			return operationsCollection;
		}

		[ LinqLdapAttribute( Name = "zenlaDex-OperationName" ) ]
		[ XmlAttribute( AttributeName = "name" ) ]
		public override string Name{ get; set; }

		[ LinqLdapAttribute( Name = "cn" ) ]
		[ XmlAttribute( AttributeName = "number" ) ]
		public string Number{ get; set; }

		[ XmlAttribute( AttributeName = "type" ) ]
		public string OperationType
		{
			get
			{
				// The result is computed once and kept. A value set explicitly or a missing Model
				// skips the lookup, and with no Model and no set value the result is null.
				if( operationType == null && Model != null )
				{
					FunctionRef function = Functions[0];
					if( function.FunctionType.Equals( "1" ) )
					{
						operationType = "user";
					}
					else if( function.FunctionType.Equals( "2" ) )
					{
						operationType = "study";
					}
					else if( function.FunctionType.Equals( "3" ) )
					{
						operationType = "teaching";
					}
					else
					{
						operationType = "unknown";
					}
				}
				return operationType;
			}
			set{ operationType = value; }
		}

		[ XmlIgnore ]
		[ LinqLdapObjectRef( Name = "zenlaDex-Functions" ) ]
		public List<FunctionRef> Functions{ get; set; }

		public static Operations GetAllOperations( Style style, UserModel model )
		{
			IOrderedQueryable<Operation> operations = model.Operations.OrderBy( o => o.Name );
			OperationCategory adminTools, server, clientUser, clientStudy, auditManager;
			Operations result = new Operations();
			result.Categories = new List<OperationCategory>();
			result.Categories.Add( server = new OperationCategory( "ZENLADEX.PACS_SERVER" ) );
			result.Categories.Add( adminTools = new OperationCategory( "ZENLADEX.PACS_SERVER.ADMIN_TOOLS" ) );
			result.Categories.Add( clientUser = new OperationCategory( "ZENLADEX.PACS_CLIENT", "user" ) );
			result.Categories.Add( clientStudy = new OperationCategory( "ZENLADEX.PACS_CLIENT", "study" ) );
			result.Categories.Add( auditManager = new OperationCategory( "ZENLADEX.AUDIT_MANAGER" ) );
			adminTools.Operations = new List<Operation>();
			server.Operations = new List<Operation>();
			clientUser.Operations = new List<Operation>();
			clientStudy.Operations = new List<Operation>();
			auditManager.Operations = new List<Operation>();
			foreach( Operation operation in operations )
			{
				// ADMIN_TOOLS is tested first because those names also start with
				// ZENLADEX.PACS_SERVER; in the other order they would all land in the server
				// category.
				if( operation.Name.StartsWith( "ZENLADEX.PACS_SERVER.ADMIN_TOOLS" ) )
				{
					adminTools.Operations.Add( operation );
				}
				else if( operation.Name.StartsWith( "ZENLADEX.PACS_SERVER" ) )
				{
					server.Operations.Add( operation );
				}
				else if( operation.Name.StartsWith( "ZENLADEX.PACS_CLIENT" ) && operation.OperationType.Equals( "user" ) )
				{
					clientUser.Operations.Add( operation );
				}
				else if( operation.Name.StartsWith( "ZENLADEX.PACS_CLIENT" ) && operation.OperationType.Equals( "study" ) )
				{
					clientStudy.Operations.Add( operation );
				}
				else if( operation.Name.StartsWith( "ZENLADEX.AUDIT_MANAGER" ) )
				{
					auditManager.Operations.Add( operation );
				}
			}
			return result;
		}

		[ LinqLdapObject ]
		public class FunctionRef
		{
			[ LinqLdapAttribute( Name = "cn" ) ]
			public string Number{ get; set; }

			[ LinqLdapAttribute( Name = "zenlaDex-FunctionType" ) ]
			public string FunctionType{ get; set; }

			[ LinqLdapAttribute( Name = "zenlaDex-FunctionName" ) ]
			public string Name{ get; set; }
		}

		public enum Style
		{
			Flat = 1,
			Structured = 2
		}
	}

}
