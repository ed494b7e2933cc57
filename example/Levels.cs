using System.Linq;
using UnityEngine;

// Builds in code the objects that the game's scenes hold, and registers them under the level
// names that the scripts load.
public static class Levels
{
	public static readonly string[] Names = { "MainMenu_mod" };
	public static readonly string First = "MainMenu_mod";

	public static void Register()
	{
		Application.RegisterLevel("MainMenu_mod", MainMenu);
	}

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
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

	static ParticleSystem[] OneShots(string name, int count) =>
		Enumerable.Range(0, count).Select(i => Fx(name + i, oneShot: true, active: false)).ToArray();

	static GameObject Clips(GameObject go, params (string name, float length)[] clips)
	{
		var animation = go.AddComponent<Animation>();
		foreach (var clip in clips)
			animation.AddClip(clip.name, clip.length);
		return go;
	}

	static Renderer Paint(GameObject go, params Color[] colors)
	{
		var renderer = go.AddComponent<Renderer>();
		renderer.materials = colors.Select(c => new Material { color = c }).ToArray();
		return renderer;
	}

	static void MainMenu()
	{
		var camera = Make("Main Camera", 0, 3, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var addons = camera.AddComponent<GameAddons>();

		addons.StaceyChan = Make("StaceyChan");
		var animator = addons.StaceyChan.AddComponent<Animator>();
		animator.AddState("idle", 1);
		animator.AddState("enraged", 2, "startPowerup", 1);
		addons.MagicalStaceyChan = Clips(Make("MagicalStaceyChan"), ("attack", .8f), ("attack1", .8f), ("skill", .8f), ("idle1", 2));
		addons.ViChan = Clips(Make("ViChan", 0, 0, 10), ("attack", .8f), ("run", 1));
		addons.Cat = Clips(Make("Cat", 2), ("hit", .5f), ("idle", 1));
		addons.Tank = Make("Tank", 2, active: false);

		addons.VillainBoomParticles = OneShots("VillainBoom", 2);
		addons.VillainAttackParticles = OneShots("VillainAttack", 2);
		addons.StaceyChanTransformation = OneShots("StaceyChanTransformation", 5);
		addons.TankSuperBlast = OneShots("TankSuperBlast", 2);
		addons.TankRegularBlast = OneShots("TankRegularBlast", 1);
		addons.StarLevel = Fx("StarLevel", active: false);
		addons.Environment3D = Seasonal("Environment3D");
		addons.Environment2D = Seasonal("Environment2D");

		addons.Ground = Paint(Make("Ground"), new Color(.3f, .6f, .2f), new Color(.4f, .8f, .1f), new Color(.8f, .5f, .1f), Color.white).gameObject;
		addons.Sky = Paint(Make("Sky", 0, 50), Color.white).gameObject;
		addons.DeadLocation = Make("DeadLocation", 0, 0, 20).transform;

		addons.CatMissile = Make("CatMissile", active: false);
		var missile = addons.CatMissile.AddComponent<CatMissile>();
		missile.Villain = addons.ViChan;
		missile.Location = Make("Satellite", 0, 15).transform;
		missile.StartLocation = Make("MissileStart", 2, 1).transform;
		Fx("MissileTrail", true, parent: missile.transform);
	}

	// One looping system a season, in the enum's order, each with a child system.
	static ParticleSystem[] Seasonal(string name) =>
		System.Enum.GetNames(typeof(Seasons)).Select(season =>
		{
			var ps = Fx(name + season, true);
			Fx(name + season + "Child", true, parent: ps.transform);
			return ps;
		}).ToArray();
}
