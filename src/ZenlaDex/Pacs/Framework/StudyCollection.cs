using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// The studies of one patient, kept sorted by the comparer given (for example study priority,
	/// then study date). An ICollection, so the studies can be copied into lists (AddRange).
	/// </summary>
	public class StudyCollection : IEnumerable<PacsStudy>, ICollection
	{
		private readonly List<PacsStudy> studies = new List<PacsStudy>();
		private readonly IComparer comparer;

		public StudyCollection(IComparer comparer)
		{
			this.comparer = comparer;
		}

		public int Count
		{
			get { return studies.Count; }
		}

		public PacsStudy this[int index]
		{
			get { return studies[index]; }
		}

		/// <summary>
		/// Inserts the study after the studies that sort before or equal to it.
		/// </summary>
		public void Add(PacsStudy study)
		{
			int index = studies.Count;
			if (comparer != null)
			{
				index = 0;
				while (index < studies.Count && comparer.Compare(studies[index], study) <= 0)
				{
					index++;
				}
			}
			studies.Insert(index, study);
		}

		public void AddRange(IEnumerable<PacsStudy> range)
		{
			foreach (PacsStudy study in range)
			{
				Add(study);
			}
		}

		public bool Remove(PacsStudy study)
		{
			return studies.Remove(study);
		}

		public bool Contains(PacsStudy study)
		{
			return studies.Contains(study);
		}

		public void Clear()
		{
			studies.Clear();
		}

		public IEnumerator<PacsStudy> GetEnumerator()
		{
			return studies.GetEnumerator();
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			((ICollection)studies).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)studies).SyncRoot; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
