/*
 * Turns the XML role/user hierarchy supplied by the user model into a tree of view-model nodes.
 * The tree's single root is held in an observable collection for binding. Refresh rebuilds it from
 * a newly requested hierarchy.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using ZenlaDex.ConfigArea.Services.Model;
using ZenlaDex.ConfigArea.Services.ViewModel;
using ZenlaDex.User.Model;
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services.Model
{
  public class LiveSystemModel : IImportModel
  {
    private readonly UserModel userModel;

    public LiveSystemModel(UserModel userModel)
    {
      this.userModel = userModel;
      Nodes = new ObservableCollection<ITreeNode>();
      // Adds exactly one root node, built recursively from the hierarchy's top element.
      BuildTree(userModel, Nodes);
    }

    public ObservableCollection<ITreeNode> Nodes { get; private set; }

    public void Refresh()
    {
      // Clearing first keeps the collection at one root after each refresh.
      Nodes.Clear();
      BuildTree(userModel, Nodes);
    }

  
    private static void BuildTree(UserModel userModel, ICollection<ITreeNode> nodes)
    {
      XElement roleUserHierarchy = userModel.RoleUserHierarchy();
      nodes.Add(Create(roleUserHierarchy));
    }

    private static ITreeNode Create(XElement element)
    {
      ITreeNode result;
      // Any element not named "role" becomes a user leaf, and its child elements are not read.
      if (element.Name == "role")
      {
        // create node for a role
        var roleViewModel = new RoleViewModel(element.AttributeValue("name"), element.AttributeValue("path"));
        roleViewModel.InitializeContextMenu();
        // add each sub node (either a sub-role or user
        foreach (XElement child in element.Elements())
        {
          // Recursion follows the XML nesting, so sub-roles and users appear at their own depth.
          roleViewModel.AddChild(Create(child));
        }

        result = roleViewModel;
      }
      else
      {
        result = new UserViewModel(element.AttributeValue("name"));
      }
      return result;
    }

  }
}
