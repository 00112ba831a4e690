// The menus of GameScene (and of the Amazon flavour's GameSceneAmazonOld, which adds an
// AmazonPurchaser): one canvas with the MenuManager and every screen it switches between (start,
// loading, HUD, pause, settings, game over, character select, bought character), the panels the
// screens open (hatch, buy, try, what's new, promo, house ad), the message box and the consent
// form. Every button is wired to the handler its screen defines and named for the host's `press`.
// Art is blank placeholders.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every builder here hangs its screen off the one canvas made in Build and takes the GameWorld
/// built before it, so the screens can hold references into the world and its GameController; Build
/// returns the MenuManager, which GameScene hands to GamePortals.
/// </summary>
public static class GameUi
{
	/// <summary>
	/// The order of steps carries references forward: the HUD comes before the start screen
	/// (start.hud), the start screen before character select (jawz and gran are copied from it),
	/// pause before settings (settings reuses pause's audio listener), and the money text and house
	/// ad before the screens that receive them. Reordering these would hand a screen a null
	/// reference.
	/// </summary>
	public static MenuManager Build(GameWorld world, bool amazon)
	{
		GameController gc = world.controller;
		// The root canvas; every screen, panel, message box and consent form below is parented
		// under it or under one of its children.
		Transform canvas = Kit.UiObj("Canvas", null).transform;
		MenuManager menus = Kit.Obj("MenuManager").AddComponent<MenuManager>();
		menus.gameController = gc;
		menus.gameRoot = world.gameRoot;
		// The money text's parent, MoneyHolder, is what character select later gets as
		// moneyHolder, reached through moneyTxt.transform.parent.
		menus.moneyTxt = Kit.Tmp("MoneyTxt", Kit.UiObj("MoneyHolder", canvas).transform, "0");
		// Serialised, so never null; the portals (GamePortals) listen to them.
		menus.GameStart = new UnityEvent();
		menus.GameOver = new UnityEvent();
		// One pair of radio sprites is shared by the pause and settings screens for their toggle
		// buttons.
		Sprite radio = Kit.Sprite("radiobutton"), radioPressed = Kit.Sprite("radiobuttonPressed");
		// Built first and inactive, because both the settings screen (httpHouseAd) and the hatch
		// panel (houseAd) point at this same object.
		GameObject houseAd = Popup("HouseAdPanel", canvas, "HouseAdCloseBtn");

		// The chained assignment puts the same HUD instance in the controller, the MenuManager and
		// the local used by the start screen.
		HUD hud = gc.hud = menus.hud = BuildHud(canvas, world);
		menus.loadingScreen = BuildLoadingScreen(canvas);

		// Start screen, with its try panel, promo and what's-new popups.
		StartScreen start = menus.startScreen = Kit.UiObj("StartScreen", canvas).AddComponent<StartScreen>();
		start.gameController = gc;
		start.hud = hud;
		Kit.Tmp("Title", start.transform, "MONSTER CITY");
		Kit.Button("SettingsBtn", start.transform, start.SettingsBtn_OnClick);
		Kit.Button("CharacterBtn", start.transform, start.CharacterBtn_OnClick);
		// A bare image kept for the start screen to show or hide; it gets no handler here.
		start.characterNotice = Kit.Image("CharacterNotice", start.transform);
		start.tryBtn = Kit.Button("TryBtn", start.transform, start.TryBtnPressed).gameObject;
		start.promoButton = Kit.Button("PromoBtn", start.transform, start.PromoPressed).gameObject;
		start.promo = Popup("PromoPanel", start.transform, "PromoCloseBtn");
		Kit.Button("PromoGetBtn", start.promo.transform, start.GoToPromo);
		GameObject whatsNew = Popup("WhatsNewPopup", start.transform, "WhatsNewCloseBtn");
		Kit.Tmp("WhatsNewTxt", whatsNew.transform, "WHAT'S NEW | New monsters to hatch!");
		Kit.Set(start, "WhatsNewPopup", whatsNew);
		// This try panel belongs to the start screen; the game over screen builds a second,
		// separate one, so the two share no state.
		start.tryPanel = BuildTryPanel(start.transform, gc);
		// Pick uses First, so a name with no matching character prefab throws and stops the scene
		// build rather than leaving a null field.
		start.jawz = Pick(world, "Jawz");
		start.gran = Pick(world, "Gran");
		start.knight = Pick(world, "Knight");
		start.mimic = Pick(world, "Mimic");
		start.death = Pick(world, "Death");
		start.skelaton = Pick(world, "Skelaton");

		// Pause.
		PauseScreen pause = menus.pauseScreen = Kit.UiObj("PauseScreen", canvas, false).AddComponent<PauseScreen>();
		pause.radiobutton = radio;
		pause.radiobuttonPressed = radioPressed;
		pause.gameLight = gc.gameLight;
		// The listener is looked up on the world's camera; settings below reuses this same
		// reference.
		pause.audioListener = world.gameCamera.GetComponent<AudioListener>();
		Kit.Tmp("PausedTxt", pause.transform, "PAUSED");
		Kit.Button("ResumeBtn", pause.transform, pause.ResumeBtn_OnClick);
		// The button's own image is stored, so the screen swaps sprites on the button it clicked.
		pause.muteSprite = Kit.Button("MuteBtn", pause.transform, pause.MuteBtn_OnClick).image;
		pause.qualitySprite = Kit.Button("QualityBtn", pause.transform, pause.QualityBtn_OnClick).image;
		Kit.Button("HomeBtn", pause.transform, pause.GoHome);
		Kit.Button("PrivacyBtn", pause.transform, pause.PrivacyBtn_OnClick);

		// Settings.
		SettingsScreen settings = menus.settingsScreen = Kit.UiObj("SettingsScreen", canvas, false).AddComponent<SettingsScreen>();
		settings.radiobutton = radio;
		settings.radiobuttonPress = radioPressed;
		settings.gameLight = gc.gameLight;
		// Settings and pause refer to one listener, so muting from either screen acts on the same
		// component.
		settings.audioListener = pause.audioListener;
		settings.httpHouseAd = houseAd;
		Kit.Tmp("SettingsTxt", settings.transform, "SETTINGS");
		settings.muteSprite = Kit.Button("SettingsMuteBtn", settings.transform, settings.MuteBtn_OnClick).image;
		settings.qualitySprite = Kit.Button("SettingsQualityBtn", settings.transform, settings.QualityBtn_OnClick).image;
		settings.leftHandModeSprite = Kit.Button("LeftHandBtn", settings.transform, settings.LeftHandModeBtn_OnClick).image;
		Kit.Button("ResetTutorialBtn", settings.transform, settings.ResetTutorial_OnClick);
		Kit.Button("ConsentBtn", settings.transform, settings.UpdateConsent_OnClick);
		Kit.Button("RestoreBtn", settings.transform, settings.RestoreBtn_OnClick);
		Kit.Button("MoreGamesBtn", settings.transform, settings.ShowHTTPAd);
		settings.notificationBtn = Kit.Button("NotificationBtn", settings.transform, settings.NotificationBtn_OnClick).gameObject;
		Kit.Button("BackBtn", settings.transform, settings.BackBtn_OnClick);
		// Created with no text; the version string is left for the screen to fill in.
		settings.version = Kit.Tmp("VersionTxt", settings.transform);

		// Game over, with its buy and try panels; the hatch panel lies beside it.
		GameOver gameOver = menus.gameOver = Kit.UiObj("GameOver", canvas, false).AddComponent<GameOver>();
		gameOver.gameController = gc;
		Kit.Tmp("GameOverTxt", gameOver.transform, "GAME OVER");
		gameOver.scoreTxt = Kit.Tmp("FinalScoreTxt", gameOver.transform);
		gameOver.bestScoreTxt = Kit.Tmp("BestScoreTxt", gameOver.transform);
		Kit.Button("ReplayBtn", gameOver.transform, gameOver.ReplayBtn_OnClick);
		Kit.Button("GameOverHomeBtn", gameOver.transform, gameOver.HomeBtn_OnClick);
		gameOver.hatchBtn = Kit.Button("HatchBtn", gameOver.transform, gameOver.HatchBtn_OnClick).gameObject;
		// The buy and try panels are children of game over and hidden with it; the hatch panel is
		// placed on the canvas instead, and it is handed the game over object and the house ad as
		// separate references.
		gameOver.buyPanel = BuildBuyPanel(gameOver, gc);
		gameOver.tryPanel = BuildTryPanel(gameOver.transform, gc);
		gameOver.hatchPanel = BuildHatchPanel(canvas, gc, gameOver.gameObject, houseAd);

		// Character select needs the start screen built already, because it copies the start
		// screen's jawz and gran prefabs.
		menus.characterSelect = BuildCharacterSelect(canvas, world, menus.moneyTxt.transform.parent.gameObject, start);
		menus.boughtCharacterScreen = BuildBoughtScreen(canvas, gc);

		// The message box and the consent form: their objects stay active, their panels open.
		AVMsgBox box = Kit.UiObj("MsgBox", canvas).AddComponent<AVMsgBox>();
		// The panel starts inactive while the AVMsgBox object stays active; its three buttons get
		// no handler here, so this builder attaches no persistent listener to them.
		box.PanelParent = Kit.UiObj("MsgBoxPanel", box.transform, false);
		box.TitleTextLabel = Kit.Label("MsgBoxTitle", box.PanelParent.transform);
		box.MessageTextLabel = Kit.Label("MsgBoxMessage", box.PanelParent.transform);
		box.ButtonYes = Kit.Button("YesBtn", box.PanelParent.transform, null);
		box.ButtonNo = Kit.Button("NoBtn", box.PanelParent.transform, null);
		box.ButtonOk = Kit.Button("OkBtn", box.PanelParent.transform, null);
		AVConsentForm consent = Kit.UiObj("ConsentForm", canvas).AddComponent<AVConsentForm>();
		consent.panel = Kit.UiObj("ConsentPanel", consent.transform, false);
		consent.questionText = Kit.Label("ConsentQuestion", consent.panel.transform);
		Kit.Button("ConsentYesBtn", consent.panel.transform, consent.YesBtn_OnClick);
		Kit.Button("ConsentNoBtn", consent.panel.transform, consent.NoBtn_OnClick);

		// The store plug-ins: OpenIAB's message receiver, or the Amazon purchaser.
		if (amazon) Kit.Obj("AmazonPurchaser").AddComponent<AmazonPurchaser>();
		else Kit.Obj("OpenIABEventManager").AddComponent<OpenIABEventManager>();
		// Exactly one store component is added per scene: AmazonPurchaser in the Amazon flavour,
		// and OpenIABEventManager otherwise.
		return menus;
	}

