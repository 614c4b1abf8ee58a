namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Result codes of the user administration service's directory queries; other codes (for
    /// example -20 and -21, too many results) come back as their number.
    /// </summary>
    public enum ReturnCodes
    {
        SQL_SUCCESS = 0
    }
}
