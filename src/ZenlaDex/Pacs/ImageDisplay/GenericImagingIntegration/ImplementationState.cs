/*
 * Answers a plug-in's requests for host data by key, returning each answer as a byte array, and
 * accepts writes for one key. Get handles three keys. User preferences come from the user service
 * for the plug-in ID given at construction and are cached in mPreferences. User and host
 * information are built fresh on each call as small XML documents from the default login session
 * and the station information. Set accepts only user preferences; it saves them through the user
 * service and then refreshes the cache, so a later Get returns the saved bytes without another
 * service call. Any other key makes either method throw NotSupportedException.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using ZenlaDex.Framework.Services;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration
{
    public class ImplementationState : Quatenex.Healthcare.Impax.Integrations.IState
    {
        /// <summary>The logger for this class.</summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration.ImplementationState");

        /// <summary>
        /// Identifies this plug-in to the user service on every preference read and write.
        /// </summary>
        private readonly string mPluginID;

        /// <summary>xref to the Station Information (used to obtain data about the running client station).</summary>
        private readonly ZenlaDex.Framework.IStationInformation stationInformation;

        /// <summary>
        /// Cached preference bytes. This is null until the first Get or a successful Set, and this
        /// class never resets it to null afterwards.
        /// </summary>
        private byte[] mPreferences;

        /// <summary>Initializes a new instance of the <see cref="ImplementationState"/> class.</summary>
        /// <param name="pluginID">An assigned ID of the third party plugin to
        /// be used for this instance.</param>
        /// <param name="stationInformation">The impax station information class is defined in impax system framework.</param>
        public ImplementationState(string pluginID, ZenlaDex.Framework.IStationInformation stationInformation)
        {
            this.mPluginID = pluginID;
            this.stationInformation = stationInformation;
        }

        /// <summary>Gets the specified key.</summary>
        /// <param name="key">The key.</param>
        /// <returns>The impax user preferences</returns>
        public byte[] Get(string key)
        {
            log.Info("Get: Got request to get information for the KEY: " + key);
            switch (key)
            {
                case "USER PREFERENCES":
                    // The station's MAC value from the constructor's station information is handed
                    // to the preference framework before the user service is used.
                    ZenlaDex.Framework.UserPreferences.SetPreferencesMACAddress(stationInformation.GetMacAddress());
                    var userService = new UserService();
                    log.Debug("Get: Reading Generic Imaging Interface user preferences from user service");
                    // The service is consulted only while nothing is cached, although a
                    // UserService is created on every call to this branch.
                    if (this.mPreferences == null)
                    {
                        this.mPreferences = userService.GetThirdPartyPreferences(this.mPluginID);
                    }
                    
                    log.Info("Get: End of LOADing " + this.mPluginID + " user preferences");
                    if (this.mPreferences == null)
                    {
                        // When the service returns nothing, a built-in preferences document is
                        // cached instead, so later calls return it without asking the service
                        // again.
                        string data = "<callDelay enabled=\"F\" seconds=\"0\"></callDelay>";
                        this.mPreferences = new byte[data.Length];
                        char[] temp = data.ToCharArray();
                        // Each char is cast to a single byte, so the array holds exactly one byte
                        // per character of the string.
                        for (int iPos = 0; iPos < data.Length; iPos++)
                            this.mPreferences[iPos] = (byte)temp[iPos];
                    }

                    return this.mPreferences;

                case "USER INFORMATION":
                    // Assemble an xml document per the legacy (Pre Clint2 specification).
                    var userDoc = new XmlDocument();
                    // Starting from an empty root and inserting the declaration before it puts the
                    // UTF-8, standalone declaration at the head of the saved output.
                    userDoc.LoadXml("<userInformation></userInformation>");
                    XmlDeclaration userXmlDeclaration = userDoc.CreateXmlDeclaration("1.0", null, null);
                    userXmlDeclaration.Encoding = "UTF-8";
                    userXmlDeclaration.Standalone = "yes";
                    XmlElement userRoot = userDoc.DocumentElement;
                    userDoc.InsertBefore(userXmlDeclaration, userRoot);

                    // insert user information
                    // Get the session data per session
                    var session = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();
                    
                    XmlElement element;
                    element = userDoc.CreateElement("name");

                    //------------------------
                    // USER NAME
                    //------------------------
                    element.InnerText = session.UserName;
                    if (userDoc.DocumentElement != null)
                        userDoc.DocumentElement.AppendChild(element);

                    //------------------------
                    // USER ID
                    //------------------------
                    element = userDoc.CreateElement("id");
                    element.InnerText = session.UserId;
                    userDoc.DocumentElement.AppendChild(element);

                    //------------------------
                    // DOMAIN ID
                    //------------------------
                    element = userDoc.CreateElement("domain");
                    element.InnerText = session.Domain;
                    userDoc.DocumentElement.AppendChild(element);

                    //------------------------
                    // I. LICENSE CODE NAME
                    //------------------------
                    var loginResult = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().LoginResult;
                    element = userDoc.CreateElement("licenseName");
                    // Double quotes are stripped from the license code name before it is written.
                    element.InnerText = loginResult.LicenseTicket.LicenseCodeName.Replace("\"","");
                    userDoc.DocumentElement.AppendChild(element);

                    //------------------------
                    // II. LICENSED FEATURES
                    //------------------------
                    element = userDoc.CreateElement("licensedFeatures");
                    element.InnerText = loginResult.LicenseTicket.LicensedFeatures;
                    userDoc.DocumentElement.AppendChild(element);

                    //------------------------
                    // III. USER(ROLE) ID
                    //------------------------
                    element = userDoc.CreateElement("roleId");

                    // The role id arrives as a distinguished name ("CN=x,CN=y");
                    // it is turned into the compact form "x@y".
                    element.InnerText = loginResult.Roles[0].Id.Replace(",CN=","@").Replace("CN=","");
                    // Only the first role of the login result is reported as roleId.
                    userDoc.DocumentElement.AppendChild(element);

                    //------------------------
                    // TICKET ID
                    //------------------------
                    element = userDoc.CreateElement("ticketId");
                    // The ticket id and ticket are copied unchanged from the default session's
                    // login result.
                    element.InnerText = loginResult.TicketId;
                    userDoc.DocumentElement.AppendChild(element);

                    //------------------------
                    // TICKET
                    //------------------------
                    element = userDoc.CreateElement("ticket");
                    element.InnerText = loginResult.Ticket;
                    userDoc.DocumentElement.AppendChild(element);

                    MemoryStream userStream;
                    userStream = new MemoryStream();
                    // Saving to the MemoryStream writes the declaration and all elements; ToArray
                    // then returns every buffered byte regardless of the stream's position.
                    userDoc.Save(userStream);
                    var userInformation = userStream.ToArray();

                    log.Info("Get:  the user information XML is being returned to caller as byte array");
                    return userInformation;
                case "HOST INFORMATION":

                    // Assemble an xml document per the legacy (Pre Clint2 specification).
                    var hostDoc = new XmlDocument();
                    hostDoc.LoadXml("<hostInformation></hostInformation>");
                    XmlDeclaration hostXmlDeclaration = hostDoc.CreateXmlDeclaration("1.0", null, null);
                    hostXmlDeclaration.Encoding = "UTF-8";
                    hostXmlDeclaration.Standalone = "yes";
                    XmlElement hostRoot = hostDoc.DocumentElement;
                    hostDoc.InsertBefore(hostXmlDeclaration, hostRoot);

                    //---------------------
                    // PRODUCT NAME
                    //---------------------
                    element = hostDoc.CreateElement("giiHostName");
                    string productName;
                    try
                    {
                        // If the executing assembly has no product attribute, the cast yields null
                        // and reading Product throws; the catch then supplies a fixed fallback
                        // name.
                        productName =
                            ((AssemblyProductAttribute)
                             Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(),
                                                          typeof(AssemblyProductAttribute))).Product;
                    }
                    catch
                    {
                        productName = "IMPAX Client";
                    }
                    element.InnerText = productName;
                    if (hostDoc.DocumentElement != null)
                        hostDoc.DocumentElement.AppendChild(element);

                    //---------------------
                    // PRODUCT VERSION
                    //---------------------
                    element = hostDoc.CreateElement("giiHostVersion");
                    // The version comes from the station information given to the constructor.
                    element.InnerText = this.stationInformation.ClientVersion;
                    if (hostDoc.DocumentElement != null)
                        hostDoc.DocumentElement.AppendChild(element);

                    var stream = new MemoryStream();
                    hostDoc.Save(stream);
                    var hostInformation = stream.ToArray();

                    // Unlike the user information branch, this branch writes the full XML to the
                    // log.
                    log.Info("Get:  the XML string being returned to caller as byte array : " + hostDoc.OuterXml);
                    return hostInformation;

                default:
                    // Unsupported keys are logged and then rejected, rather than answered with
                    // empty data.
                    string ex = " Unsupported key of " + key + " provided";
                    log.Info("Get: " + ex);
                    throw new NotSupportedException(ex);
            }

        }

        /// <summary>Sets the specified key.</summary>
        /// <param name="key">The key.</param>
        /// <param name="pref">The preferences.</param>
        public void Set(string key, byte[] pref)
        {
            switch (key)
            {
                case "USER PREFERENCES":
                    // Here the MAC value comes from the shared StationInformation instance rather
                    // than the constructor's stationInformation.
                    ZenlaDex.Framework.UserPreferences.SetPreferencesMACAddress(ZenlaDex.Framework.StationInformation.Instance.GetMacAddress());
                    var _userService = new UserService();
                    try
                    {
                        // Null or empty input is ignored without error, leaving both the stored
                        // preferences and the cache unchanged.
                        if (pref != null && pref.Length > 0)
                        {
                            _userService.SaveThirdPartyPreferences(this.mPluginID, pref);
                            // The cache is updated only after the save returns, so a failed save
                            // leaves the previous cached bytes in place.
                            this.mPreferences = pref;
                        }
                    }
                    catch (Exception e)
                    {
                        // The failure is logged and then rethrown, so callers still receive the
                        // original exception.
                        ZenlaDex.Framework.ExceptionLogger.LogException(e,
                                                                      "Set: Writing " + this.mPluginID +
                                                                      " user configuration to the service failed", true);
                        throw;
                    }
                    break;
                default:
                    string ex = "ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration::Set():: An unsupported key of value: "
                                + key + " provided to the call.";
                    // Unlike Get, Set throws for an unsupported key without logging it first.
                    throw new NotSupportedException(ex);
            }
        }
    }
}
