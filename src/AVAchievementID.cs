/*
 * One achievement of the game services: its id on the Android service, what the player does to
 * earn it (type) and how much of that it takes (steps). AVAchievementManager reads the list from
 * Keys (GameServices/Achievements).
 */

public class AVAchievementID
{
	/// <summary>
	/// What a player's progress is counted in. Vehicles name theirs in their serialised
	/// achievementType; a vehicle that names none counts as a car.
	/// </summary>
	public enum AchievementType
	{
		DestroyCars,
		DestroyMilitaryVehicles,
		DestroyHelicopters,
		GetPoints,
		UnlockCharacters
	}

	public string AndroidID;
	public AchievementType type;
	public int steps;
}

