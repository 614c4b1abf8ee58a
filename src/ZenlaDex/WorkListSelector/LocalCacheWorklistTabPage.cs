/*
 * Local-cache variant of the standard worklist tab. Initialize sets its title, tab type, control
 * names and permission check. Each sticky setting (tree width, name-column width, sort order and
 * sort column) is read from and written to user preferences under keys ending in LocalCache, which
 * keeps it apart from the other tabs.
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
    internal class LocalCacheWorklistTabPage : StandardWorklistTabPage
    {

        #region abstract methods
        public override void Initialize()
        {
            Title = LR.GetString("LR_LOCAL_CACHE_WORKLISTS");

            ValidateUserPermissions = true;
            TabType = TabTypes.LocalCache;

            Name = "LocalCacheWorklistTabPage";
            grid.Name = "localCacheWorklistGrid";
            // Set after Name so that the tree is tagged with this tab's name.
            filterTree.Tag = Name;

            // get the sticky splitter width
            filterTree.Width = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "LocalCacheLocalCacheWorklistTreeWidth", true, filterTree.Width);

            // The New button's visibility is reset from IsAuthorizedForNew only when the user
            // lacks the user-management right; otherwise the base setting stands.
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

            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortOrderLocalCache", sortOrder.ToString(), false);
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortColumnLocalCache", column.ToString(), false);
        }

        protected override void SetColumnSize(int width)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogColumnWidthLocalCache", width.ToString(), false);
        }

        protected override void SetStickyColumnSettings()
        {
            // Falls back to the column's current width when nothing is stored.
            int nColumnWidth = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogColumnWidthLocalCache", false, grid.Cols[ColumnName].Width);

            // A value of -1 sizes the column to its caption text plus 20 pixels; for example, a
            // caption measuring 60 gives a width of 80.
            if (nColumnWidth == -1)
            {
                grid.Cols[ColumnName].Width = TextRenderer.MeasureText(grid.Cols[ColumnName].Caption, this.Font).Width;
                grid.Cols[ColumnName].Width += 20;
            }
            else
            {
                grid.Cols[ColumnName].Width = nColumnWidth;
            }

            // When no values are stored, the grid sorts descending on column 2.
            int nSortOrder = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortOrderLocalCache", false, (int)SortFlags.Descending);
            int nSortColumn = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortColumnLocalCache", false, 2);
            grid.Sort((SortFlags)nSortOrder, nSortColumn);
        }

        protected override void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "LocalCacheLocalCacheWorklistTreeWidth", filterTree.Width.ToString(), true);
        }
    }
}
