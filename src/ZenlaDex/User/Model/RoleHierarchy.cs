using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using log4net;

namespace ZenlaDex.User.Model {
  public static class RoleHierarchy {

    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


    /// <summary>
    /// Get the revision of the ImpaxSecurityPolicy that will be exported
    /// identified by the amendment property of the object.  This is always
    /// the MAX of all of the amendment values in the model.
    /// </summary>
    /// <param name="userModel">the user model</param>
    /// <returns>value of the amendment as a string.</returns>
    public static String GetRevision(UserModel userModel) {
      return ImpaxSecurityPolicy.Get(userModel).Amendment;
    }


    /// <summary>
    /// Get a roles hierarchy document in the desired style.
    /// </summary>
    /// <param name="model">the model</param>
    /// <param name="style">flat or hierarchy, hierarchical involves traversing the LDAP tree to fetch path to the roles</param>
    /// <param name="pathPrefix">the URI path prefix (RESTful relativality), eg. "/impaxsecuritypolicy/roles/"</param>
    /// <returns>the root XElement of the document.</returns>
    public static XElement Get(UserModel model, Style style, String pathPrefix) {
      // Any value other than Flat, including an out-of-range enum value, produces the nested tree.
      switch (style) {
        case Style.Flat:
          return Flat(model, pathPrefix);
        case Style.Hierarchy:
          return Hierarchical(model, pathPrefix);
        default:
          return Hierarchical(model, pathPrefix);
      }
    }


    /// <summary>
    /// Construct a role hierarchy document.
    /// </summary>
    /// <param name="model">the model</param>
    /// <param name="pathPrefix">the URI path prefix (RESTful relativality)</param>
    /// <returns>the root XElement of the document</returns>
    internal static XElement Flat(UserModel model, String pathPrefix) {

      // One role element per role, in model order; only roles with a parent get a child parent
      // element, whose href uses the same prefix as the role's own href.
      return new XElement("roles",
        from r in model.Roles

        select new XElement("role",
          new XAttribute("name", r.Name),
          new XAttribute("href", pathPrefix + r.Id),
          new XAttribute("path", r.Path),
          r.Parent == null ? null : new XElement("parent",
            new XAttribute("href", pathPrefix + r.Parent.Id))));
    }

    internal static XElement Hierarchical(UserModel model, String pathPrefix) {

      // Keyed by role id: define holds each role's element, relate maps a child id to its parent
      // id. A repeated id keeps the element seen last.
      Dictionary<String, XElement> define = new Dictionary<String, XElement>();
      Dictionary<String, String> relate = new Dictionary<String, String>();
      XElement root = null;
      int count = 0;

      try {
        foreach (Role role in model.Roles) {
          count++;
          XElement element = new XElement("role",
            new XAttribute("name", role.Name),
            new XAttribute("href", pathPrefix + role.Id),
            new XAttribute("path", role.Path));
          define[role.Id] = element;
          // Every parentless role overwrites root, so with several top-level roles only the last
          // one seen is returned, and with none the result is null.
          if (role.Parent != null) relate[role.Id] = role.Parent.Id;
          else root = element;
        }

      } catch (ZenlaDex.DirectoryServices.Ldap.LdapException e) {
        if (e is ZenlaDex.DirectoryServices.Ldap.LdapBindException) {
          log.Error("Hierarchical: export failed because authentication (bind) failed for the LDAP server");
          throw new ApplicationException("Failed to authenticate against the specified LDAP URL, check username/password");
        }
        log.Error("Hierarchical: unexpected LDAP exception occurred: " + e.Message);
        log.Debug(e.StackTrace);
        throw e;
      }

      // because roles are possibly parsed in arbitrary sequence we have to
      // try and hook up the children afterwards - a bit clumsy but you can't
      // add an element more than once to different parents
      foreach (var match in relate) {
        try {
          XElement parent = define[match.Value];
          XElement child = define[match.Key];
          parent.Add(child);
        } catch (KeyNotFoundException e) {
          log.Debug("Hierarchical: " + e.Message);
        }
      }

      return root;
    }


    /// <summary>
    /// Builds a new roles document holding copies of the nodes whose path equals a selection path.
    /// A selection with no match is logged and skipped; a path that matches several nodes uses the
    /// first in document order.
    /// </summary>
    public static XElement FilterHierarchy(XElement roleHierarchy, IEnumerable<Selection> selections) {

      XElement root = new XElement("roles");
      Dictionary<String, XElement> leaves = new Dictionary<string, XElement>();

      foreach (Selection selection in selections) {
        XElement match = (from n in roleHierarchy.DescendantsAndSelf()
                          where n.Attribute("path") != null && n.Attribute("path").Value == selection.Path
                          select n).FirstOrDefault();
        if (match == null) {
          log.Info(String.Format("Filter: unable to find selection '{0}' in the role hierarchy.  Selection ignored.", selection.Path));
          continue;
        }
        // A recursive selection deep-copies the whole subtree; otherwise only the element name and
        // its attributes are copied, with no children.
        var copy = selection.Recursive ? new XElement(match) :
          match.Attributes().Select(a => a).Aggregate(new XElement(match.Name), (XElement e, XAttribute a) => { e.Add(new XAttribute(a)); return e; });
        // The parent path is everything before the last slash, e.g. "/a/b/c" gives "/a/b". A path
        // whose only slash is at index 0, or that has none, has no parent and goes under the root.
        var path = selection.Path.LastIndexOf('/') > 0 ? selection.Path.Substring(0, selection.Path.LastIndexOf('/')) : null;
        // Nesting only happens when the parent path was selected earlier in the list, so
        // selections must be ordered parent first; otherwise the copy lands at the top level.
        var parent = path != null && leaves.ContainsKey(path) ? leaves[path] : root;
        parent.Add(copy);
        // A later selection with the same path replaces this entry, so following children attach
        // to the later copy.
        leaves[selection.Path] = copy;
      }
      return root;
    }


    public enum Style { Flat, Hierarchy }

  }
}
