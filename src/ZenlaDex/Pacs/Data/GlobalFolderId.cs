using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Identifies a teaching file folder across clusters: the folder ref is unique only together
    /// with the cluster id. Its string form (see ToString) is what the GLOBAL_FOLDER_ID column holds, with the
    /// user's rights on the folder as the server signs them in.
    /// </summary>
    [Serializable]
    public class GlobalFolderId
    {
        private const char Separator = ':';

        private string folderRef;
        private string clusterId;
        private string capability;

        public GlobalFolderId()
        {
        }

        /// <summary>
        /// Reads the string form written by ToString ("clusterId:folderRef", then ":capability" where the id has one).
        /// </summary>
        public GlobalFolderId(string text)
        {
            int index = text.IndexOf(Separator);
            if (index < 0)
            {
                folderRef = text;
            }
            else
            {
                clusterId = text.Substring(0, index);
                folderRef = text.Substring(index + 1);
                index = folderRef.IndexOf(Separator);
                if (index >= 0)
                {
                    capability = folderRef.Substring(index + 1);
                    folderRef = folderRef.Substring(0, index);
                }
            }
        }

        public string FolderRef
        {
            get { return folderRef; }
            set { folderRef = value; }
        }

        public string ClusterId
        {
            get { return clusterId; }
            set { clusterId = value; }
        }

        /// <summary>
        /// The encoded capability (base64 bit mask) the user has on this folder.
        /// </summary>
        public string Capability
        {
            get { return capability; }
            set { capability = value; }
        }

        /// <summary>
        /// The id and the user's rights on the folder (a base64 capability holds no separator), so a folder row keeps both.
        /// </summary>
        public override string ToString()
        {
            return clusterId + Separator + folderRef + (string.IsNullOrEmpty(capability) ? "" : Separator + capability);
        }
    }
}
