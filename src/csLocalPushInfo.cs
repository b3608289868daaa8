using System;
using System.Collections.Generic;

/// <summary>
/// One local push reminder: its id, title and message, and when it fires (seconds since the Unix
/// epoch; 0 means it has no date).
/// </summary>
public class csLocalPushInfo
{
	public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public int idx;
	public string title;
	public string message;
	private long _fireTime;

	public csLocalPushInfo(Dictionary<string, string> row)
	{
		idx = csAssistFunc.ToInt(row["idx"]);
		title = row["title"];
		message = row["message"];
		long.TryParse(row["fire_time"], out _fireTime);
	}

	// The phone's local time of the reminder; UNIX_EPOCH when it has no date.
	public DateTime FireDateTime()
	{
		if (_fireTime == 0)
			return UNIX_EPOCH;
		return UNIX_EPOCH.AddSeconds(_fireTime).ToLocalTime();
	}
}
