using System.Collections;
using System;
using System.Xml;
using System.Text.RegularExpressions;

namespace ZenlaDex.Framework.Formatting
{

	// Class to format patient names from their raw form into a customized form
	internal sealed class CustomRegexFormatter : IDataFormatter
	{

        private ArrayList formatSteps = new ArrayList();

		// Constructors
		/// <summary>
		/// Constructor that takes xml element containing format rules
		/// </summary>
		/// <param name="formatRule"> Xml element containing format rule </param>
        public CustomRegexFormatter(XmlElement formatRule)
        {
            // Only children named "FormatStep" become steps; all other nodes are ignored.
            foreach ( XmlNode step in formatRule.ChildNodes )
            {
                if ( "FormatStep" == step.Name )
                {
                    formatSteps.Add(new RegexFormatStep(step));
                }
            }
        }

		/// <summary>
		/// Method to format a patient name in its raw form into the specified form.
		/// </summary>
		/// <param name="rawData">The patient name in its raw form</param>
		/// <returns>The patient name in its formatted form</returns>
		public string Format(string rawData)
		{
			string formattedData = rawData;
            // Steps run in document order, each one working on the previous step's output.
            foreach ( RegexFormatStep step in formatSteps )
            {
                formattedData = step.Format(formattedData);
            }

            return formattedData;
		}
	}

    internal class RegexFormatStep
    {
        private string searchText;
        internal string SearchExpression
        {
            get
            {
                return searchText;
            }
        }

        private string replaceText;
        internal string ReplaceExpression
        {
            get
            {
                return replaceText;
            }
        }

        private Regex regex;
        internal RegexFormatStep(XmlNode rule)
        {
            foreach (XmlNode item in rule.ChildNodes)
            {
                if ("SearchExpression" == item.Name)
                {
                    // If the element is repeated, the last one wins.
                    searchText = item.InnerText;
                }
                if ("ReplaceExpression" == item.Name)
                {
                    replaceText = item.InnerText;
                }
            }
            // A step without SearchExpression leaves the text unchanged. An invalid pattern throws
            // here, while the formatter is being built.
            if (null != searchText)
            {
                regex = new Regex(searchText, RegexOptions.Compiled);
            }
        }

        internal string Format(string rawData)
        {
            if (null != regex)
            {
                // A missing ReplaceExpression leaves replaceText null, and Regex.Replace then
                // throws ArgumentNullException.
                return regex.Replace(rawData, replaceText);
            }

            return rawData;
        }
    }
}
