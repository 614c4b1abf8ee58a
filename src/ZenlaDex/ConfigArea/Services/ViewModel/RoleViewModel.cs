using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml.Linq;
using ZenlaDex.ConfigArea.Services.Model;
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services.ViewModel
{
    /// <summary>
    /// A role in the role tree of the services views: its name, its path (href), the roles and
    /// users below it, and its context menu. A child added to Children gets this role as parent.
    /// </summary>
    public class RoleViewModel : ITreeNode
    {
        public RoleViewModel(string name, string path)
        {
            Name = name;
            Path = path;
            Children = new ObservableCollection<ITreeNode>();
            Children.CollectionChanged += OnChildrenChanged;
            ContextMenu = new List<ContextViewModel>();
        }

        /// <summary>
        /// A role of an import document, with the users listed in its users element.
        /// </summary>
        public RoleViewModel(string name, string path, XElement users)
            : this(name, path)
        {
            if (users != null)
            {
                foreach (XElement user in users.Elements("user"))
                {
                    Children.Add(new UserViewModel(user.AttributeValue("name")));
                }
            }
        }

        public bool IsChosen { get; set; }

        public bool IsDirty { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }

        /// <summary>
        /// The path of the parent role, as read from an import document.
        /// </summary>
        public string ParentHref { get; set; }

        public ITreeNode Parent { get; set; }

        public ObservableCollection<ITreeNode> Children { get; private set; }

        public List<ContextViewModel> ContextMenu { get; private set; }

        public void AddChild(ITreeNode child)
        {
            Children.Add(child);
        }

        public void RemoveChild(ITreeNode child)
        {
            Children.Remove(child);
        }

        /// <summary>
        /// The menu of a role of the live system: create, rename and delete, each published
        /// through the Mediator with this role as parameter.
        /// </summary>
        public void InitializeContextMenu()
        {
            ContextMenu.Clear();
            foreach (string message in new[] { "CreateRole", "RenameRole", "DeleteRole" })
            {
                string published = message;
                ContextMenu.Add(new ContextViewModel(message, new RelayCommand(a => Mediator.Publish(published, this))));
            }
        }

        public ITreeNode Clone(ImportOptions options)
        {
            RoleViewModel clone = new RoleViewModel(Name, Path) { ParentHref = ParentHref, IsChosen = IsChosen, IsDirty = IsDirty };
            foreach (ITreeNode child in Children)
            {
                clone.Children.Add(child.Clone(options));
            }
            return clone;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ITreeNode child in e.NewItems)
                {
                    child.Parent = this;
                }
            }
        }
    }
}
