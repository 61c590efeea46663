using System;
using System.Globalization;

/// <summary>
/// A date as the server sends it: {"date":"2014-11-07 00:00:00.000000","timezone_type":3,
/// "timezone":"Asia/Tokyo"} (Japan time), with the time passed since it and left until it.
/// </summary>
public class MyDateTime
{
	public string date { get; set; }
	public int timezone_type { get; set; }
	public string timezone { get; set; }

	static readonly TimeSpan JST = TimeSpan.FromHours(9);

	/// <summary>The date in Japan time.</summary>
	public DateTime GetJstTime()
	{
		DateTime d;
		string[] formats = { "yyyy-MM-dd HH:mm:ss.ffffff", "yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd HH:mm:ss" };
		if (date == null || !DateTime.TryParseExact(date.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return DateTime.MinValue;
		return d;
	}

	/// <summary>A time in Japan time: one without a kind is taken as the server's (Japan) time already.</summary>
	public static DateTime GetJstTime(DateTime time)
	{
		if (time.Kind == DateTimeKind.Unspecified) return time;
		return DateTime.SpecifyKind(time.ToUniversalTime() + JST, DateTimeKind.Unspecified);
	}

	static DateTime nowJst { get { return DateTime.UtcNow + JST; } }

	/// <summary>Time since the date (negative while it is still ahead).</summary>
	public TimeSpan elapsedTime { get { return nowJst - GetJstTime(); } }

	/// <summary>Time until the date (negative once it has passed).</summary>
	public TimeSpan remainTime { get { return GetJstTime() - nowJst; } }

	public override string ToString() { return date; }
}
