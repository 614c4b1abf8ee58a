using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Threading;
using ZenlaDex.Data.Common;
using ZenlaDex.DirectoryServices;
using ZenlaDex.DirectoryServices.Ldap;
using ZenlaDex.ResourcePool;
using log4net;

namespace ZenlaDex.Data.SqlClient
{
	/// <summary>
	/// Base for directory-backed data-access classes. The Fill properties (RootDn, FillScope,
	/// Filter and the rest) are instance state that many methods temporarily overwrite, so an
	/// instance must not be shared across threads.
	/// </summary>
	public class LdapDacBase : DacBase
	{
		#region Constrants

		private const string LdapDacConfigSection = "LdapDacConfiguration";
		private const long noRevisionValue = -1;
		/// <summary>
		/// This is not constant. The Configuration getter overwrites it with the configured
		/// ConcurrencyRetryCount each time it is read.
		/// </summary>
		private static int defaultConcurrencyRetryCount = 30;


		#endregion

		#region static data

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion


		#region constructors

		public LdapDacBase()
		{
			// Reading Configuration may load the section and create every configured pool before
			// the name is looked up.
			string poolName = Configuration.PoolForDac(GetType());

			init(poolName);
		}

		/// <summary>
		/// Create tdac with pool defined for the entity named in constructor
		/// </summary>
		/// <param name="name"></param>
		public LdapDacBase(string name)
		{
			string poolName = Configuration.PoolForDac(name);

			init(poolName);
		}

		private void init(string poolName)
		{
			try
			{
				initializeLdap(poolName);
			}
			catch (Exception ex)
			{
				// The cached configuration is cleared and the section re-read from disk, so the
				// next construction retries with fresh settings. The original exception is still
				// rethrown.
				log.Error("init:  could not initialize LDAP pool with poolname: " + poolName + ".  Nulling configuration and forcing refresh of config section.", ex);
				configuration = null;
				ConfigurationManager.RefreshSection(LdapDacConfigSection);
				throw;
			}

			ResetFillProperties();
		}

		/// <summary>
		/// Create a dac using an existing connection pool.
		/// </summary>
		/// <param name="pool"></param>
		public LdapDacBase(ILdapConnectionPool pool)
		{
			// This constructor skips checkLdapConnection, so no connectivity probe runs.
			this.pool = pool;
			ld = new Ldap(pool.Name);
			amendableObjects = new ListDictionary
			{
			{QuatenexLdapClassName.Role, DnSecurityPolicy},
			{QuatenexLdapClassName.Permission, DnSecurityPolicy}
			};

			ResetFillProperties();
		}

		#endregion

		#region properties

		// use of this is necessary in some legacy code. 
		protected Ldap LdapConnection
		{
			get { return ld; }
		}

		/// <summary>
		/// Check if the connections are some how not properly initialized
		/// </summary>
		/// <returns></returns>
		protected bool isConfigNull()
		{
			// This returns true when the configuration is not loaded. The variable name reads the
			// opposite way.
			bool loaded = configuration == null;
			return loaded;
		}

		///<summary>
		/// Root DN to start search.
		///<para></para>
		///</summary>
		public string RootDn { get; set; }

		///<summary>
		/// Scope of search. The Default is Scope.Base. (i.e. just the RootDn)
		///<para></para>
		///</summary>
		public Scope FillScope { get; set; }

		///<summary>
		/// Results filter.
		///<para></para>
		///</summary>
		public string Filter { get; set; }

		/// <summary>
		/// LDAP attribute names to return. Null returns all attributes.
		/// </summary>
		public string[] Attributes { get; set; }

		/// <summary>
		/// If true, it only returns attributes that exist. Else returns all requested attributes
		/// </summary>
		public bool AttributesOnly { get; set; }

		/// <summary>
		/// Period of wait for the result.
		/// </summary>
		public int TimeOut { get; set; }

		/// <summary>
		/// search limit to gather item, 
		/// </summary>
		public int SizeLimit { get; set; }

		#endregion

		#region public methods

		/// <summary>
		/// Resets the search properties to their defaults.
		/// </summary>
		public void ResetFillProperties()
		{
			// These defaults give a base-scope read of any object class, with all attributes, no
			// timeout and no size limit. RootDn is deliberately left as it was.
			FillScope = Scope.Base;
			Filter = "(objectclass=*)";
			Attributes = null;
			AttributesOnly = false;
			TimeOut = 0;
			SizeLimit = 0;
		}

		#endregion

		#region protected methods

