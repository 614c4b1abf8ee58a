/*
 * Holds the data for one permission in plain get/set properties, and adds identity and ordering
 * rules so instances can sit in hashed collections and sorted lists. Two permissions are equal
 * when their Name values match, whatever their ID, GUID, data source or owning role, and the hash
 * code is taken from the same Name so the two rules agree. Sorting compares the Name text through
 * ToString, and Clone builds a new instance that copies the fields one by one.
 */
using System;
using ZenlaDex.Security;
using ZenlaDex.Security.AccessControl.Data;
using System.Collections;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Model for a permission.
    /// </summary>
    [Serializable()]
    public class Permission : ICloneable, IComparable
    {
        private String dataSrcName;
        private int id;
        private String name;
        private Boolean inherited;
        private String displayedByRole;
        private FunctionType functionType;
        private PermissionType permissionType;
        private String ownedByRole;
        private String ownedByRoleName;
        private String ownedByRoleGUID;
        private String lastValidName;
        private String validationMessage;  
        private String guid;
        private bool isLinked;
        private int colour;
        private ArrayList linkedRoles;
        private int level;

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public ArrayList LinkedRoles
        {
            get { return linkedRoles; }
            set { linkedRoles = value; }
        }

        public bool IsLinked
        {
            get { return isLinked; }
            set { isLinked = value; }
        }

        public int Colour
        {
            get { return colour; }
            set { colour = value; }
        }

        public String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public Boolean Inherited
        {
            get
            {
                return this.inherited;
            }
            set
            {
                this.inherited = value;
            }
        }

        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Compares Name alone, so two permissions with different IDs, GUIDs or data sources but
        /// the same name count as equal. A null obj or an object of another type gives false. Two
        /// permissions whose names are both null are also equal, because string == treats two nulls
        /// as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Permission))
            {
                return false;
            }
            Permission p = obj as Permission;
            return (this.Name == p.Name);
        }

        /// <summary>
        /// Returns 0 for a null name, which keeps it in step with Equals, where every null-named
        /// permission is equal to every other. Changing Name after the instance is added to a
        /// hashed collection changes its hash, so lookups will no longer find it.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.Name == null)
            {
                return 0;
            }
            return this.Name.GetHashCode();
        }

        /// <summary>
        /// Returns Name, which may be null; CompareTo relies on this text for ordering.
        /// </summary>
        public override String ToString()
        {
            return this.Name;
        }

        public String DisplayedByRole
        {
            get
            {
                return displayedByRole;
            }
            set
            {
                this.displayedByRole = value;
            }
        }

        public String DataSrcName
        {
            get
            {
                return dataSrcName;
            }
            set
            {
                this.dataSrcName = value;
            }
        }

        public String OwnedByRole
        {
            get
            {
                return this.ownedByRole;
            }
            set
            {
                this.ownedByRole = value;
            }
        }

        public String OwnedByRoleName
        {
            get
            {
                return this.ownedByRoleName;
            }
            set
            {
                this.ownedByRoleName = value;
            }
        }

        public PermissionType PermissionType
        {
            get
            {
                return permissionType;
            }
            set
            {
                this.permissionType = value;
            }
        }

        public FunctionType FunctionType
        {
            get
            {
                return functionType;
            }
            set
            {
                this.functionType = value;
            }
        }

        /// <summary>
        /// IClonable implementation.
        /// </summary>
        /// <returns>The clone.</returns>
        public object Clone()
        {
            // Each field is copied through its property setter. A field added to the class later
            // has to be copied here as well, or clones will silently lose its value.
            Permission p = new Permission();
            p.DisplayedByRole = this.displayedByRole;
            p.FunctionType = this.functionType;
            p.Inherited = this.inherited;
            p.Name = this.name;
            p.PermissionType = this.permissionType;
            p.DataSrcName = this.dataSrcName;
            p.ID = this.id;
            p.OwnedByRole = this.ownedByRole;
            p.OwnedByRoleName = this.ownedByRoleName;
            p.LastValidName = this.lastValidName;
            p.ValidationMessage = this.validationMessage;
            p.GUID = this.guid;
            p.Colour = this.colour;
            p.OwnedByRoleGUID = this.ownedByRoleGUID;
            p.Level = this.level;
            // The link state (IsLinked, LinkedRoles) is not copied: it comes from the roles that
            // hold the permission when they load, and a copy pasted as a new permission has none.
            return p;
        }

        /// <summary>
        /// Uses a culture-sensitive comparison of the two ToString results, so obj does not have to
        /// be a Permission. obj must not be null, because obj.ToString() is called on it directly.
        /// String.Compare sorts a null name before any non-null one; for example, a permission with
        /// a null name compared with one named "Edit" gives a negative result.
        /// </summary>
        public int CompareTo(object obj)
        {
            return String.Compare(ToString(), obj.ToString());
        }

        public String LastValidName
        {
            get { return lastValidName; }
            set { lastValidName = value; }
        }

        public String ValidationMessage
        {
            get { return validationMessage; }
            set { validationMessage = value; }
        }

        public String GUID
        {
            get { return guid; }
            set { guid = value; }
        }

        public String OwnedByRoleGUID
        {
            get { return ownedByRoleGUID; }
            set { ownedByRoleGUID = value; }
        }
    }
}
