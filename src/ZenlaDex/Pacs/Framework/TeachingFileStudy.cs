/*
 * Represents a PACS study that can also stand for a teaching-file folder entry. A null or empty
 * ItemRef marks the entry as a folder, which makes it non-displayable and makes equality use
 * FolderRef instead of ItemRef. Hashing uses only ItemRef, so every folder gets the same hash.
 * GlobalFolderId starts as a new instance, and its setter rejects null.
 */
using System;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Pacs.Framework
{
    [Serializable]
    public class TeachingFileStudy : PacsStudy, ITeachingFileItem
    {
        public const String ItemRefAttribute = "mitra_folder_item.item_ref";
        public const String FolderRefAttribute = "mitra_folder_item.folder_ref";
        public const String ItemNameAttribute = "mitra_folder_item.item_name";
        public const String ItemCommentsAttribute = "mitra_folder_item.tf_comment";
        public const String GlobalFolderIdAttribute = "GFID";

        private GlobalFolderId globalFolderId;

        public TeachingFileStudy()
            : base()
        {
            globalFolderId = new GlobalFolderId();
        }

        public override int GetHashCode()
        {
            // A null ItemRef hashes as the empty string, so folders and items with an empty
            // ItemRef all hash alike, which stays consistent with Equals.
            return (this.ItemRef ?? String.Empty).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            TeachingFileStudy other = obj as TeachingFileStudy;
            if (other != null)
            {
                // The other object's kind picks the rule: if it is an item, compare ItemRefs. Here
                // a folder with a null ItemRef versus an item with "A" gives false.
                if (!other.IsFolder)
                {
                    return (this.ItemRef == other.ItemRef);
                }
                else
                {
                    if (!this.IsFolder)
                    {
                        return (false);
                    }
                    else
                    {
                        // Only two folders compare by FolderRef.
                        return (FolderRef == other.FolderRef);
                    }
                }
            }
            // Objects that are not TeachingFileStudy fall back to the base comparison.
            return (base.Equals(obj));
        }
        
        public bool IsFolder
        {
            get { return string.IsNullOrEmpty(this.ItemRef);  }
        }

        public override bool IsDisplayable
        {
            get
            {
                // A folder is never shown, whatever the base study reports.
                return !IsFolder && base.IsDisplayable;
            }
        }

        public String ItemRef
        {
            get; set;
        }

        public String ItemComments
        {
            get; set;
        }

        public GlobalFolderId GlobalFolderId
        {
            get
            {
                return (this.globalFolderId);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("TeachingFileStudy", "globalFolderId cannot be null!");
                }

                this.globalFolderId = value;
            }
        }

        public String FolderRef
        {
            get; set;
        }

        public String ItemName
        {
            get; set;
        }
    }
}
