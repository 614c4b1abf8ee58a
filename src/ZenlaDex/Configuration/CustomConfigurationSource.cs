/*
 * Reads .NET configuration sections from a separate XML file rather than the application's own
 * config. The constructor checks the file, records each section declared under configSections as a
 * name mapped to a type string, and registers NameValueSectionHandler for appSettings. GetConfig
 * builds a section on first request and caches it: it finds or creates the handler, reopens the
 * file, and hands each matching child of the root to that handler. Handler types load through
 * Type.GetType while a temporary AssemblyResolve hook looks for the named dll under
 * applicationBase.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ZenlaDex.Configuration
{
	/// <summary>
	/// Summary description for CustomConfigurationSource.
	/// </summary>
	internal class CustomConfigurationSource : IConfigurationSource
	{
		private String			fileName;
		private String			applicationBase;
		/// <summary>
		/// Section objects and handlers are cached even when null, so a missing section or an
		/// unknown handler is looked up only once.
		/// </summary>
		private Hashtable		configSectionObjects;
		private Hashtable		configSectionHandlers;
		private Hashtable		configSectionTypes;
		private Hashtable		loadedAssemblies = new Hashtable();

		public CustomConfigurationSource(
			String fileName, 
			String applicationBase
			)
		{
			this.fileName = fileName;
			this.applicationBase = applicationBase;

			FileInfo fi = new FileInfo(this.fileName);

			if (!fi.Exists)
			{
				throw new FileNotFoundException( "Could not find configuration file", this.fileName );
			}

			configSectionObjects	= new Hashtable();
			configSectionTypes		= new Hashtable();
			configSectionHandlers	= new Hashtable();

			// The appSettings handler is registered after the types load, and handler lookup
			// checks that cache first, so a declared appSettings type would not be used.
			LoadConfigSectionTypes();
			LoadConfigSectionHandlers();
		}

		#region Properties

		public string ConfigFileName
		{
			get
			{
				return fileName;
			}
		}

		public string ApplicationBase
		{
			get
			{
				return applicationBase;
			}
		}

		public NameValueCollection AppSettings
		{
			get
			{
				// The null cached for an absent section yields a new empty collection on each
				// call.
				NameValueCollection appSettings = (NameValueCollection)GetConfig("appSettings");

				if (appSettings == null)
				{
					appSettings = new NameValueCollection();
				}

				return appSettings;
			}
		}

		#endregion

		#region Public Methods

		public object GetConfig(String sectionName)
		{
			if (!configSectionObjects.ContainsKey(sectionName))
			{
				configSectionObjects[sectionName] = CreateConfigSectionObject(sectionName);
			}

			return configSectionObjects[sectionName];
		}

		#endregion

		#region Private Methods

		private object CreateConfigSectionObject(String sectionName)
		{
			IConfigurationSectionHandler section = null;

			if (configSectionHandlers.ContainsKey(sectionName))
			{
				section = (IConfigurationSectionHandler)configSectionHandlers[sectionName];
			}
			else
			{
				section = CreateConfigSectionHandler(sectionName);
				configSectionHandlers[sectionName] = section;
			}

			if (section == null)
			{
				return null;
			}

			object configSection = null;
			XmlTextReader reader = new XmlTextReader(new StreamReader(this.fileName));
			try
			{
			// With no resolver, the reader fetches no external DTDs or entities.
			reader.XmlResolver = null;
			reader.MoveToContent();
			int startDepth = reader.Depth;

			while (reader.Read() && reader.NodeType != XmlNodeType.Element);

			// When a section name repeats, each match passes the previous result to Create as
			// parent: the first match gets null and the second gets the first's object. The loop
			// ends once the reader leaves child depth, at the root's end or at EOF.
			while (reader.Depth == startDepth + 1)
			{
				if (reader.Name == sectionName)
				{
					// Captured before loading, so a wrapped error points at the section's start.
					int lineNumber = reader.LineNumber;
					try
					{
						ConfigXmlDocument doc = new ConfigXmlDocument();
						doc.LoadSingleElement(this.fileName, reader);
						configSection = section.Create(configSection, null, doc.DocumentElement);
					}
					catch (ConfigurationException)
					{
						throw;
					}
					catch (XmlException)
					{
						throw;
					}
					catch (Exception e)
					{
						throw new ConfigurationErrorsException(
							"Exception parsing config file", e, this.fileName, lineNumber );
					}
				}
				else
				{
					SkipToNextElement(reader);
				}
			}

			return configSection;
			}
			finally
			{
				reader.Close();
			}
		}

		private void LoadConfigSectionTypes()
		{
			if (!File.Exists( this.fileName ))
			{
				throw new ConfigurationErrorsException( "Config file " + this.fileName + " not found" );
			}

			XmlTextReader reader = new XmlTextReader(new StreamReader(this.fileName));
			try
			{
			reader.XmlResolver = null;
			reader.MoveToContent();

			// MoveToContent has skipped the declaration and comments, so the first element must be
			// configuration.
			if (reader.NodeType != XmlNodeType.Element || reader.Name != "configuration")
			{
				throw new ConfigurationErrorsException( "Config file " + this.fileName + " does not contain the configuration root node" );
			}
			
			ReadToNextElement(reader);

			// Declarations are read only when configSections is the root's first child element;
			// otherwise no section types are registered.
			if (reader.Name == "configSections")
			{
				int childStartDepth = reader.Depth;

				ReadToNextElement(reader);

				while (reader.Depth == childStartDepth + 1)
				{
					// Only section is accepted, so sectionGroup or any other child throws.
					// Attributes other than name and type are ignored.
					if (reader.Name != "section"
						)
					{
						throw new ConfigurationErrorsException( "Config file " + this.fileName + " contains an unsupported configSections child: " + reader.Name + ", see class <remarks> documentation for more information" );
					}

					String name = null;
					String type = null;

					if (reader.HasAttributes)
					{
						while (reader.MoveToNextAttribute())
						{
							switch (reader.Name)
							{
								case "name":
									name = reader.Value;
									break;
								case "type":
									type = reader.Value;
									break;
							}
						}

						// Returns from the attributes to the element so the next read moves on
						// from it.
						reader.MoveToElement();
					}

					if (name == null)
					{
						throw new ConfigurationErrorsException( "Missing name attribute on line " + reader.LineNumber );
					}

					if (type == null)
					{
						throw new ConfigurationErrorsException( "Missing type attribute on line " + reader.LineNumber );
					}

					if (configSectionTypes.ContainsKey(name))
					{
						throw new ConfigurationErrorsException( "Section name on line " + reader.LineNumber + " already defined for " + name );
					}

					configSectionTypes[name] = type;

					ReadToNextElement(reader);
				}
			}
			}
			finally
			{
				reader.Close();
			}
		}

		private void LoadConfigSectionHandlers()
		{
			configSectionHandlers["appSettings"] = new NameValueSectionHandler();
		}

		private IConfigurationSectionHandler CreateConfigSectionHandler(String sectionName)
		{
			if (!configSectionTypes.ContainsKey(sectionName))
			{
				return null;
			}

			// The resolve hook is attached only around loading and creating the type, and the
			// finally block removes it even on failure.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			IConfigurationSectionHandler configSectionHandler = null;

			try
			{
				// Type.GetType returns null for an unknown type, which leaves the handler, and so
				// the section, null instead of throwing.
				Type t = Type.GetType((String)configSectionTypes[sectionName]);

				if (t != null)
				{
					// This exception is caught below and becomes the inner exception of the
					// wrapper.
					if (!typeof(IConfigurationSectionHandler).IsAssignableFrom(t))
					{
						throw new ConfigurationErrorsException(
							configSectionTypes[sectionName] + 
							" does not implement IConfigurationSectionHandler");
					}

					configSectionHandler = (IConfigurationSectionHandler)Activator.CreateInstance(t,
						BindingFlags.CreateInstance | 
						BindingFlags.Instance | 
						BindingFlags.Public | 
						BindingFlags.NonPublic,
						null,
						null,
						null);
				}
			}
			catch (Exception e)
			{
				throw new ConfigurationErrorsException(
					"Could not create type " + configSectionTypes[sectionName], e);
			}
			finally
			{
				AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
			}

			return configSectionHandler;
		}

		/// <summary>
		/// Comments, end tags and whitespace before the next element are allowed; any other node
		/// type, such as text, throws in CheckIgnorableNodeType.
		/// </summary>
		private void ReadToNextElement(XmlTextReader reader)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					return;
				}

				CheckIgnorableNodeType(reader);
			}
		}

		private void CheckIgnorableNodeType(XmlTextReader reader)
		{
			if (reader.NodeType != XmlNodeType.Comment &&
				reader.NodeType != XmlNodeType.EndElement &&
				reader.NodeType != XmlNodeType.Whitespace &&
				reader.NodeType != XmlNodeType.SignificantWhitespace
				)
			{
				throw new ConfigurationErrorsException(
					"Unrecoginizable node type encountered: " + reader.NodeType);
			}
		}

		/// <summary>
		/// Skip passes over the current element and its subtree, and then ignorable nodes are read
		/// through to the next element or EOF.
		/// </summary>
		private void SkipToNextElement(XmlTextReader reader)
		{
			reader.Skip();

			while (!reader.EOF && reader.NodeType != XmlNodeType.Element)
			{
				CheckIgnorableNodeType(reader);
				reader.Read();
			}
		}

		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly assembly;

			if (null != (assembly = (Assembly)loadedAssemblies[args.Name]))
			{
				return assembly;
			}

			String assemblyName = args.Name;

			if (assemblyName.IndexOf(',') != -1)
			{
				assemblyName = args.Name.Split(',')[0] + ".dll";
			}
			else
			{
				assemblyName = args.Name + ".dll";
			}

			String path = Path.Combine(applicationBase, assemblyName);

			FileInfo fi = new FileInfo( path );
			
			if (fi.Exists)
			{
				assembly = Assembly.LoadFile( path );
			}

			// A missing file returns null, which is not cached, so a later request repeats the
			// lookup.
			if (assembly != null)
			{
				loadedAssemblies[args.Name] = assembly;
			}

			return assembly;
		}

		#endregion
	}
}