		protected virtual int objectUpdate(string objectDn, IDictionary atts, string objectClass, bool updateAmendment)
		{
			// A retries value of -1 means that updateExisting falls back to
			// defaultConcurrencyRetryCount.
			return objectUpdate(objectDn, atts, objectClass, updateAmendment, -1);
		}

		/// <summary>
		/// LDAP object update function.
		/// 
		/// WARNING - If 2 users from different instances update and override each other's fields without knowing
		/// There is no error. Will need to deal with this later with some form of time and instanceID transaction detector.
		/// 
		/// There is no detector for now.
		/// </summary>
		/// <param name="objectDn"></param>
		/// <param name="atts"></param>
		/// <param name="objectClass"></param>
		/// <returns></returns>
		protected virtual int objectUpdate(string objectDn, IDictionary atts, string objectClass)
		{
			return objectUpdate(objectDn, atts, objectClass, true, -1);
		}

		protected virtual int objectUpdate(string objectDn, IDictionary atts, string objectClass, bool updateAmendment, int retries)
		{
			// Scope and RootDn are saved here because the existence probe and the update both use
			// the Fill properties. They are restored on the normal exit paths but not if an
			// exception escapes.
			Scope prevFillScope = FillScope;
			string prevDn = RootDn;
			FillScope = Scope.Base;
			RootDn = objectDn;
			int count = 0;
			bool enableAdd = true;
			// The probe reads the object's class. Null means that no single object exists at
			// objectDn, and that choice selects between add and modify.
			string actualClass = getObjectClass();
			bool updateMode = (actualClass != null);

			if (string.IsNullOrEmpty(objectClass))
			{
				log.Debug("objectUpdate: Object class null, disabling add");
				// A null or empty class never creates an object. For an existing object, its own
				// class is used when tagging amendments.
				objectClass = actualClass ?? "*";
				enableAdd = false; // should not create another as result for null objectClass
			}

			// The object is absent and adding is not allowed, so the call returns 0 without
			// touching the directory.
			if (!updateMode && !enableAdd)
			{
				FillScope = prevFillScope;
				RootDn = prevDn;
				return count;
			}

			if (updateMode == true)
			{
				count = updateExisting(RootDn, atts, objectClass, retries);
			}
			else
			{

				IDictionary attMod = new ListDictionary();
				IDictionary attAdd = new ListDictionary();
				// The arguments are passed in swapped order: non-empty values go into attAdd. Null
				// or empty values go into attMod, which is then ignored, because an add cannot
				// delete.
				fillAddAndDeleteAtts(atts, attAdd, attMod);
				attAdd[LdapAttributeName.ObjectClass] = objectClass;
				if (QuatenexLdapClassName.Contains(objectClass))
				{
					log.Debug("objectUpdate: Setting revision = 1 for new object");
					// Tracked classes start at revision 1, so that later updates have a known
					// value to check with a delete-old, write-new pair.
					attAdd[QuatenexLdapAttributeName.Revision] = "1";
				}

				if (log.IsDebugEnabled)
					log.Debug(string.Format("{0}Adding object: {1} of class: {2}",
						"objectUpdate: ", RootDn, objectClass));

				ld.Add(RootDn, attAdd);
				// The returned count includes the objectClass attribute and, when set, the
				// revision attribute.
				count = attAdd.Count;
			}

			if (updateAmendment == false)
			{
				FillScope = prevFillScope;
				RootDn = prevDn;
				return count;
			}
			int i = 0;
			// Amendment tagging gets up to 10 attempts with 500 ms between them. The tenth
			// LdapException is rethrown. Any other exception escapes at once.
			while (i < 10)
			{
				try
				{
					tagAmendments(objectClass);
				}
				catch (LdapException lex)
				{
					if (++i >= 10)
					{
						log.Error("objectUpdate: Caught LDAP Exception, exceeded max retries, giving up", lex);
						throw;
					}
					else
					{
						log.Error("objectUpdate: Caught LDAP Exception, trying again after a sleep of 500 ms", lex);
						Thread.Sleep(500);
						// ok to retry
						continue;
					}
				}
				break;
			}
			FillScope = prevFillScope;
			RootDn = prevDn;

			return count;
		}

