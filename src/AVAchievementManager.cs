/*
 * Turns what the player does into achievement progress on the game services. The achievements
 * come from Keys (GameServices/Achievements), each counting one AchievementType. GetPoints counts
 * within one run: its progress is kept here, cleared by ResetOneRunAchievements when a run
 * starts, and its achievements are unlocked once the run's progress reaches their steps (an
 * unlock the service refuses, e.g. while signed out, is tried again on later progress). Every
 * other type counts over all runs: each bit of progress is passed on as an increment, and the
 * game service keeps the total and unlocks the achievement at its steps.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class AVAchievementManager
{
	private static AVAchievementManager m_Instance;

	private List<AVAchievementID> m_Achievements = new List<AVAchievementID>();
	private Dictionary<AVAchievementID.AchievementType, int> m_OneRunProgress = new Dictionary<AVAchievementID.AchievementType, int>();
	private List<AVAchievementID> m_Unlocked = new List<AVAchievementID>();

	public static AVAchievementManager Instance
	{
		get
		{
			if (AVAchievementManager.m_Instance == null)
			{
				AVAchievementManager.m_Instance = new AVAchievementManager();
			}
			return AVAchievementManager.m_Instance;
		}
	}

	private AVAchievementManager()
	{
		JArray achievementsList = PluginInterface.GetArray("GameServices/Achievements");
		foreach (JToken item in achievementsList.Children())
		{
			this.m_Achievements.Add(new AVAchievementID()
			{
				AndroidID = (string)item["AndroidID"],
				type = (AVAchievementID.AchievementType)Enum.Parse(typeof(AVAchievementID.AchievementType), (string)item["Type"]),
				steps = (int)item["Steps"]
			});
		}
	}

	public void AddProgressToAchievements(AVAchievementID.AchievementType type, int amount)
	{
		if (AVAchievementManager.IsOneRun(type))
		{
			int progress;
			this.m_OneRunProgress.TryGetValue(type, out progress);
			progress += amount;
			this.m_OneRunProgress[type] = progress;

			foreach (AVAchievementID achievement in this.m_Achievements)
			{
				if (achievement.type == type && progress >= achievement.steps && !this.m_Unlocked.Contains(achievement))
				{
					if (PluginInterface.GameServicesInstance.UnlockAchievement(achievement))
					{
						this.m_Unlocked.Add(achievement);
					}
				}
			}
		}
		else
		{
			foreach (AVAchievementID achievement in this.m_Achievements)
			{
				if (achievement.type == type)
				{
					PluginInterface.GameServicesInstance.IncrementAchievement(achievement, amount);
				}
			}
		}
	}

	public void ResetOneRunAchievements()
	{
		this.m_OneRunProgress.Clear();
	}

	private static bool IsOneRun(AVAchievementID.AchievementType type)
	{
		return type == AVAchievementID.AchievementType.GetPoints;
	}
}
