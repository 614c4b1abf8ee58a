/*
 * Builds a tree of role and user nodes from an XML import file. The constructor and Refresh both
 * reread the file and leave Nodes holding only the root that the file-based Create returns. That
 * overload loads the first roleDetails subtree and keys each versioned role by Path. It then
 * attaches each role to the role whose Path equals its ParentHref. The XElement overload builds
 * nodes recursively from nested elements and adds users whose primary role matches.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.ConfigArea.Services.ViewModel;
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services.Model
{
    public class ImportDocumentModel : IImportModel
    {
        private readonly string importFilename;

        public ImportDocumentModel(string importFilename)
        {
            this.importFilename = importFilename;
            Nodes = new ObservableCollection<ITreeNode> { Create(importFilename) };
        }

        public ObservableCollection<ITreeNode> Nodes { get; private set; }

        public void Refresh()
        {
            Nodes.Clear();
            Nodes.Add(Create(importFilename));
        }

        static ITreeNode Create(string fileName)
        {
            ITreeNode root = null;

            XElement doc;

            using (XmlReader reader = XmlReader.Create(fileName))
            {
                // move to the first element
                reader.MoveToContent();

                // open the role details node so the subtree is contained within
                reader.ReadToFollowing("roleDetails");

                // Only the subtree is loaded into doc, because the reader is closed once this
                // block ends.
                doc = XElement.Load(reader.ReadSubtree());
            }
            {
                // Roles with no version attribute are skipped. Ordering by href fixes the order in
                // which roles are added to the dictionary. Two roles with the same Path make
                // ToDictionary throw.
                var hash = doc.Descendants("role")
                    .Select(role => new { role, parentHref = role.Element("parent") })
                    .Select(a => new { a, users = a.role.Element("users") })
                    .Where(a => a.a.role.Attribute("version") != null)
                    .OrderBy(a => a.a.role.Attribute("href").Value)
                    .Select(
                        a =>
                            new RoleViewModel(a.a.role.AttributeValue("name"), a.a.role.AttributeValue("href"), a.users)
                            {
                                ParentHref = a.a.parentHref == null ? null : a.a.parentHref.AttributeValue("href")
                            })
                    .ToDictionary(a => a.Path, a => a);

                // Each role scans every value for its children, so linking costs the square of the
                // role count. If no role has the Path "Roles", root stays null and Nodes receives
                // null.
                foreach (RoleViewModel role in hash.Values)
                {
                    // set root 
                    if (role.Path == "Roles")
                    {
                        root = role;
                    }

                    var children = hash.Values
                        .Where(u => role.Path == u.ParentHref)
                        .Select(u => (ITreeNode)u)
                        .ToList();

                    children.ForEach(r => role.Children.Add(r));

                }

                return root;
            }
        }

        static ITreeNode Create(XElement element)
        {
            var root = new RoleViewModel(element.AttributeValue("name"), element.AttributeValue("href"));

            // Create all child roles and nodes
            foreach (XElement xElement in element.Elements())
            {
                root.Children.Add(Create(xElement));
            }

            // Users are read from the document root rather than from the element, so every node
            // filters the same user list. An element with no document gets no users.
            var users = element.Document != null && element.Document.Root != null
                ? element.Document.Root.Element("users")
                : null;

            var userElements = users?.Elements("user");

            // A user belongs to this node only when its primaryRole href equals this element's
            // href.
            var list = userElements?.Where(u => u.Element("primaryRole").AttributeValue("href") == element.AttributeValue("href"));

            if (list != null)
                foreach (var xElement in list)
                {
                    root.Children.Add(new UserViewModel(xElement.AttributeValue("name")));
                }
            return root;
        }
    }
}
