namespace ZenlaDex.Security.AccessControl
{
    /// <summary>
    /// The kinds of security function (per user, per study, per teaching folder); the values run
    /// from 0 as FunctionNameList indexes its catalogues by them.
    /// </summary>
    public enum FunctionType
    {
        User,
        Study,
        Teaching
    }
}
