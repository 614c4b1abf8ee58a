/*
 * Asks the server when each of five kinds of static data last changed and returns the answers as
 * LastUpdatedDataItem objects in an ArrayList. The request and the parsing run in separate try
 * blocks. A transport failure leaves the response text null, and a null response makes the method
 * return one fixed timestamp for all five kinds. Parse errors are logged but do not trigger that
 * fallback.
 */
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Xml;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Client.Core.Data;
using log4net;

namespace ZenlaDex.Pacs.Application
{
	/// <summary>
	/// Queries the server for the times at which the static data was last updated.
	/// </summary>
	public class QueryStaticDataCache : IQueryStaticDataCache
	{
		#region Member Variables
        static readonly ILog log = LogManager.GetLogger(typeof(QueryStaticDataCache));
		#endregion
        #region Constants
        /// <summary>
        /// Matched exactly, case included, against the first attribute name of each response
        /// element.
        /// </summary>
        const string AvailableColumns = "AVAILABLECOLUMNS";
        const string BannedStation = "BANNEDSTATION";
        const string DataDictionary = "DATADICTIONARY";
        const string Display = "DISPLAY";
        const string EnumeratedValues = "ENUMERATEDVALUES";
        #endregion

        /// <summary>
        /// Never returns null: it returns either the parsed items or, when no response text was
        /// read, the five fallback items.
        /// </summary>
        public ArrayList GetLastUpdatedData()
		{
			log.Debug("GetLastUpdatedData(): getting last updated data");

			Stream stream = null;
			WebResponse response= null;
			string result = null;

			try
			{
				string url = null;
				// If the service URI is missing or empty, no request is sent, result stays null
				// and the fallback is returned.
				Uri uri = ApplicationConfiguration.GetServiceUri("LastUpdatedService");

				if(uri != null)
				{
					url = uri.ToString();
				}

				if(url != null && url.Length > 0)
				{
					// send request to data source
					WebRequest webRequest = WebRequest.Create(url);
					webRequest.Method = "POST";
					// In milliseconds, so the request may wait up to 90 seconds.
					webRequest.Timeout = 90000;
					webRequest.Headers.Add("ZenlaDex",LoginSessionManager.GetDefaultSession().AuthenticationTicket);
				
					// The body is the ASCII text LastUpdated; ContentLength must equal its byte
					// count before the request stream is opened.
					byte[] sendData = System.Text.Encoding.ASCII.GetBytes("LastUpdated");
					webRequest.ContentLength = sendData.Length;

					using(Stream requestStream = webRequest.GetRequestStream())
					{
						requestStream.Write(sendData,0,sendData.Length);
						requestStream.Close();
					}
 
					// get response from data source
					response = webRequest.GetResponse();

					// get data from stream
					byte[] readData = new byte[4096];
					stream = response.GetResponseStream();
					int bytesRead = 0;
					// Reads 4096-byte chunks until Read returns 0. Because result starts null, an
					// empty body leaves it null and leads to the fallback.
					while((bytesRead = stream.Read(readData,0,readData.Length)) != 0)
					{
						result +=System.Text.Encoding.ASCII.GetString(readData,0,bytesRead);
					}					
				}
			}
			catch(Exception ex)
			{
				log.Error("GetLastUpdatedData(): could not get last updated data.  Using defaults", ex);

			}
			finally
			{
				// Releases the stream and response whether reading succeeded or threw.
				if(stream != null)
				{
					stream.Close();
				}

				if(response != null)
				{
					response.Close();
				}
			}

			// parse response
			ArrayList lastUpdatedData = null;
			try
			{
				if(result != null)
				{
					log.Debug("GetLastUpdatedData(): read response: " + result); 

					// Created before LoadXml, so malformed XML or a bad date returns this list
					// empty or partly filled instead of the fallback.
					lastUpdatedData = new ArrayList();

					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(result);

					foreach(XmlElement element in xmlDocument.DocumentElement)
					{
						// Elements without attributes and unknown attribute names are skipped; a
						// name that repeats adds one item per element.
						if(element.Attributes.Count > 0)
						{
							XmlAttribute attribute = element.Attributes[0];						

							switch( attribute.Name )
							{
                                case AvailableColumns:
									// The value is read as an XML date-time and converted to local
									// time; an unparsable value throws into the catch below.
									LastUpdatedDataItem availableColumnsData = new LastUpdatedDataItem(StaticDataTypes.AvailableColumns, XmlConvert.ToDateTime(attribute.Value, XmlDateTimeSerializationMode.Local));
									lastUpdatedData.Add(availableColumnsData);
									break;

                                case BannedStation:
									LastUpdatedDataItem bannedStationData = new LastUpdatedDataItem(StaticDataTypes.BannedStation, XmlConvert.ToDateTime(attribute.Value, XmlDateTimeSerializationMode.Local));
									lastUpdatedData.Add(bannedStationData);
									break;

                                case EnumeratedValues:
									LastUpdatedDataItem enumeratedValueData = new LastUpdatedDataItem(StaticDataTypes.EnumeratedValues, XmlConvert.ToDateTime(attribute.Value, XmlDateTimeSerializationMode.Local));
									lastUpdatedData.Add(enumeratedValueData);
									break;

                                case Display:
									LastUpdatedDataItem displayData = new LastUpdatedDataItem(StaticDataTypes.Display, XmlConvert.ToDateTime(attribute.Value, XmlDateTimeSerializationMode.Local));
									lastUpdatedData.Add(displayData);
									break;

                                case DataDictionary:
									LastUpdatedDataItem dataDictionaryData = new LastUpdatedDataItem(StaticDataTypes.DataDictionary, XmlConvert.ToDateTime(attribute.Value, XmlDateTimeSerializationMode.Local));
									lastUpdatedData.Add(dataDictionaryData);
									break;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				log.Error("GetLastUpdatedData(): could not parse last updated data",ex);
			}

			// create response	
			if(lastUpdatedData == null)
			{
				// All five kinds get the same fixed timestamp.
				LastUpdatedDataItem availableColumnsData = new LastUpdatedDataItem(StaticDataTypes.AvailableColumns, new System.DateTime(2069,2,2,0,0,0));
				LastUpdatedDataItem bannedStationData = new LastUpdatedDataItem(StaticDataTypes.BannedStation, new System.DateTime(2069,2,2,0,0,0));
				LastUpdatedDataItem enumeratedValueData = new LastUpdatedDataItem(StaticDataTypes.EnumeratedValues, new System.DateTime(2069,2,2,0,0,0));
				LastUpdatedDataItem displayData = new LastUpdatedDataItem(StaticDataTypes.Display, new System.DateTime(2069,2,2,0,0,0));
				LastUpdatedDataItem dataDictionaryData = new LastUpdatedDataItem(StaticDataTypes.DataDictionary, new System.DateTime(2069,2,2,0,0,0));

				lastUpdatedData = new ArrayList();
				lastUpdatedData.Add(availableColumnsData);
				lastUpdatedData.Add(bannedStationData);
				lastUpdatedData.Add(enumeratedValueData);
				lastUpdatedData.Add(displayData);
				lastUpdatedData.Add(dataDictionaryData);
			}

			return lastUpdatedData;
		}
	}
}