		/// <summary>
		/// Update amendments to the security policy for objects that are used in Impax
		/// AmendableObjects is a dictionary set in the constructor for objects that we
		/// do not model directly in LDClient, for example Roles / Permissions 
		/// </summary>
		/// <param name="objectClass"></param>
		protected virtual void tagAmendments(string objectClass)
		{
			// Only Role and Permission classes bump the amendment counter, and both map to the
			// security policy object. Other classes do nothing here.
			if (amendableObjects.Contains(objectClass))
			{
				log.Debug(String.Format("{0} : Found objectClass {1} in amendableObjects, so updating the policy", "tagAmendments", objectClass));
				// This resets Filter and Attributes, so the caller's search settings are lost
				// after tagging. objectUpdate restores only the scope and RootDn.
				ResetFillProperties();
				FillScope = Scope.Base;
				RootDn = (string)amendableObjects[objectClass];
				var filler = new FillAmendment_Filler();
				fillResults(filler.Fill);
				// Deleting the exact value read and then adding value + 1 makes the modify fail if
				// another writer bumped the counter in between. For example, delete "7" and add
				// "8". A missing attribute reads as 0.
				var ops = new[] { ModifyOperation.Delete, ModifyOperation.Add };
				long nextVal = filler.amendment + 1;
				var attList = new[]
				{
					new ListDictionary 
					{
						{QuatenexLdapAttributeName.Amendment, filler.amendment.ToString()}
					},
					new ListDictionary 
					{
						{QuatenexLdapAttributeName.Amendment, nextVal.ToString()}
					}
				};
				ld.Modify((string)amendableObjects[objectClass], attList, ops);
			}
		}

		/// <summary>
		/// See object update for data warning detection, using revision change + number of instances only.
		/// </summary>
		/// <param name="dn"></param>
		/// <param name="att"></param>
		/// <param name="objectClass"></param>
		/// <returns></returns>

		protected int updateExisting(string dn, IDictionary att, string objectClass, int retries)
		{
			var modifications = new ArrayList();
			var operations = new ArrayList();
			var revision = noRevisionValue;
			Exception exception = null;

			// A negative retries value selects the default. The loop makes retryCount + 1
			// attempts, so 30 gives 31 tries.
			var retryCount = defaultConcurrencyRetryCount;
			if (retries >= 0)
				retryCount = retries;

			for (int i = 0; i <= retryCount; ++i)
			{
				try
				{
					// An empty attribute set exits without error and returns 0.
					if (att.Count <= 0)
					{
						log.Info(string.Format("updateExisting: No attributes to update on object {0}, object class: {1}", dn, objectClass));
						break;
					}

					IDictionary attDel = new ListDictionary();
					IDictionary attMod = new ListDictionary();
					fillAddAndDeleteAtts(att, attMod, attDel);
					// This drops delete requests for attributes the object does not hold, because
					// deleting an absent attribute would make the modify fail.
					removeDeleteIfNullInLdap(attDel);

					// The lists are rebuilt on every attempt, so that a retry re-reads the
					// revision instead of reusing a stale one.
					modifications.Clear();
					operations.Clear();
					if (attMod.Count > 0)
					{
						modifications.Add(attMod);
						operations.Add(ModifyOperation.Replace);
					}
					if (attDel.Count > 0)
					{
						modifications.Add(attDel);
						operations.Add(ModifyOperation.Delete);
					}

					// When there is nothing left to change, the call returns 0 and the revision is
					// not bumped.
					if (operations.Count <= 0)
					{
						break;
					}

					if (QuatenexLdapClassName.Contains(objectClass))
					{
						// Role/permission/policy revision and amendment updated in the LDAP, implemented at the DAC level
						revision = prepareConcurrencyOperations(att, modifications, operations);
					}

					var mods = modifications.ToArray(typeof(IDictionary)) as IDictionary[];
					var ops = operations.ToArray(typeof(ModifyOperation)) as ModifyOperation[];
					ld.Modify(dn, mods, ops);
					exception = null;
				}
				catch (LdapException lex)
				{
					try
					{
						// We can retry if it is an concurrency exception and the LDAP operation might work after retrying.
						checkConcurrency(lex, revision);
						// When checkConcurrency does not convert the exception, the original
						// LdapException is rethrown and retrying stops.
						throw;
					}
					catch (DBConcurrencyException dbcex)
					{
						log.Debug("updateExisting: retrying LDAP operation due to concurrency exception");
						exception = dbcex;
					}
					// Only a detected revision change is retried. If every attempt fails, the last
					// DBConcurrencyException is thrown after the loop.
					continue;
				}
				break;
			}

			if (exception != null)
				throw exception;

			return operations.Count;
		}

