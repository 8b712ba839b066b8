namespace App.Controller.Shop
{
    /// <summary>
    /// The shop's age check before a payment, a child of the shop dialog.
    /// </summary>
    public class AgeVerificationDialogController : DialogController
    {
    }
}
