// The portals of the run (GameScene): the PortalManager with the two portals it places when a run
// starts (a Flappy Demon one and an Eyeverwing one, each with its arrow on the screen's edge) and
// hides when it ends, and the portal transition that covers the run while a minigame's scene
// loads over it and uncovers it when that scene unloads. Both minigame scenes build their own
// portal transition here too.
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GamePortals
{
	public static void Build(GameWorld world, MenuManager menus)
	{
		// The Amazon flavour's older scene has none: PortalManager only finds its way back to a
		// scene named "GameScene".
		if (GameData.CompileForAmazon) return;
		GameController gc = world.controller;
		PortalManager manager = Kit.Add<PortalManager>("PortalManager");

		// The portal arrows lie on a screen-sized canvas of their own, hidden with the run.
		RectTransform pointers = (RectTransform)Kit.UiObj("PortalPointers", null).transform;
		pointers.sizeDelta = new Vector2(Screen.width, Screen.height);
		Transform transitionCanvas = Kit.UiObj("PortalCanvas", null).transform;
		PortalTransition transition = Transition(transitionCanvas, manager.PortalEntryComplete, manager.PortalExitComplete);

		GameObject flappy = Portal<PortalFlappyDemon>(gc.gameRoot.transform, pointers, new Color(1f, 0.3f, 0.1f));
		GameObject eyeverwing = Portal<PortalEyeverwing>(gc.gameRoot.transform, pointers, new Color(0.6f, 0.2f, 1f));

		Kit.Set(manager, "portalTransition", transition);
		Kit.Set(manager, "portalImage", transition.GetComponent<Image>());
		Kit.Set(manager, "portalsToSpawn", new[] { flappy, eyeverwing });
		// What a minigame covers: the world (with the portals), its camera, the menus and their
		// manager, and the arrows; the transition stays to uncover the run on the way back.
		Kit.Set(manager, "objectsToHideOnPortal", new[] { gc.gameRoot, gc.gameCamera.gameObject, menus.gameObject, menus.hud.transform.root.gameObject, pointers.gameObject });

		UnityEventTools.AddPersistentListener(menus.GameStart, manager.SpawnPortals);
		UnityEventTools.AddPersistentListener(menus.GameOver, manager.HidePortals);
	}

	// A portal where it spawns: the spawn point the manager moves, the portal on it (a collider the
	// monster walks into, on a still rigidbody so that the monster's kinematic body touches it),
	// its plane's animator, and its arrow, which PortalPointer moves onto the arrows' canvas.
	private static GameObject Portal<T>(Transform parent, RectTransform pointers, Color color) where T : Portal
	{
		string name = typeof(T).Name;
		GameObject spawn = Kit.Obj(name + "Spawn", parent);
		GameObject portalObj = Kit.Obj(name, spawn.transform);
		BoxCollider box = portalObj.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 10f, 0f);
		box.size = new Vector3(12f, 20f, 12f);
		Rigidbody body = portalObj.AddComponent<Rigidbody>();
		body.useGravity = false;
		GameObject plane = Kit.Obj("PortalPlane", portalObj.transform);
		MeshRenderer renderer = plane.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = Kit.Material(name);
		GameObject pointer = Kit.UiObj(name + "Pointer", portalObj.transform);
		Image arrow = Kit.Image("PortalArrow", pointer.transform);

		T portal = portalObj.AddComponent<T>();
		portal.PortalColor = color;
		Kit.Set(portal, "portalPlaneAnim", plane.AddComponent<Animator>());
		Kit.Set(portal, "portalRenderTexture", renderer);
		Kit.Set(portal, "portalCollider", box);
		Kit.Set(portal, "portalPointer", pointer);
		PortalPointer portalPointer = portalObj.AddComponent<PortalPointer>();
		Kit.Set(portalPointer, "rectTransform", pointers);
		Kit.Set(portalPointer, "pointerImageTran", arrow.rectTransform);
		Kit.Set(portalPointer, "pointerTran", pointer.transform);
		return spawn;
	}

	// A full-screen portal transition: its animator's "PortalShow" and "PortalHide" clips end in the
	// events that raise PortalShown and PortalHidden.
	public static PortalTransition Transition(Transform canvas, UnityAction shown, UnityAction hidden)
	{
		GameObject go = Kit.Image("PortalTransition", canvas).gameObject;
		Animator animator = go.AddComponent<Animator>();
		animator.clips["PortalShow"] = Kit.Clip(1f, (0.9f, "OnPortalShown"));
		animator.clips["PortalHide"] = Kit.Clip(1f, (0.9f, "OnPortalHidden"));
		PortalTransition transition = go.AddComponent<PortalTransition>();
		Kit.Set(transition, "portalAnimator", animator);
		transition.PortalShown = new UnityEvent();
		transition.PortalHidden = new UnityEvent();
		if (shown != null) UnityEventTools.AddPersistentListener(transition.PortalShown, shown);
		if (hidden != null) UnityEventTools.AddPersistentListener(transition.PortalHidden, hidden);
		return transition;
	}
}
