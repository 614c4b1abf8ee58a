using System.Windows.Forms;

namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Where a container sits in its parent view: each edge is a fraction of the parent's client
	/// size plus a pixel offset (for example left 0.5 / 10 puts the left edge 10 pixels right of
	/// the middle).
	/// </summary>
	public class ContainerDetail
	{
		private Control container;
		private Control parent;

		public ContainerDetail(double leftRelative, int leftAbsolute, double rightRelative, int rightAbsolute,
			double topRelative, int topAbsolute, double bottomRelative, int bottomAbsolute,
			Control container, Control parent)
		{
			LeftRelative = leftRelative;
			LeftAbsolute = leftAbsolute;
			RightRelative = rightRelative;
			RightAbsolute = rightAbsolute;
			TopRelative = topRelative;
			TopAbsolute = topAbsolute;
			BottomRelative = bottomRelative;
			BottomAbsolute = bottomAbsolute;
			this.container = container;
			this.parent = parent;
		}

		public double LeftRelative { get; set; }
		public int LeftAbsolute { get; set; }
		public double RightRelative { get; set; }
		public int RightAbsolute { get; set; }
		public double TopRelative { get; set; }
		public int TopAbsolute { get; set; }
		public double BottomRelative { get; set; }
		public int BottomAbsolute { get; set; }

		/// <summary>
		/// Places the container in its parent from the edges above.
		/// </summary>
		public void UpdateContainerLocationAndSize()
		{
			if (container == null || parent == null)
				return;

			int width = parent.ClientSize.Width;
			int height = parent.ClientSize.Height;

			int left = (int)(width * LeftRelative) + LeftAbsolute;
			int right = (int)(width * RightRelative) + RightAbsolute;
			int top = (int)(height * TopRelative) + TopAbsolute;
			int bottom = (int)(height * BottomRelative) + BottomAbsolute;

			container.SetBounds(left, top, System.Math.Max(0, right - left), System.Math.Max(0, bottom - top));
		}

		/// <summary>
		/// Lets go of the container and its parent.
		/// </summary>
		public void Clear()
		{
			container = null;
			parent = null;
		}
	}
}
