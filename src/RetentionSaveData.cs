/*
 * When the free gift that brings a player back is next due. Nothing in the game records when a
 * gift was last given, so the next one is due one gift interval (a day) after now; MenuManager
 * asks when the app is paused, to time the "Free Gift" notification.
 */
using System;

public class RetentionSaveData
{
	private const double HOURS_BETWEEN_GIFTS = 24.0;

	public static DateTime GetNextGiftTime()
	{
		return DateTime.Now.AddHours(HOURS_BETWEEN_GIFTS);
	}
}
