using System;
using System.IO;
using System.Xml; 
using System.Xml.Serialization;
using System.Configuration;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.Xml;

namespace ZenlaDex.Configuration
{

	public class ConfigurationDac
	{
		#region Internal data...

		private string configRelativeRootDn = "cn=enterprise,cn=configuration";

		private NameValueCollection config = ConfigurationManager.AppSettings;

		// this const indicates the separator character for delimiting multiple, inner 
		// types in an xml document
		private char innerTypeSeparator = ';';

		#endregion

		#region Construction...

		public ConfigurationDac()
		{
		}

		public ConfigurationDac( string poolName )
		{

		}

		#endregion

		public virtual string ConfigRelativeRootDn
		{
			get { return configRelativeRootDn;	}
			set { configRelativeRootDn = value; }
		}

		/// <summary>
		/// Writes an xml serialized string to an xml doc, inside its configuration tag
		/// </summary>
		/// <param name="sectionName"></param>
		/// <param name="o"> object to be serialized or type string for special cases </param>
		public void Write( string sectionName, object o )
		{
			write( sectionName, o, new Type[0] );
		}

		public void Write( string sectionName, Hashtable h )
		{
			// dynamically get all types used in the Hashtable
			ArrayList typeList = new ArrayList();

			// gather types
			foreach( DictionaryEntry htEntry in h )
				typeList.Add( htEntry.Value.GetType() );

			Type[] types = (System.Type[]) typeList.ToArray( typeof( System.Type ) );

			// since we can't serialize a Hashtable pass this to our special
			// xmlserializable version
			XmlSerializableHashtable xmlHash = new XmlSerializableHashtable( h );

			// write to the config section
			write( sectionName, xmlHash, types );
		}

		[ Obsolete( "Deprecated: Types array no longer required - call Write( sectionName, hastable ) instead - it will figure out the nested types" ) ]
		public void Write( string sectionName, Hashtable h, Type[] types )
		{

		// dynamically get all types used in the Hashtable
			ArrayList typeList = new ArrayList();

			// gather types
			foreach( DictionaryEntry htEntry in h )
				typeList.Add( htEntry.Value.GetType() );

			// The passed types are ignored and replaced by the types found in the values.
			types = (System.Type[]) typeList.ToArray( typeof( System.Type ) );

			// since we can't serialize a Hashtable pass this to our special
			// xmlserializable version
			XmlSerializableHashtable xmlHash = new XmlSerializableHashtable( h );

			// write to the config section
			write( sectionName, xmlHash, types );
		}

		/// <summary>
		/// Reads the object stored inside its configuration tag
		/// </summary>
		/// <param name="sectionName"></param>
		/// <param name="t"></param>
		[ Obsolete( "Deprecated: Types array no longer required - call Read( sectionName ) instead - it will figure out the nested types" ) ]
		public object Read( string sectionName, Type t )
		{
			// t is ignored; the type comes from the stored type attribute.
			return read( sectionName );
		}

		public object Read( string sectionName )
		{
			return read( sectionName );
		}

		public Hashtable ReadHashtable( string sectionName )
		{
			// read directly into serializaed hashtable
			XmlSerializableHashtable hash = new XmlSerializableHashtable();
			// Throws InvalidCastException if the section holds anything other than an
			// XmlSerializableHashtable.
			hash = (XmlSerializableHashtable) read( sectionName );

			return hash.InnerHashtable;
		}

		[ Obsolete( "Deprecated: Types array no longer required - call ReadHastable( sectionName ) instead - it will figure out the nested types" ) ]
		public Hashtable ReadHashtable( string sectionName, Type[] types )
		{
			// read directly into serializaed hashtable
			XmlSerializableHashtable hash = new XmlSerializableHashtable();
			hash = (XmlSerializableHashtable) read( sectionName, types );

			return hash.InnerHashtable;
		}

