using System;
using System.Data;
using System.ComponentModel;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class AssocKeywordsEntity : DataSetEntityBase
	{
        // Publicly accessible DataSet
        public AssocKeywordsData AssocKeywordsData;

        private System.ComponentModel.Container components;

        #region contructors
		// Empty constructor
		public AssocKeywordsEntity()
		{
			InitializeComponent();
		}

		// Container constructor (for user-defined controls)
		public AssocKeywordsEntity(System.ComponentModel.IContainer container)
		{
			/////////////////////////////////////////////////////////////////////
			//
			// Required fÃ¼r Windows.Forms Class Composition Designer support
			//
			container.Add(this);
			InitializeComponent();
		}
        #endregion

        #region dispose

        protected override void Dispose(bool disposing)
		{
			// The container is built in InitializeComponent, so it is normally set; the check
			// guards disposal when it is not.
			if (disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        #endregion

        #region Initialisation

        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AssocKeywordsData = new AssocKeywordsData();
            ((System.ComponentModel.ISupportInitialize)(this.AssocKeywordsData)).BeginInit();
            // 
            // AssocKeywords
            // 
            this.AssocKeywordsData.DataSetName = "AssocKeywordsData";
            // 
            // AssocKeywordsLocale
            // 
            this.AssocKeywordsData.Locale = new System.Globalization.CultureInfo("en-US");

            ((System.ComponentModel.ISupportInitialize)(this.AssocKeywordsData)).EndInit();

		}

        #endregion

        #region collection
        /// <summary>
        /// Gets the count of keywords
        /// </summary>
        public int Count
        {
            // Counts the rows in the table, leaving out rows already marked deleted by Remove.
            get
            {
                return this.AssocKeywordsData.AssocKeywords.Select().Length;
            }
        }

        /// <summary>
        /// Copies the whole keyword collection to an array of string
        /// </summary>
        /// <param name="keywordArray">The array of string</param>
        /// <param name="startIndex">the array index where the copying starts</param>
        public void CopyTo(string[] keywordArray, int startIndex)
        {
            if (keywordArray == null) 
            {
                throw new ArgumentNullException("keywordArray");
            }
            if (keywordArray.Rank != 1) 
            {
                throw new ArrayTypeMismatchException("keyword array is not a single dimensional array");
            }
            if (keywordArray.Length == 0)
            {
                return; // nothing to do
            }
            // check index
            if (startIndex < keywordArray.GetLowerBound(0) || startIndex > keywordArray.GetUpperBound(0))
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            // copy each entry
            int copyIndex = startIndex;
            foreach (DataRow row in this.AssocKeywordsData.AssocKeywords.Rows)
            {
                // Rows are read from the first row on, skipping deleted rows, and written from
                // startIndex on. Copying stops at the array's end or after the last row.
                if (copyIndex >= keywordArray.Length)
                {
                    break;
                }
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                AssocKeywordsData.AssocKeywordsRow entry = row as AssocKeywordsData.AssocKeywordsRow;
                keywordArray[copyIndex] = entry.KEYWORD;
                copyIndex++;
            }
        }

        /// <summary>
        /// Adds a new entry to the keywords
        /// </summary>
        /// <param name="keyword">Keyword to add</param>
        public void Add(string keyword)
        {
            if (keyword == null || keyword.Length == 0)
            {
                // An empty keyword is rejected the same way as null, with ArgumentNullException.
                throw new ArgumentNullException("keyword");
            }
            AssocKeywordsData.AssocKeywordsRow newEntry = this.AssocKeywordsData.AssocKeywords.NewAssocKeywordsRow();
            newEntry.KEYWORD = keyword;
            this.AssocKeywordsData.AssocKeywords.AddAssocKeywordsRow(newEntry);
        }

        /// <summary>
        /// Removes a keyword entry from the keywords
        /// </summary>
        /// <param name="keyword">Keyword to remove</param>
        public void Remove(string keyword)
        {
            if (keyword == null || keyword.Length == 0)
            {
                throw new ArgumentNullException("keyword");
            }
            // Single quotes are doubled so a keyword with an apostrophe stays a valid DataTable
            // filter literal, e.g. O'Neil becomes 'O''Neil'.
            string filter = string.Format("KEYWORD = '{0}'", keyword.Replace("'", "''"));
            DataRow[] keywordRows = this.AssocKeywordsData.AssocKeywords.Select(filter);
            // Only the first matching row is marked deleted, so a duplicate keyword needs one
            // Remove call per copy. An unknown keyword does nothing.
            if (keywordRows.Length > 0)
            {
                keywordRows[0].Delete();
            }
        }
        #endregion

	}
}
