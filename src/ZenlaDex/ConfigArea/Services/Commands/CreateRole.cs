/*
 * An undoable command that adds a role under a parent role and records the action in an import
 * policy. The constructor builds one ImportSelection. Execute adds the child and that selection,
 * and Undo removes the same two. ImportPolicy must be assigned before Execute or Undo is called.
 */
using System.Collections.Generic;
using ZenlaDex.ConfigArea.Services.ViewModel;
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services.Commands
{
    public class CreateRole : IInteractiveUndoCommand
    {
        private readonly RoleViewModel target;
        private readonly RoleViewModel parent;

        public CreateRole(RoleViewModel role, RoleViewModel parent)
        {
            target = role;
            this.parent = parent;
            // The selection records the new role by its name and the parent by its path.
            Selection = new ImportSelection
            {
                Command = "CreateRole",
                Source = target.Name,
                Target = parent.Path
            };

            target = role;
        }

        public ImportPolicy ImportPolicy { get; set; }
        public ImportSelection Selection { get; private set; }

        public void Execute()
        {
            parent.AddChild(target);
            // The same Selection instance is added here and removed in Undo, so Undo can find the
            // entry that was added.
            ImportPolicy.Selections.Add(Selection);
        }

        public void Undo()
        {
            parent.RemoveChild(target);
            ImportPolicy.Selections.Remove(Selection);
        }
    }
}
