using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// The child containers of a component view, in layout order, found by their control name.
	/// </summary>
	public class ContainersCollection : IEnumerable
	{
		private readonly List<Control> containers = new List<Control>();

		/// <summary>
		/// The container with the given name; null when there is none. Setting replaces the
		/// container of that name, or adds it.
		/// </summary>
		public Control this[string name]
		{
			get
			{
				int index = IndexOf(name);
				return index < 0 ? null : containers[index];
			}
			set
			{
				int index = IndexOf(name);
				if (index < 0)
					containers.Add(value);
				else
					containers[index] = value;
			}
		}

		public int Count
		{
			get { return containers.Count; }
		}

		/// <summary>
		/// Adds the container; it is found by its Name.
		/// </summary>
		public void Add(Control container)
		{
			containers.Add(container);
		}

		public void Clear()
		{
			containers.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return containers.GetEnumerator();
		}

		private int IndexOf(string name)
		{
			return containers.FindIndex(c => c != null && c.Name == name);
		}
	}
}
