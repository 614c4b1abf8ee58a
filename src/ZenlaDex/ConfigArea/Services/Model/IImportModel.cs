/*
 * Import model that exposes an observable collection of tree nodes, which notifies listeners of
 * changes, along with a Refresh call.
 */
using System.Collections.ObjectModel;

namespace ZenlaDex.ConfigArea.Services.Model
{
	public interface IImportModel
	{
		ObservableCollection<ITreeNode> Nodes { get; }

		void Refresh();
	}
}
