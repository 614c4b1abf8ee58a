/*
 * Personal worklist tab built on the standard worklist tab. Initialize sets its title, tab type,
 * control names and permission check. Its tree width, name-column width and sort settings are
 * restored from and saved to user preferences under keys ending in User, separate from the other
 * tabs' keys.
 */
using System;
using System.Data;
using System.Drawing;

using System.Windows.Forms;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.WorkListSelector
{
    internal class UserWorklistTabPage : StandardWorklistTabPage
    {

        #region abstract methods
        public override void Initialize()
        {
            Title = LR.GetString("LR_PERSONAL_WORKLISTS");

            ValidateUserPermissions = true;
            TabType = TabTypes.Personal;

            Name = "UserWorklistTabPage";
            grid.Name = "userWorklistGrid";
            // Uses Name, so it must follow the Name assignment.
            filterTree.Tag = Name;

            // get the sticky splitter width
            filterTree.Width = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "UserWorklistTreeWidth", true, filterTree.Width);

            // Only users without the user-management right have New reset from IsAuthorizedForNew;
            // for other users the base visibility stays.
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
            {
                // turn off the new button
                newButton.Visible = IsAuthorizedForNew;
            }
        }
        #endregion abstract methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void SetColumnSorting(int sortOrder, int column)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortOrderUser", sortOrder.ToString(), false);
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortColumnUser", column.ToString(), false);
        }

        protected override void SetColumnSize(int width)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogColumnWidthUser", width.ToString(), false);
        }

        protected override void SetStickyColumnSettings()
        {
            // The current column width is the fallback when no width is stored.
            int nColumnWidth = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogColumnWidthUser", false, grid.Cols[ColumnName].Width);

            // A value of -1 fits the column to the measured caption width plus a 20-pixel margin.
            if (nColumnWidth == -1)
            {
                grid.Cols[ColumnName].Width = TextRenderer.MeasureText(grid.Cols[ColumnName].Caption, this.Font).Width;
                grid.Cols[ColumnName].Width += 20;
            }
            else 
            {
                grid.Cols[ColumnName].Width = nColumnWidth;
            }

            // When nothing is stored, the grid sorts descending on column 2.
            int nSortOrder = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortOrderUser", false, (int)SortFlags.Descending);
            int nSortColumn = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortColumnUser", false, 2);
            grid.Sort((SortFlags)nSortOrder, nSortColumn);
        }

        protected override void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Saved on every splitter move and read back by Initialize.
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "UserWorklistTreeWidth", filterTree.Width.ToString(), true);
        }
    }
}