	private static HUD BuildHud(Transform canvas, GameWorld world)
	{
		HUD hud = Kit.UiObj("HUD", canvas).AddComponent<HUD>();
		Transform t = hud.transform;
		hud.gameController = world.controller;
		hud.gameRoot = world.gameRoot;
		hud.rampageBtn = Kit.Button("RampageBtn", t, hud.RampageBtn_OnClick);
		// The top rampage button starts hidden; both gauges also carry their own rampage button
		// that calls the same handler.
		hud.rampageBtn.gameObject.SetActive(false);
		hud.scoreHolder = Kit.UiObj("ScoreHolder", t);
		hud.scoreTxt = Kit.Tmp("ScoreTxt", hud.scoreHolder.transform, "$0");
		hud.cowScore = Kit.Tmp("CowScoreTxt", hud.scoreHolder.transform, "0");
		hud.pumpkinScore = Kit.Tmp("PumpkinScoreTxt", hud.scoreHolder.transform, "0");
		GameObject stars = Kit.UiObj("ThreatStars", t);
		// Range(1, 5) yields 1 to 5, so threatStars[0] is ThreatStar1 and threatStars[4] is
		// ThreatStar5.
		hud.threatStars = Enumerable.Range(1, 5).Select(i => Kit.Image("ThreatStar" + i, stars.transform).gameObject).ToArray();
		// The gauge on the right, or on the left in left-hand mode (EnterGameMode picks one).
		foreach (bool left in new[] { false, true })
		{
			// The right-hand gauge has no suffix ("Gauge", "RageBar"), and the left one ends in
			// "Left" ("GaugeLeft"). The loop fills the matching set of five HUD fields for each
			// side.
			string side = left ? "Left" : "";
			GameObject gauge = Kit.UiObj("Gauge" + side, t);
			Image bar = Kit.Image("RageBar" + side, gauge.transform), icon = Kit.Image("MonsterIcon" + side, gauge.transform), flash = Kit.Image("FlashIcon" + side, gauge.transform);
			GameObject rampage2 = Kit.Button("RampageBtn2" + side, gauge.transform, hud.RampageBtn_OnClick).gameObject;
			if (left) { hud.gaugeLeft = gauge; hud.rageBarLeft = bar; hud.monsterIconLeft = icon; hud.flashIconLeft = flash; hud.rampageBtn2Left = rampage2; }
			else { hud.gauge = gauge; hud.rageBar = bar; hud.monsterIcon = icon; hud.flashIcon = flash; hud.rampageBtn2 = rampage2; }
		}
		// The damage and rear-damage cards get the HUD, so each gets a tap button wired to
		// EndTutorial. The rampage card is passed null, so it has no button of its own.
		hud.damageBuildingsTutorial = Tutorial("DamageBuildingsTutorial", t, "SMASH BUILDINGS TO FILL YOUR RAGE", hud);
		hud.rampageTutorial = Tutorial("RampageTutorial", t, "RAGE FULL! | PRESS RAMPAGE", null);
		hud.rearDamageTutorial = Tutorial("RearDamageTutorial", t, "WATCH YOUR BACK!", hud);
		hud.tapText = Kit.Tmp("TapTxt", t, "TAP TO CONTINUE").gameObject;
		hud.tapText.SetActive(false);
		hud.pauseBtn = Kit.Button("PauseBtn", t, hud.PauseBtn_OnClick).gameObject;
		HeartHolder hearts = hud.heartHolder = Kit.UiObj("HeartHolder", t).AddComponent<HeartHolder>();
		hearts.heartRed = Kit.Sprite("heartRed");
		hearts.heartWhite = Kit.Sprite("heartWhite");
		hearts.heartFlash = Kit.Image("HeartFlash", hearts.transform).gameObject;
		// Five hearts, each built from a left and a right half image.
		hearts.hearts = Enumerable.Range(1, 5).Select(i =>
		{
			Heart h = Kit.UiObj("Heart" + i, hearts.transform).AddComponent<Heart>();
			h.left = Kit.Image("Left", h.transform);
			h.right = Kit.Image("Right", h.transform);
			return h;
		}).ToArray();
		// These are pointer buttons with separate down and up handlers, so holding a side and
		// releasing it are reported apart; the loading screen's hint asks for exactly that hold.
		hud.leftBtnSprite = Kit.Pointer("LeftBtn", t, hud.LeftBtn_OnDown, hud.LeftBtn_OnUp).GetComponent<Image>();
		hud.rightBtnSprite = Kit.Pointer("RightBtn", t, hud.RightBtn_OnDown, hud.RightBtn_OnUp).GetComponent<Image>();
		return hud;
	}

