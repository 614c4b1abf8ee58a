/*
 * Pulls the leading role value out of a comma-separated DN string.
 */
namespace ZenlaDex.User.Data
{
  public static class RoleUtilities
  {
    public static string GetRoleSubString(string roleDn)
    {
      if (string.IsNullOrEmpty(roleDn))
      {
        return null;
      }

      var splits = roleDn.Split(new[] { ',' });
      // "cn=Admin,ou=Roles" yields "Admin"; a first part under three characters throws.
      var roleSubString = splits[0].Substring(3);
      return roleSubString;
    }
  }
}
