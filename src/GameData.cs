/*
 * Static state read and written across the game: spawn flags, scores, threat, rampage and trial
 * settings, and the player's health. GameController copies the character's traits into it and
 * resets per-run values on each SetUp.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
	public static bool IsWebDistro;

	public static bool CompileForAmazon = false;

	public static float threatLevel = 0f;

	public static bool invincible = false;

	public static float playerMaxHealth = 1f;

	private static float m_playerHealth = 1f;

	public static bool CanSpawnCows = false;

	public static bool CanSpawnXmas = false;

	public static bool CanSpawnPumpkins = false;

	public static bool LoadedInters = false;

	public static bool CoinDoubler = false;

	public static bool IsPaused = false;

	public static bool InTrial = false;

	public static bool ShowRate = false;

	public static int TrialCount = 0;

	/// <summary>
	/// Character id used instead of the saved one while InTrial is true.
	/// </summary>
	public static string TrialCharacter = "unlockeddefault";

	public static bool HitFromBehind = false;

	public static int score = 0;

	public static int cowScore = 0;

    public static int pumpkinScore = 0;

    public static bool destroyedBuilding = false;

	public static Vector3 lastCollisionPosition = Vector3.zero;

	public static int rampageValue = 0;

	public static int rampageLimit = 0;

	public static bool inRampage = false;

	public static float rampageTime = 0f;

	public static float rampageDuration;

	public static int ToShowBottomBar = 0;

	public static int ToShowMiddleBar = 0;

	/// <summary>
	/// Writes are dropped during a rampage. While invincible, any value not above the current
	/// health is also dropped, so healing still applies. A pain sound plays only when health drops
	/// but stays above zero.
	/// </summary>
	public static float playerHealth
	{
		get
		{
			return GameData.m_playerHealth;
		}
		set
		{
			if (GameData.inRampage)
			{
				return;
			}
			if (GameData.invincible && value <= GameData.m_playerHealth)
			{
				return;
			}
			if (value > 0f && value < GameData.m_playerHealth)
			{
				AudioManager.Instance.PlaySound(AudioManager.Instance.painSound, false, 1f);
			}
			GameData.m_playerHealth = value;
		}
	}
	/// <summary>
	/// True only when the stored flag is exactly 1; a missing key reads as 0.
	/// </summary>
	public static bool MadeAnIAP
    {
		get {
            return PlayerPrefs.GetInt("AVMadePurchase", 0) == 1;
        }
    }
}
