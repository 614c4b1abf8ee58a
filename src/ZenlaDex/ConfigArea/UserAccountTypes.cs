namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Kinds of user accounts; a user row's Type holds the name.
    /// </summary>
    public enum UserAccountTypes
    {
        InternalAccount,
        Enterprise,
        RIS,
        NTS
    }
}