	// A tutorial card; those the player taps away end it through HUD.EndTutorial.
	private static GameObject Tutorial(string name, Transform parent, string text, HUD tapTo)
	{
		// Every card is created inactive; passing null for tapTo leaves it with only its text.
		GameObject card = Kit.UiObj(name, parent, false);
		Kit.Tmp(name + "Txt", card.transform, text);
		if (tapTo != null) Kit.Button(name + "Btn", card.transform, tapTo.EndTutorial);
		return card;
	}

	private static LoadingScreen BuildLoadingScreen(Transform canvas)
	{
		LoadingScreen loading = Kit.UiObj("LoadingScreen", canvas).AddComponent<LoadingScreen>();
		loading.back = Kit.Image("LoadingBack", loading.transform);
		loading.text = Kit.Tmp("StartHintTxt", loading.transform, "HOLD LEFT OR RIGHT TO START");
		loading.textTransform = loading.text.rectTransform;
		return loading;
	}

	private static TryCharacterPanel BuildTryPanel(Transform parent, GameController gc)
	{
		TryCharacterPanel panel = Kit.UiObj("TryPanel", parent, false).AddComponent<TryCharacterPanel>();
		// Despite the field's name, it receives the GameController rather than a root object.
		panel.gameRoot = gc;
		panel.rayBlock = Kit.Image("TryRayBlock", panel.transform).gameObject;
		Kit.Tmp("TryTxt", panel.transform, "TRY A MONSTER");
		// The camera holder starts inactive on layer 0. Its three cameras, TryCamera1 to
		// TryCamera3, line up by index with the Try1 to Try3 buttons.
		panel.cameraHolder = Kit.Obj("TryCameras", panel.transform, 0, false);
		panel.viewCamera = Enumerable.Range(1, 3).Select(i => Kit.Obj("TryCamera" + i, panel.cameraHolder.transform).AddComponent<Camera>()).ToArray();
		panel.try1 = Kit.Button("Try1Btn", panel.transform, panel.Try1_OnClick).gameObject;
		panel.try2 = Kit.Button("Try2Btn", panel.transform, panel.Try2_OnClick).gameObject;
		panel.try3 = Kit.Button("Try3Btn", panel.transform, panel.Try3_OnClick).gameObject;
		panel.closeBtn = Kit.Button("TryCloseBtn", panel.transform, panel.Close).gameObject;
		return panel;
	}