		/// <summary>
		/// Appends a delete of the expected revision value and a replace with that value + 1 to the
		/// caller's lists. Returns the expected, unincremented revision, which checkConcurrency
		/// later compares against.
		/// </summary>
		protected long prepareConcurrencyOperations(IDictionary att, ArrayList attList, ArrayList opList)
		{
			long revision;

			// 1. Get current revision number for the object. If it is not part of the DTO, we don't know
			// what to validate as an old value in the LDAP modification.
			IDictionary attDelRevision = new ListDictionary();
			if (att.Contains(QuatenexLdapAttributeName.Revision))
			{
				// DTO contains revision attribute
				if (att[QuatenexLdapAttributeName.Revision] == null)
				{
					log.Debug("prepareConcurrencyOperations: Concurrency violation: Client revision attribute was null");
					throw new DBConcurrencyException("Concurrency violation: Client revision attribute was null");
				}
				// This unboxes to long, so a client revision boxed as int or string throws
				// InvalidCastException instead of a concurrency error.
				revision = (long)att[QuatenexLdapAttributeName.Revision];
			}
			else
			{
				// Tried to lookup the revision with a field name on the DTO, but wasn't serviceable.  
				// There are too many possibilities of revision field names depending on object model
				revision = getCurrentRevision();
				log.Debug("prepareConcurrencyOperations: No revision number from client, retrieved current revision from LDAP. Number = " + revision);
			}

			// 2. Delete a specific value of current revision attribute, 
			// so it will fail the LDAP modification if the value wasn't as expected.
			attDelRevision[QuatenexLdapAttributeName.Revision] = revision.ToString();
			attList.Add(attDelRevision);
			opList.Add(ModifyOperation.Delete);

			// 3. Build the operation for the incremented revision number.
			IDictionary attAddRevision = new ListDictionary();
			// Worked example: if the expected revision is 5, the operations are Delete "5"
			// followed by Replace "6", and the method returns 5.
			attAddRevision[QuatenexLdapAttributeName.Revision] = (++revision).ToString();
			attList.Add(attAddRevision);
			opList.Add(ModifyOperation.Replace);

			return revision - 1;
		}

		protected virtual void objectDelete(string objectDn)
		{
			ld.Delete(objectDn);
		}

		/// <summary>
		/// Delete. Just a little wrapper.
		/// </summary>
		/// <param name="objectDn"></param>
		/// <param name="isRecursive"></param>
		protected virtual void objectDelete(string objectDn, bool isRecursive)
		{
			ld.Delete(objectDn, isRecursive);
		}

		/// <summary>
		/// Move the object and retain the name fo the object.
		/// </summary>
		/// <param name="objectDn"></param>
		/// <param name="newParent"></param>
		protected virtual void objectMove(string objectDn, string newParent)
		{
			var objectDN = new DN(objectDn);
			string rdn = objectDN.CurrentRdn.ToString();
			// The last argument to Rename is true. Only the parent changes, and the object's
			// current RDN is kept.
			ld.Rename(objectDn, rdn, newParent, true);
		}

		/// <summary>
		/// Option to rename at the same time as move.
		/// </summary>
		/// <param name="objectDn"></param>
		/// <param name="name"></param>
		/// <param name="newParent"></param>
		protected virtual void objectMove(string objectDn, string name, string newParent)
		{
			string rdn = LdapHelper.BuildRdn(name);
			ld.Rename(objectDn, rdn, newParent, true);
		}

		// helper methods


		protected virtual void initializeLdap(string poolName_)
		{
			// An existing connection is kept, so the pool and connection are created only on the
			// first initialisation.
			if (ld == null)
			{
				pool = (ILdapConnectionPool)ResourcePoolFactory.GetPool(poolName_);
				ld = new Ldap(poolName_);
			}

			// This probes the directory before anything else. A failure is wrapped in a general
			// Exception by Compare, and init then resets the configuration.
			checkLdapConnection();
			amendableObjects = new ListDictionary
			{
			{QuatenexLdapClassName.Role, DnSecurityPolicy},
			{QuatenexLdapClassName.Permission, DnSecurityPolicy}
			};
		}

		protected virtual int fillResults(LdapSearchFiller filler)
		{
			return fillResults(filler, 0);
		}

		/// <summary>
		/// Perform search on a specified base (RootDn)
		/// </summary>
		/// <param name="filler">A delegate called to populate object with query results</param>
		/// <param name="pageSize">How many results in each page. Zero defaults to use a non paged search</param>
		/// <returns></returns>
		protected virtual int fillResults(LdapSearchFiller filler, int pageSize)
		{
			checkRequiredProperties("fillResults");
			// A page size of 0 means a non-paged search. The current Fill properties are used as
			// they stand.
			return LdapConnection.Search(RootDn, FillScope, Filter, Attributes, AttributesOnly, TimeOut, SizeLimit, filler, pageSize);
		}

