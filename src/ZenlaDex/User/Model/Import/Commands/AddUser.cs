/*
 * Imports one user from an XML element and records the outcome on its ImportAction. Execute reads
 * the parent role id from the earlier command's delegate in PreviousId. It then builds a User
 * whose only role, and primary role, is that role, taking alternate names and accounts from child
 * elements. The created id is kept in a field behind the Id delegate, so a command that holds Id
 * before this one runs sees the id only after Execute has set it.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Reflection;
using ZenlaDex.Xml;

namespace ZenlaDex.User.Model.Import.Commands {

    public class AddUser : IImportCommand {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private readonly UserModel model;

        private readonly XElement user;

        /// <summary>
        /// Null until a non-trial Execute creates the user, and still null if User.Create returns
        /// null.
        /// </summary>
        private string id;

        public AddUser(UserModel model, XElement user) {
            this.model = model;
            this.user = user;
        }

        public IdDelegate Id { get { return () => id; } }

        public IdDelegate PreviousId { get; set; }

        public ImportAction Action { get; set; }

        public void Execute(Importer importer) {
            // Set before any check, so the action reads as executed even when Execute then throws
            // or returns early with an error message.
            Action.Executed = true;

            if (PreviousId == null) {
                throw new InvalidOperationException("The id delegate was not provided.");
            }

            var userName = ImportExtensions.AttributeValue(user, "name");

            var roleId = PreviousId();
            // In a trial run a missing role is not an error: execution falls through, creates
            // nothing and leaves Success at its default.
            if (roleId == null && !importer.TrialRun) {
                Action.AddMessage("Error", "CreateUser", "The parent role was not specified or no longer exists for user: " + userName);
                return;
            }
            
            if (!importer.TrialRun) {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("CreateUser: adding user '{0}' to role: {1}", userName, roleId);
                }

                var primaryRole = new Ref { Id = roleId };
                var newUser = new User {
                                   Name = userName,
                                   AlternateNames = GetAlternateNames(user),                                   
                                   Accounts = GetAccounts(user),
                                   Roles = new List<Ref> {primaryRole},                                   
                                   PrimaryRole = primaryRole
                               };
                
                id = User.Create(model, newUser);
                // Success is true only when Create returned a non-null id.
                Action.Success = !(null == id);
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when the alternateNames element is absent or has
        /// no children; otherwise each child's text becomes one name.
        /// </summary>
        private static List<string> GetAlternateNames(XContainer user) {
            List<string> results = null;
            var alternateNames = user.Element("alternateNames");
            if (alternateNames != null && 0 < alternateNames.Elements().Count()) {
                results = new List<string>();
                foreach (var alternateName in alternateNames.Elements()) {
                    results.Add(alternateName.Value);
                }
            }

            return results;
        }

        /// <summary>
        /// Always returns a list, empty if there is no accounts element. An account element that
        /// fails to deserialize is logged and skipped, so the user is still created with the
        /// remaining accounts.
        /// </summary>
        private static List<Account> GetAccounts(XContainer user) {
            var results = new List<Account>();

            var accounts = user.Element("accounts");
            if (accounts != null) {
                var s = SerializerFactory.Create(typeof (Account));
                foreach (var account in accounts.Elements()) {
                    try {
                        var actual = (Account) s.Deserialize(account.CreateReader());
                        results.Add(actual);
                    } catch (Exception x) {
                        log.Warn("ImportUser: unable to import the account: " + account.Name, x);
                    }
                }
            }
            return results;
        }
    }
}
