/*
 * Holds one access permission loaded from a permission data row: its type, function type, the
 * capability it grants, and the rules taken from its rule rows. Load must be called first. Load
 * copies the row's values and then calls LoadRules, which deserializes each rule row's XML
 * configuration into a RuleConfig and collects its Rule. Any failure during that step marks the
 * permission as failed and throws RuleLoadFailedException. After that, the contextual Evaluate and
 * ModifyRules only log a warning. Otherwise Evaluate adds the permission's capability to the
 * caller's capability when a rule matches.
 */
using System;
using System.Collections;
using ZenlaDex.Security.AccessControl;
using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.Security.AccessControl.DataAccess;
using ZenlaDex.Security.Principal;
using ZenlaDex.Xml.Serialization;
using log4net;

namespace ZenlaDex.Security.AccessControl.Business
{
	/// <summary>
	/// MIM6 Permission encapsulates logic for evaluating user capabilities
	/// based on rules, context and existing capabilities.
	/// </summary>
	public class Permission
	{
		#region Private Data Members
		private static readonly ILog log = LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The row passed to Load; the Rules property reads the rule rows under it, so nothing that
        /// uses Rules works before Load.
        /// </summary>
        private AccessAuthorityData.PermissionRow permissionRow = null;		
		private FunctionType functionType;
		private PermissionType type;
	    private ZenlaDex.Security.AccessControl.Data.Capability capability;		
		private IRule[] ruleObjects;
        
        /// <summary>
        /// Set only by LoadRules when any rule row fails; in that case ruleObjects is never
        /// assigned, so this flag guards every loop over ruleObjects.
        /// </summary>
        private bool RuleLoadFailed = false;

	    private Capability emptyCapability;
		#endregion

		#region Public Properties
		private AccessAuthorityData.RuleRow[] Rules
		{
			get { return this.permissionRow.GetRuleRows(); }
		}

		public FunctionType FunctionType
		{
			get { return functionType; }
			set {functionType = value;}
		}

		public PermissionType Type
		{
			get { return type; }
			set { type = value; }
		}

	    public Capability Capability
		{
			get { return capability; }
			set { capability = value; }
		}

		#endregion

        /// <summary>
        /// Hands each loaded rule, in load order, to the modifier so it can change the rule objects
        /// in place.
        /// </summary>
        public void ModifyRules(IRuleModifier modifier)
	    {
	        if (RuleLoadFailed)
	        {
                log.Warn("ModifyRules: rules failed during load, not modifying any rules");
	            return;
	        }
	        foreach (IRule rule in ruleObjects)
            {
                modifier.Modify(rule);
            }
	    }

        public void Load(AccessAuthorityData.PermissionRow permissionData, Capability empty)
		{
            this.emptyCapability = empty;
            permissionRow = permissionData;
            this.Type = (PermissionType)permissionData.Type;
            this.FunctionType = (FunctionType)permissionData.FunctionType;
            // Rebuilds a Capability object from the capability value stored on the row.
            this.Capability = new AccessControl.Data.Capability(permissionData.Capability);
			// Runs last, so if it throws, Type, FunctionType and Capability are already set but
			// the permission is flagged as failed.
			LoadRules();
		}

		#region Evaluation
        /// <summary>
        /// Evaluation of any portal root permissions
        /// </summary>
        public Capability Evaluate()
        {
            //Portal root permissions always translate into the capabilities
            //they cover

            if (log.IsDebugEnabled)
                log.Debug(string.Format("Evaluate: Capabilities for user {0} are: {1}",
                                        ((IQuatenexIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Dn, 
                                        Capability.Encode()));
            return this.Capability;
        }

		/// <summary>
		/// The rules are alternatives. The first rule that returns true ORs this permission's whole
		/// capability into currentCapability, and the loop stops. For example, if rule A is false
		/// and rule B is true, rule C is never tested and the result is current OR capability. If
		/// no rule matches, currentCapability is left unchanged. The result is written into the
		/// caller's object; nothing is returned.
		/// </summary>
		public void Evaluate(IContext context, 
			Capability currentCapability)
		{
            if (RuleLoadFailed)
            {
                log.Warn("Evaluate: rules failed during load, not changing current capabilities");
                return;
            }
		    // An exception thrown by a rule is logged and swallowed. Because the Or is the last
		    // step before break, a rule that throws leaves currentCapability as it was.
		    try 
			{
			    foreach (IRule rule in ruleObjects)
			    {
			        if (rule.Evaluate(context))
			        {
			            currentCapability.Or(this.Capability);
			            break;
			        }
			    }
			} 
			catch (Exception ex) 
			{
				log.Error("Evaluate: Error evaluating rule", ex);
			}
		}
		#endregion

		#region Rule Config
		/// <summary>
		/// Builds ruleObjects from the rule rows and treats the permission as all-or-nothing: one
		/// bad row fails the whole permission.
		/// </summary>
		private void LoadRules()
		{
		    ArrayList ruleList = new ArrayList();
		    UTF8XmlSerializer deserializer = new UTF8XmlSerializer(typeof(RuleConfig));
		    try
		    {
                foreach (AccessAuthorityData.RuleRow row in Rules)
                    {
                        // A row with null or empty configuration is not skipped; it fails the
                        // permission like a deserialization error.
                        if (row.IsConfigurationNull() || String.Empty == row.Configuration)
						{
                            throw new ArgumentException("loadRules: invalid rule - empty or null");
						}
                        
						RuleConfig config = (RuleConfig)deserializer.Deserialize(row.Configuration);
                        ruleList.Add(config.Rule);
                    }
		        
                // Assigned only after every row has deserialized, so a partial rule list is never
                // stored.
                ruleObjects = new IRule[ruleList.Count];
                for (int i = 0; i < ruleList.Count; i++)
                    ruleObjects[i] = (IRule)ruleList[i];
		    }
		    catch (Exception e)
		    {
                // Set before rethrowing so that later Evaluate and ModifyRules calls see the
                // failure; the original exception is kept as the inner exception.
                RuleLoadFailed = true;
		        log.Warn("loadRules: at least one rule failed for this permission, it is flagged as a failed permission", e);
		        throw new RuleLoadFailedException("loadRules: at least one rule failed for this permission, it is flagged as a failed permission", e);
		    }
		}
		#endregion
	}
}