	private static BuyCharacterPanel BuildBuyPanel(GameOver gameOver, GameController gc)
	{
		BuyCharacterPanel panel = Kit.UiObj("BuyPanel", gameOver.transform, false).AddComponent<BuyCharacterPanel>();
		panel.gameRoot = gc;
		panel.viewCamera = Kit.Obj("BuyCamera", panel.transform).AddComponent<Camera>();
		panel.characterNameText = Kit.Tmp("BuyNameTxt", panel.transform);
		panel.costText = Kit.Tmp("BuyCostTxt", panel.transform);
		panel.line1 = Kit.Tmp("BuyLine1", panel.transform);
		panel.line2 = Kit.Tmp("BuyLine2", panel.transform);
		panel.line3 = Kit.Tmp("BuyLine3", panel.transform);
		Kit.Button("BuyBtn", panel.transform, panel.BuyBtn_OnClick);
		// The close button calls GameOver's handler, not one on the panel, so closing goes through
		// the game over screen.
		Kit.Button("BuyCloseBtn", panel.transform, gameOver.CloseBuyPanelBtn_OnClick);
		return panel;
	}

	// The egg the hatch and bought-character screens open: a holder that wobbles it and the egg,
	// whose opening clip plays the crack sound.
	private static Animator Egg(Transform parent, string prefix, out Animator holder)
	{
		// Builds camera, then holder, then egg, each nested in the one before. The holder is
		// assigned to the out parameter before the egg is made, so callers get both animators from
		// one call.
		Transform view = Kit.Obj(prefix + "Camera", parent).AddComponent<Camera>().transform;
		holder = Kit.Obj(prefix + "EggHolder", view).AddComponent<Animator>();
		holder.clips[""] = Kit.Clip(1.4f);
		Animator egg = Kit.Obj(prefix + "Egg", holder.transform).AddComponent<Animator>();
		egg.clips["wobble"] = Kit.Clip(1.4f);
		// The "Open" clip fires PlayClip at time 0, which lets PlayAudioOnAnim play the egg-crack
		// sound as soon as opening starts.
		egg.clips["Open"] = Kit.Clip(1f, (0f, "PlayClip"));
		Kit.Set(egg.gameObject.AddComponent<PlayAudioOnAnim>(), "sound", Kit.Clip("eggcrack"));
		return egg;
	}

