/*
 * A leaf of the role tree holding a name and the chosen and dirty flags; its Parent is set by the
 * role whose Children it is added to, and Clone copies no Parent.
 */
using ZenlaDex.ConfigArea.Services.Model;
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services.ViewModel
{
    /// <summary>
    /// A user in the role tree of the services views.
    /// </summary>
    public class UserViewModel : ITreeNode
    {
        public UserViewModel(string name)
        {
            Name = name;
        }

        public bool IsChosen { get; set; }

        public bool IsDirty { get; set; }

        public string Name { get; set; }

        public ITreeNode Parent { get; set; }

        public ITreeNode Clone(ImportOptions options)
        {
            return new UserViewModel(Name) { IsChosen = IsChosen, IsDirty = IsDirty };
        }
    }
}
