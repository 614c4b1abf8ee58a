namespace ZenlaDex.Threading
{
    /// <summary>
    /// The argument handed to the work and the result it leaves.
    /// </summary>
    public class DoWorkEventArgs : System.ComponentModel.CancelEventArgs
    {
        public DoWorkEventArgs(object argument)
        {
            Argument = argument;
        }

        public object Argument { get; private set; }

        public object Result { get; set; }
    }
}