		protected virtual void checkRequiredProperties(string callingFn)
		{
			// The message names only RootDn, but a null Filter also throws here.
			if (RootDn == null || Filter == null)
			{
				string error = string.Format("Root dn (base for search) must be set for method {0} to work", callingFn);
				throw new ArgumentNullException("RootDn", error);
			}
		}

		/// <summary>
		/// Get the guid for an object and set it.
		/// Failure to get the guid will throw an exception.
		/// It is supposed to be a binary object.
		/// </summary>
		/// <param name="dn">The object to retrieve the guid</param>
		/// <returns></returns>
		protected Guid GetObjectGuid(string dn)
		{
			// The Fill properties are overwritten and not restored, so the caller sees RootDn = dn
			// and Attributes limited to objectGUID afterwards.
			FillScope = Scope.Base;
			Filter = "(objectClass=*)";
			RootDn = dn;
			Attributes = new string[] { LdapAttributeName.ObjectGUID };
			var objGuid = new GuidFiller();
			int count = fillResults(objGuid.Fill);
			// Anything other than exactly one result, including a missing object, is reported as a
			// nonexistent DN.
			if (1 != count)
			{
				throw new ArgumentException(string.Format("The DN '{0}' does not exist", dn), "dn");
			}
			return objGuid.guid;
		}


		#endregion

		#region private methods

		/// <summary>
		/// Get the object at DN, load just the objectClass and return it
		/// </summary>
		/// <returns></returns>
		private string getObjectClass()
		{
			var prevFillScope = FillScope;
			FillScope = Scope.Base;
			var prevAttrs = Attributes;
			Attributes = new string[] { LdapAttributeName.ObjectClass };
			var objClassFetcher = new GetObjectProperties_Filler();
			var count = fillResults(objClassFetcher.FillObjectClass);
			Attributes = prevAttrs;
			FillScope = prevFillScope;

			// The lookup relies on the search returning a result count. An absent object gives 0
			// results and is treated as "does not exist", not as an error.
			if (count != 1)
				return null; // not setting the exceptiion, it is a condition.

			return objClassFetcher.objectClass;
		}

		private long getCurrentRevision()
		{
			var prevFillScope = FillScope;
			FillScope = Scope.Base;
			var prevAttrs = Attributes;
			Attributes = new string[] { QuatenexLdapAttributeName.Revision };
			var getObjProp = new GetObjectProperties_Filler();
			var count = fillResults(getObjProp.FillRevision);
			Attributes = prevAttrs;
			FillScope = prevFillScope;

			if (count == 1)
			{
				return getObjProp.revision;
			}
			else
			{
				// If no single object is found, the failure is reported as ArgumentNullException
				// even though no argument was null.
				throw new ArgumentNullException(QuatenexLdapAttributeName.Revision, "Revision number not set in LDAP");
			}
		}

		/// <summary>
		/// Split the attributes into those to modify and those to delete (null or empty values).
		/// The revision attribute is skipped.
		/// </summary>
		/// <param name="atts"></param>
		/// <param name="attMod"></param>
		/// <param name="attDel"></param>
		protected void fillAddAndDeleteAtts(IDictionary atts, IDictionary attMod, IDictionary attDel)
		{

			foreach (DictionaryEntry de in atts)
			{
				// The revision is never written as an ordinary attribute. Tracked classes change
				// it only through prepareConcurrencyOperations.
				if ((string)de.Key == QuatenexLdapAttributeName.Revision)
				{
					continue;
				}
				// Null or empty-string values mean "remove the attribute". A delete with an empty
				// value array removes every value.
				if (de.Value == null || (de.Value is string && (string)de.Value == string.Empty))
				{
					attDel.Add(de.Key, new string[] { });
				}
				else
				{
					attMod.Add(de.Key, de.Value);
				}
			}
		}

		protected void checkLdapConnection()
		{
			// Fails unless the Quatenex root has CN "Quatenex". It acts as a connectivity and
			// credentials probe.
			Compare(DnQuatenexRoot, LdapAttributeName.CN, "Quatenex");
		}

		/// <summary>
		/// Search dn to confirm that it exists on the partition.
		/// </summary>
		/// <param name="dn">Object DN to search</param>
		/// <returns></returns>
		public bool DoesExist(string dn)
		{
			IPooledResource resource = null;
			try
			{
				// A dedicated pooled connection is taken. It is returned with Release on success
				// and with ReleaseError on failure.
				resource = pool.Acquire();
				//LdapConnection is a shared object, we want a unique copy.
				var conn = (LdapConnection)resource.Object;
				var bName = new DN(dn).CurrentRdn.Value;
				bool found = Ldap.Compare(dn, LdapAttributeName.Name, bName, conn);
				pool.Release(resource);
				return found;
			}
			catch (Exception)
			{
				if (resource != null)
					pool.ReleaseError(resource);

				// Any error, including a connection failure, is reported as "not found".
				return false;
			}
		}

