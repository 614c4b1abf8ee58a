namespace ZenlaDex.Framework.ExceptionHandling
{
    /// <summary>
    /// Delegate that contains code which may fail,
    /// for example making a remote call.
    /// </summary>
    public delegate void MethodWrapper(ref object[] args);
}
