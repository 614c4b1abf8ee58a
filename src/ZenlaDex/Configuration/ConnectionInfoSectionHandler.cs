/*
 * Builds the ConnectionInfo configuration section, turning each "add" child element into one
 * ConnectionInfoBase made by a provider-specific helper loaded by name. Create makes two passes
 * over the child nodes. The first counts "add" elements to size the result array. The second turns
 * each element's attributes into a NameValueCollection, decrypting Password and ConnectionString
 * on the way, and hands it to the helper's CreateConnectionInfo. Any failure in the second pass
 * comes out as a ConfigurationErrorsException tied to the section.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Security;
using System.Text;
using System.Xml;
using ZenlaDex.Data;
using ZenlaDex.Security;

namespace ZenlaDex.Configuration
{
	public class ConnectionInfoSectionHandler : IConfigurationSectionHandler
	{
        public object Create(object parent, object configContext, System.Xml.XmlNode section)
        {
            // Counting first sizes the array exactly; nodes with any other name, including comment
            // and whitespace nodes, are skipped in both passes, so TIndex never runs past the
            // array.
            int count = 0;
            foreach (XmlNode node in section.ChildNodes)
            {
                switch (node.Name)
                {
                    case "add":
                        count += 1;
                        break;
                }
            }
            try
            {
                ConnectionInfoBase[] TconnectionInfoBase = new ConnectionInfoBase[count];
                int TIndex = 0;
                foreach (XmlNode node in section.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "add":
                            NameValueCollection _nvc = new NameValueCollection();
                            foreach (XmlNode _node in node.Attributes)
                            {
                                // These two attributes hold Base64 text. It is decoded, passed
                                // with the entropy to DataProtection.DecryptLocalMachine, and the
                                // result is read as UTF-8. Bad Base64 or a failed decryption
                                // throws, and the catch below wraps it.
                                if (_node.Name == "Password" || _node.Name == "ConnectionString")
                                {
                                    // placeholder entropy, set to the deployment's value
                                    byte[] entropy = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                                    string desEncrypted = Encoding.UTF8.GetString(DataProtection.DecryptLocalMachine(Convert.FromBase64String(_node.Value), entropy));
                                    _nvc.Add(_node.Name, desEncrypted);
                                }
                                else
                                {
                                    _nvc.Add(_node.Name, _node.Value);
                                }
                            }
                            //create the object (by the provider)
                            string _clientAssembly = "ZenlaDex.Data." + _nvc["Provider"] + "Client";
                            // Example: Provider "Foo" gives assembly "ZenlaDex.Data.FooClient" and
                            // type "ZenlaDex.Data.FooClient.FooHelper".
                            string _helperClassName = _clientAssembly + "." + _nvc["Provider"] + "Helper";
                            AppDomain cnMyDomain = AppDomain.CurrentDomain;
                            // CreateInstanceAndUnwrap loads the assembly by display name and
                            // builds the type with its parameterless constructor; a missing
                            // assembly or type, or one that is not an IDbHelper, throws and
                            // becomes a configuration error.
                            ZenlaDex.Data.Common.IDbHelper instanceObject = (ZenlaDex.Data.Common.IDbHelper)cnMyDomain.CreateInstanceAndUnwrap(_clientAssembly, _helperClassName);
                            TconnectionInfoBase[TIndex] = instanceObject.CreateConnectionInfo(_nvc);
                            TIndex += 1;
                            break;
                    }
                }
                // Entries keep the order of the "add" elements in the section.
                return TconnectionInfoBase;
            }
            catch (Exception ex)
            {
                string message = "Incorrect configuration for ConnectionInfo";
                throw new ConfigurationErrorsException(message, ex, section);
            }
        }

	}
}
