/*
 * Builds each level in code as GameObjects with engine components and the game's scripts attached,
 * and registers each builder under a level name so Application.LoadLevel can run it; Register has
 * to run before the first load, as Program does. Make creates, parents, places and switches on or
 * off each object, and Fx, OneShots, Clips, Walker and Paint each add one kind of component on top
 * of it. MainMenu hangs its objects off the GameAddons script on the tagged main camera, while
 * Cutscene fills CinematicManager's fields and a fader whose NextLevel leads to MainMenu_mod.
 */
using System.Linq;
using UnityEngine;

// Builds in code the objects that the game's scenes hold, and registers them under the level
// names that the scripts load.
public static class Levels
{
	/// <summary>
	/// Only these names are accepted as a level given to Program; First is left out and is reached
	/// only as the default when no listed name comes first.
	/// </summary>
	public static readonly string[] Names = { "MainMenu_mod", "Cutscene" };
	public static readonly string First = "FirstScene";

	public static void Register()
	{
		// A builder runs inside Application's end-of-frame step after the old level's objects have
		// been removed, so each builder starts from an empty scene.
		Application.RegisterLevel(First, () => Make("CinematicCheck").AddComponent<CinematicCheck>());
		Application.RegisterLevel("Cutscene", Cutscene);
		Application.RegisterLevel("MainMenu_mod", MainMenu);
	}

