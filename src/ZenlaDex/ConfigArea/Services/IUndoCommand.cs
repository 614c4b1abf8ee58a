/*
 * Minimal command contract that pairs an action with a call to reverse it.
 */
namespace ZenlaDex.ConfigArea.Services
{
	public interface IUndoCommand
	{
		void Execute();
		void Undo();
	}
}
