/// <summary>
/// Loads the PurchaseSetting table of the purchase screen.
/// </summary>
public class LoadJsons_PurchaseSetting : ILoadJsonUserDefault<PurchaseSetting>
{
}
