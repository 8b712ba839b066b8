/*
 * String constants for product kind values, one for each kind of purchase.
 */
namespace Sollevik
{
  public class ProductType
  {
    public const string Consumable = "consumable";
    public const string NonConsumable = "non-consumable";
    public const string Subscription = "subscription";
  }
}
