namespace MetroIntelGenericUIFramework.Common.Utils
{
    /// <summary>
    /// Called by the list, tab and combo box controls with the newly selected item.
    /// </summary>
    /// <param name="item">The selected item.</param>
    public delegate void MouseDownDelegate(string item);

    /// <summary>
    /// Called by the menu list with the item to select.
    /// </summary>
    /// <param name="item">The item to select.</param>
    /// <returns>true to select the item; false to keep the previous selection.</returns>
    public delegate bool MenuItemClickDelegate(string item);
}

namespace MetroIntelGenericUIFramework.Common.Delegates
{
    /// <summary>
    /// Called by the headers with the index of the clicked menu item.
    /// </summary>
    /// <param name="index">The index of the clicked menu item.</param>
    /// <returns>true to show the item as the page title.</returns>
    public delegate bool MenuItemClickDelegate(int index);

    /// <summary>
    /// Called by a sub tab with its title when it is clicked.
    /// </summary>
    /// <param name="title">The title of the clicked sub tab.</param>
    public delegate void MouseClickDelegate(string title);
}
