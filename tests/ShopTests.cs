// J8 hatch, J9 character select, J10 buy, J11 bought character, J12 try, and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the menus through Do commands, then reads SaveData and GameData directly to
/// check what a press changed.
/// </summary>
public class ShopTests : MenuGame
{
	/// <summary>
	/// The ids the first two hatches must come from, checked before later hatches are allowed to
	/// draw from the wider hatchable pool.
	/// </summary>
	private static readonly string[] Starters = { Sku("lizardgreen"), Sku("wolfblue"), Sku("aligatorgreen"), Sku("shrimp") };

	// Hatches one egg from the game-over screen and goes back to it; answers the character hatched.
	private PlayerController Hatch()
	{
		Do("press HatchBtn");
		Do("press EggBtn");
		Do("wait 1");
		// The hatched character is found by its shown name, so the first character with a matching
		// name is the one returned.
		PlayerController hatched = Characters().First(c => c.characterName == TextOf("HatchNameTxt"));
		Assert.Equal(hatched.GetRarity(), TextOf("RarityTxt"));
		Assert.Equal(hatched.characterSelectLines[0], TextOf("HatchLine1"));
		return hatched;
	}

	[Fact]
	public void HatchSpendsCoinsUnlocksAndPlaysTheNewCharacter()
	{
		Home();
		// One hatch costs 100 coins, so 150 leaves the 50 checked after the egg opens.
		SaveData.Coins = 150;
		Play();
		Die();
		Do("press HatchBtn");
		Assert.True(Shows("HatchPanel") && !Shows("GameOver"));
		Do("press EggBtn");
		Do("wait 1");
		Assert.Equal(50, SaveData.Coins);
		string id = Characters().First(c => c.characterName == TextOf("HatchNameTxt")).unlockReferenceName;
		Assert.True(SaveData.CharacterUnlocked(id));
		Do("press HatchPlayBtn");
		Assert.True(Shows("StartScreen"));
		Assert.Equal(id, Monster().unlockReferenceName);
	}

	[Fact]
	public void HatchGivesStartersFirstThenWeightedHatchablesNotYetOwned()
	{
		Home();
		SaveData.Coins = 1000;
		Play();
		Die();
		// The second slot is filled only after Back, which checks that a hatch also works when
		// started again from the game-over screen.
		List<PlayerController> got = new List<PlayerController> { Hatch(), null };
		Do("press HatchBackBtn");
		Assert.True(Shows("GameOver"));
		got[1] = Hatch();
		Assert.All(got, c => Assert.Contains(c.unlockReferenceName, Starters));
		// Each further hatch must be new, hatchable and not legendary; the loop stops once more
		// than six characters are owned.
		while (SaveData.CharactersUnlocked <= 6)
		{
			Do("press HatchBackBtn");
			PlayerController c = Hatch();
			Assert.DoesNotContain(c, got);
			Assert.True(c.hatchable && c.rarity != PlayerController.Rarity.LEGENDARY);
			got.Add(c);
		}
		// Every hatch, the first two included, costs 100: five hatches would leave 1000 - 500 =
		// 500.
		Assert.Equal(1000 - 100 * got.Count, SaveData.Coins);
	}

	[Fact]
	public void CharacterSelectListsByRarityShowsPriceOfLockedAndPlaysUnlocked()
	{
		Home();
		string owned = Starters[0];
		SaveData.UnlockCharacter(owned);
		Do("press CharacterBtn");
		Assert.True(Shows("CharacterSelect") && Shows("SmashBtn"));
		Assert.Equal(Characters()[0].characterName, TextOf("CharacterNameTxt"));
		// The first character that is not special, has a price and is not yet owned.
		PlayerController locked = Characters().First(c => !c.isInSpecial && c.IAPDetails.price != null && !SaveData.CharacterUnlocked(c.unlockReferenceName));
		// The tab button name comes from the rarity's enum name, so LEGENDARY becomes
		// LegendaryBtn.
		Do("press " + locked.rarity.ToString()[0] + locked.rarity.ToString().Substring(1).ToLower() + "Btn");
		Do("press " + Object.FindObjectsOfType<LanrotiaCharacterButton>().First(b => b.monster == locked).name);
		Assert.True(Shows("BuyCharacterBtn") && !Shows("SmashBtn"));
		Assert.Equal(locked.IAPDetails.price, TextOf("CostTxt"));
		Do("press LeftArrowBtn");
		Do("press LegendaryBtn");
		Assert.True(Shows("SpecialButtons") && !Shows("NormalButtons"));
		Do("press CommonBtn");
		// This press assumes the owned starter is listed under the Common tab.
		Do("press " + Object.FindObjectsOfType<LanrotiaCharacterButton>().First(b => b.monster.unlockReferenceName == owned).name);
		Do("press SmashBtn");
		Assert.True(Shows("StartScreen"));
		Assert.Equal(owned, SaveData.CurrentCharacter);
		Assert.Equal(owned, Monster().unlockReferenceName);
	}

