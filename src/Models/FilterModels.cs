/*
 * Filter option rows and menu entries that the pages bind to. Each CheckableModel subclass pairs a
 * display text with a code and gets a checked state whose Icon name follows it. ToolbarItemModel
 * does the same with a background colour. Nothing here unchecks the other rows of a list, so
 * keeping a single choice falls to the code that sets IsChecked.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TormeVia.Models
{
    /// <summary>
    /// A row of a single-choice filter list: its Icon follows IsChecked.
    /// </summary>
    public abstract class CheckableModel : INotifyPropertyChanged
    {
        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // Icon is computed, so its change must be announced with IsChecked, or bound
                // images would keep the old picture. Setting the same value still raises both
                // notices.
                OnPropertyChanged();
                OnPropertyChanged(nameof(Icon));
            }
        }

        public string Icon => IsChecked ? "checked" : "unchecked";

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public class SaleDateRangeModel : CheckableModel
    {
        public string DateRange { get; set; }
        public string DateRangeCode { get; set; }
    }

    /// <summary>
    /// Adds no members to SaleDateRangeModel.
    /// </summary>
    public class SaleDateRangeAliExpressModel : SaleDateRangeModel
    {
    }

    public class ShippingLocationList : CheckableModel
    {
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
    }

    public class ListingTypeModel : CheckableModel
    {
        public string ListingType { get; set; }
        public string ListingTypeCode { get; set; }
    }

    public class CondtionModel : CheckableModel
    {
        public string Condtion { get; set; }
        public string CondtionCode { get; set; }
    }

    public class ShippingTypeModel : CheckableModel
    {
        public string ShippingType { get; set; }
        public string ShippingTypeCode { get; set; }
    }

    /// <summary>
    /// Has no members.
    /// </summary>
    public class CompetitorToolbarPopupModel
    {
    }

    /// <summary>
    /// Unlike the rows above, this is a BindableObject and uses its OnPropertyChanged.
    /// </summary>
    public class ToolbarItemModel : BindableObject
    {
        private bool _isSelected;

        public string ItemIcon { get; set; }
        public Enum.ToolbarItemEnum ToolItem { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
                // ItemBG is computed, so announcing it here is what repaints a selected item light
                // gray and others white.
                OnPropertyChanged(nameof(ItemBG));
            }
        }

        public Color ItemBG => IsSelected ? Color.LightGray : Color.White;
    }

    /// <summary>
    /// A drawer menu entry: its label, an image name, which menu choice it is, and the command a
    /// tap runs.
    /// </summary>
    public class DrawerPageItem
    {
        public string drawerpage_gridlabel { get; set; }
        public string drawerpage_gridimage { get; set; }
        public Enum.SideNavigationEnums NavigationType { get; set; }
        public System.Windows.Input.ICommand Grid_ItemTapCommand { get; set; }
    }
}
