/*
 * Converts worklist columns to and from XML, either as a list holding one string per column or as
 * a single XElement that groups action and data columns. Serialize drops duplicates before
 * writing. Both read paths choose the column type from the XML and then sort the result by Ordinal
 * using WorklistColumnComparer. DeserializeFromXElement detects an older layout by a tilde
 * anywhere in the element text and sends that layout through Deserialize. Only
 * WorkListActionColumn and WorkListDataColumn are handled; other column objects are skipped or
 * yield empty output.
 */
using ZenlaDex.Xml.Serialization;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

using log4net;

namespace ZenlaDex.Client.Core.Data
{
	/// <summary>
	/// Summary description for ColumnSerializer.
	/// </summary>
	public class ColumnSerializer
    {
        #region Fields
        /// <summary>
        /// Logger for the declaring type; Deserialize uses it to record column strings it skips.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public methods
        /// <summary>
        /// Returns one XML string per column that survives de-duplication, in input order, so the
        /// result can be shorter than the input.
        /// </summary>
        public static List<string> Serialize(List<WrappedDataGridColumn> columnsList)
        {
            // Each serializer is built once per call and reused for every column of its type.
            var actionColumnSerializer = new XmlSerializer(typeof(WorkListActionColumn));
            var dataColumnSerializer = new XmlSerializer(typeof(WorkListDataColumn));

            // The first action column is kept and every later one is dropped, whatever its
            // settings. A data column is dropped when an earlier kept data column has an equal
            // Mapping. Example: [action A, data m, action B, data m, data n] keeps [action A, data
            // m, data n].
            var sanitizedColumnsList = new List<WrappedDataGridColumn>();
            var duplicate = false;

            foreach (var columnSubject in columnsList)
            {
                // Reset for each candidate, so a match found for an earlier column does not carry
                // over.
                duplicate = false;
                
                foreach (var match in sanitizedColumnsList)
                {
                    if (columnSubject is WorkListActionColumn && match is WorkListActionColumn)
                    {
                        duplicate = true;
                        break;
                    }
                    else if (columnSubject is WorkListDataColumn && match is WorkListDataColumn &&
                        ((WorkListDataColumn)match).Mapping == (columnSubject as WorkListDataColumn).Mapping)
                    {
                        duplicate = true;
                        break;
                    }
                }
                
                if (!duplicate)
                {
                    sanitizedColumnsList.Add(columnSubject);
                }
            }

            List<string> serializedColumns = new List<string>();

            foreach (var col in sanitizedColumnsList)
            {
                var stringBuilder = new StringWriter();
                // Formatting.None keeps each column's XML on one line.
                var xmlTextWriter = new XmlTextWriter(stringBuilder) { Formatting = Formatting.None };
                
                // Writing an empty raw string moves the writer out of its start state, so the
                // serializer does not write an XML declaration in front of the element.
                xmlTextWriter.WriteRaw("");

                var emptyNamespaces = new XmlSerializerNamespaces();
                emptyNamespaces.Add("", null);

                if (col is WorkListActionColumn)
                {
                    actionColumnSerializer.Serialize(xmlTextWriter, col, emptyNamespaces);
                }
                else if (col is WorkListDataColumn)
                {
                    dataColumnSerializer.Serialize(xmlTextWriter, col, emptyNamespaces);
                }
                // A column of neither type writes nothing, so an empty string is added for it.
                serializedColumns.Add(stringBuilder.ToString());
            }

            return serializedColumns;
        }



        /// <summary>
        /// Builds a WorklistColumns element whose ActionColumns and DataColumns children receive
        /// each column's XML in input order; items of any other type are ignored.
        /// </summary>
        public static XElement SerializeToXElement(ArrayList columns)
        {
            var columnDict =
                new XElement("WorklistColumns",
                        new XElement("ActionColumns"),
                    new XElement("DataColumns")
                );
            foreach (var item in columns)
            {
                if (item is WorkListActionColumn)
                {
                    columnDict.Element("ActionColumns").Add(XElement.Parse(SerializationHelper.ToXml(item)));
                }
                else if (item is WorkListDataColumn)
                {
                    columnDict.Element("DataColumns").Add(XElement.Parse(SerializationHelper.ToXml(item)));
                }
            }

            return columnDict;
        }

        /// <summary>
        /// Each string is read on its own, so one bad entry is logged and skipped without losing
        /// the rest.
        /// </summary>
        public static ArrayList Deserialize(List<string> columnStrings)
        {
            var resultList = new ArrayList();

            foreach (string columnString in columnStrings)
            {
                try
                {
                    string colString = columnString;

                    // The type is chosen by a substring test on the raw text with the action check
                    // first, so a string containing both names is read as an action column. A
                    // string containing neither name adds nothing.
                    if (colString.IndexOf("WorkListActionColumn") > -1)
                    {
                        var col = SerializationHelper.FromXml(typeof(WorkListActionColumn), colString) as WorkListActionColumn;
                        resultList.Add(col);
                    }
                    else if (colString.IndexOf("WorkListDataColumn") > -1)
                    {
                        var col = SerializationHelper.FromXml(typeof(WorkListDataColumn), colString) as WorkListDataColumn;
                        resultList.Add(col);
                    }

                }
                catch (Exception ex)
                {
                    log.Error("Deserialize(ArrayList): There was a problem deserializing column information: '" + columnString + "' - has been skipped.", ex);
                }
            }

            // The sort puts columns in Ordinal order, whatever order the strings came in.
            resultList.Sort(new WorklistColumnComparer());

            return resultList;
        }

        public static ArrayList DeserializeFromXElement(XElement xElement)
        {

            var results = new ArrayList();

            //handle legacy formatting
            if (xElement.ToString(SaveOptions.DisableFormatting).Contains("~"))
            {
                // Each direct child is passed on as its own unformatted XML string.
                xElement.Elements().ToList().ForEach(item => { results.Add(item.ToString(SaveOptions.DisableFormatting)); });
                return Deserialize(results.Cast<string>().ToList());
            }

            // Descendants finds ActionColumns elements at any depth. Every child of each one is
            // read as an action column, and no exception is caught here, so a failing element
            // reaches the caller.
            var actionColumns = from ac in xElement.Descendants("ActionColumns")
                                   select ac;


            actionColumns.ToList().ForEach(p =>
                 {
                     p.Elements().Select(x => x).ToList().ForEach(a =>
                     {
                         results.Add(SerializationHelper.FromXml(typeof(WorkListActionColumn), a.ToString(SaveOptions.DisableFormatting)));
                     });
                 });


            // Data columns are appended after all action columns; the final sort decides their
            // order.
            var dataColumns = from ac in xElement.Descendants("DataColumns")
                                select ac;

            dataColumns.ToList().ForEach(p =>
            {
                p.Elements().Select(x => x).ToList().ForEach(a =>
                {
                    results.Add(SerializationHelper.FromXml(typeof(WorkListDataColumn), a.ToString(SaveOptions.DisableFormatting)));
                });
            });

            // Sorts by Ordinal, the same as Deserialize.
            results.Sort(new WorklistColumnComparer());

            return results;
        }

        #endregion
    }
}