	private static HatchCharacterPanel BuildHatchPanel(Transform canvas, GameController gc, GameObject mainGameOver, GameObject houseAd)
	{
		HatchCharacterPanel panel = Kit.UiObj("HatchPanel", canvas, false).AddComponent<HatchCharacterPanel>();
		Transform t = panel.transform;
		panel.gameRoot = gc;
		panel.mainGameOver = mainGameOver;
		panel.houseAd = houseAd;
		// Passing the panel's field as the out argument makes Egg write the holder directly into
		// panel.eggHolder.
		panel.eggAnimator = Egg(t, "Hatch", out panel.eggHolder);
		panel.starburstHolder = Kit.Image("HatchStarburst", t).gameObject;
		panel.starParticles = Kit.Obj("HatchStarParticles", t);
		panel.hatchBtn = Kit.Button("EggBtn", t, panel.TouchArea_OnClick).gameObject;
		panel.tapToHatchText = Kit.Tmp("HatchNameTxt", t);
		panel.rarityText = Kit.Tmp("RarityTxt", t);
		panel.tryAgainTxt = Kit.Tmp("AlreadyUnlockedTxt", t, "ALREADY UNLOCKED").gameObject;
		panel.line1 = Kit.Tmp("HatchLine1", t);
		panel.line2 = Kit.Tmp("HatchLine2", t);
		panel.line3 = Kit.Tmp("HatchLine3", t);
		panel.playBtn = Kit.Button("HatchPlayBtn", t, panel.PlayBtn_OnClick).gameObject;
		panel.backBtn = Kit.Button("HatchBackBtn", t, panel.BackBtn_OnClick).gameObject;
		return panel;
	}

