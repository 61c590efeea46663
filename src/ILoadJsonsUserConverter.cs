using LitJson;

/// <summary>
/// Conversion helpers for table fields that are stored as text or doubles.
/// </summary>
public class ILoadJsonsUserConverter
{
    
	/// <param name="value">value.</param>
	public static float ParseFloat(double value){ return (float)(value); }
	/// <summary>
	/// Uses the invariant culture, so the decimal separator is a dot on every device, and bad
	/// text throws.
	/// </summary>
	public static float ParseFloat(string value){ return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
	public static UITweener.Method ParseTweener(string value){ return MyRefretion.convertUITweenerMethod (value); }
	public static iTween.EaseType ParseTweeneri(string value){ return MyRefretion.convertiTweenEaseType (value); }
	public static UnityEngine.Vector3 ParseVector3(string value){ return MyRefretion.convertVector3 (value); }
	public static UnityEngine.Color ParseColor(string value){ return MyRefretion.convertColor (value); }


}
