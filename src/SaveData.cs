/*
 * Keeps player progress and settings in PlayerPrefs behind static properties. Most properties read
 * or write PlayerPrefs on every access. Coins and game time are cached in static fields that load
 * on first get. The five tutorial flags are cached only once LoadTutorialValues runs, so their
 * getters return false until then. Only CurrentCharacter calls PlayerPrefs.Save itself.
 */
using UnityEngine;


public class SaveData : MonoBehaviour {
	
	/// <summary>
	/// The GameTime setter changes only this field, so a new value reaches PlayerPrefs only through
	/// SaveGameTime.
	/// </summary>
	static float m_GameTime;
	static bool loadedGameTime = false;

	#region Persistance
	public static string CurrentCharacter {
		set {
			PlayerPrefs.SetString("CurrentCharacter", value);
			PlayerPrefs.Save();
		}
		get {
			// Any id starting with "unlocked" counts as owned in CharacterUnlocked, so this
			// default needs no stored unlock flag.
			return PlayerPrefs.GetString("CurrentCharacter", "unlockeddefault");
		}
	}
		
	static int m_Coins;
	static bool m_LoadedCoins;
	public static int Coins {
		set {
			// A decrease is written at once through SaveCoins, while an increase only updates the
			// cache and needs a later SaveCoins to persist. Example: with 50 loaded, setting 30
			// stores 30; setting 80 leaves 50 stored.
			if(m_Coins > value) {
				m_Coins = value;
				SaveCoins();
			}
			else {
				m_Coins = value;
			}
		}
		get {
			if(!m_LoadedCoins) {
				m_Coins = PlayerPrefs.GetInt("Coins", 0);
				m_LoadedCoins = true;
			}
			return m_Coins;
		}
	}
	public static int TotalPlays {
		set {
			PlayerPrefs.SetInt("TotalPlays", value);
		}
		get {
			return PlayerPrefs.GetInt("TotalPlays", 0);
		}
	}
	public static int HTTPTotalPlays {
		set {
			PlayerPrefs.SetInt("HTTPTotalPlays", value);
		}
		get {
			return PlayerPrefs.GetInt("HTTPTotalPlays", 0);
		}
	}
	public static bool ShownHTTP {
		get {
			return PlayerPrefs.GetInt("ShownHTTP", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt("ShownHTTP", value ? 1 : 0);
		}
	}
	public static int BestScore {
		set {
			PlayerPrefs.SetInt("BestScore", value);
		}
		get {
			return PlayerPrefs.GetInt("BestScore", 0);
		}
	}
	public static int BestMedievalScore {
		set {
			PlayerPrefs.SetInt("BestMedievalScore", value);
		}
		get {
			return PlayerPrefs.GetInt("BestMedievalScore", 0);
		}
	}
	public static int BestCowScore {
		set {
			PlayerPrefs.SetInt("BestCowScore", value);
		}
		get {
			return PlayerPrefs.GetInt("BestCowScore", 0);
		}
	}
	public static int BestPumpkinScore {
		set {
			PlayerPrefs.SetInt("BestPumpkinScore", value);
		}
		get {
			return PlayerPrefs.GetInt("BestPumpkinScore", 0);
		}
	}
	public static int LastTryPanelPlays {
		set {
			PlayerPrefs.SetInt("LastTryPanelPlays", value);
		}
		get {
			return PlayerPrefs.GetInt("LastTryPanelPlays", 0);
		}
	}
	public static int LastBuyPanelPlays {
		set {
			PlayerPrefs.SetInt("LastBuyPanelPlays", value);
		}
		get {
			return PlayerPrefs.GetInt("LastBuyPanelPlays", 0);
		}
	}
	public static int LastVideoPlayCount {
		set {
			PlayerPrefs.SetInt("LastVideoPlayCount", value);
		}
		get {
			return PlayerPrefs.GetInt("LastVideoPlayCount", 0);
		}
	}
	public static float NextVideoTime {
		set {
			PlayerPrefs.SetFloat("lastVideoTime", value);
		}
		get {
			return PlayerPrefs.GetFloat("lastVideoTime", -20000f);
		}
	}
	public static float GameTime {
		set {
			m_GameTime = value;
		}
		get {
			if(!loadedGameTime) {
				loadedGameTime = true;
				m_GameTime = PlayerPrefs.GetFloat("GameTime", 0);
			}
			return m_GameTime;
		}
	}
	public static float LastTryTime {
		set {
			PlayerPrefs.SetFloat("LastTryTime", value);
		}
		get {
			return PlayerPrefs.GetFloat("LastTryTime", 0f);
		}
	}
	public static float LastBuyTime {
		set {
			PlayerPrefs.SetFloat("LastTryTime", value);
		}
		get {
			return PlayerPrefs.GetFloat("LastTryTime", 0f);
		}
	}
	/// <summary>
	/// Persists the in-memory value held by GameTime; a change to GameTime survives only if this
	/// runs afterwards.
	/// </summary>
	public static void SaveGameTime() {
		PlayerPrefs.SetFloat("GameTime", m_GameTime);	
	}
	/// <summary>
	/// Needed after any coin increase, because the Coins setter writes only on decreases.
	/// </summary>
	public static void SaveCoins () {
		PlayerPrefs.SetInt("Coins", m_Coins);
	}
	public static bool HighQuality {
		set {
			PlayerPrefs.SetInt("HighQuality", value? 1: 0);
		}
		get {
			// Defaults to true when never stored, unlike the other boolean settings here, which
			// default to false.
			return PlayerPrefs.GetInt("HighQuality", 1) == 1;
		}
	}
	public static bool Rated {
		set {
			PlayerPrefs.SetInt("Rated", value? 1: 0);
		}
		get {
			return PlayerPrefs.GetInt("Rated", 0) == 1;
		}
	}
	public static bool LeftHand {
		set {
			PlayerPrefs.SetInt("LeftHand", value? 1: 0);
		}
		get {
			return PlayerPrefs.GetInt("LeftHand", 0) == 1;
		}
	}
	public static bool Muted {
		set {
			PlayerPrefs.SetInt("Muted", value? 1: 0);
		}
		get {
			return PlayerPrefs.GetInt("Muted", 0) == 1;
		}
	}
	static bool m_DestroyBuildingTutorial;
	static bool m_TurnTutorial;
	static bool m_DestroyBuildingTutorial2;
	static bool m_RampageTutorial;
	static bool m_RearDamageTutorial;

	/// <summary>
	/// Must run before the tutorial getters are used, because they return only these cached fields.
	/// The setters write both PlayerPrefs and the cache, so both stay in step afterwards.
	/// </summary>
	public static void LoadTutorialValues() {
		m_DestroyBuildingTutorial = PlayerPrefs.GetInt("DestroyBuildingTutorial", 0) == 1;
		m_DestroyBuildingTutorial2 = PlayerPrefs.GetInt("DestroyBuildingTutorial2", 0) == 1;
		m_RampageTutorial = PlayerPrefs.GetInt("RampageTutorial", 0) == 1;
		m_RearDamageTutorial = PlayerPrefs.GetInt("RearDamageTutorial", 0) == 1;
		m_TurnTutorial = PlayerPrefs.GetInt("TurnTutorial", 0) == 1;
	}
	public static bool DestroyBuildingTutorial {
		get {
			return m_DestroyBuildingTutorial;
		}
		set {
			PlayerPrefs.SetInt("DestroyBuildingTutorial", value? 1: 0);
			m_DestroyBuildingTutorial = value;
		}
	}
	public static bool TurnTutorial {
		get {
			return m_TurnTutorial;
		}
		set {
			PlayerPrefs.SetInt("TurnTutorial", value? 1: 0);
			m_TurnTutorial = value;
		}
	}
	public static bool DestroyBuildingTutorial2 {
		get {
			return m_DestroyBuildingTutorial2;
		}
		set {
			PlayerPrefs.SetInt("DestroyBuildingTutorial2", value? 1: 0);
			m_DestroyBuildingTutorial2 = value;
		}
	}
	public static bool RampageTutorial {
		get {
			return m_RampageTutorial;
		}
		set {
			PlayerPrefs.SetInt("RampageTutorial", value? 1: 0);
			m_RampageTutorial = value;
		}
	}
	public static bool RearDamageTutorial {
		get {
			return m_RearDamageTutorial;
		}
		set {
			PlayerPrefs.SetInt("RearDamageTutorial", value? 1: 0);
			m_RearDamageTutorial = value;
		}
	}
	/// <summary>
	/// Ids beginning with "unlocked" are owned without any stored flag. Other ids look up the key
	/// "CharacterUnlocked" plus the id. A null id throws on StartsWith.
	/// </summary>
	public static bool CharacterUnlocked(string purchaseId) {
		if(purchaseId.StartsWith("unlocked"))
			return true;
		
		return PlayerPrefs.GetInt("CharacterUnlocked" + purchaseId, 0) == 1;
	}
	/// <summary>
	/// Returns false exactly once per Application.version. The first call stores the flag and
	/// reports not yet shown; later calls for the same version return true.
	/// </summary>
	public static bool ShownWhatsNew() {
		if(PlayerPrefs.GetInt("WhatsNew" + Application.version, 0) == 0) {
			PlayerPrefs.SetInt("WhatsNew" + Application.version, 1);
			return false;
		}
		return true;
	}
	/// <summary>
	/// Only the first unlock of an id sets the rate flag, logs analytics, raises the count and adds
	/// achievement progress. The stored flag is written on every call, so repeating the call
	/// changes nothing else.
	/// </summary>
	public static void UnlockCharacter(string purchaseId) {
		if(!CharacterUnlocked(purchaseId)) {
			GameData.ShowRate = true;
			Debug.Log("unlock new character");
			PluginInterface.GoogleAnalyticsInstance.LogEvent("Characters", "Character Unlocked", purchaseId, 0);
			// The count reads 1 when never stored, so the first bought character raises it to 2.
			CharactersUnlocked++;
			PluginInterface.GoogleAnalyticsInstance.LogEvent("Characters", "Amount Unlocked", "" + CharactersUnlocked, 0);
			AVAchievementManager.Instance.AddProgressToAchievements(
				AVAchievementID.AchievementType.UnlockCharacters, 1);
		}
		
		PlayerPrefs.SetInt("CharacterUnlocked" + purchaseId, 1);
	}
	public static int CharactersUnlocked {
		get {
			return PlayerPrefs.GetInt("CharactersUnlocked", 1);
		}
		set {
			PlayerPrefs.SetInt("CharactersUnlocked", value);
		}
	}
	public static int GiftCount {
		get {
			return PlayerPrefs.GetInt("GiftCount", 0);
		}
		set {
			PlayerPrefs.SetInt("GiftCount", value);
		}
	}
	#endregion
}
