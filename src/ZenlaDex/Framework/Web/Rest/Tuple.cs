namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// A pair of values, set through First and Second.
    /// </summary>
    internal class Tuple<T1, T2>
    {
        public T1 First { get; set; }

        public T2 Second { get; set; }
    }
}
