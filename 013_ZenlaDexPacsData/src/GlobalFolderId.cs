using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Identifies a teaching file folder across clusters: the folder ref is unique only together
    /// with the cluster id. Its string form (see ToString) is what the GLOBAL_FOLDER_ID column holds.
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
        /// Reads the string form written by ToString ("clusterId:folderRef").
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

        public override string ToString()
        {
            return clusterId + Separator + folderRef;
        }
    }
}