	[Fact]
	public void BuyingIsUnpaidUntilTheStoreDeliversThenTheBoughtScreenUnlocksBoth()
	{
		Home();
		// This prefers a character that also unlocks others; the fallback may have none, and then
		// the alsoUnlocks checks pass on an empty list.
		PlayerController pc = Characters().FirstOrDefault(c => c.alsoUnlocks.Length > 0 && !c.isInSpecial && c.IAPDetails.price != null) ?? Characters().First(c => c.IAPDetails.price != null);
		Do("press CharacterBtn");
		Do("press " + pc.rarity.ToString()[0] + pc.rarity.ToString().Substring(1).ToLower() + "Btn");
		Do("press " + Object.FindObjectsOfType<LanrotiaCharacterButton>().First(b => b.monster == pc).name);
		Do("press BuyCharacterBtn");
		// Pressing Buy only starts the purchase, so nothing is unlocked or recorded yet.
		Assert.False(SaveData.CharacterUnlocked(pc.unlockReferenceName));
		Assert.False(GameData.MadeAnIAP);

		// The store delivers the purchase, as the native plug-in sends it.
		Object.FindObjectOfType<OpenIABEventManager>().SendMessage("OnPurchaseSucceeded", "{\"sku\":\"" + pc.IAPDetails.name + "\"}");
		// Delivery by sku unlocks the character and each entry of alsoUnlocks.
		Assert.True(SaveData.CharacterUnlocked(pc.unlockReferenceName));
		Assert.All(pc.alsoUnlocks, c => Assert.True(SaveData.CharacterUnlocked(c.unlockReferenceName)));
		Assert.True(GameData.MadeAnIAP && pc.IAPDetails.HasBeenPurchased());
		Assert.True(Shows("BoughtCharacterScreen"));
		Do("press BoughtEggBtn");
		Do("wait 1");
		// Only the first extra is named: with extras B and C the text is "A & B", and with none
		// just "A".
		Assert.Equal(pc.characterName + string.Concat(pc.alsoUnlocks.Take(1).Select(c => " & " + c.characterName)), TextOf("BoughtNameTxt"));
		Assert.Equal(pc.characterSelectLines[0], TextOf("BoughtLine1"));
		Do("press BoughtPlayBtn");
		Assert.True(Shows("StartScreen"));
		Assert.Equal(pc.unlockReferenceName, Monster().unlockReferenceName);
	}

	[Fact]
	public void TryingACharacterPlaysItThreeRunsThenOffersItForSale()
	{
		Home();
		Do("press TryBtn");
		Assert.True(Shows("Try1Btn") && Shows("Try2Btn"));
		Do("press Try1Btn");
		string tried = GameData.TrialCharacter;
		Assert.False(SaveData.CharacterUnlocked(tried));
		// The buy offer must stay hidden after runs one and two and appear only after the third
		// death.
		for (int run = 1; run <= 3; run++)
		{
			Assert.Equal(tried, Monster().unlockReferenceName);
			Play();
			Die();
			Assert.Equal(run == 3, Shows("BuyPanel"));
			// StartsWith allows the buy text to carry more after the character's name.
			if (run == 3) Assert.StartsWith(Characters().First(c => c.unlockReferenceName == tried).characterName, TextOf("BuyNameTxt"));
			Do("press GameOverHomeBtn");
		}
		// Leaving after the third run ends the trial and puts the monster back to the default id.
		Assert.False(GameData.InTrial);
		Assert.Equal("unlockeddefault", Monster().unlockReferenceName);
	}
}
