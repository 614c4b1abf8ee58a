namespace ZenlaDex.PACS.Client.Setup
{
    /// <summary>
    /// Any value other than Windows or SmartCard is written as "Basic".
    /// </summary>
    public enum AuthenticationType
    {
        Impax,
        Windows,
        SmartCard,
        // not know, and the product's own user login and the Windows (Active Directory) login.
        Unknown,
    }
}
