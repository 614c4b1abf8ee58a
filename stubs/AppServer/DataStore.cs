// Stand-in application server: its data set, one XML file per kind under the data folder beside the exe
// (users, roles, login settings, service list...). Files are read on first use and written back when a
// handler saves a change, so what the client saves is kept in the output folder, never in the repo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace AppServer
{
	public class DataStore
	{
		private readonly string folder;
		private readonly Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>(StringComparer.OrdinalIgnoreCase);

		public DataStore(string folder)
		{
			this.folder = folder;
		}

		/// <summary>
		/// Lock held while a handler reads or changes the data.
		/// </summary>
		public object SyncRoot
		{
			get { return documents; }
		}

		/// <summary>
		/// The file data/NAME.xml.
		/// </summary>
		public XDocument this[string name]
		{
			get
			{
				lock (documents)
				{
					XDocument document;
					if (!documents.TryGetValue(name, out document))
					{
						document = XDocument.Load(PathOf(name));
						documents[name] = document;
					}
					return document;
				}
			}
		}

		public void Save(string name)
		{
			lock (documents)
				documents[name].Save(PathOf(name));
		}

		/// <summary>
		/// The file data/NAME.xml read as one of the client's own data classes.
		/// </summary>
		public T Read<T>(string name)
		{
			using (var reader = this[name].CreateReader())
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}

		/// <summary>
		/// The file data/NAME.xml read into one of the client's typed DataSets (its XML without a schema).
		/// </summary>
		public T ReadDataSet<T>(string name) where T : System.Data.DataSet, new()
		{
			var dataSet = new T();
			lock (documents)
			{
				using (var reader = this[name].CreateReader())
					dataSet.ReadXml(reader, System.Data.XmlReadMode.IgnoreSchema);
			}
			return dataSet;
		}

		/// <summary>
		/// Keeps the DataSet as data/NAME.xml (its XML without a schema).
		/// </summary>
		public void WriteDataSet(string name, System.Data.DataSet dataSet)
		{
			lock (documents)
			{
				documents[name] = XDocument.Parse(dataSet.GetXml());
				Save(name);
			}
		}

		private string PathOf(string name)
		{
			return Path.Combine(folder, name + ".xml");
		}
	}
}
