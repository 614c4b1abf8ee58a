/*
 * Reuses the column selector to offer search fields: after the base setup it clears the autosize
 * hint, swaps in the search-criteria drag hint, and labels only the PACS grid, leaving column 0
 * untitled.
 */
using System.ComponentModel;
using ZenlaDex.LanguageResources;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.ColumnSelector
{
    [DesignerCategory("UserControl")]
    public class FinderCustomizeView : ColumnSelectorView
    {
        public override bool Initialize()
        {
            base.Initialize();
            this.autoSizeTooltip = "";
            this.columnTooltip = LR.GetString("LR_CLICK_AND_DRAG_TO_SEARCH_CRITERIA");
            return true;
        }

        public override void SetColumnHeaders()
        {
            pacsGrid[0, 0] = "";
            pacsGrid[0, 1] = LR.GetString("LR_AVAILABLE_DATA_FIELDS");
            pacsGrid.AutoSizeCols(0);
        }
    }
}
