using System.Windows.Forms;

using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.LayoutManager
{
	/// <summary>
	/// Docks its child controls to the left, side by side in a single row.
	/// </summary>
	public class DockLeftLM : IndexSortedLayoutManager
	{
		/// <summary>
		/// Set whenever children are re-sorted and cleared after locations are set, so docking is
		/// redone only after a change.
		/// </summary>
		bool _layoutingNeeded = true;

		public DockLeftLM(IWrapper wrapper) : base(wrapper)
		{
		}

		public IComposedWrapper Wrapper
		{
			get { return (IComposedWrapper) _wrapper; }
		}

		protected override void Initialize()
		{
			_layoutingNeeded = true;
			_sortedChildWrappers = new SortedWrapperCollection(Wrapper);
		}

		protected override bool IsLayoutingNecessary()
		{
			return _layoutingNeeded;
		}

		protected override void SetDefaultValues()
		{
			foreach (IWrapper childWrapper in this.Wrapper.ChildWrappers)
			{
				// Every child takes the row's height; widths are left to the children.
				childWrapper.PreferredHeight = _wrapper.PreferredHeight;
			}
		}

		protected override void RecalculateLayout()
		{
			int totalWidth = 0;
			foreach (IWrapper wrapper in _sortedChildWrappers)
			{
				totalWidth += wrapper.PreferredWidth;
			}

			// The row width is the sum of the children's preferred widths, e.g. 100 + 50 gives
			// 150.
			Wrapper.PreferredWidth = totalWidth;
		}

		protected override void Reset()
		{
		}

		public override void SortChildWrappers()
		{
			base.SortChildWrappers();
			_layoutingNeeded = true;
		}

		/// <summary>
		/// Keeps the explicitly set width of a child wrapper.
		/// </summary>
		protected override void SetLocations()
		{
			_layoutingNeeded = false;

			// Count backwards, so the first added control ends up in the top left position
			if (_sortedChildWrappers.Count >= 1)
			{
				// Children are re-added in reverse because with DockStyle.Left the last added
				// control is docked furthest left.
				Wrapper.WrapperControl.Controls.Clear();
				for (int i = _sortedChildWrappers.Count - 1; i >= 0; i--)
				{
					Wrapper.WrapperControl.Controls.Add(_sortedChildWrappers[i].WrapperControl);
					_sortedChildWrappers[i].WrapperControl.Dock = DockStyle.Left;
				}
			}
		}

		protected override void WrappedControlResized()
		{
			RecalculateLayout();
		}

	}
}
