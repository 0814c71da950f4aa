/*
 * Names the drawer menu's choices and the toolbar's single item.
 */
namespace TormeVia.Models.Enum
{
    public enum SideNavigationEnums
    {
        Dashboard,
        Product_Research,
        Competitor_Research,
        Logout
    }

    public enum ToolbarItemEnum
    {
        EBAY_VIEW
    }
}