		private void write( string sectionName, object o, Type[] types )
		{
			// take in the object and write it serialized as an xml string back to an xml 
			// doc, inside its <sectionName> tag

			//---------
			// serialize the object
			XmlSerializer ser = SerializerFactory.Create( o.GetType(), types );

			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter( sw );
			Encoding encode = sw.Encoding;
			// TypeInfo wraps the serialized object so read can rebuild the serializer from the
			// type and innerTypes attributes alone.
			xtw.WriteStartElement( "TypeInfo" );

			//write the type of the serialized object (fully qualified assembly type)
			xtw.WriteAttributeString( "type", o.GetType().AssemblyQualifiedName );

			// write the inner, contained types within an object
			StringBuilder sb = new StringBuilder();


			// store types by type name delimited by ; character
			foreach( Type t in types )
			{				
				if (sb.Length>0)
				{
					sb.Append(innerTypeSeparator);
				}

				// Assembly-qualified names contain commas but no ';', so the separator never
				// splits a name, e.g. "System.Int32, mscorlib, ...;System.String, mscorlib, ...".
				sb.Append( t.AssemblyQualifiedName );
			}


			xtw.WriteAttributeString( "innerTypes", sb.ToString() );

			ser.Serialize( xtw, o );

			xtw.WriteEndElement();
			//----------
			string configStr = config[sectionName];

			// A limit of 2 keeps any later ':' in the second part, e.g. "APPCONFIG:a:b" gives
			// "APPCONFIG" and "a:b".
			string[] configArr = configStr.Split( new char[1] { ':' } , 2 );


			// The appSettings entry named by sectionName must exist; the text before the first ':'
			// selects the store, compared case-insensitively with APPCONFIG, so "appconfig:x" also
			// matches.
			if ( string.Compare( configArr[0] , "APPCONFIG" , true ) == 0 ) 
			{
				// to compile with TypeInfo as root element
				ser  = SerializerFactory.Create( o.GetType(), types );
				sw   = new StringWriter();
				xtw  = new XmlTextWriter( sw );
				// The declaration says utf-16 because StringWriter produces UTF-16 text;
				// writeToFile depends on this node coming before TypeInfo.
				xtw.WriteRaw("<?xml version=\"1.0\" encoding=\"utf-16\"?>");
				xtw.WriteStartElement( "TypeInfo" );

				//write the type of the serialized object (fully qualified assembly type)
				xtw.WriteAttributeString( "type", o.GetType().AssemblyQualifiedName );

				// write the inner, contained types within an object
				sb = new StringBuilder();

				// store types by type name delimited by ; character
				foreach( Type t in types )
				{				
					if (sb.Length>0)
					{
						sb.Append(innerTypeSeparator);
					}

					sb.Append( t.AssemblyQualifiedName );
				}

				xtw.WriteAttributeString( "innerTypes", sb.ToString() );

				ser.Serialize( xtw, o );
				xtw.WriteEndElement();

				// Write the xml string to the "/configuration/sectionName" node
				writeToFile( sw.ToString(), sectionName, AppDomain.CurrentDomain.SetupInformation.ConfigurationFile );

				// Returning here skips the second writeToFile call below.
				return;
			}

			writeToFile( "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + sw.ToString(), sectionName, configArr[1] );
		}

		private object read( string sectionName, Type[] types )
		{
			return read( sectionName );
		}

		private object read( string sectionName )
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, no external DTDs or entities are fetched while parsing.
			doc.XmlResolver = null;
			doc.LoadXml(getConfig( sectionName ));

			Type t     = Type.GetType( doc.SelectSingleNode( "TypeInfo" ).Attributes["type"].Value );
			Type[] ialt = getInnerTypes(doc.SelectSingleNode("TypeInfo"));

			XmlSerializer ser = SerializerFactory.Create( t , ialt );      	   

			// FirstChild is TypeInfo, so its InnerXml is only the serialized object, without the
			// wrapper.
			return ser.Deserialize( new StringReader( doc.FirstChild.InnerXml ) );
		}

		#region System.Configuration

		private void writeToFile(string data, string sectionName, string fileName)
		{
			// Write the xml string to the "/configuration/sectionName" node
			XmlDocument  doc = getConfigDocFromFile(fileName);
			XmlNode      sectionNode;

			sectionNode = prepareSectionNode(doc, sectionName);

			XmlDocumentFragment _fragment = doc.CreateDocumentFragment();
			_fragment.InnerXml     = data;
			// Child 0 is the declaration written ahead of TypeInfo, so index 1 is the TypeInfo
			// element that gets imported.
			XmlNode node = doc.ImportNode(_fragment.ChildNodes[1],true);

			sectionNode.AppendChild(node);

			saveDocument(doc, fileName);
		}

		private string getConfig(string sectionName)
		{
			string configStr = config[sectionName];

			string[] configArr = configStr.Split( new char[1] { ':' } , 2 );

			if ( configArr[0].ToUpper() == "APPCONFIG")
			{
				return readFromFile(sectionName, AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);				
			}
			else
			{
				return  readFromFile(sectionName, configArr[1]);
			}
		}
  
