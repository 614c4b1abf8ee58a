using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.TeachingFile
{
    /// <summary>
    /// A dictionary of treenodes that maps MITRA_FOLDERRow FOLDER_REFs and
    /// MITRA_FOLDER_ITEMRow ITEM_REFs to TreeNodes. The tednodes in the tree
    /// know the FOLDER_REF or ITEM_REF of their tag, but not the other way around.
    /// </summary>
    public class TreeMap
    {
        public const string ROOT_FOLDER_REF = "TEACHING FILE";
        private readonly Dictionary<string, TreeNode> folders = new Dictionary<string, TreeNode>();
        private readonly Dictionary<string, TreeNode> items = new Dictionary<string, TreeNode>();
        /// <summary>
        /// Maps a node's ImageIndex to the dictionary it belongs in: 0 for folders and 2 to 5 for items
        /// (an item's index changes while it is shown, unavailable or in progress).
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, TreeNode>> treeMapDictionaries;

        public TreeMap()
        {
            treeMapDictionaries = new Dictionary<int, Dictionary<string, TreeNode>>
                                      {
                                          { 0, folders}, 
                                          { 2, items},
                                          { 3, items},
                                          { 4, items},
                                          { 5, items}
                                      };
        }

        /// <summary>
        /// Write-only indexer. A node whose ImageIndex has no entry (1, or above 5) throws
        /// KeyNotFoundException; an existing key is overwritten.
        /// </summary>
        public TreeNode this[string key]
        {
            set
            {
                // mapping is based on imaheindex. 
                treeMapDictionaries[value.ImageIndex][key] = value;
            }
        }

        /// <summary>
        /// Yields all folders first, then all items, and enumerates lazily, so the map must not
        /// change while the caller iterates.
        /// </summary>
        public IEnumerable<TreeNode> Values
         {
             get
             {
                foreach (TreeNode item in folders.Values)
                {
                    yield return item;
                }

                foreach (TreeNode item in items.Values)
                {
                    yield return item;
                }
             }
         }

        public bool TryGetFolder(string folderRef, out TreeNode value)
        {
            return folders.TryGetValue(folderRef, out value);
        }

        public bool TryGetItem(string itemRef, out TreeNode value)
        {
            return items.TryGetValue(itemRef, out value);
        }

        public void Clear()
        {
            folders.Clear();
            items.Clear();
        }

        /// <summary>
        /// Picks the dictionary from the Tag row type, unlike the indexer, which uses ImageIndex.
        /// Item keys are the ITEM_REF formatted with the invariant culture, so callers adding items
        /// have to use the same format.
        /// </summary>
        public void Remove(TreeNode treeNode)
        {
             TeachingFileData.DALTALIA_FOLDERRow folderRow = treeNode.Tag as TeachingFileData.DALTALIA_FOLDERRow;
             if (folderRow != null)
             {
                 folders.Remove(folderRow.FOLDER_REF);
                 return;
             }

             TeachingFileData.DALTALIA_FOLDER_ITEMRow itemRow = treeNode.Tag as TeachingFileData.DALTALIA_FOLDER_ITEMRow;
             if (itemRow != null)
             {
                 items.Remove(itemRow.ITEM_REF.ToString(CultureInfo.InvariantCulture));
             }
        }
    }
}
