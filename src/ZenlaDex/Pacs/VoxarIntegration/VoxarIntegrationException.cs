/*
 * Exception for the Voxar integration whose Silent flag, set once by either constructor, tells
 * handlers whether to show its message to the user.
 */
using System;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    internal class VoxarIntegrationException : Exception
    {
        private bool m_silent;

        /// <summary>
        /// Inticates if message should be shown to user or not.
        /// </summary>
        public bool Silent
        {
            get { return m_silent; }
        }

        public VoxarIntegrationException(string message, bool silent)
            : base(message)
        {
            m_silent = silent;
        }

        public VoxarIntegrationException(string message, Exception innerException, bool silent)
            : base(message, innerException)
        {
            m_silent = silent;
        }
    }
}
