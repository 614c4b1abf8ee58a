/*
 * Holds a numeric folder item reference together with a cluster identifier in one serializable
 * object; both properties read and write their backing fields with no validation.
 */
using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Object for storing unique folderitem ref
    /// </summary>
    [Serializable]
    public class GlobalFolderItemId
    {
        private long folderItemRef;
        private string clusterId;

        public long FolderItemRef
        {
            get
            {
                return folderItemRef;
            }
            set
            {
                folderItemRef = value;
            }
        }

        public string ClusterId
        {
            get { return clusterId; }
            set { clusterId = value; }
        }
    }
    
}
