namespace ZenlaDex.Framework
{
    public class InitLayoutEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// Create new instance of objet
        /// </summary>
        public InitLayoutEventArgs()
            : base("InitLayoutEvent")
        {
        }
    }
}
