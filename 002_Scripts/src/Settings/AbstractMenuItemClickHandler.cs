using UnityEngine;

namespace Settings
{
    /// <summary>
    /// Handler for when a menu item within this menu is clicked.
    /// </summary>
    public abstract class AbstractMenuItemClickHandler : MonoBehaviour
    {
        /// <summary>
        /// Callback for when a menu item has been clicked.
        /// </summary>
        /// <param name="itemClicked">The IMenuItem behaviour that received the click event.</param>
        public abstract void MenuItemClicked(IMenuItem itemClicked);
    }
}
