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
        // The installer's command line (CommandLineWrapper) gives Unknown for an -auth code it does not know.
        Unknown,
    }
}
