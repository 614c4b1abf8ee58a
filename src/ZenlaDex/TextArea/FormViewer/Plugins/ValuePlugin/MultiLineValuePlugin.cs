/*
 * Shows retrieved values as text in a MultiLineControl, clearing it when there is nothing to show.
 * Values are converted by type: strings are kept as they are, string arrays are joined by new
 * lines, Comment arrays become bracketed date and author headers followed by the text, and nested
 * object arrays are handled by recursion. Other types yield null and are skipped. Line endings are
 * normalized to Environment.NewLine, which also separates the values.
 */
using System;
using System.Collections;
using System.Text;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using log4net;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
	/// <summary>
	/// Summary description for MultiLineValuePlugin.
	/// </summary>
	public class MultiLineValuePlugin:BaseTextAreaValuePlugin
	{
	
        private MultiLineControl _multiLine;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wrapper"></param>
        public MultiLineValuePlugin(IWrapper wrapper): base(wrapper)
		{
			// The direct cast fails with an InvalidCastException for any other control type.
			_multiLine = (MultiLineControl) wrapper.WrappedControl;
        }

		public override void Initialize()
		{
		}

		#region Protected section

		protected override void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames)
		{
			if ((retrievedValues == null) || (retrievedValues.Length == 0))
			{
				_multiLine.ClearContent();
				return;
			}
			String retrievedContent = ConvertValuesToDisplayString(retrievedValues);
			if (retrievedContent != null)
			{
				_multiLine.UpdateData(retrievedContent);
			}
			else
			{
				_multiLine.ClearContent();
			}
		}

        protected override void OnClearContent()
        {
            _multiLine.ClearContent();
        }

		protected string ConvertValuesToDisplayString(ICollection retrievedValues)
		{
			StringBuilder retVal = new StringBuilder("");
			bool first = true;
			foreach (object retrievedValue in retrievedValues)
			{
				string convertedValue = ConvertValueToDisplayString(retrievedValue);
				if (convertedValue != null)
				{
                    // CRLF is first collapsed to LF and every LF is then expanded, so mixed
                    // endings such as "a\r\nb\nc" become three lines without doubled breaks.
                    convertedValue = convertedValue.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
					// The separator goes before every kept value except the first, so null
					// conversions leave no blank line; for example, {"a", null, "b"} gives "a",
					// NewLine, "b".
					retVal.Append((first? "":Environment.NewLine) + convertedValue);
					first = false;
				}
			}
			return retVal.ToString();
		}

		// Generic conversion of displayed values, with support for some data types.
		protected string ConvertValueToDisplayString(object retrievedValue)
		{
			string retVal = null;
						
			if (retrievedValue == null)
			{
				retVal = null;
			}
			else if (retrievedValue is String)
			{
				// String
				retVal = (string) retrievedValue; 
			}
			else if (retrievedValue is String[])
			{
				// String[]
				String[] retrievedStringValues = (String[]) retrievedValue;
                retVal = String.Join(Environment.NewLine, retrievedStringValues);

			}
			else if (retrievedValue is ZenlaDex.Clinical.Data.Comment[])
			{
				// Comment[]
				ZenlaDex.Clinical.Data.Comment[] retrievedComments = (ZenlaDex.Clinical.Data.Comment[]) retrievedValue;
				// String[] and Comment[] are tested before Object[] because, through array
				// covariance, those arrays would also match Object[].
				retVal = AssembleCommentsString(retrievedComments);
			}
			else if (retrievedValue is Object[])
			{
				// composite type
				retVal = ConvertValuesToDisplayString((Object[]) retrievedValue); // yes, recursion
			}
			return retVal;
		}

		protected string AssembleCommentsString(ZenlaDex.Clinical.Data.Comment[] comments)
		{
			StringBuilder retVal = new StringBuilder(1000);

			for (int j=0; j<comments.Length; j++)
			{
				retVal.Append("[");
				// Each entry is "[date - author]" followed directly by the text and a new line.
				// Without a date, the localized unknown-date text is used, and the author part is
				// dropped when it is empty.
				if (comments[j].ChangeDateSpecified)
				{
					retVal.Append(comments[j].ChangeDate);
				}
				else
				{
					retVal.Append(LR.GetString("LR_UNKNOWN_DATE"));
				}

				if ((comments[j].Author != null) && (comments[j].Author.Length > 0))
				{
					retVal.Append(" - " + comments[j].Author);
				}
				retVal.Append("]");
			
				retVal.Append(comments[j].Text + Environment.NewLine);
			}

			return retVal.ToString();
		}
		#endregion
	}
}
