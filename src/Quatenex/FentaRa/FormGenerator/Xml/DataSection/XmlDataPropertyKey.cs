/*
 * Identifies a data property by data root type, optional root name, read-only flag and data path.
 * ToString joins these four with "##", and the string constructor splits them back. ResolveFor
 * finds the first matching data root in a form data section and looks the path up in its
 * DataProperties.
 */
using System;
using System.Text;
using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;
using System.Text.RegularExpressions;


namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	public class XmlDataPropertyKey
	{
		/// <summary>
		/// Shared by ToString and the parsing constructor, so both must use the same value.
		/// </summary>
		public static string STRINGIFICATION_SEPARATOR = "##";
		private DataRootType _type;
		private string _name;
		private bool _readOnly;
		private string _dataPath;

		public XmlDataPropertyKey(DataRootType type, bool readOnly, string dataPath) : this(type, null, readOnly, dataPath)
		{
		}

		public XmlDataPropertyKey(DataRootType type, string name, bool readOnly, string dataPath)
		{
			_type = type;
			// Null name and path are stored as empty strings, so ToString writes empty tokens
			// rather than nothing.
			if (name == null)
			{
				name = String.Empty;
			}
			_name = name;
			_readOnly = readOnly;
			if (dataPath == null)
			{
				dataPath = String.Empty;
			}
			_dataPath = dataPath;
		}

		/// <summary>
		/// Expects at least four tokens: type name, root name, boolean, path; e.g.
		/// "&lt;type&gt;####True##a" gives an empty name, true and path "a".
		/// </summary>
		public XmlDataPropertyKey(String stringifiedInstance)
		{
			Regex separator = new Regex(Regex.Escape(STRINGIFICATION_SEPARATOR));
			String[] tokens = separator.Split(stringifiedInstance);
			_type = (DataRootType) Enum.Parse(typeof(DataRootType), tokens[0]);			
			_name = tokens[1];
			_readOnly = Convert.ToBoolean(tokens[2]);
			_dataPath = tokens[3];
		}

		public DataRootType Type
		{
			get
			{
				return _type; 
			}
		}

		public string Name
		{
			get
			{ 
				return _name;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return _readOnly;
			}
		}

		public string DataPath
		{
			get
			{
				return _dataPath;
			}
		}

		public XmlDataProperty ResolveFor(XmlFormDataSection dataSection)
		{
			XmlDataRoot dataRoot = null;
			foreach (XmlDataRoot childDataRoot in dataSection.GetDataRoots(Type))
			{
				if (childDataRoot.ReadOnly == IsReadOnly)
				{
					// An empty name matches the first root of the type whose read-only flag
					// matches.
					if (Name == null || Name == String.Empty || Name == childDataRoot.Name)
					{
						dataRoot = childDataRoot;
						break;
					}
				}
			}
			// Returns null when no root matches.
			if (dataRoot == null || this.DataPath == null)
			{
				return null;
			}
			return dataRoot.DataProperties[this.DataPath];		
		}

		public override string ToString()
		{
			StringBuilder stringifiedInstance = new StringBuilder();
			// Type is written by enum name and IsReadOnly as "True"/"False", which Enum.Parse and
			// Convert.ToBoolean read back.
			stringifiedInstance.Append(Type);
			stringifiedInstance.Append(STRINGIFICATION_SEPARATOR);
			stringifiedInstance.Append(Name);
			stringifiedInstance.Append(STRINGIFICATION_SEPARATOR);
			stringifiedInstance.Append(IsReadOnly);
			stringifiedInstance.Append(STRINGIFICATION_SEPARATOR);
			stringifiedInstance.Append(DataPath);
			return stringifiedInstance.ToString();
		}
	}
}
