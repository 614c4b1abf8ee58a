/*
 * Undoable command that attaches a source role under a target role in the role view model tree and
 * records the matching selection in the import policy; Undo takes both back out.
 */
using ZenlaDex.ConfigArea.Services;
using ZenlaDex.ConfigArea.Services.Commands;
using ZenlaDex.ConfigArea.Services.ViewModel;
using ZenlaDex.User.Model.Import;
using System.Collections.Generic;

namespace ZenlaDex.ConfigArea.Services.Commands
{
    public class ImportRole : IUndoCommand
    {
        private readonly ImportPolicy policy;
        private readonly ImportSelection selection;
        private readonly RoleViewModel source;
        private readonly RoleViewModel target;

        public ImportRole(ImportPolicy policy, ImportSelection selection, RoleViewModel source, RoleViewModel target)
        {
            // The caller's selection is stamped in place with the command name and both paths
            // before it is stored.
            selection.Command = "ImportRole";
            selection.Source = source.Path;
            selection.Target = target.Path;
            this.policy = policy;
            this.selection = selection;
            this.source = source;
            this.target = target;
        }

        #region IUndoCommand Members

        public void Execute()
        {
            // The context menu is set up before the role appears under its new parent.
            source.InitializeContextMenu();
            target.Children.Add(source);
            policy.Selections.Add(selection);
        }

        public void Undo()
        {
            target.Children.Remove(source);
            policy.Selections.Remove(selection);
        }

        #endregion
    }
}
