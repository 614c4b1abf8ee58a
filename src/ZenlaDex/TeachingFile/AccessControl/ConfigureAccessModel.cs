/*
 * Holds the access settings for one teaching-file folder: the roles that can be chosen, the
 * folder's permission entries and an owner id. Refresh loads roles only while none are held, then
 * always reloads permissions from the XML that TeachingFileAgent returns. Each successful load
 * raises its event with null args. Save writes Folder and every access into one folder XML
 * document, sends it with the owner id, and replaces Folder with the id the agent returns. Folder
 * must be set before RetrieveAccess or Save.
 */
using System;

using ZenlaDex.Pacs.Data;
using System.Xml;
using ZenlaDex.TeachingFile.ServiceAgents;
using ZenlaDex.User.Data;
using log4net;
using System.IO;


namespace ZenlaDex.TeachingFile.AccessControl
{
    internal class ConfigureAccessModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ConfigureAccessModel));
        const string ROOT_XML_NODE_NAME = "folder";
        const string CLUSTER_NODE_NAME = "clusterid";
        const string FOLDER_NODE_NAME = "folderid";
        public delegate void RefreshedHandler(ConfigureAccessModel sender, EventArgs args);

        public event RefreshedHandler RolesRefreshed;

        public event RefreshedHandler SecurityRefreshed;

        public ConfigureAccessModel()
        {
        }

        public ConfigureAccessModel(GlobalFolderId startingFolder)
        {
            Folder = startingFolder;
        }

        /// <summary>
        /// Stays null until RetrieveAccess or the setter runs; while null, Save writes no
        /// permission elements.
        /// </summary>
        private AccessCollection accesses = null;
        public AccessCollection Accesses
        {
            get
            {
                return accesses;
            }
            set
            { accesses = value; }
        }

        /// <summary>
        /// Stays null until RetrieveRoles succeeds, which is how Refresh fetches roles only once.
        /// </summary>
        private RoleCollection roles;
        public RoleCollection Roles
        {
            get
            {
                return roles;
            }
        }

        private GlobalFolderId folder;
        public GlobalFolderId Folder
        {
            get { return folder; }
            set { folder = value; }
        }


        private string ownerID;
        public string OwnerID
        {
            get { return ownerID; }
            set { ownerID = value; }
        }



        public void RetrieveRoles()
        {
            try
            {
                RoleConfigAgent agent = new RoleConfigAgent();
                RoleData data = agent.GetRoles();

                roles = RoleCollection.FromRoleData(data);

                // Raised only after roles is assigned; on any exception the error is logged and
                // rethrown, so no event fires.
                if (null != RolesRefreshed)
                    RolesRefreshed(this, null);
            }
            catch (Exception exc)
            {
                log.Error("Exception occured retrieving roles.  Reason: " + exc.Message);
                throw;
            }
        }



        public void RetrieveAccess()
        {
            try
            {
                string aclStr = TeachingFileAgent.RetrieveRoleAccess(Folder, OwnerID);
                XmlDocument folderXmlDoc = new XmlDocument();
                folderXmlDoc.LoadXml(aclStr);

                // Selects permissions only under the matching folder, e.g. ClusterId "c1" and
                // FolderRef "f9" give "//folder[clusterid='c1' and  folderid='f9']/permission".
                string folderidpath = "[clusterid='" + Folder.ClusterId + "' and  folderid='" + Folder.FolderRef + "']";
                XmlNodeList permissions = folderXmlDoc.SelectNodes("//folder" + folderidpath + "/permission");

                // A new collection replaces the old one, so earlier entries are dropped even when
                // no node matches.
                accesses = new AccessCollection();

                AbstractAccess acc;
                foreach (XmlNode node in permissions)
                {
                    acc = AbstractAccess.FromXml(node.OuterXml);
                    // Nodes for which FromXml returns null are skipped.
                    if (null != acc)
                        accesses.Add(acc);
                }

                if (null != SecurityRefreshed)
                    SecurityRefreshed(this, null);
            }
            catch (Exception exc)
            {
                log.Error("Exception occured retrieving security settings for folder " + Folder + ".  Reason: " + exc.Message);
                throw;
            }
        }

        public void Refresh()
        {
            if (Roles == null)
                RetrieveRoles();

            // Runs on every Refresh, even when roles were already loaded.
            RetrieveAccess();
        }

        public void Save()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(sw);

            writer.WriteStartDocument();
            writer.WriteStartElement(ROOT_XML_NODE_NAME);

            writer.WriteStartElement(CLUSTER_NODE_NAME);
            writer.WriteString(Folder.ClusterId);
            writer.WriteEndElement();

            writer.WriteStartElement(FOLDER_NODE_NAME);
            writer.WriteString(Folder.FolderRef);
            writer.WriteEndElement();

            if (null != Accesses)
            {
                foreach (AbstractAccess access in Accesses.Values)
                {
                    // Each access writes its own elements inside the folder element, after
                    // clusterid and folderid.
                    access.AppendXml(ref writer);
                }
            }

            writer.WriteEndElement(); //folder node
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
            string aclTmp = sw.ToString();

            // Sends the fields directly; the folder id returned by the agent becomes the new
            // Folder.
            folder = TeachingFileAgent.SaveRoleAccess(ownerID, aclTmp);
        }
    }
}
