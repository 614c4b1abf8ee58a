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
        // Names the installer's command line uses (CommandLineWrapper): Unknown for a code it does
        // not know, and the product's own user login and the Windows (Active Directory) login.
        Unknown,
        InformationSystems = Impax,
        ActiveDirectory = Windows
    }
}
