using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.Pacs.ImageDisplay.Menu
{
    /// <summary>
    /// Collection class to store set of DisplayMenuItem objects. This class wrap a list and extends
    /// API such that when items are added / removed / cleared, the item list notify other interested 
    /// code. 
    /// 
    /// E.g. The DisplayMenuView needs to observe any display menu item changes. This pattern for passing 
    /// around collection object with observation extension makes dynamic menu work easier.
    /// </summary>
    public class DisplayMenuItemCollection : IEnumerable
    {
        /// <summary>
        /// Raised with the collection itself on add, clear and whenever an item's visibility
        /// changes. There is no remove, so only these paths fire it.
        /// </summary>
        public event ItemListChangedHandler itemListChanged; 
        private readonly List<DisplayMenuItem> collection = new List<DisplayMenuItem>();
        private readonly EventHandler itemVisibilityHandler;

        public DisplayMenuItemCollection()
        {
            // One shared delegate instance is kept so that Clear can unsubscribe with the same
            // instance that Add subscribed.
            EventHandler itemVisibilityHandler = (sender, e) =>
            {
                if (itemListChanged != null)
                    itemListChanged(this);
            };
            this.itemVisibilityHandler = itemVisibilityHandler;
        }

        public void Add(DisplayMenuItem item)
        {
            collection.Add(item);
            // Adding the same item twice stores it twice and subscribes twice, so each visibility
            // change then fires two notifications.
            item.VisibleChanged += itemVisibilityHandler;
            if (itemListChanged != null)
                itemListChanged(this);
        }

        public bool Contains(DisplayMenuItem item)
        {
            return collection.Contains(item);
        }

        /// <summary>
        /// Owns the items: they are unsubscribed, their submenus are emptied and they are disposed.
        /// Callers must not reuse an item after Clear.
        /// </summary>
        public void Clear()
        {
            foreach (var item in collection)
            {
                item.VisibleChanged -= itemVisibilityHandler;
                item.MenuItems.Clear();
                item.Dispose();
            }
            collection.Clear();
            if (itemListChanged != null)
                itemListChanged(this);
        }

        public int Count
        {
            get { return collection.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return collection.GetEnumerator();
        }
    }
}
