// The character prefabs of GameScene (GameController.characterPrefabs): the free default first,
// the named ones the start screen points at (Jawz and Gran the promo characters, Knight and Mimic
// of the fantasy world, Death and Skelaton the pumpkin hunters), then one for every character sold
// in IAPs.InAppPurchases, its reference names taken from there (the fantasy mode sold there is the
// Knight, who also unlocks the Mimic; the flying saucer abducts cows). Each is a PlayerController
// with a turning controller, a body on the player layer and an animator (see PlayerController).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class GameWorld
{
	private static readonly string[] HatchStarters = { "lizardgreen", "wolfblue", "aligatorgreen", "shrimp" };

	private static PlayerController[] BuildCharacters()
	{
		PluginInterface.AVIAP[] sold = IAPs.InAppPurchases;
		int prefix = 0;
		while (sold.All(p => p.name.Length > prefix && p.name[prefix] == sold[0].name[prefix])) prefix++;
		string medieval = sold.First(p => p.name.EndsWith("medievilmode")).name;

		PlayerController mimic = Character("Mimic", "mimic", "Mimic", PlayerController.Rarity.EXOTIC, false);
		mimic.environment = PlayerController.Environment.FANTASY;
		PlayerController knight = Character("Knight", medieval, "Knight", PlayerController.Rarity.EPIC, false);
		knight.environment = PlayerController.Environment.FANTASY;
		knight.alsoUnlocks = new[] { mimic };
		PlayerController death = Character("Death", "death", "Death", PlayerController.Rarity.EPIC, false);
		PlayerController skelaton = Character("Skelaton", "skelaton", "Skelaton", PlayerController.Rarity.RARE, false);
		death.CanSpawnPumpkins = skelaton.CanSpawnPumpkins = true;
		death.isInSpecial = skelaton.isInSpecial = true;
		PlayerController jawz = Character("Jawz", "jawz", "Jawz", PlayerController.Rarity.LEGENDARY, false);
		PlayerController gran = Character("Gran", "gran", "Gran", PlayerController.Rarity.LEGENDARY, false);
		PlayerController rex = Character("Default", "unlockeddefault", "Rex", PlayerController.Rarity.COMMON, true);
		rex.health = 8f;
		List<PlayerController> all = new List<PlayerController> { rex, jawz, gran, knight, mimic, death, skelaton };

		PlayerController.Rarity[] spread = (PlayerController.Rarity[])System.Enum.GetValues(typeof(PlayerController.Rarity));
		foreach (PluginInterface.AVIAP p in sold.Where(p => p.name != medieval))
		{
			string stem = p.name.Substring(prefix);
			PlayerController.Rarity rarity = HatchStarters.Contains(stem) ? PlayerController.Rarity.COMMON : spread[all.Count % spread.Length];
			PlayerController pc = Character(char.ToUpper(stem[0]) + stem.Substring(1), p.name, char.ToUpper(stem[0]) + stem.Substring(1), rarity,
				rarity != PlayerController.Rarity.LEGENDARY, stem == "ufo");
			pc.CanSpawnCows = stem == "ufo";
			pc.hasCoinDoubler = rarity == PlayerController.Rarity.LEGENDARY;
			all.Add(pc);
		}
		return all.ToArray();
	}

	// One character prefab. All but the common ones make their attack effects with their own particle
	// manager (the attack clip's event); the saucer carries a UFOController whose beam takes the cows.
	private static PlayerController Character(string objectName, string id, string shownName, PlayerController.Rarity rarity, bool hatchable, bool saucer = false)
	{
		PlayerController pc = Kit.Add<PlayerController>(objectName);
		pc.unlockReferenceName = pc.purchaseReferenceName = id;
		pc.characterName = shownName;
		pc.characterSelectLines = new[] { shownName + " is hungry for the city.", "Smash it all!", "A " + rarity.ToString().ToLower() + " monster." };
		pc.rarity = rarity;
		pc.hatchable = hatchable;
		pc.health = rarity == PlayerController.Rarity.LEGENDARY ? 10f : 6f;
		pc.material = Kit.Material(objectName);
		pc.spriteicon = Kit.Sprite(objectName + "Icon");
		pc.controller = Kit.Obj("controller", pc.transform).transform;

		GameObject body = pc.body = Kit.Obj("body", pc.controller, GameLayers.PLAYER_LAYER);
		BoxCollider box = body.AddComponent<BoxCollider>();
		box.size = new Vector3(6f, 12f, 6f);
		box.center = new Vector3(0f, 6f, 0f);
		Rigidbody rb = body.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;

		GameObject model = Kit.Obj("Model", pc.controller);
		model.AddComponent<SkinnedMeshRenderer>().sharedMaterial = pc.material;
		pc.animator = model.AddComponent<Animator>();
		pc.animator.clips["Walking"] = Kit.Clip(1f);
		pc.animator.clips["Die"] = Kit.Clip(1f);
		pc.animator.clips["Attack"] = Kit.Clip(0.3f);
		if (rarity != PlayerController.Rarity.COMMON)
		{
			CharacterAttackParitcleManager particles = pc.attackParticleManager = model.AddComponent<CharacterAttackParitcleManager>();
			particles.leftEmmiter = Kit.Obj("LeftHand", model.transform);
			particles.leftEmmiter.transform.localPosition = new Vector3(-3f, 6f, 4f);
			particles.rightEmmiter = Kit.Obj("RightHand", model.transform);
			particles.rightEmmiter.transform.localPosition = new Vector3(3f, 6f, 4f);
			pc.animator.clips["Attack"] = Kit.Clip(0.3f, (0.1f, "PlayBothAttack"));
		}

		if (saucer)
		{
			UFOController ufo = Kit.Add<UFOController>("UFO", pc.controller);
			ufo.transform.localPosition = new Vector3(0f, 14f, 0f);
			ufo.tilter = Kit.Obj("Tilter", ufo.transform);
			ufo.saucer = Kit.Obj("Saucer", ufo.tilter.transform);
			ufo.beam = Kit.Obj("Beam", ufo.transform);
			ufo.physicsBody = ufo.gameObject.AddComponent<Rigidbody>();
			ufo.physicsBody.isKinematic = true;
			ufo.physicsBody.useGravity = false;
			pc.beamTo = ufo.beam;
		}
		return Kit.Prefab(pc);
	}
}
