namespace ZenlaDex.DirectoryServices.Linq
{
    /// <summary>
    /// How deep an LDAP search reaches below its search base (the LDAP scope values).
    /// </summary>
    public enum SearchScope
    {
        Base = 0,
        OneLevel = 1,
        Subtree = 2,
    }
}
