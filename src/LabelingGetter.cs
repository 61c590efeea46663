/*
 * Reads the display settings of battle labels (damage and heal numbers) from Labelingsetting rows,
 * one row per type name. Every getter falls back to a fixed default, so a missing row, an empty
 * column or a malformed vector never throws here.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 戦闘ラベル(ダメージ・回復の数字)の表示設定の取得。行は Labelingsetting、キーは BouceType の名前
/// ("Damage", "Heal" …)。ベクトルの列は "x,y,z" の文字列
/// </summary>
public class LabelingGetter
{
	/// <summary>敵・味方へのダメージ/回復の数字の書式</summary>
	public static string add_damage_string_forenemy { get { return Common("add_damage_string_forenemy", "{0}"); } }
	public static string add_damage_string_forplayer { get { return Common("add_damage_string_forplayer", "{0}"); } }
	public static string add_heal_string_forenemy { get { return Common("add_heal_string_forenemy", "+{0}"); } }
	public static string add_heal_string_forplayer { get { return Common("add_heal_string_forplayer", "+{0}"); } }

	/// <summary>ラベルを出す高さ(キャラクタ足元から)</summary>
	public static float fixity_height
	{
		get
		{
			float h;
			// The invariant culture makes "3.5" parse the same on every device locale. Text that
			// does not parse gives 3.
			return float.TryParse(Common("fixity_height", "3"), NumberStyles.Float, CultureInfo.InvariantCulture, out h) ? h : 3f;
		}
	}

	public static float rand_positionX(string type) { return Row(type).rand_positionX; }
	public static float rand_positionY(string type) { return Row(type).rand_positionY; }
	public static Vector3 offset_position_base(string type) { return Vec(Row(type).offset_position_base, Vector3.zero); }
	/// <summary>x: 出る時間、y: 止まる時間、z: 消える時間</summary>
	public static Vector3 movetime(string type) { return Vec(Row(type).movetime, new Vector3(0.2f, 0.5f, 0.2f)); }
	public static Vector3 to_position(string type) { return Vec(Row(type).to_position, Vector3.zero); }
	public static Vector3 from_position(string type) { return Vec(Row(type).from_position, Vector3.zero); }
	public static Vector3 to_scale(string type) { return Vec(Row(type).to_scale, Vector3.one); }
	public static Vector3 from_scale(string type) { return Vec(Row(type).from_scale, Vector3.one); }
	public static Vector3 label_scale(string type) { return Vec(Row(type).label_scale, Vector3.one); }
	public static string label_string(string type) { return Row(type).label_string ?? string.Empty; }

	/// <summary>跳ね方(UITweener.Method の名前、無ければ Linear)</summary>
	public static UITweener.Method bounces(string type)
	{
		string name = Row(type).bounces;
		// An empty or unknown name gives Linear rather than letting Enum.Parse throw.
		if (string.IsNullOrEmpty(name) || !System.Enum.IsDefined(typeof(UITweener.Method), name)) return UITweener.Method.Linear;
		return (UITweener.Method)System.Enum.Parse(typeof(UITweener.Method), name);
	}

	private static Labelingsetting Row(string type)
	{
		// A missing row becomes an empty Labelingsetting. Its null strings then take each Vec
		// default, and its number columns read as their defaults.
		return ISettingGetter<Labelingsetting>.table(type) ?? new Labelingsetting();
	}

	/// <summary>共通の行("common")の label_string 列から設定値を読む。無ければ既定値</summary>
	private static string Common(string key, string def)
	{
		Labelingsetting row = ISettingGetter<Labelingsetting>.table(key);
		// The key itself names the row, and the value sits in that row's label_string. A missing
		// row or an empty value gives def.
		return row != null && !string.IsNullOrEmpty(row.label_string) ? row.label_string : def;
	}

	private static Vector3 Vec(string text, Vector3 def)
	{
		if (string.IsNullOrEmpty(text)) return def;
		string[] p = text.Split(',');
		float x, y, z;
		// Exactly three numbers are needed: "0,1.5,0" gives (0, 1.5, 0), while "1,2" or "1,a,2"
		// gives def.
		if (p.Length != 3 || !float.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y) || !float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z)) return def;
		return new Vector3(x, y, z);
	}
}