	/// <summary>
	/// Shares the egg setup with the hatch panel but has no back button, rarity text or
	/// already-unlocked text; the egg button's handler goes unstored.
	/// </summary>
	private static BoughtCharacterUnlockScreen BuildBoughtScreen(Transform canvas, GameController gc)
	{
		BoughtCharacterUnlockScreen screen = Kit.UiObj("BoughtCharacterScreen", canvas, false).AddComponent<BoughtCharacterUnlockScreen>();
		Transform t = screen.transform;
		screen.gameRoot = gc;
		screen.eggAnimator = Egg(t, "Bought", out screen.eggHolder);
		screen.starburstHolder = Kit.Image("BoughtStarburst", t).gameObject;
		Kit.Button("BoughtEggBtn", t, screen.TouchArea_OnClick);
		screen.tapToHatchText = Kit.Tmp("BoughtNameTxt", t);
		screen.line1 = Kit.Tmp("BoughtLine1", t);
		screen.line2 = Kit.Tmp("BoughtLine2", t);
		screen.line3 = Kit.Tmp("BoughtLine3", t);
		screen.playBtn = Kit.Button("BoughtPlayBtn", t, screen.PlayBtn_OnClick).gameObject;
		return screen;
	}

	private static LanrotiaCharacterSelectScreen BuildCharacterSelect(Transform canvas, GameWorld world, GameObject moneyHolder, StartScreen start)
	{
		LanrotiaCharacterSelectScreen select = Kit.UiObj("CharacterSelect", canvas, false).AddComponent<LanrotiaCharacterSelectScreen>();
		Transform t = select.transform;
		select.gameRoot = world.controller;
		select.moneyHolder = moneyHolder;
		select.jawz = start.jawz;
		select.gran = start.gran;
		// One colour per rarity.
		select.commonColor = Color.green;
		select.rareColor = Color.blue;
		select.exoticColor = new Color(1f, 0f, 1f, 1f);
		select.epicColor = Color.red;
		select.legendaryColor = Color.yellow;
		select.background = Kit.Image("CharacterSelectBackground", t);
		select.characterCamera = Kit.Obj("CharacterCamera", t, 0, false);
		select.characterCamera.AddComponent<Camera>();
		// The monster holder sits on layer 19 under the character camera, which starts inactive.
		select.monsterHolder = Kit.Obj("MonsterHolder", select.characterCamera.transform, 19).transform;
		// One tab per Rarity value. The name keeps the first letter and lowercases the rest, so
		// LEGENDARY becomes "LegendaryBtn".
		foreach (PlayerController.Rarity rarity in System.Enum.GetValues(typeof(PlayerController.Rarity)))
		{
			LanrotiaRarityButton tab = Kit.Button(rarity.ToString()[0] + rarity.ToString().Substring(1).ToLower() + "Btn", t, null).gameObject.AddComponent<LanrotiaRarityButton>();
			tab.rarity = rarity;
			tab.characterScreen = select;
			// Kit.Button was given no handler, so MyClick is attached here as a persistent
			// listener and is saved with the scene.
			UnityEventTools.AddPersistentListener(tab.GetComponent<Button>().onClick, tab.MyClick);
			if (rarity == PlayerController.Rarity.LEGENDARY) select.legendaryNotice = Kit.Image("LegendaryNotice", tab.transform);
		}
		select.scrollBar = Kit.Ui<ScrollRect>("CharacterScroll", t);
		select.normalButtons = Kit.UiObj("NormalButtons", select.scrollBar.transform);
		// Without setting the content, the scroll rect would have nothing to scroll; the character
		// buttons and circle are children of this content.
		select.scrollBar.content = (RectTransform)select.normalButtons.transform;
		select.characterCircle = (RectTransform)Kit.Image("CharacterCircle", select.normalButtons.transform).transform;
		// Makes enough buttons for the fullest rarity among non-special characters; for example,
		// four commons and two rares give four buttons. Max throws if every character is special,
		// since the sequence would then be empty.
		int perRarity = world.characters.Where(c => !c.isInSpecial).GroupBy(c => c.rarity).Max(g => g.Count());
		select.characterButtons = Enumerable.Range(1, perRarity).Select(i =>
		{
			LanrotiaCharacterButton b = Kit.Button("CharBtn" + i, select.normalButtons.transform, null).gameObject.AddComponent<LanrotiaCharacterButton>();
			UnityEventTools.AddPersistentListener(b.GetComponent<Button>().onClick, b.MyClick);
			return b;
		}).ToArray();
		select.specialButtons = Kit.UiObj("SpecialButtons", t, false);
		// This counter is captured by the lambda, and ToArray runs it immediately and in order, so
		// the buttons are named SpecialBtn1, SpecialBtn2 and onward.
		int n = 0;
		// A legendary character is included here even when isInSpecial is false, so it can also be
		// counted among the normal buttons above.
		select.specialBtns = world.characters.Where(c => c.isInSpecial || c.rarity == PlayerController.Rarity.LEGENDARY).Select(c =>
		{
			Button b = Kit.Button("SpecialBtn" + ++n, select.specialButtons.transform, null);
			LanrotiaSpecialCharacterButton s = b.gameObject.AddComponent<LanrotiaSpecialCharacterButton>();
			s.charScreen = select;
			s.monsterPrefab = c;
			s.background = b.image;
			s.characterIcon = Kit.Image("Icon", b.transform);
			// The icon shows the character prefab's own sprite, and each special button keeps that
			// prefab as monsterPrefab.
			s.characterIcon.sprite = c.spriteicon;
			s.blendBit = Kit.Image("BlendBit", b.transform);
			s.selectedObject = Kit.Image("Selected", b.transform).gameObject;
			s.notice = Kit.Image("Notice", b.transform);
			UnityEventTools.AddPersistentListener(b.onClick, s.MyClick);
			return s;
		}).ToArray();
		Kit.Button("LeftArrowBtn", t, select.LeftArrowClick);
		Kit.Button("RightArrowBtn", t, select.RightArrowClick);
		select.characterName = Kit.Tmp("CharacterNameTxt", t);
		select.line1 = Kit.Tmp("CharLine1", t);
		select.line2 = Kit.Tmp("CharLine2", t);
		select.line3 = Kit.Tmp("CharLine3", t);
		select.costTxt = Kit.Tmp("CostTxt", t);
		// Buying and playing are separate stored buttons, so the screen can show whichever fits
		// the selected character.
		select.buyButton = Kit.Button("BuyCharacterBtn", t, select.buyClick).gameObject;
		select.smashButton = Kit.Button("SmashBtn", t, select.PlayBtnClick).gameObject;
		select.battlePromo = Kit.Button("BattlePromoBtn", t, select.BattlesPromoPressed).gameObject;
		select.granPromo = Kit.Button("GranPromoBtn", t, select.GranPromoPressed).gameObject;
		Kit.Button("CharacterBackBtn", t, select.BackBtnClick);
		return select;
	}

	// A popup that closes itself (PortalPopup.CloseOnClick) with its close button.
	private static GameObject Popup(string name, Transform parent, string closeName)
	{
		// The popup is created inactive, and its close button calls the popup's own CloseOnClick,
		// so any screen can open it without wiring a close handler.
		PortalPopup popup = Kit.UiObj(name, parent, false).AddComponent<PortalPopup>();
		Kit.Button(closeName, popup.transform, popup.CloseOnClick);
		return popup.gameObject;
	}

	// The character the start screen names, found by its prefab's name.
	private static PlayerController Pick(GameWorld world, string name) => world.characters.First(c => c.name == name);
}
