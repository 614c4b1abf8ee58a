/*
 * Import command that adds the "source" children of an XML element to a role's profile mappings
 * and saves the role. The role id is not passed in. Execute reads it from the PreviousId delegate,
 * so PreviousId and Action must be set first. Execute also stores the id so the Id delegate can
 * return it. On a trial run the id is resolved and nothing is changed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using log4net;

namespace ZenlaDex.User.Model.Import.Commands {
    /// <summary>
    /// Command to add user profile mappings to a role.
    /// </summary>
    public class AddEnterpriseUserMappings : IImportCommand {
        #region log

        private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        #endregion

        private readonly UserModel model;
        private readonly XElement mapping;
        /// <summary>
        /// Stays null until Execute reads it from PreviousId.
        /// </summary>
        private string id;

        /// <summary>
        /// Creates a new add enterprise profile mapping command for the provided role.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="mapping">Contains the user profile mappings to be added.</param>
        public AddEnterpriseUserMappings( UserModel model, XElement mapping ) {
            this.model = model;
            this.mapping = mapping;
        }

        /// <summary>
        /// The role identifier the mapping will be added to.
        /// </summary>
        public IdDelegate Id {
            // The lambda reads the field when it is called, not when the property is read, so a
            // delegate taken before Execute still returns the id that Execute resolves later.
            get { return () => id; }
        }

        public IdDelegate PreviousId {
            get;
            set;
        }

        public ImportAction Action {
            get;
            set;
        }

        public void Execute( Importer importer ) {
            // Set before any check, so failed runs and trial runs are also marked as executed.
            Action.Executed = true;

            if (  PreviousId == null ) {
                throw new InvalidOperationException( "The id delegate was not provided." );
            }

            id = PreviousId();

            // A missing role is only reported outside a trial run. In a trial run the block below
            // is skipped as well.
            if( id == null && !importer.TrialRun ) {
                Action.AddMessage( "Error", "AddEnterpriseUserMappings", "The role was not specified" );
                return;
            }

            if( !importer.TrialRun ) {
                Role role = model.Roles.FirstOrDefault( r => r.Id == id );
                if ( role == null )
                {
                    Action.AddMessage("Error", "AddEnterpriseUserMappings", "The specified role does not exist: " + id);
                    return;
                }
                if (role.ProfileMappings == null )
                {
                    // Created on first use so the Add call below has a list to add to.
                    role.ProfileMappings = new System.Collections.Generic.List<Role.UserProfileMapping>();
                }
                // Each "source" child gives one mapping. If there are none, the role is still
                // updated and the action still succeeds.
                foreach (XElement element in mapping.Elements("source"))
                {
                    XAttribute domainAttribute = element.Attribute("domain");
                    Role.UserProfileMapping profileMapping = new Role.UserProfileMapping
                                                             {
                                                                 Domain = domainAttribute != null ? domainAttribute.Value : "Quatenex Healthcare",
                                                                 Value = element.Value
                                                             };
                    if (log.IsDebugEnabled)
                        log.DebugFormat("AddEnterpriseUserMappings: adding mapping (domain={0},{1}) to role: {2}", profileMapping.Domain, profileMapping.Value, id);
                    // Existing mappings are not checked, so a mapping imported twice is stored
                    // twice.
                    role.ProfileMappings.Add(profileMapping);
                }
                // The role is saved once, after every mapping has been added. Success is set only
                // if Update returns without throwing.
                role.Update();
                Action.Success = true;
            }
        }
    }
}
