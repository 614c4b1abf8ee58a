using System;
using System.Collections;

using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Called when a workList menu item is selected.
    /// Allows specification of the menu item ID and the list of selected items.
    /// </summary>
    public class WorklistMenuSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// List of itemized selected
        /// </summary>
        public ArrayList ItemList { get; set; }

        /// <summary>
        /// The selected menu item
        /// </summary>
        public WorkListMenuItemSelections MenuItemSelection { get; set; }

        /// <summary>
        /// Any additional information with the selections
        /// </summary>
        public string Data { get; set; }

        public bool AccelerateViewing { get; set; }

        /// <summary>
        /// AccelerateViewing defaults to false.
        /// </summary>
        public WorklistMenuSelectionEventArgs(ArrayList list, WorkListMenuItemSelections item, string data)
            : this(list, item, data, false)
        {
        }

        public WorklistMenuSelectionEventArgs(ArrayList list, WorkListMenuItemSelections item, string data, bool accelerateViewing)
        {
            ItemList = list;
            MenuItemSelection = item;
            Data = data;
            AccelerateViewing = accelerateViewing;
        }
    }
}
