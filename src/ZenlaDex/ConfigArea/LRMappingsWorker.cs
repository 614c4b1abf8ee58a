/*
 * Holds label remappings in a data set with one table, keyed by constant name, with the original
 * text and a replacement on each row. Rows come from XML (LRMappingsXml or LoadLRStrings), from
 * results picked in LRMappingsSearchView through PerformSearch and AddSearchResults, or from
 * single edits through AddNewItem. LoadLRStrings then copies the non-blank replacements into
 * LR.RelabeledStrings. The data set and its table are built in the constructor and released by
 * ShutDown, which sets both fields to null.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Resources;
using System.Windows.Forms;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System.Data; 
using log4net;

namespace ZenlaDex.ConfigArea
{
	public class LRMappingsWorker
	{ 
		private static readonly ILog log = LogManager.GetLogger(typeof(LRMappingsWorker)); 
		/// <summary>
		/// AddSearchResults and AddNewItem set this flag; nothing in this class clears it.
		/// </summary>
		private bool isDirty = false;
		public DataSet LRMappingsDataSet = null;
		public DataTable LRMappingsTable = null;
		/// <summary>
		/// ConstantName is the first column and the one marked as key. ConstantNameExist,
		/// DupOriginalString and UpdateExistingRow look rows up by it through Rows.Contains and
		/// Rows.Find, which throw unless the table has a primary key.
		/// </summary>
		public readonly DataGridColumn[] GridColumns = new DataGridColumn[] {
																				new DataGridColumn(
																					"ConstantName",
																					0F,											// Width
																					"",											// HeaderText 
																					typeof(string),								// Data Type
																					"",											// display format
																					false,										// IsSortable
																					false,										// IsEditable
																					true,										// IsVisible
																					true,										// Key Column
																					C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter,
																					""),
																				new DataGridColumn(
																					"Original" ,
																					50F,										// Width
																					LR.GetString("LR_ORIGINAL_NAME"), 		// HeaderText 
																					typeof(string),			 
																					"",											// display format
																					false,										// IsSortable
																					true,
																					false,
																					false,
																					C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter,
																					""),
																				new DataGridColumn(
																					"Mapping",
																					50F,										// Width
																					LR.GetString("LR_NEW_NAME"), 				// HeaderText 
																					typeof(string),
																					"",											// display format
																					true,										// IsSortable
																					true,
																					true,
																					false,
																					C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter,
																					"") 
																			};
		public LRMappingsWorker()
		{
			// Builds the data set and its single table from GridColumns. Both out fields are set
			// here, and most other members rely on them.
			LRMappingsHelper.BuildDataSet(out LRMappingsDataSet, out LRMappingsTable, GridColumns);
		}
		/// <summary>
		/// Releases the data table and data set. Errors are caught and reported 
		/// with a message rather than a crash dialog.
		/// </summary>
		public void ShutDown() 
		{  
			try
			{    
				// The table is disposed before the data set that contains it. Each field is set to
				// null, so a second ShutDown only runs the checks.
				if(null != LRMappingsTable)
				{ 
					LRMappingsTable.Dispose();
					LRMappingsTable = null;
				}
				if(null != LRMappingsDataSet)
				{ 
					LRMappingsDataSet.Dispose();
					LRMappingsDataSet = null;
				} 
			}
			catch (Exception e) 
			{  
				ConfigAreaHelper.HandleShutDownException(e);
			} 
		}  
		public bool IsDirty
		{
			set 
			{
				log.Debug("IsDirty_set: value=" + value);
				isDirty = value;
			} 
			get 
			{
				log.Debug("IsDirty_get: returnValue=" + isDirty);
				return isDirty;
			} 
		} 
		/// <summary>
		/// Returns the XML document of the dataset currently in the model.
		/// </summary>
		public string LRMappingsXml
		{
			get 
			{
				string returnValue = "";
				// AcceptChanges first commits pending row edits as the rows' original values.
				// GetXml then writes the current data without the schema.
				LRMappingsDataSet.AcceptChanges();
				returnValue = LRMappingsDataSet.GetXml();
				log.Debug("LRMappingsXml_get: returnValue=" + returnValue);
				return returnValue;
			} 
			set 
			{
				log.Debug("LRMappingsXml_set: value=" + value);
				// Replaces all rows: LoadDataSet clears the data set before reading, so null or
				// empty XML leaves it empty.
				LoadDataSet(value);
			} 
		}  
		public void AddSearchResults(Hashtable newItems)
		{ 
			string newKey;
			string newValue;

			// Keys and values are cast to string, so any other type throws InvalidCastException. A
			// key already in the table is skipped and keeps its mapping. A new entry LR_SAVE with
			// value Save becomes ConstantName LR_SAVE, Original Save and an empty Mapping.
			foreach (DictionaryEntry entry in newItems)
			{
				newKey = (string)entry.Key;
				newValue = (string)entry.Value;

				if (!ConstantNameExist(newKey))
				{
					AddNewRow(newKey, newValue);
                    log.Debug("AddSearchResults(Hashtable): Adding. newKey=" + newKey + ", newValue=" + newValue);
				}
			}
			// The worker is marked dirty even when every key was already present and nothing was
			// added.
			LRMappingsTable.AcceptChanges();
			IsDirty = true;
		}
		public void AddNewItem(string constantName, string newString)
		{
			// An unknown constant gets a row whose Original comes from LR.GetOriginalString. A
			// known constant keeps its Original, and only its Mapping is replaced.
			if (!ConstantNameExist(constantName))
			{
				AddNewRow(constantName, LR.GetOriginalString(constantName),newString);
			}
			else
			{ 
				UpdateExistingRow(constantName, newString);
			} 
			LRMappingsTable.AcceptChanges();
			isDirty = true;
		}
		public void DupOriginalString(string constantName)
		{
			// Copies the original text into the mapping without AcceptChanges and without setting
			// the dirty flag. A constant that is not in the table is ignored.
			DataRow row = LRMappingsTable.Rows.Find(constantName);  
			if (row != null)
			{  
				row["Mapping"] = row["Original"];
			} 
		}
		public void LoadLRStrings()
		{ 
			Hashtable hashTable = new Hashtable();
			string  currStrOriginal;
			string currStrMapping;
			// Only rows whose Mapping is not blank after trimming go into the table, keyed by
			// constant name. ConstantName is the table key, so Add never sees the same key twice.
			foreach(DataRow thisRow in LRMappingsTable.Rows)
			{
				currStrMapping = (string)thisRow["Mapping"];
				currStrOriginal = (string)thisRow["ConstantName"];
				if (currStrMapping.Trim() != "")
				{
					hashTable.Add(currStrOriginal, currStrMapping);
				}
                log.Debug("LoadLRStrings(): Adding. constantNewString=" + currStrOriginal + ", mappingString=" + currStrMapping); 
			}
			// The new table replaces LR.RelabeledStrings as a whole, so constants left out here
			// have no relabel entry.
			LR.RelabeledStrings = hashTable;
		} 
		public void LoadLRStrings(string xmlString)
		{ 
			// The rows are replaced first, so the strings published next come only from this XML.
			LoadDataSet(xmlString); 
			LoadLRStrings();
		}

		public void UpdateLRString(string constantName, string newString)
		{
			// Edits the table that LR.RelabeledStrings returns in place, adding or overwriting one
			// entry. The data set and the dirty flag are not touched.
			Hashtable hashTable = LR.RelabeledStrings; 
			if (hashTable.Contains(constantName))
			{					
				hashTable[constantName] = newString;
				log.Debug("UpdateLRString(string,string)Updating,");
			}
			else
			{
				hashTable.Add(constantName, newString);
                log.Debug("UpdateLRString(string,string)Adding.");
			}
		}    
		public Hashtable PerformSearch(string defaultSearchCriteria, IWin32Window parent)
		{  
			Hashtable returnValue = null;
			LRMappingsSearchView myView = new LRMappingsSearchView();
			myView.Initialize(defaultSearchCriteria);
			// The dialog is modal. A cancelled search returns null, and AddSearchResults
			// enumerates its argument, so callers must check the result before passing it on.
			myView.ShowDialog(parent);
			if (!myView.Cancelled)
			{
				returnValue = myView.SearchResults;
			}
			return returnValue;
		} 
		private void LoadDataSet(string xmlString)
		{  
			// The data set is cleared before the read, so rows from earlier loads never mix with
			// the new ones.
			LRMappingsDataSet.Clear(); 
			if (xmlString != null && xmlString.Length > 0 )
			{
				XmlTextReader reader = new XmlTextReader(new StringReader(xmlString));
				// A DTD in the text makes the read throw, and no external resources are resolved
				// while ReadXml fills the existing table.
				reader.DtdProcessing = DtdProcessing.Prohibit;
				reader.XmlResolver = null;
				LRMappingsDataSet.ReadXml(reader);
			}
		}
		private void AddNewRow(string constantName, string originalString)
		{
			AddNewRow(constantName, originalString, "");
		}
		private void AddNewRow(string constantName, string originalString, string newString)
		{
			DataRow newRow; 
			newRow = LRMappingsTable.NewRow();
			newRow[ "ConstantName" ] = constantName; 
			newRow["Original"] = originalString;
			newRow["Mapping"] = newString; 
			LRMappingsTable.Rows.Add(newRow); 
		}
		private bool ConstantNameExist(string constantName)
		{
			bool returnValue = false;
			returnValue = LRMappingsTable.Rows.Contains(constantName);
			return returnValue;
		}
		private void UpdateExistingRow(string constantName, string newString)
		{ 
			DataRow row = LRMappingsTable.Rows.Find(constantName);  
			if (row != null)
			{  
				row["Mapping"] = newString;
			} 
		}  
	}
}
