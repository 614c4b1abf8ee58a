/*
 * Turns raw work-list values into display strings, choosing the formatting by the DataTypes value
 * given at construction. DateTime values for dates and times are formatted directly, with
 * DateTime.MinValue shown as localized "not available" text, and string values are passed to
 * Utilities.FormatData. Null gives an empty string.
 */
using System;
using System.Text;
using System.Data;

using ZenlaDex.Framework.Handlers;

using ZenlaDex.Instrumentation;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.View;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.View.Controls;

using ZenlaDex.Framework;

namespace ZenlaDex.Framework.Handlers
{
    public class DataTypesWorkListFormat : IWorkListFormat
    {
        ZenlaDex.Pacs.Framework.DataTypes dataType;

        public DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes dataType)
        {
            this.dataType = dataType;
        }

        /// <summary>
        /// Always string, which matches what Format returns.
        /// </summary>
        public Type Type
        {
            get { return typeof(string); }
        }

        public object Format(object dataValue)
        {
            // Returned unchanged for a null value.
            string formattedValue = string.Empty;
            
            if (dataValue != null)
            {
                switch (this.dataType)
                {
                    case ZenlaDex.Pacs.Framework.DataTypes.Date:
                        if (dataValue is DateTime)
                        {
                            // DateTime.MinValue marks a missing date and shows the localized
                            // resource text instead of a date.
                            if ((DateTime)dataValue == DateTime.MinValue)
                            {
                                formattedValue = LanguageResources.LR.GetString("LR_DATE_NOT_AVAILABLE");
                            }
                            else
                            {
                                // Uses the current culture's short date pattern.
                                formattedValue = ((DateTime)dataValue).ToShortDateString();
                            }
                        }
                        else
                        {
                            // A value that is neither DateTime nor string makes this cast throw
                            // InvalidCastException; the same holds for the Time case and the
                            // default case.
                            formattedValue = ZenlaDex.Framework.Utilities.FormatData(this.dataType, string.Empty, (string)dataValue);
                        }
                        break;
                    case ZenlaDex.Pacs.Framework.DataTypes.Time:
                        if (dataValue is DateTime)
                        {
                            if ((DateTime)dataValue == DateTime.MinValue)
                            {
                                // The Time case shows the same resource text as the Date case for
                                // DateTime.MinValue.
                                formattedValue = LanguageResources.LR.GetString("LR_DATE_NOT_AVAILABLE");
                            }
                            else
                            {
                                formattedValue = ZenlaDex.Framework.Utilities.FormatTime((DateTime)dataValue);
                            }
                        }
                        else
                        {
                            formattedValue = ZenlaDex.Framework.Utilities.FormatData(this.dataType, string.Empty, (string)dataValue);
                        }
                        break;
                    default:
                        // For every other data type the value must be a string; FormatData
                        // receives the data type, an empty string and the value.
                        formattedValue = ZenlaDex.Framework.Utilities.FormatData(this.dataType, string.Empty, (string)dataValue);
                        break;
                }
            }

            return formattedValue;
        }
    }
}
