/*
 * Maps a user profile object in the directory to a REST and XML resource with role, license and
 * account references, and provides listing and creation. Creation runs in steps: directory login
 * entries for accounts are added first, then the profile, then each requested role is updated to
 * reference the new user. If any step throws, the added directory entries and profile are deleted
 * and the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using log4net;
using System.Reflection;
using ZenlaDex.Framework.Rest.Linq;
using ZenlaDex.Framework.Web.Rest;

namespace ZenlaDex.User.Model
{
    [RestPath("user")]
    [XmlRoot(ElementName = "user")]
    [LinqLdapObject(ObjectClass = "zenlaDex-UserProfile", SearchBase = "CN=Profiles,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Subtree)]
    public class User : ModelObject
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Defaults to 1, so a user built in code has a version before any stored value is loaded.
        /// </summary>
        private int version = 1;

        /// <summary>
        /// Filled from the directory's change timestamp, so the revision follows every stored
        /// change.
        /// </summary>
        [LinqLdapAttribute(Name = "whenChanged")]
        [XmlAttribute(AttributeName = "revision")] 
        public override string Revision { get; set; }

        [LinqLdapAttribute("zenlaDex-Revision")]
        public int Version { get { return this.version; } set { this.version = value; } }

        [XmlElement("profile")]
        public Ref Profile
        {
            get
            {
                if (Id == null)
                {
                    return null;
                }
                // Takes the text after the last slash of Id, and with no slash LastIndexOf gives
                // -1, so the whole Id is used. For example, "../user/abc" yields "../profile/abc".
                string userId = this.Id.Substring(this.Id.LastIndexOf("/") + 1);
                return new Ref
                {
                    Id = "../profile/" + userId,
                    Name = this.Name,
                    Revision = this.Revision
                };
            }
            // The empty setter lets XmlSerializer treat the property as read-write, and any
            // incoming profile value is discarded.
            set { }
        }
        
        [LinqLdapObjectRef(Name = "zenlaDex-PrimaryRole", Prefix = "../role")]
        [XmlElement("primaryRole")]
        public Ref PrimaryRole { get; set; }

        [LinqLdapObjectRef(Name = "zenlaDex-Roles", Prefix = "../role")]
        [XmlArray("roles")]
        [XmlArrayItem("role")]
        public System.Collections.Generic.List<Ref> Roles { get; set; }

        [LinqLdapObjectRef(Name = "zenlaDex-SelectedLicense", Prefix = "../license")]
        [XmlElement("selectedLicense")]
        public Ref SelectedLicense { get; set; }

        [LinqLdapAttribute("zenlaDex-AlternateNames")]
        [XmlArray("alternateNames")]
        [XmlArrayItem("name")]
        public List<string> AlternateNames { get; set; }

        [XmlArray("accounts")]
        [XmlArrayItem("account")]
        [LinqLdapChildObject("zenlaDex-UserAccount")]
        public List<Account> Accounts { get; set; }

        /// <summary>
        /// Retrieves all users from the store
        /// </summary>
        /// <returns>An array of search results containing the href's and names - generally used to implement a search engine</returns>
        public static IEnumerable<SearchRef> All(String path, UserModel model)
        {
            // HRef is the caller's path joined straight to the user's Id, with no separator added.
            return model.Users.Select(u => new SearchRef() { Name = u.Name, HRef = path + u.Id, Type = "user", Revision = u.Revision });
        }

        /// <summary>
        /// Creates directory accounts first, then the user, then links the roles; on any failure
        /// the created directory users and profile are removed and the exception is thrown again.
        /// </summary>
        public static string Create(UserModel model, User user)
        {
            string createdUserId = null;
            LdapUser createdLdapUser = null;
            List<LdapUser> createdLdapUsers = new List<LdapUser>();
            try
            {
                if (user.Accounts != null) {

                    foreach (Account acct in user.Accounts)
                    {
                        if (String.IsNullOrEmpty(acct.Revision))
                        {
                            acct.Revision = "1";
                        }

                        if (acct.LdapUser != null)
                        {
                            if (acct.LdapUser.Name == null)
                            {
                                acct.LdapUser.Name = user.Name;
                            }
                            // The password is taken off before the entry is added and applied
                            // afterwards by a separate update, whose failure is rethrown with a
                            // secure-channel message.
                            String password = acct.LdapUser.Password;
                            acct.LdapUser.Password = null;
                            var createdLdapUserId = model.Add(acct.LdapUser);
                            createdLdapUser =
                                (from u in model.LdapUsers where u.Id == createdLdapUserId select u).FirstOrDefault();
                            // Recorded right after adding so the rollback deletes it even if the
                            // password update or a later step fails; FirstOrDefault can put null
                            // here, which the rollback skips.
                            createdLdapUsers.Add(createdLdapUser);

                            if (password != null)
                            {
                                createdLdapUser.Password = password;
                                try
                                {
                                    ModelExtensions.Update(createdLdapUser);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception("Create: Failed to update the password for the user.  Please ensure that the data provider is configured to use a secure channel.", ex);
                                }
                            }

                            // These defaults fill only fields left null: the domain, a source set
                            // to the new entry's DN, and the account type.
                            if (acct.Domain == null)
                            {
                                acct.Domain = "Quatenex Healthcare";
                            }
                            if (acct.Source == null)
                            {
                                acct.Source = createdLdapUser.DN;
                            }
                            if (acct.AccountType == null)
                            {
                                acct.AccountType = "Enterprise";
                            }
                        }
                        // Runs for every account, with or without a directory entry; if Domain is
                        // still null the concatenation treats it as empty, so "jdoe" becomes
                        // "jdoe@".
                        if (acct.Name == null)
                        {
                            acct.Name = user.Name + "@" + acct.Domain;
                        }
                    }                
                }
                // Roles are removed from the profile before it is added and are linked afterwards
                // by updating each role's Users list.
                List<Ref> desiredRoles = user.Roles != null ? user.Roles : new List<Ref>();
                user.Roles = null;

                createdUserId = model.Add(user);

                User createdUser =
                          (from u in model.Users where u.Id == createdUserId select u).First();

                // If the reread user has no accounts, the submitted accounts are attached and
                // saved in a second update.
                if (createdUser.Accounts.Count == 0)
                {
                    createdUser.Accounts = user.Accounts;
                    ModelExtensions.Update(createdUser);
                }

                // Ids that no longer resolve to a role are skipped without a message, and no check
                // stops a role from receiving a second reference to the user.
                foreach (Ref roledRef in desiredRoles)
                {
                    var roleId = roledRef.Id;
                    var role = (from r in model.Roles where r.Id == roleId select r).FirstOrDefault();
                    if (role != null)
                    {
                        if (role.Users == null)
                            role.Users = new List<Ref>();
                        role.Users.Add(new Ref()
                        {
                            Id = createdUserId
                        });
                        ModelExtensions.Update(role);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rollback deletes the directory entries first, then the profile together with its
                // children; an exception thrown during rollback propagates in place of the
                // original.
                foreach (LdapUser createdLdap in createdLdapUsers)
                {
                    if (createdLdap != null)
                    {
                        // Delete the LDAP user that we created in the directory service
                        model.Delete(createdLdap);
                    }
                }
                // Non-null only once the profile add has returned, so an earlier failure deletes
                // only directory entries.
                if (createdUserId != null)
                {
                    User failedUser = (from u in model.Users where u.Id == createdUserId select u).FirstOrDefault();
                    if (failedUser != null)
                    {
                        model.DeleteRecursive(failedUser);
                    }
                }
                log.Error("An error occurred creating the user", ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            return createdUserId;
        }
    }
}
