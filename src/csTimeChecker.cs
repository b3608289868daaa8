using System;
using System.Globalization;

/// <summary>
/// Dates as the game writes them ("yyyy/MM/dd HH:mm:ss") and the phone's own clock.
/// </summary>
public class csTimeChecker
{
	private const string kDATE_FORMAT = "yyyy/MM/dd HH:mm:ss";

	private static csTimeChecker _instance;

	public static csTimeChecker getInstance
	{
		get
		{
			if (_instance == null)
				_instance = new csTimeChecker();
			return _instance;
		}
	}

	public DateTime getDeviceDate()
	{
		return DateTime.Now;
	}

	public static string ConvertDateTimeToStr(DateTime date)
	{
		return date.ToString(kDATE_FORMAT, CultureInfo.InvariantCulture);
	}

	// A date the server sent, moved on by some hours; an unreadable date gives null (no reminder).
	public static string GetDateTimeAddHour(string dateTime, int hour)
	{
		DateTime date;
		if (!DateTime.TryParseExact(dateTime, kDATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			return null;
		return ConvertDateTimeToStr(date.AddHours(hour));
	}
}
