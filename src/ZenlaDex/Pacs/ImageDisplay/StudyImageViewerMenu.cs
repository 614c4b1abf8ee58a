using System.Collections;
using System.Windows.Forms;
using ZenlaDex.Pacs.ImageDisplay.Menu;
using ZenlaDex.Pacs.ImageDisplay;
using System;
using System.Drawing;

namespace ZenlaDex.Pacs.ImageDisplay
{
   /// <summary>
    /// The StudyImageViewerMenuFactory class handles creation of 
    /// StudyImageViewerMenu.
    /// </summary>
    public class StudyImageViewerMenuFactory : IMenuFactory
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StudyImageViewerMenuFactory(Control v)
        {
			// The list only tracks menus this factory created; ClearMenus and DestroyMenu remove
			// them from it.
			menuList = new ArrayList();
            view = v;
        }

        /// <summary>
        /// Cleanup. Clears the list of menus stored.
        /// </summary>
        public void ClearMenus()
        {
            // ClearMenus empties the list but does not hide the menus it held.
            if(menuList != null)
            {
                // Empty the list.
                menuList.Clear();
            }
        }

        /// <summary>
        /// This method destroys the menu, which has been created.
        /// </summary>
        /// <param name="menu">Menu object, which needs to be destroyed.</param>
        public void DestroyMenu(IMenu menu)
        {
            // Check whether the menu list is empty or not.
            if(menuList.Count > 0)
            {
                // Remove the menu object from the list.
                menuList.Remove(menu);
            }

            // Release the popup control held by the menu.
            IDisposable disposable = menu as IDisposable;
            if(disposable != null)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// This method creates a new menu.
        /// </summary>
        /// <param name="command">Callback function for
        /// menu command handling.</param>
        /// <returns>Object to the newly created menu.</returns>
        public IMenu CreateMenu(IMenuCommand command)
        {
            // Every created menu is shown on the same view and placed at the mouse position when
            // it is built, not when it is shown.
            IMenu menu;

            // Create a new instance of a menu.
            menu = new StudyImageViewerMenu(view, command);

            // Add the menu created to the list of menu objects.
            menuList.Add(menu);

            // Return the object to the newly created menu.
            return menu;
        }

        /// <summary>
        /// Holds the menus created by this factory.
        /// </summary>
        private ArrayList menuList;

        /// <summary>
        /// The control the menus are shown on.
        /// </summary>
        private Control view;
    }

    /// <summary>
    /// The StudyImageViewerMenu class implements
    /// the interface to the PopupMenu control.
    /// It provides function for creating menu with
    /// menu items and also showing the menu control.
    /// </summary>
    public class StudyImageViewerMenu : IMenu, IDisposable
    {
        /// <summary>
        /// Disposes the popup menu control and removes it from its parent.
        /// </summary>
        public void Dispose()
        {
            if(this.mainMenu != null)
            {
                mainMenu.Dispose();
                mainMenu = null;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public StudyImageViewerMenu(Control parent, IMenuCommand command)
        {
            // Create a new instance of the the PopupMenu control.
            mainMenu = new ZenlaDex.Pacs.ImageDisplay.Menu.DisplayPopupMenu();

            // Set the parent of the menu instance to the parent control passed to
            // the function.
            mainMenu.Parent = parent;

            // Set the location of the menu.
            mainMenu.Location = System.Windows.Forms.Control.MousePosition;

			// The callback may be null; item clicks are then ignored.
			this.commandCallback = command;
        }

        /// <summary>
        /// This method appends a menu item to the menu.
        /// </summary>
        /// <param name="itemText">Menu item text.</param>
        /// <param name="menuId">Menu item identifier.</param>
        /// <param name="itemToolTip">Tool tip text for the menu item.</param>
        /// <param name="bitmapIdentifer">Bitmap to be used for the menu item.</param>
        public void AppendItem(string itemText, int menuId, string itemToolTip, string bitmapIdentifer)
        {
            // Each item's Index holds the caller's menu id, which is what the click handler later
            // passes back to ItemSelected, so ids must be unique per menu for a click to be told
            // apart.
            if(this.mainMenu != null)
            {
                // Create a new instance of a menu item.
                DisplayMenuItem item = new DisplayMenuItem();

                // Set the properties of the menu item.
                // Set the text
                item.Text = itemText;

                // Set the identifier
                item.Index = menuId;

                // Set the tool tip text for this menu item.
                item.ToolTipText = itemToolTip;

                // The image of the menu item doesn't need to be inverted. Hence set
                // the invert property to false.
                item.InvertImage = false;

                // Set the image for the menu item.
                if (!string.IsNullOrEmpty(bitmapIdentifer))
                {
                    // Cyan is passed as the transparency key colour, the same one ScopeState uses
                    // for its bitmaps; an empty or null identifier leaves the item without an
                    // image.
                    item.Image = BitmapResourceProvider.Instance.GetBitmap(bitmapIdentifer,
                                                                    (int)Color.Cyan.R,
                                                                    (int)Color.Cyan.G,
                                                                    (int)Color.Cyan.B);
                }
                // Subscribe to the Click event handler for the menu item.
                item.Click += new System.EventHandler(item_clicked);

                // Add the menu item to the menu's item collection.
                mainMenu.MenuItems.Add(item);
            }
        }

        /// <summary>
        /// This method clears all the menu item in the menu.
        /// </summary>
        public void ClearMenu()
        {
            // Clears all menu items from the menu.
            if(this.mainMenu != null)
            {
                // Clearing removes items from the menu but does not unhook their Click handlers.
                mainMenu.MenuItems.Clear();
            }
        }

        /// <summary>
        /// This method shows the menu control.
        /// </summary>
        public void Show()
        {
            // Show the popup menu. Set the popup menu location.
            if(this.mainMenu != null)
            {
                // Shows at the location captured in the constructor or set by Move, not at the
                // current mouse position.
                mainMenu.ShowPopup(mainMenu.Location);
            }
        }

        /// <summary>
        /// This method hides the menu control.
        /// </summary>
        public void Hide()
        {
            // Hide the popup menu.
            if(this.mainMenu != null)
            {
                mainMenu.Hide();
            }
        }

        /// <summary>
        /// This method moves the menu display location.
        /// </summary>
        /// <param name="x">The x coordinate of the menu.</param>
        /// <param name="y">The y coordinate of the menu.</param>
        public void Move(int x, int y)
        {
            // Set the bounds of the menu control.
            if(this.mainMenu != null)
            {
                mainMenu.SetBounds(x, y, mainMenu.Width(), mainMenu.Height());
            }
        }

        /// <summary>
        /// This method is an event handler for the click event for the menu item.
        /// </summary>
        /// <param name="sender">Object generating the event, invoking the event handler.</param>
        /// <param name="e">EventArgs class specific data passed to the event handler function.</param>
        private void item_clicked(object sender, System.EventArgs e)
        {
            // Cast the object sending the event back to DisplayMenuItem control type.
            DisplayMenuItem item = sender as DisplayMenuItem;

            // Check if the callback function and the Menu item control is valid.
            if(this.commandCallback != null && item != null)
            {
                // Execute the call back function to handle the menu command.
                this.commandCallback.ItemSelected(item.Index);
            }
        }

        /// <summary>
        /// Holds the PopupMenu class object.
        /// It is used to create menu with menu items.
        /// </summary>
        private ZenlaDex.Pacs.ImageDisplay.Menu.DisplayPopupMenu mainMenu;

        /// <summary>
        /// Holds the call back function for menu command handling.
        /// </summary>
        private IMenuCommand commandCallback;
    }
}
