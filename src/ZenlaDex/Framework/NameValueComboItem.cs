/*
 * Holds an immutable value and display text pair whose equality and hashing depend only on the
 * value.
 */
#region Using


#endregion


namespace ZenlaDex.Framework
{
    public class NameValueComboItem
    {
		private string value;
		private string displayValue;

		public string Value
		{
			get {return value;}
		}
		public string DisplayValue
		{
			get {return displayValue;}
		}

		public NameValueComboItem( string value, string displayValue )
		{
			this.value = value;
			this.displayValue = displayValue;
		}

		/// <summary>
		/// Items with the same value but different display text count as equal; null or another
		/// type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			NameValueComboItem item = obj as NameValueComboItem;
			if( object.ReferenceEquals( item, null ) )
			{
				return false;
			}
			return this.value == item.value;
		}

		/// <summary>
		/// Hashes only value so that items which are equal also hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
    }
}
