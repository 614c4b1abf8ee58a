namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Wizard Stop Exception.
    /// </summary>
    public class WizardStopException : System.Exception
    {
        /// <summary>
        /// Instantiate WizardStopException
        /// </summary>
        public WizardStopException()
        {
        }
    }
}
