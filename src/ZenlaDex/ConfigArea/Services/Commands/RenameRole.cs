using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows.Forms;
using ZenlaDex.ConfigArea.Services.ViewModel;
using ZenlaDex.User.Model;
using ZenlaDex.User.Model.Import;
using ZenlaDex.User.Data;


namespace ZenlaDex.ConfigArea.Services.Commands
{
    /// <summary>
    /// Command for renaming selected role. 
    /// </summary>
    public class RenameRole : IInteractiveUndoCommand
    {
        private readonly RoleViewModel target;
        private readonly string originalName;
        private readonly bool originalIsDirty;

        /// <summary>
        /// Class constructor, these stored values will be used in <see cref="IInteractiveCommand.Execute"/>.
        /// And if <see cref="IUndoCommand.Undo"/> is called the original values can be set again.
        /// </summary>
        /// <param name="originalName">Original name of the role before changes are made.</param>
        /// <param name="newName">New name of the role after changes are made.</param>
        /// <param name="target">The concerned selected role.</param>
        public RenameRole(string originalName, string newName, RoleViewModel target)
        {
            Debug.Assert(target != null, "Target should be set");

            // The same selection object is added on Execute and removed on Undo, so removal
            // matches by this instance.
            Selection = new ImportSelection()
                            {
                                Command = "RenameRole", 
                                Source = newName,    
                                Target = target.Path,
                            };

            this.originalName = originalName;
            this.target = target;
            // The dirty flag is captured at construction, so Undo restores the state from before
            // the first Execute rather than from any later edits.
            originalIsDirty = target.IsDirty;
        }

        /// <summary>
        /// Gets the selection.
        /// </summary>
        public ImportSelection Selection { get; private set; }

        /// <summary>
        /// Gets/sets the import policy.
        /// </summary>
        public ImportPolicy ImportPolicy { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public void Execute()
        {
            // The role is renamed and marked dirty before the policy check, so a missing policy
            // throws after the rename has already taken effect.
            target.Name = Selection.Source;
            target.IsDirty = true;

            if (ImportPolicy == null)
            {
                throw new InvalidOperationException("RenameRole: Invalid reference for ImportPolicy");
            }
            // Executing again without Undo adds the same selection a second time.
            ImportPolicy.Selections.Add(Selection);
        }

        /// <summary>
        /// Undoes the command.
        /// </summary>
        public void Undo()
        {
            // As in Execute, the name and flag are restored even when the policy check then
            // throws.
            target.Name = originalName;
            target.IsDirty = originalIsDirty;

            if (ImportPolicy == null)
            {
                throw new InvalidOperationException("RenameRole: Invalid reference for ImportPolicy");
            }
            ImportPolicy.Selections.Remove(Selection);
        }
    }
}
