/*
 * Extends the undo command with a write-only import policy and a readable selection.
 */
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services
{
	public interface IInteractiveUndoCommand : IUndoCommand
	{
		ImportPolicy ImportPolicy { set; }
		ImportSelection Selection { get; }
	}
}
