/// <summary>
/// One home banner (API GetBannerList): its picture (sprite Image of atlas Atlas in asset bundle
/// Bundle) and where a tap leads. type "game" opens the lobby state named by State, type
/// "landing" opens the page State in the banner landing window; a banner without State is not shown.
/// </summary>
public class BannerList : ISetting
{
	public int bannerId { get; set; }
	public string type { get; set; }
	public string State { get; set; }
	public string Bundle { get; set; }
	public string Atlas { get; set; }
	public string Image { get; set; }
}
