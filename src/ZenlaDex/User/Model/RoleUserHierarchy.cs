/*
 * Builds an XML tree of roles with users nested under their primary roles. Every role and user
 * becomes an element in a lookup by Id, while child-to-parent links are recorded separately. The
 * links are applied only after all elements exist, so input order does not matter. GetRevision
 * supplies the revision of the security policy for the same model.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;
using ZenlaDex.Framework.Rest.Linq;
using ZenlaDex.DirectoryServices.Linq;
using log4net;

namespace ZenlaDex.User.Model
{
    public static class RoleUserHierarchy
    {
        public static string GetRevision(UserModel userModel)
        {
            return ImpaxSecurityPolicy.Get(userModel).Amendment;
        }

        public static XElement Get(UserModel model)
        {
            try
            {
                log.Debug("Get: begin");
                Dictionary<string, XElement> dic = new Dictionary<string, XElement>();
                Dictionary<string, string> dic2 = new Dictionary<string, string>();
                XElement xroot = null;
                foreach (Role role in model.Roles)
                {
                    // Roles are keyed by full Id, and users below are linked by their full ids too.
                    XElement xrole = new XElement("role", new XAttribute("name", role.Name), new XAttribute("href", role.Id), new XAttribute("path", role.Path));
                    dic[role.Id] = xrole;
                    if (role.Parent != null)
                    {
                        dic2[role.Id] = role.Parent.Id;
                    }
                    else
                    {
                        // If more than one role lacks a parent, the last one seen becomes the
                        // returned root and the others stay detached.
                        xroot = xrole;
                    }
                }
                log.Debug("Get: successfully retrieved roles");

                foreach (User user in model.Users)
                {
                    // The href keeps only the text after the last slash: an Id of "users/42" gives
                    // "42".
                    string userid = user.Id.Split('/').Last();
                    XElement xuser = new XElement("user", new XAttribute("name", user.Name), new XAttribute("href", userid));

                    // Users are stored and linked under the full Id.
                    dic[user.Id] = xuser;

                    // Users without a primary role get no link and do not appear in the tree.
                    if (user.PrimaryRole != null && user.PrimaryRole.Id != null)
                    {
                        dic2[user.Id] = user.PrimaryRole.Id;
                    }
                }
                log.Debug("Get: successfully retrieved users");

                // Each child Id is a key at most once, so every element is attached to at most one
                // parent.
                foreach (KeyValuePair<string, string> relationship in dic2)
                {
                    try
                    {
                        XElement parent = dic[relationship.Value];
                        XElement child = dic[relationship.Key];
                        parent.Add(child);
                    }
                    catch (KeyNotFoundException exceptionKNF)
                    {
                        // A link whose parent or child Id is missing from the lookup, such as a
                        // primary role not among the model's roles, is logged and skipped instead
                        // of failing the build.
                        log.Debug("Get: " + exceptionKNF.Message);
                    }
                }
                log.Debug("Get: successfully built relationships");
                return xroot;
            }
            catch (Exception exceptionException)
            {
                log.Error("Get: fatal error, " + exceptionException.Message);
                log.Debug(exceptionException.StackTrace);
                throw exceptionException;
            }
            finally
            {
                log.Debug("Get: end");
            }
        }
        private static readonly ILog log = LogManager.GetLogger
          (MethodBase.GetCurrentMethod().DeclaringType);
    }
}
