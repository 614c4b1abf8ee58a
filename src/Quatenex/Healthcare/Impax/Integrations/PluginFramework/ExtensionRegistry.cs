using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Xml.XPath;


namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
    /// <summary>
    /// Holds a graph of all the extensions for one particular Plugin;
    /// 
    /// Each extension point name maps to an extension point that
    /// holds the extensions declared for it.
    /// </summary>
    public class ExtensionRegistry : IExtensionRegistry
    {
        private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.ExtensionRegistry::";
        /// <summary>
        /// Maps each extension point name to its ExtensionPoint; lookup is case-sensitive.
        /// </summary>
        private Hashtable extensionPoints = new Hashtable();
        private IBaseLogger Log = Quatenex.Healthcare.Impax.Integrations.ViewerPlugin.ImpaxViewerPlugins.Log;

        protected void AddExtension(IExtension extension)
        {
            if (extension == null)
            {
                Log.Error(log_scope + "AddExtension::The provided extension parameter is NULL, continuing without adding the extension.");
                return;
            }

            // Finds the point for this extension's name, or creates a new one.
            ExtensionPoint extensionPoint = (ExtensionPoint)this.extensionPoints[extension.ExtensionValue];

            if (extensionPoint == null)
                extensionPoint = new ExtensionPoint(extension.ExtensionValue);

            extensionPoint.Add(extension);
           
            // Written back each time, so a newly made point gets registered as well.
            this.extensionPoints[extension.ExtensionValue] = extensionPoint;
        }

        /**
         * This method is used to process an element found in the extension registry file.
         * @param nav XPathNavigator positioned on the element to process
         * @return ConfigurationElement holding the element, its attributes and its child elements,
         * or null if the navigator is not positioned on an element
         */
        private ConfigurationElement RecursiveWalk(Extension extension, XPathNavigator nav)
        {
            // Only element nodes become configuration elements; text, comment and other nodes give
            // null and are skipped by the caller.
            if (nav.NodeType != XPathNodeType.Element)
            {
                Log.Info(log_scope+"RecursiveWalk:: The provide navigator type is not Element but "+ nav.NodeType+" and thus is not supported.");
                return null;

            }

            // get the name from the current node
            String nodeName = nav.Name;

            // get any value from the current node if exist
            String value = ""; // "" will be the actual value of the ICofigurationElement instead of null

            // Only a text node that is the first child becomes the value; text after a child
            // element is not read.
            if (nav.MoveToFirstChild())
            {
                if (nav.NodeType == XPathNodeType.Text)
                    value = nav.Value;

                // move back to parent element
                nav.MoveToParent();
            }
            ConfigurationElement result = new ConfigurationElement(nodeName, value, extension);

            // check for any attributes and parse through them too
            if (nav.MoveToFirstAttribute())
            {
                result.Add(nav.Name, nav.Value);

                // parse through the rest of the attributes
                while (nav.MoveToNextAttribute())
                {
                    result.Add(nav.Name, nav.Value);
                }
                // move it back to parent element
                nav.MoveToParent();
            }
                // find the <Node>
            if (nav.MoveToFirstChild())
            {
                // Each child is walked depth-first; the recursive call leaves nav on that same
                // child, so MoveToNext moves on to its sibling.
                do
                {

                    // form the IConfigurationElement object
                    ConfigurationElement element = this.RecursiveWalk(extension, nav);

                    // add it to the things we will walk
                    if (element != null)
                        result.Add(element);

                } while (nav.MoveToNext());

                // Returns nav to this element, so the caller's sibling loop goes on from the right
                // place.
                nav.MoveToParent();
            }
            
            return result;
        }

        /// <summary>
        /// Clears the current extension registry.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveExtensions()
        {
            // Removes every extension point at once; any arrays already handed out still hold
            // their extensions.
            this.extensionPoints.Clear();
        }

        /// <summary>Adds the extension(s) found in an extension registry.</summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddExtensionsFromXml(String bundleDescriptor, IXPathNavigable pluginDocument)
        {
            Log.Debug(log_scope + "AddExtensionsFromXml::Called with bundleDescriptor of: " + bundleDescriptor);
            if(pluginDocument == null)
                {
                Log.Error(log_scope +"AddExtensionsFromXml:: The document provided is NULL!");
                return;
                }


            // the navigator is a cursor
            // it is refered to as "root" in MSXML
            XPathNavigator navigator = pluginDocument.CreateNavigator();

            // If there's only one top-level PLUGIN in the
            // file, then it's somewhat useless to use select
            // this way, but ultimately, we can index into more
            // than one PLUGIN in this file.

            XPathNodeIterator documentIterator = navigator.Select("/PLUGIN");

            // we need at least one to continue...
            if (documentIterator.MoveNext() == false)
            {
                Log.Error(log_scope +"AddExtensionsFromXml:: Couldn't find our PLUGIN tag.");
                return;
            }

            XPathNavigator currentNode = documentIterator.Current;


            // now we will query for our extension tag
            XPathNodeIterator extensionIterator = currentNode.SelectChildren("EXTENSION", string.Empty);

            // find all extensions
            while (extensionIterator.MoveNext())
            {
                XPathNavigator extensionNode = extensionIterator.Current;

                // get the descriptor
                String extensionDescriptor = extensionNode.GetAttribute("point", string.Empty );

                // An EXTENSION with no point attribute, or an empty one, is skipped without a log
                // entry.
                if (extensionDescriptor != string.Empty)
                {
				
                    // get an extension point
                    ExtensionPoint extensionPoint = (ExtensionPoint)
                        extensionPoints[extensionDescriptor];

                    // if there is no extension point, make one
                    if (extensionPoint == null)
                    {
                        extensionPoint = new ExtensionPoint(extensionDescriptor);
                        // The point is registered before the walk, so it stays in the registry
                        // even if no extension gets added.
                        extensionPoints[extensionDescriptor] = extensionPoint;
                    }

                    // start a new extension
                    Extension extension = new Extension(bundleDescriptor, extensionDescriptor);

                    XPathNavigator resultNode = extensionIterator.Current;
                    
                    // The walk begins at the EXTENSION element, so that element becomes the root
                    // and its direct children are found by name.
                    ConfigurationElement resultConfigurationElement = this.RecursiveWalk(extension, resultNode);

                    // the extension point holds the right name
                    if (resultConfigurationElement != null)
                    {
                        // Added only after the tree is fully built, so readers of the point never
                        // see an extension without its root.
                        extension.SetRootElement(resultConfigurationElement);
                        extensionPoint.Add(extension);
                    }
                }
            }
        }

        /// <summary>Gets a particular extension point from an extension registry.</summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IExtensionPoint GetExtensionPoint(System.String extensionPointName)
        {
            return (IExtensionPoint)extensionPoints[extensionPointName];
        }
    }


}