		/// <summary>
		/// Compare an attribute for a dataset.
		/// </summary>
		/// <param name="dn">Object DN</param>
		/// <param name="attributeName">Attribute</param>
		/// <param name="val">attribute value</param>
		/// <returns></returns>
		public bool Compare(string dn, string attributeName, string val)
		{
			IPooledResource resource = null;
			try
			{
				resource = pool.Acquire();
				//LdapConnection is a shared object, we want a unique copy.
				var conn = (LdapConnection)resource.Object;
				bool found = Ldap.Compare(dn, attributeName, val, conn);
				pool.Release(resource);
				return found;

			}
			catch (LdapException ex)
			{
				log.Error("Compare: Unable to read from LDAP server using the negotiated user credentials", ex);
				if (resource != null)
					pool.ReleaseError(resource);
				// The LdapException is wrapped in a plain Exception, so callers cannot catch it as
				// LdapException. Other exception types are not caught, and the resource is not
				// released for them.
				throw new Exception("Compare: Unable to read from LDAP server using the negotiated user credentials", ex);
			}
		}

		private void checkConcurrency(Exception e, long revision)
		{
			// A revision of -1 means that no concurrency data was prepared, so the error is not
			// treated as a conflict.
			if (revision == noRevisionValue)
				return;

			var concurrencyCheck = new GetObjectProperties_Filler();
			int count = fillResults(concurrencyCheck.FillRevision);
			// Only a present object with a different revision counts as a conflict. A missing
			// object or an unchanged revision falls through, and the caller rethrows the original
			// error.
			if (count != 0 && concurrencyCheck.revision != revision)
			{
				string userMsg = string.Format("Ldap object changed between read and update. Object revision number not original. Another process has modified the object. Original revison: {0}", revision);
				var ex = new DBConcurrencyException(userMsg, e);
				log.Warn(userMsg, ex);
				throw ex;
			}
		}

		/// <summary>
		/// Only keep attributes in the array that are not present in the existing ldap object.
		/// </summary>
		/// <param name="delAtt"></param>
		private void removeDeleteIfNullInLdap(IDictionary delAtt)
		{
			string[] del = new string[delAtt.Count];
			// A copy of the keys is taken so that the filler can remove entries from delAtt while
			// iterating.
			delAtt.Keys.CopyTo(del, 0);

			var removeNullDel = new NullAttributes_Filler(delAtt, del);
			fillResults(removeNullDel.Fill);                        // Remove objects that are not in the LDAP object.
		}

		#endregion
		#region private fields

		//data
		private ILdapConnectionPool pool;
		private static LdapDacConfiguration configuration;
		private IDictionary amendableObjects;

		//connection
		protected Ldap ld;

		#endregion

		#region Abstract configuration 
		/// <summary>
		/// Used for getting a configuration to connect with and performance tweaking
		/// Full overide of the configuration section.
		/// </summary>
		public static LdapDacConfiguration Configuration
		{
			// Double-checked lazy load under a type lock. A missing section throws on every read,
			// and each read also refreshes defaultConcurrencyRetryCount.
			get
			{
				if (configuration == null)
				{
					lock (typeof(LdapDacBase))
					{
						if (configuration == null)
						{
							LdapDacConfiguration ldapDacConfiguration = (LdapDacConfiguration)ConfigurationManager.GetSection(LdapDacConfigSection);
							log.Debug("Configuration_get: Ldap DAC configuration has been loaded from " + LdapDacConfigSection + " section.");
							if (ldapDacConfiguration != null)
							{
								log.Debug("Configuration_get: config exists; about to create pools...");
								ldapDacConfiguration.CreatePools();
							}
							configuration = ldapDacConfiguration;
						}
					}
				}
				if (configuration == null)
				{
					log.Error("Configuration_get: DAC configuration could not be found, " + LdapDacConfigSection + " section is missing.");
					throw new LdapDacConfigurationException("DAC configuration could not be found, " + LdapDacConfigSection + " section is missing.");
				}

				// Set default for retries so that LdapHelper can pick it up
				defaultConcurrencyRetryCount = configuration.ConcurrencyRetryCount;


				return configuration;
			}
			set
			{
				// Assigning a value replaces the configuration wholesale. No pools are created
				// here, unlike the lazy load.
				lock (typeof(LdapDacBase))
				{
					log.Debug("Configuration_set: Setting configuration to " + value);
					configuration = value;
				}
			}
		}

