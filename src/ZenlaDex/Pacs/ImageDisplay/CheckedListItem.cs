using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Specifies the item (study) used in the CheckedListControl and CheckedListItemCollection items collection.
	/// </summary>
	public class CheckedListItem
	{
		/// <summary>
		/// Text to display
		/// </summary>
		private string m_text = "";
		/// <summary>
		/// Indicate whether the item enabled or disabled (Enabled = false means essentially that for this item 
		/// some action, that changes it, is not acceptable)
		/// </summary>
		private bool m_enabled = true;

		/// <summary>
		/// Constructor for CheckedStudyListBox items
		/// </summary>
		/// <param name="text">study  string attributes</param>
		/// <param name="data">Pacs study (study data)</param>
		public CheckedListItem(string text, PacsStudy data)
		{
			// Data is the key that CheckedStudyListBox uses to match rows to studies through
			// Equals.
			m_text = text;
			Data = data;
		}

		/// <summary>
		///  Property (Get/Set) for study string data attributes
		/// </summary>
		public string Text
		{
			get
			{
				return m_text;
			}
			// Changing Text does not raise CollectionChanged, so the row size is not re-measured
			// until the collection changes.
			set
			{
				m_text = value;
			}
		}

		/// <summary>
		///  Property (Get/Set) for checked status of item, specifies whether the item is checked or unchecked
		/// </summary>
		public bool Checked { get; set; }

		/// <summary>
		///  Property (Get/Set) for enabled/disabled status of item, specifies whether the item is enabled or disabled
		/// </summary>
		public bool Enabled
		{
			get
			{
				return m_enabled;
			}
			// Changing Enabled does not trigger a repaint; the caller must invalidate the control.
			set
			{
				m_enabled = value;
			}
		}

		/// <summary>
		/// Get/set the data object of this item
		/// </summary>
		public PacsStudy Data { get; set; }
	}
}
