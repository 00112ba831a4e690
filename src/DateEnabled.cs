/*
 * Keeps a GameObject active only during a yearly window. The window starts on day startDate.x of
 * month startDate.y and lasts duration days. Both this year's window and last year's are checked,
 * so windows that cross New Year still count.
 */
using System;
using UnityEngine;

public class DateEnabled : MonoBehaviour
{
	public Vector2 startDate;

	public int duration = 1;

	private void Awake()
	{
		if (!DateEnabled.IsOnPeriod(this.startDate, this.duration))
		{
			base.gameObject.SetActive(false);
		}
	}

	public static bool IsOnPeriod(Vector2 startDate, int duration)
	{
		DateTime now = DateTime.Now;
		// A day and month that form no date in the given year, such as 29 February in a non-leap
		// year, make this constructor throw.
		DateTime t = new DateTime(now.Year, (int)startDate.y, (int)startDate.x);
		DateTime t2 = new DateTime(now.Year - 1, (int)startDate.y, (int)startDate.x);
		DateTime d = t.AddDays((double)duration);
		DateTime d2 = t2.AddDays((double)duration);
		// The comparisons are strict, so exactly midnight on the start day falls outside. Example:
		// start (20, 12) with duration 20 on 5 January tests last year's 20 December to 9 January,
		// which matches.
		return (now.Ticks > t.Ticks && now.Ticks < d.Ticks) || (now.Ticks > t2.Ticks && now.Ticks < d2.Ticks);
	}

	public int DaysRemaining()
	{
		if (DateEnabled.IsOnPeriod(this.startDate, this.duration))
		{
			DateTime now = DateTime.Now;
			DateTime t = new DateTime(now.Year, (int)this.startDate.y, (int)this.startDate.x);
			DateTime t2 = new DateTime(now.Year - 1, (int)this.startDate.y, (int)this.startDate.x);
			// Example: start (20, 12) with duration 20 at noon on 5 January ends on 9 January at
			// 00:00, which is 3.5 days away; the cast truncates this to 3.
			DateTime d = t2.AddDays((double)this.duration);
			if (now.Ticks > t.Ticks)
			{
				d = t.AddDays((double)this.duration);
			}
			return (int)(d - now).TotalDays;
		}
		return 0;
	}
}