		#endregion

		#region default ldap tree paths
		/// <summary>ldap directory tree root of an LDAP datasource partition
		///<para></para>
		/// This property calls the vendor connection configuration
		/// and is for general information purposes only.
		///</summary>
		public string DnRoot
		{
			get
			{
				return pool.DirectoryPartition;
			}
		}

		///<summary>ldap directory tree root path for storing Quatenex objects and attributes
		///<para></para>
		/// This property calls the vendor connection configuration and is a recommended
		/// way to help organise LDAP data when several applications use the same LDAP server.
		/// All queries can just be based on the fill scope one-level. Whereas refine
		/// searching method is supported using the sub level.
		///</summary>
		public string DnQuatenexRoot
		{
			get
			{
				return "CN=Quatenex," + DnRoot;
			}
		}

		///<summary>ldap directory tree root path for storing User entries and attributes
		///<para></para>
		///</summary>
		public string DnUserRoot
		{
			get
			{
				return "CN=Users," + DnRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing User Profile.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnUserProfileRoot
		{
			get
			{
				return "CN=Profiles,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing Role Profile.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnRoleRoot
		{
			get
			{
				return "CN=Roles,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing permission Profile.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnPermissionRoot
		{
			get
			{
				return "CN=Permissions,CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing user permissions on objects, etc.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnAccessControlRuleRoot
		{
			get
			{
				return "CN=AccessControl,CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing system functions.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnFunctionRoot
		{
			get
			{
				return "CN=Functions,CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing system operations.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnOperationRoot
		{
			get
			{
				return "CN=Operations,CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing system licensing information.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnLicenseRoot
		{
			get
			{
				return "CN=License," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing the license pool.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnLicensePoolRoot
		{
			get
			{
				return "CN=License Pool," + DnLicenseRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing reserved licences.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnReservedLicensesRoot
		{
			get
			{
				return "CN=Reserved Licenses," + DnLicenseRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing installed licences.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnInstalledLicensesRoot
		{
			get
			{
				return "CN=Installed," + DnLicenseRoot;
			}
		}

		/// <summary>
		/// ldap directory tree root path for storing cancelled licences
		/// </summary>
		public string DnCancelledLicensesRoot
		{
			get
			{
				return "CN=Cancelled Licenses," + DnLicenseRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing login information.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnLoginRoot
		{
			get
			{
				return "CN=Login,CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing active sessions.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnActiveSessions
		{
			get
			{
				return "CN=Active Sessions," + DnLoginRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing permission templates.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnPermissionTemplatesRoot
		{
			get
			{
				return "CN=PermissionTemplates,CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing teachingfunctiontomapping.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnTeachingFunctionToStudyFunctionMap
		{
			get
			{
				return "CN=TeachingFunctionToStudyFunctionMap,CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing Quatenex configuration entries and attributes.
		///<para></para>
		/// This property calls the vendor connection configuration.
		///</summary>
		public string DnConfigurationRoot
		{
			get
			{
				return "CN=Configuration," + DnQuatenexRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing IMPAX related configuration entries and attributes.
		///</summary>
		public string DnImpaxConfigurationRoot
		{
			get
			{
				return "CN=Impax,CN=Configuration," + DnQuatenexRoot;
			}
		}

		/// <summary>
		/// ldap directory tree root path for storing IMPAX local cluster related services configuration entries and attributes.
		/// </summary>
		public string DnImpaxLOCALCLUSTERServicesRoot
		{
			get
			{
				return "CN=Services,CN=LOCALCLUSTER," + DnImpaxConfigurationRoot;
			}
		}

		/// <summary>ldap directory tree root path for storing IMPAX local cluster related configuration entries and attributes.
		///</summary>
		public string DnImpaxLOCALCLUSTERRoot
		{
			get
			{
				return "CN=LOCALCLUSTER," + DnImpaxConfigurationRoot;
			}
		}

		/// <summary>
		/// Ldap directory tree root path for storing IMPAX enterprise related configuration entries and attributes.
		///<para></para>
		/// This property calls the vendor connection configuration.
		/// </summary>
		public string DnEnterpriseRoot
		{
			get
			{
				return "CN=Enterprise," + DnConfigurationRoot;
			}
		}

		/// <summary>
		/// Ldap directory tree root path for location where Security Policy is stored
		/// </summary>
		public string DnSecurityRoot
		{
			get
			{
				return "CN=Security,CN=User," + DnQuatenexRoot;
			}
		}

		/// <summary>
		/// A global CN in the DIT where SecurityPolicy is stored 
		/// </summary>
		public string DnSecurityPolicy
		{
			get
			{
				return "CN=Policy," + DnSecurityRoot;
			}
		}
		#endregion

		#region helper functions

		/// <summary>
		/// Fill One Attribute
		/// </summary>
		public static class AttributeFiller
		{
			/// <summary>
			/// Fill an attribute value as a string
			/// </summary>
			/// <param name="results"></param>
			/// <param name="attributeName"></param>
			/// <returns></returns>
			public static string FillAttributeString(ILdapResultCollection results, string attributeName)
			{
				if (results.Count > 0)
				{
					ILdapAttribute attribute = results[0][attributeName];

					if (attribute != null)
					{
						if (attribute.StringValues.Length > 0)
						{
							return attribute.StringValues[0];
						}
						else
						{
							log.DebugFormat("{0}{1} attribute was empty", "FillAttributeString: ", attributeName);
						}
					}
					else
					{
						log.DebugFormat("{0}{1} attribute was null", "FillAttributeString: ", attributeName);
					}
				}
				// A missing result or missing attribute returns an empty string, which
				// FillAttributeLong turns into 0.
				return "";
			}

			/// <summary>
			/// Fill an attribute as an interger
			/// </summary>
			/// <param name="results"></param>
			/// <param name="attributeName"></param>
			/// <returns></returns>
			public static long FillAttributeLong(ILdapResultCollection results, string attributeName)
			{
				string value = FillAttributeString(results, attributeName);
				if (string.IsNullOrEmpty(value))
				{
					return 0;
				}
				return Convert.ToInt64(value);
			}

			/// <summary>
			/// Fill an attribute value as a byte array
			/// </summary>
			/// <param name="results"></param>
			/// <param name="attributeName"></param>
			/// <returns></returns>
			public static byte[] FillAttributeByteArray(ILdapResultCollection results, string attributeName)
			{
				if (results.Count > 0)
				{
					ILdapAttribute attribute = results[0][attributeName];

					if (attribute != null)
					{
						if (attribute.BinaryValues.Length > 0)
						{
							// This returns null if the first binary value is not a byte array.
							return attribute.BinaryValues[0] as byte[];
						}
						else
						{
							log.DebugFormat("{0}{1} attribute was empty", "FillAttributeByteArray: ", attributeName);
						}
					}
					else
					{
						log.DebugFormat("{0}{1} attribute was null", "FillAttributeByteArray: ", attributeName);
					}
				}
				return null;
			}
		}

		private class FillAmendment_Filler
		{
			public long amendment;
			public void Fill(ILdapResultCollection results)
			{
				amendment = LdapDacBase.AttributeFiller.FillAttributeLong(results, QuatenexLdapAttributeName.Amendment);
			}
		}

		/// <summary>
		/// Get multiple properties
		/// </summary>
		private class GetObjectProperties_Filler
		{
			public string objectClass;
			public long revision;
			public void FillObjectClass(ILdapResultCollection results)
			{
				objectClass = String.Empty;
				if (results.Count > 0)
				{
					// check whether for the searched DN the ObjecgtClass was set
					objectClass = results[0][LdapAttributeName.ObjectClass].StringValues[1];
				}
			}
			public void FillRevision(ILdapResultCollection results)
			{
				revision = LdapDacBase.AttributeFiller.FillAttributeLong(results, QuatenexLdapAttributeName.Revision);
			}
		}

		internal class GuidFiller
		{
			public Guid guid;
			public void Fill(ILdapResultCollection results)
			{
				if (results.Count > 0)
				{
					// This runs only when a result exists. A missing GUID attribute passes null to
					// the Guid constructor, which throws.
					guid = new Guid(AttributeFiller.FillAttributeByteArray(results, LdapAttributeName.ObjectGUID));
				}
			}
		}

		private class NullAttributes_Filler
		{
			private readonly IDictionary delAtt;

			private readonly string[] del;
			public NullAttributes_Filler(IDictionary delAtt_, string[] del_)
			{
				del = del_;
				delAtt = delAtt_;
			}

			public void Fill(ILdapResultCollection results)
			{
				foreach (var attr in del)
				{
					// This assumes that exactly one result is returned. An attribute missing from
					// the object is dropped from the delete set.
					if (results[0][attr] == null)
						delAtt.Remove(attr);
				}
			}
		}
		#endregion
	}
}
