namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// This action is used to
    /// edit the permissions of a folder. The SetACL arguments are passed as command line.
    /// </summary>
    public class LimitFolderPermissions : SetPermissionsBase
    {
        /// <summary>
        /// Sets a read-and-execute entry, inherited by subfolders, for S-1-5-11 (Authenticated
        /// Users) and S-1-5-32-545 (BUILTIN\Users); the folder is quoted so paths with spaces still
        /// work.
        /// </summary>
        public LimitFolderPermissions(string aclLocation, string folder):
            base("Limit Folder Permissions on " + folder, aclLocation, 
                string.Concat("-on \"", folder, "\" -ot file -actn ace -ace \"n:S-1-5-11;p:read_ex;s:y;m:set;w:dacl\" -ace \"n:S-1-5-32-545;p:read_ex;s:y;m:set;w:dacl\""))
        { }
    }
}
