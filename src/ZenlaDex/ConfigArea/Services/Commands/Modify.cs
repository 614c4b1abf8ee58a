/*
 * An undoable command that records a modification of a role or user in an import policy and marks
 * the target as dirty. The constructor rewrites the given selection in place for the node type and
 * keeps the target's dirty flag from that moment. Execute sets the flag and adds the selection,
 * and Undo restores the kept flag and removes the selection.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.ConfigArea.Services.Model;
using ZenlaDex.ConfigArea.Services.ViewModel;
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services.Commands
{
    public class Modify : IUndoCommand
    {
        private readonly ImportPolicy policy;
        private readonly ImportSelection selection;
        private readonly ITreeNode target;
        private readonly bool originalIsDirty;

        public Modify(ImportPolicy policy, ImportSelection selection, ITreeNode source, ITreeNode target)
        {
            // The source and target must have the same runtime type, because one role check below
            // is used to cast both of them.
            if (source.GetType() != target.GetType())
            {
                throw new ArgumentException("Modify: the source and target types must match");
            }
            bool isRole = target.GetType() == typeof(RoleViewModel);
            selection.Command = isRole ? "ModifyRole" : "ModifyUser";
            // Roles are identified by their Path and users by their Name. The passed selection
            // object is changed in place, so the caller sees these values.
            selection.Source = isRole ? ((RoleViewModel)source).Path : source.Name;
            selection.Target = isRole ? ((RoleViewModel)target).Path : target.Name;

            this.policy = policy;
            this.selection = selection;
            this.target = target;
            // The dirty flag is captured when the command is built, not when Execute runs. For
            // example, if the target is clean here, Execute makes it dirty and Undo makes it clean
            // again.
            originalIsDirty = target.IsDirty;
        }

        public void Execute()
        {
            target.IsDirty = true;
            policy.Selections.Add(selection);
        }

        public void Undo()
        {
            target.IsDirty = originalIsDirty;
            policy.Selections.Remove(selection);
        }
    }
}
