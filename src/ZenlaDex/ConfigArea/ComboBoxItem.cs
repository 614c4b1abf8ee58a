namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// The combbox item class. Combo box item consist of display value and the 
	/// database respresentation
	/// </summary>
    public class ComboBoxItem
    {
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="theDisplayValue">The display value of the combobox</param>
		/// <param name="theDatabaseValue">The corrospoding value in the database</param>
        public ComboBoxItem(string theDisplayValue, 
            string theDatabaseValue)
        {
            displayValue = theDisplayValue;
            databaseValue = theDatabaseValue;
        }
		#region Properties
		/// <summary>
		/// The DisplayValue property 
		/// </summary>
        public string DisplayValue
        {
            get { return displayValue; }
            set { displayValue = value; }
        }

		/// <summary>
		/// Database value property 
		/// </summary>
        public string DatabaseValue
        {
            get { return databaseValue; }
            set { databaseValue = value; }
        }
		#endregion


		/// <summary>
		/// overridden equals
		/// </summary>
		/// <param name="obj">object to compare</param>
		/// <returns>true if object is equal, false otherwise</returns>
        public override bool Equals(  
            object obj)
        {
            // Equality needs both DisplayValue and DatabaseValue to match (ordinal string
            // equality); a null or non-ComboBoxItem argument is never equal.
            bool isEquals = true;
            ComboBoxItem localObject = (obj as ComboBoxItem);

            if (localObject == null)
            {
                isEquals = false;
            }
            else if (localObject.DisplayValue != DisplayValue)
            {
                isEquals = false;
            }
            else if (localObject.DatabaseValue != DatabaseValue)
            {
                isEquals = false;
            }

            return isEquals;
        }

        /// <summary>
        /// Hash is built from DisplayValue and DatabaseValue, so items that are Equals hash
        /// the same in hashed collections.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (displayValue == null ? 0 : displayValue.GetHashCode());
                return hash * 31 + (databaseValue == null ? 0 : databaseValue.GetHashCode());
            }
        }

        private string displayValue;
        private string databaseValue;
    }
}
