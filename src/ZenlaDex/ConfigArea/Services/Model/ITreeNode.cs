/*
 * Tree node with chosen and dirty flags, a settable name and parent link, and cloning driven by
 * import options.
 */
using ZenlaDex.User.Model.Import;

namespace ZenlaDex.ConfigArea.Services.Model
{
	public interface ITreeNode
	{
		bool IsChosen { get; set; }
		bool IsDirty { get; set; }

		string Name { get; set; }
		ITreeNode Parent { get; set; }

		ITreeNode Clone(ImportOptions options);
	}
}
