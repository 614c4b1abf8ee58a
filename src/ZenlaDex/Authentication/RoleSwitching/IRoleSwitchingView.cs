using System.Collections.Generic;

namespace ZenlaDex.Authentication.RoleSwitching
{
    /// <summary>
    /// Method(s) called when a role and affiliation have been selected to login or cancel dialogs.
    /// </summary>
    /// <param name="sender">IRoleSwitchingView that raised selection event.</param>
    /// <param name="arguments">Selected arguments.</param>
    public delegate void RoleAndAffiliationSelectedDelegate(object sender, SelectionEventArgs arguments);

    /// <summary>
    /// Defines required methods for role switching dialogs.
    /// </summary>
    public interface IRoleSwitchingView
    {
        /// <summary>
        /// Raised when a role and affiliation have been selected to login or cancel dialogs.
        /// </summary>
        event RoleAndAffiliationSelectedDelegate RoleAndAffiliationSelected;

        /// <summary>
        /// Populates the roles list box
        /// </summary>
        /// <param name="roles">Available roles to populate.</param>
        void PopulateRoles(IEnumerable<string> roles);

        /// <summary>
        /// Populates the affiliations list box
        /// </summary>
        /// <param name="affiliations">Available affiliations to populate.</param>
        void PopulateAffiliations(IEnumerable<string> affiliations);

        /// <summary>
        /// Shows the role switching dialog.
        /// </summary>
        void Show();

        /// <summary>
        /// Closes the role switching dialog.
        /// </summary>
        void Close();

        /// <summary>
        /// Initializes the view.
        /// </summary>
        /// <remarks>Must call this method prior to use.</remarks>
        /// <returns>Whether successful.</returns>
        bool Initialize();

        /// <summary>
        /// Shuts down the view.
        /// </summary>
        /// <remarks>Must call this method to remove event handlers from subscribing objects and finish updates.</remarks>
        void ShutDown();
    }
}
