namespace App.Controller.Shop
{
    /// <summary>
    /// The shop's own buy dialog, a child of the shop dialog.
    /// </summary>
    public class ShopBuyDialogController : DialogController
    {
    }
}
