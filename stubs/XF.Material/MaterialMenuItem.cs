// Stand-in for the XF.Material package (not served here): the menu item and result types the
// product research view model names.
namespace XF.Material.Forms.Models
{
    public class MaterialMenuItem
    {
        public string Image { get; set; }
    }

    public class MaterialMenuResult
    {
    }
}
