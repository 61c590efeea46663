/// <summary>
/// A purchase law screen location with no behavior beyond its LocationDefault base.
/// </summary>
public class PurchaseLaw : LocationDefault<PurchaseLaw>
{
}
