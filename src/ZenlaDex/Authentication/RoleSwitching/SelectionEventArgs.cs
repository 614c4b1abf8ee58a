using System;

namespace ZenlaDex.Authentication.RoleSwitching
{
    /// <summary>
    /// Custom event args used when role and affiliation selection is made.
    /// </summary>
    public class SelectionEventArgs : EventArgs
    {
        /// <summary>
        /// Selected role.
        /// </summary>
        public string Role;

        /// <summary>
        /// Selected affiliation.
        /// </summary>
        public string Affiliation;
    }
}
