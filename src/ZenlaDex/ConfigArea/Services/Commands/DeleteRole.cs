/*
 * Undoable command that removes a role from its parent role and records a DeleteRole selection in
 * the import policy. The parent and its dirty flag are captured at construction so Undo can re-add
 * the role and restore the flag; ImportPolicy must be assigned before Execute or Undo.
 */
using System.Collections.Generic;
using ZenlaDex.User.Model.Import;
using ZenlaDex.ConfigArea.Services.ViewModel;

namespace ZenlaDex.ConfigArea.Services.Commands
{
    public class DeleteRole : IInteractiveUndoCommand
    {
        public ZenlaDex.User.Model.Import.ImportSelection Selection { get; private set; }

        private readonly RoleViewModel target;
        private readonly RoleViewModel parent;
        /// <summary>
        /// Snapshot taken before Execute, so Undo restores the pre-delete flag rather than leaving
        /// the parent marked dirty.
        /// </summary>
        private readonly bool parentIsDirty;
        public ZenlaDex.User.Model.Import.ImportPolicy ImportPolicy { get; set; }

        public DeleteRole(RoleViewModel target)
        {
            this.Selection = new User.Model.Import.ImportSelection() { Command = "DeleteRole", Target = target.Path };
            this.target = target;
            this.parent = (RoleViewModel)target.Parent;
            parentIsDirty = parent.IsDirty;

        }

        public void Execute()
        {
            parent.RemoveChild(target);
            parent.IsDirty = true;
            this.ImportPolicy.Selections.Add(Selection); 
        }



        public void Undo()
        {
            parent.AddChild(target);
            parent.IsDirty = parentIsDirty;
            this.ImportPolicy.Selections.Remove(Selection);
        }
    }
}
