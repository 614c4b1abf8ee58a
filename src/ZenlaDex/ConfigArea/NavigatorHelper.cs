using System;
using ZenlaDex.User.Data;
using ZenlaDex.ConfigArea;

namespace ZenlaDex.ConfigArea 
{
    public class NavigatorHelper
    {
        /// <summary>
        /// Get the object name (the dnType is trt)
        /// </summary>
        /// <param name="row">The resource object: user, workgroup,...</param>
        /// <returns></returns>
        public static string GetName(Object row)
        {
            string rtn = "";
            if (row == null) return "";
            // The checks are not exclusive; if several types matched, the last match would win.
            // Unknown types and null give "".
            if (row is RoleData.UserRow)
                rtn = ((RoleData.UserRow)row).Name.ToString();
            if (row is UserData.UserRow)
                rtn = ((UserData.UserRow)row).Name.ToString();
            if (row is RoleData.UserProfileRow)
                rtn = ((RoleData.UserProfileRow)row).Name.ToString();
            if (row is RoleData.RoleRow)
                rtn = ((RoleData.RoleRow)row).Name.ToString();

            return rtn;
        }

        /// <summary>
        /// Get the object DN (the DnType is ldap)
        /// </summary>
        /// <param name="row">The resource object: user, workgroup,...</param>
        /// <returns></returns>
        public static string GetDN(Object row)
        {
            string rtn = "";
            if (row == null) return "";
            // Same type order and fallback as GetName, but reads DataSrcName instead of Name.
            if (row is RoleData.UserRow)
                rtn = ((RoleData.UserRow)row).DataSrcName.ToString();
            if (row is UserData.UserRow)
                rtn = ((UserData.UserRow)row).DataSrcName.ToString();
            if (row is RoleData.UserProfileRow)
                rtn = ((RoleData.UserProfileRow)row).DataSrcName.ToString();
            if (row is RoleData.RoleRow)
                rtn = ((RoleData.RoleRow)row).DataSrcName.ToString();

            return rtn;
        }
    }

}