		private string readFromFile(string sectionName, string fileName) 
		{
			XmlDocument  doc = new XmlDocument();
	
			try
			{
				if (File.Exists(fileName))
				{
					LoadXmlFile(doc, fileName);

				} 
				else 
				{
					throw new ConfigurationErrorsException(String.Format("Can´t find the configuration file {0}. You must check the 'path' attribute in the section '{1}'",fileName,sectionName));					
				}
			}
			catch (XmlException)
			{
				// Only parse failures are mapped here; the XmlException detail is not carried into
				// the new exception.
				throw new ConfigurationErrorsException(string.Format("The configuration document is not a well formed xml document"));					
			}

			// Try to access the node
			XmlNode node = doc.SelectSingleNode("/configuration/"+sectionName);		
			if ( node == null )
			{
				return null;
			} 
			else 
			{
				node = node.CloneNode(true);
				// Returns the section's inner markup, the TypeInfo element, or null when the
				// section is absent.
				return node.InnerXml;
			}
		}

		private void LoadXmlFile(XmlDocument doc, string fileName) 
		{
			doc.XmlResolver = null;
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				doc.Load(stream);
			}
		}

		private XmlDocument getConfigDocFromFile(string fileName)
		{
			XmlDocument doc = new XmlDocument();

			if (File.Exists(fileName))
			{
				try
				{
					LoadXmlFile(doc, fileName);

				} 
				catch (XmlException) 
				{
					throw new ConfigurationErrorsException(string.Format("The configuration document isn't a well formed xml document"));											
				}
			} 
			else 
			{
				// Create a new document.
				XmlNode node = doc.CreateElement("configuration");
				doc.AppendChild(node);
			}

			return doc;
		}

		private XmlNode prepareSectionNode(XmlDocument doc, string sectionName)
		{
			// Try to access the node
			XmlNode sectionNode = doc.SelectSingleNode("/configuration/"+sectionName);		
			// If the node doesn't exist, create it.
			if ( sectionNode != null )
			{
				// if exits clear the node
				sectionNode.RemoveAll();
			} 
			else 
			{
				sectionNode = doc.CreateElement(sectionName);
				XmlNode root = doc.SelectSingleNode("/configuration");
				// Requires a /configuration root; getConfigDocFromFile creates one when the file
				// does not exist.
				root.AppendChild(sectionNode);
			}
			return sectionNode;
		}

		private void saveDocument(XmlDocument xd, string fileName)
		{
			// Save the document using a file system watcher enabling and disabling
			FileSystemWatcher watcher = new FileSystemWatcher(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
			watcher.EnableRaisingEvents = false;
			// FileMode.Create truncates an existing file, so the whole document is rewritten.
			using (FileStream fs = new FileStream(fileName, FileMode.Create))
			{
				xd.Save(fs);
				fs.Flush();
			}
			if (watcher!= null)
			{
				watcher.EnableRaisingEvents = true;
				watcher.Dispose();
			}
		}
  
		#endregion

		#region Common configuration

		private string buildRelativeSectionDn(string sectionName)
		{
			// Example: section "mail" with the default root gives
			// "cn=mail,cn=enterprise,cn=configuration".
			return String.Format("cn={0},{1}", sectionName, ConfigRelativeRootDn);
		}
  
		#endregion

		#region Utils

		private Type[] getInnerTypes(XmlNode typeInfo) 
		{
			XmlAttribute _innertypes = typeInfo.Attributes["innerTypes"];
			if (_innertypes == null)
			{
				return new Type[0];
			}
			string  _innertypesStr = _innertypes.Value;
			if ((_innertypesStr==null) || (_innertypes.Equals(string.Empty)))
			{
				return new Type[0];
			}

			string[] _innertypesarray = _innertypesStr.Split(innerTypeSeparator);

			if ((_innertypesarray.Length == 0) || (_innertypesarray[0].Equals(string.Empty)) || (_innertypesarray[0].Equals("")))
			{
				return new Type[0];
			}

			// Empty entries are skipped, but the array keeps one slot per entry, so skipped
			// entries leave null at the end; Type.GetType also gives null for a name it cannot
			// resolve.
			Type[] ialt = new Type[_innertypesarray.Length];

			int i = 0;
			foreach (string _innertype in _innertypesarray)
			{
				if ((_innertype!=null) && (!_innertype.Equals(string.Empty)) && (!_innertype.Equals("")))
				{	
					ialt[i++]= Type.GetType(_innertype);
				}
			}
			
			return ialt;
		}
		#endregion
	} 
}
