namespace ZenlaDex.Pacs.ImageDisplay
{
    using ZenlaDex.Framework;
    using ZenlaDex.Client.Core.Data;

    /// <summary>
    /// Declaration of OnClaimOrUnclaim delegate
    /// </summary>
    public delegate void ClaimOrUnclaimDelegate(object sender, ClaimOrUnclaimStudiesEventArgs args);
}
