namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// A REST operation called with all its arguments in one array; returns its result boxed, or
    /// null for a void operation.
    /// </summary>
    public delegate object RestDynamicDelegate(object[] args);
}
