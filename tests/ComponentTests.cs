/*
 * Builds a small scene for each of the example's lone components with Level, advances play time
 * with Application.Run, and then checks the object's pose, activity or destruction. Near is also
 * used by GameAddonsTests. Scenes, the camera's static rotating flag and the screen size are
 * global, so the assembly attribute makes tests run one at a time.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ComponentTests
{
	internal static void Level(Action build)
	{
		Application.RegisterLevel("Test", build);
		Application.LoadLevel("Test");
	}

	/// <summary>
	/// Passes when the vectors are less than 0.01 apart, so (0.707, -0.707, 0) matches the exact
	/// (0.7071, -0.7071, 0).
	/// </summary>
	internal static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}

	static ParticleSystem Fx(string name, float duration, Transform parent = null)
	{
		var ps = new GameObject(name).AddComponent<ParticleSystem>();
		ps.transform.parent = parent;
		ps.loop = false;
		ps.duration = duration;
		return ps;
	}

	[Fact]
	public void AutoRotateTurnsBySpeedTimesTime()
	{
		CFX2_AutoRotate r = null;
		Level(() => r = new GameObject("spinner").AddComponent<CFX2_AutoRotate>());
		Application.Run(1);
		// One second must give 40 degrees about y, so this pins the component's default speed.
		Assert.Equal(40f, r.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void AutoRotateTurnsAboutLocalOrWorldAxes()
	{
		CFX_AutoRotate self = null, world = null;
		Level(() =>
		{
			self = new GameObject("self").AddComponent<CFX_AutoRotate>();
			world = new GameObject("world").AddComponent<CFX_AutoRotate>();
			world.space = Space.World;
			foreach (var r in new[] { self, world })
			{
				// Pitched 90 degrees about x, forward points down (0, -1, 0) and local y lies
				// along world z. Half a second at 90 degrees per second is a 45 degree turn. About
				// world y this leaves forward unchanged. About local y it swings forward to
				// (0.707, -0.707, 0).
				r.transform.rotation = Quaternion.Euler(90, 0, 0);
				r.rotation = new Vector3(0, 90, 0);
			}
		});
		Application.Run(0.5f);
		Near(new Vector3(0.707f, -0.707f, 0), self.transform.TransformDirection(Vector3.forward));
		Near(new Vector3(0, -1, 0), world.transform.TransformDirection(Vector3.forward));
	}

	[Fact]
	public void DemoCameraOrbitsItsCentreUntilHeld()
	{
		CFX_Demo_RotateCamera cam = null;
		Level(() =>
		{
			cam = new GameObject("camera").AddComponent<CFX_Demo_RotateCamera>();
			cam.rotationCenter = new GameObject("centre").transform;
			cam.transform.position = new Vector3(10, 0, 0);
		});
		Application.Run(1);
		// The camera starts 10 units out on x from a centre at the origin, and one second turns it
		// 30 degrees to (8.66, 0, -5).
		Near(new Vector3(8.66f, 0, -5), cam.transform.position);
		CFX_Demo_RotateCamera.rotating = false;
		Application.Run(1);
		// rotating is static, so it is restored before the check, which keeps later tests from
		// inheriting a held camera even if the check fails.
		CFX_Demo_RotateCamera.rotating = true;
		Near(new Vector3(8.66f, 0, -5), cam.transform.position);
	}

	[Fact]
	public void AutoDestructWaitsForChildSystemsThenDestroysOrSwitchesOff()
	{
		ParticleSystem destroyed = null, deactivated = null;
		Level(() =>
		{
			// The root lasts 1 second but its child lasts 2. At 1.6 seconds the root must still
			// exist while the childless one is only switched off. By 2.6 seconds the root is gone.
			// Destroyed objects convert to false.
			destroyed = Fx("destroyed", 1);
			Fx("child", 2, destroyed.transform);
			destroyed.gameObject.AddComponent<CFX_AutoDestructShuriken>();
			deactivated = Fx("deactivated", 1);
			deactivated.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		});
		Application.Run(1.6f);
		Assert.True(destroyed.gameObject);
		Assert.False(deactivated.gameObject.activeSelf);
		Assert.True(deactivated.gameObject);
		Application.Run(1);
		Assert.False(destroyed.gameObject);
	}

	[Fact]
	public void ThreadFixHoldsEmissionForAFrameThenPlaysEverySystem()
	{
		ParticleSystem root = null, child = null;
		Level(() =>
		{
			root = Fx("root", 5);
			child = Fx("child", 5, root.transform);
			root.gameObject.AddComponent<CFX_ShurikenThreadFix>();
		});
		Application.Run(0.02f);
		Assert.False(root.enableEmission || child.enableEmission);
		// Stop(true) halts the whole tree, so seeing both systems playing one frame later shows
		// that the component restarted every system itself.
		root.Stop(true);
		Application.Run(0.02f);
		Assert.True(root.enableEmission && child.enableEmission);
		Assert.True(root.isPlaying && child.isPlaying);
	}

	[Fact]
	public void InspectorMenuItemUnlocksEditing()
	{
		CFX_InspectorHelp help = null;
		Level(() => help = new GameObject("help").AddComponent<CFX_InspectorHelp>());
		help.Locked = true;
		Application.Run(0.02f);
		typeof(CFX_InspectorHelp).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == "Unlock editing").Invoke(help, null);
		Assert.False(help.Locked);
	}

	[Fact]
	public void DelayDestroyRemovesTheObjectAfterItsDelay()
	{
		DelayDestroy d = null;
		Level(() => d = new GameObject("shortlived").AddComponent<DelayDestroy>());
		Application.Run(1.9f);
		Assert.True(d.gameObject);
		Assert.NotNull(GameObject.Find("shortlived"));
		Application.Run(0.2f);
		Assert.False(d.gameObject);
		Assert.Null(GameObject.Find("shortlived"));
	}

	[Fact]
	public void ItemLeavingTheCarouselIsDestroyedUnlessOn()
	{
		Item inside = null, outside = null, kept = null;
		Level(() =>
		{
			// The panel sits 100 units along x in the carousel, so the items at row x 300 and 450
			// end up at 400 and 550. The first stays, the second is destroyed, and the third, at
			// 550 but with on set, survives.
			var panel = new GameObject("panel").transform;
			panel.parent = new GameObject("carousel").transform;
			panel.localPosition = new Vector3(100, 0, 0);
			var row = new GameObject("row").transform;
			row.parent = panel;
			foreach (var x in new[] { 300f, 450f, 450f })
			{
				var item = new GameObject("item").AddComponent<Item>();
				item.transform.parent = row;
				item.transform.localPosition = new Vector3(x, 0, 0);
				if (inside == null) inside = item; else if (outside == null) outside = item; else kept = item;
			}
			kept.on = true;
		});
		Application.Run(0.02f);
		Assert.True(inside.gameObject);
		Assert.False(outside.gameObject);
		Assert.True(kept.gameObject);
	}

	[Fact]
	public void RandomTilesAreColoursAndANewCellIsEmpty()
	{
		Assert.True(new Cell().IsEmpty);
		var cell = new Cell();
		// All 6 colours must appear in 200 draws. The chance of missing any one is about 6 ×
		// (5/6)^200, near 10^-15.
		var seen = Enumerable.Range(0, 200).Select(_ => { cell.SetRandomTile(6); return cell.cellType; }).Distinct().ToList();
		Assert.Equal(6, seen.Count);
		Assert.All(seen, t => Assert.InRange(t, Data.TileTypes.Red, Data.TileTypes.Gold));
		Assert.False(cell.IsEmpty);
	}

	[Fact]
	public void TilePointPrintsItsCoordinates()
	{
		Assert.Equal("(3, 4)", new TilePoint(3, 4).ToString());
	}
}