	/// <summary>
	/// Parent is set before localPosition because the stub's parent setter keeps local values, so
	/// x, y, z are measured from the parent: CatPoint0 at (1, 0, 0) under CatSpawn at (0, 1, 0)
	/// under Tank at (0, -4, 8) ends up at (1, -3, 8) in the world, with no rotation or scale in
	/// between.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		// An object made with active false stays in Application's list, so Print still shows it as
		// off, but the player loop skips it and its children until something switches it on.
		go.SetActive(active);
		return go;
	}

	// A one-shot effect switches itself off when done, so it can be switched on again.
	static ParticleSystem Fx(string name, bool loop = false, bool oneShot = false, Transform parent = null, bool active = true)
	{
		var ps = Make(name, parent: parent, active: active).AddComponent<ParticleSystem>();
		ps.loop = loop;
		if (oneShot)
			ps.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		return ps;
	}

	/// <summary>
	/// Each copy gets its index appended, so OneShots("VillainBoom", 2) gives VillainBoom0 and
	/// VillainBoom1, all one-shot, non-looping and switched off until used.
	/// </summary>
	static ParticleSystem[] OneShots(string name, int count) =>
		Enumerable.Range(0, count).Select(i => Fx(name + i, oneShot: true, active: false)).ToArray();

	/// <summary>
	/// Each pair becomes a legacy clip of that many seconds; the Animation component uses the
	/// length to end the clip and to time what is queued after it.
	/// </summary>
	static GameObject Clips(GameObject go, params (string name, float length)[] clips)
	{
		var animation = go.AddComponent<Animation>();
		foreach (var clip in clips)
			animation.AddClip(clip.name, clip.length);
		return go;
	}

	/// <summary>
	/// A CharacterController lets scripts move the object with Move or SimpleMove; objects made
	/// without Walker have none.
	/// </summary>
	static GameObject Walker(GameObject go)
	{
		go.AddComponent<CharacterController>();
		return go;
	}

	/// <summary>
	/// One Material per colour, in the order given, so index i of materials holds the i-th colour.
	/// </summary>
	static Renderer Paint(GameObject go, params Color[] colors)
	{
		var renderer = go.AddComponent<Renderer>();
		renderer.materials = colors.Select(c => new Material { color = c }).ToArray();
		return renderer;
	}

	static void MainMenu()
	{
		// Camera.main looks for this tag, and Program reaches GameAddons through Camera.main, so
		// without it no command word would work.
		var camera = Make("Main Camera", 0, 3, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var addons = camera.AddComponent<GameAddons>();

		addons.StaceyChan = Make("StaceyChan");
		var animator = addons.StaceyChan.AddComponent<Animator>();
		// The animator sits in idle unless its startPowerup parameter is 1, when it enters
		// enraged; the lengths are seconds and set the normalized time that scripts read.
		animator.AddState("idle", 1);
		animator.AddState("enraged", 2, "startPowerup", 1);
		addons.MagicalStaceyChan = Clips(Make("MagicalStaceyChan"), ("attack", .8f), ("attack1", .8f), ("skill", .8f), ("idle1", 2));
		addons.ViChan = Clips(Make("ViChan", 0, 0, 10), ("attack", .8f), ("run", 1));
		addons.Cat = Clips(Make("Cat", 2), ("hit", .5f), ("idle", 1));
		// The tank starts switched off, two units along x, where the cat stands.
		addons.Tank = Make("Tank", 2, active: false);

		// The arrays hold 2, 2, 5, 2 and 1 switched-off one-shot systems.
		addons.VillainBoomParticles = OneShots("VillainBoom", 2);
		addons.VillainAttackParticles = OneShots("VillainAttack", 2);
		addons.StaceyChanTransformation = OneShots("StaceyChanTransformation", 5);
		addons.TankSuperBlast = OneShots("TankSuperBlast", 2);
		addons.TankRegularBlast = OneShots("TankRegularBlast", 1);
		addons.StarLevel = Fx("StarLevel", active: false);
		addons.Environment3D = Seasonal("Environment3D");
		addons.Environment2D = Seasonal("Environment2D");

		// Four colours, index 0 for Spring up to index 3 for Winter.
		addons.Ground = Paint(Make("Ground"), new Color(.3f, .6f, .2f), new Color(.4f, .8f, .1f), new Color(.8f, .5f, .1f), Color.white).gameObject;
		addons.Sky = Paint(Make("Sky", 0, 50), Color.white).gameObject;
		addons.DeadLocation = Make("DeadLocation", 0, 0, 20).transform;

		addons.CatMissile = Make("CatMissile", active: false);
		var missile = addons.CatMissile.AddComponent<CatMissile>();
		// The missile gets the villain as target, a point 15 units up, and a start point at (2, 1,
		// 0), just above the cat.
		missile.Villain = addons.ViChan;
		missile.Location = Make("Satellite", 0, 15).transform;
		missile.StartLocation = Make("MissileStart", 2, 1).transform;
		// The trail is the missile's child, so it plays only while the missile is switched on,
		// since isPlaying and the player loop both check activeInHierarchy.
		Fx("MissileTrail", true, parent: missile.transform);
	}

	// One looping system a season, in the enum's order, each with a child system.
	static ParticleSystem[] Seasonal(string name) =>
		System.Enum.GetNames(typeof(Seasons)).Select(season =>
		{
			// For Environment3D and Spring this makes Environment3DSpring with a looping child
			// Environment3DSpringChild.
			var ps = Fx(name + season, true);
			Fx(name + season + "Child", true, parent: ps.transform);
			return ps;
		}).ToArray();

	static void Cutscene()
	{
		// Before the manager, so that LogoResize starts before the first shot switches the logo off.
		var logo = Make("Logo", .5f, .5f).AddComponent<GUITexture>();
		logo.gameObject.AddComponent<LogoResize>();

		var skip = Make("SkipButton").AddComponent<GUITexture>();
		Make("Next", parent: skip.transform).AddComponent<GUITexture>();
		skip.gameObject.AddComponent<SkipButton>();
		// The loading text starts off; the fader below holds it and the skip button, and is told
		// to load MainMenu_mod next.
		var loading = Make("LoadingText", .5f, .5f, active: false);
		loading.AddComponent<GUIText>();
		var fader = Make("ScreenFader").AddComponent<GUITexture>();
		fader.color = Color.black;
		var fade = fader.gameObject.AddComponent<SceneFadeInOut>();
		fade.SkipButton = skip.gameObject;
		fade.LoadingText = loading;
		fade.NextLevel = "MainMenu_mod";

		Make("CinematicSet").AddComponent<CinematicSet>();
		Make("MusicManager").AddComponent<AudioSource>();
		Make("W01", 20, 0, 10);
		Make("barn", 30, 0, 20);

		var m = Make("CinematicManager").AddComponent<CinematicManager>();
		// Fifteen cameras, Camera0 to Camera14, all at (0, 5, -10) and tilted 10 degrees down
		// about x; none is tagged MainCamera, so Camera.main is null in this level and Program
		// accepts no command words here.
		m.Cameras = Enumerable.Range(0, 15).Select(i =>
		{
			var camera = Make("Camera" + i, 0, 5, -10).AddComponent<Camera>();
			camera.transform.rotation = Quaternion.Euler(10, 0, 0);
			return camera;
		}).ToArray();
		m.NameFenvavel = Make("NameFenvavel", .5f, .6f).AddComponent<GUIText>();
		m.NamePresents = Make("NamePresents", .5f, .5f).AddComponent<GUIText>();
		m.Logo = logo;
		m.WhiteGuiTexture = Make("WhiteGuiTexture").AddComponent<GUITexture>();
		// The white overlay starts fully transparent.
		m.WhiteGuiTexture.color = Color.clear;
		m.Scene1_StartingLocation = Make("Scene1_StartingLocation", 0, 0, 5).transform;

		m.Cows = new[] { Walker(Clips(Make("Cow0", 5), ("hit", 1))), Walker(Clips(Make("Cow1", 6, 0, 2), ("hit", 1))) };
		m.Wolves = new[] { Walker(Clips(Make("Wolf0", -5, 0, 5), ("idle", 1))), Walker(Clips(Make("Wolf1", -6, 0, 6), ("idle", 1))) };
		m.Cat = Walker(Make("Cat", 1));
		m.Cat.AddComponent<Rigidbody>();
		Make("Aura", parent: m.Cat.transform, active: false);
		m.StaceyNormal = Walker(Clips(Make("StaceyNormal"), ("walk", 1), ("idle", 1)));
		m.StaceyMagical = Clips(Make("StaceyMagical"), ("attack", 1));
		m.StaceyMagical2 = Clips(Make("StaceyMagical2"), ("idle", 1), ("idlenoloop", 1), ("skill", 1), ("attack", 1));
		m.EvilFarmerNormal = Clips(Make("EvilFarmerNormal", 10, 0, 10), ("attack", 1));
		m.EvilFarmerMagical = Walker(Clips(Make("EvilFarmerMagical", 10, 0, 10), ("run", 1)));
		m.StaceyCrouch = Make("StaceyCrouch", 3, 0, 3);
		m.StaceyFlying = Walker(Make("StaceyFlying"));
		m.StaceyWand = Make("StaceyWand", 3, 1, 3);
		m.Spine = Make("Spine");
		// A chain Spine, Bip001 Neck, Bip001 Head, so a lookup by child name can step from Spine
		// down to the head.
		Make("Bip001 Head", parent: Make("Bip001 Neck", parent: m.Spine.transform).transform);
		m.Tank = Make("Tank", 0, -4, 8);
		// CatSpawn sits one unit above the tank's origin and moves with the tank; the three points
		// below are placed relative to it.
		var spawn = Make("CatSpawn", 0, 1, 0, m.Tank.transform).transform;
		Make("CatPoint0", 1, 0, 0, spawn);
		Make("CatPoint1", 2, 0, 0, spawn);
		Make("CatPoint2", 2, 0, 1, spawn);
		// Array order is the path's order: (0, 2, 0), then (0, 2, 3), then (3, 2, 3).
		m.FlyingPath = new[] { Make("FlyingPoint0", 0, 2), Make("FlyingPoint1", 0, 2, 3), Make("FlyingPoint2", 3, 2, 3) }.Select(p => p.transform).ToArray();

		m.DistanceSparkle = Fx("DistanceSparkle", true);
		m.WandSparkle = Fx("WandSparkle", true);
		// With no parent, setting position is the same as setting localPosition.
		m.WandSparkle.transform.position = new Vector3(4, 0, 8);
		m.TankShoot = Fx("TankShoot", active: false);
		m.TranformationBGParticles = new[] { Fx("TranformationBG0", true), Fx("TranformationBG1", true) };
		m.TransformAura = Fx("TransformAura", true, active: false);
		m.StarCone = Fx("StarCone", active: false);
		m.StarExplosion = Fx("StarExplosion", active: false);
		m.TransformExplosion = Fx("TransformExplosion", active: false);
		// These are neither looping nor switched off, so they play once from the first frame and
		// then stop.
		m.GetReadyFX = new[] { Fx("GetReady0"), Fx("GetReady1") };
		m.TankArise = Fx("TankArise", active: false);
		m.StarTankExplosion = Fx("StarTankExplosion", active: false);
		m.EvilTransformParticles = Fx("EvilTransformParticles", active: false);
		// Blank placeholders for the two music tracks.
		m.BackgroundMusic = new[] { new AudioClip { name = "Intro" }, new AudioClip { name = "Transformation" } };
	}
}
