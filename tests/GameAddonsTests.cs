/*
 * Loads MainMenu_mod, fires GameAddons commands and samples fixed points of play time. At each
 * point it checks which clips play, which particle systems run and which objects are active. Load
 * runs the Stacey transformation first unless told not to, since StarPower, the cannon and the
 * seasons are tested on the magical form. Several tests repeat a command while a blocking state
 * holds, such as a running cannon, a hidden cat or the villain's explosion, and expect nothing to
 * start.
 */
using System;
using UnityEngine;
using Xunit;

// Each GameAddons command on the example's MainMenu_mod.
public class GameAddonsTests
{
	static GameAddons Load(bool transformed = true)
	{
		Levels.Register();
		Application.LoadLevel("MainMenu_mod");
		Application.Run(0.1f);
		GameAddons addons = Camera.main.GetComponent<GameAddons>();
		if (transformed)
		{
			// Two seconds covers the model swap, which the transformation test places between 0.7
			// and 1.7 seconds.
			addons.StaceyTransform();
			Application.Run(2);
		}
		return addons;
	}

	static bool Playing(GameObject go, string clip) => go.animation.IsPlaying(clip);

	[Fact]
	public void StaceyTransformPowersUpThenSwapsModels()
	{
		GameAddons addons = Load(false);
		ParticleSystem[] fx = addons.StaceyChanTransformation;
		addons.StaceyTransform();
		Application.Run(0.1f);
		// At 0.1 seconds effects 0, 1, 2 and 4 run. Effect 3 joins by 0.7 while the first model
		// still shows. By 1.7 the models have swapped.
		Assert.Equal("enraged", addons.StaceyChan.GetComponent<Animator>().currentState);
		Assert.True(fx[0].isPlaying && fx[1].isPlaying && fx[2].isPlaying && fx[4].isPlaying);
		Assert.False(fx[3].isPlaying);
		Application.Run(0.6f);
		Assert.True(fx[3].isPlaying);
		Assert.True(addons.StaceyChan.activeSelf);
		Application.Run(1);
		Assert.False(addons.StaceyChan.activeSelf);
		Assert.True(addons.MagicalStaceyChan.activeSelf);
		Assert.True(Playing(addons.MagicalStaceyChan, "idle1"));
	}

	[Fact]
	public void CatPanicPlaysHitHitIdleUnlessTheCatIsHidden()
	{
		GameAddons addons = Load(false);
		addons.CatPanic();
		Application.Run(0.3f);
		// The hit clip is still playing at 0.7 seconds with idle not yet started, so the hits run
		// back to back. Idle follows by 1.2.
		Assert.True(Playing(addons.Cat, "hit"));
		Application.Run(0.4f);
		Assert.True(Playing(addons.Cat, "hit"));
		Assert.False(Playing(addons.Cat, "idle"));
		Application.Run(0.5f);
		Assert.True(Playing(addons.Cat, "idle"));
		addons.Cat.SetActive(false);
		addons.CatPanic();
		Assert.False(Playing(addons.Cat, "hit"));
	}

	[Fact]
	public void StarPowerAttacksUnlessACannonRuns()
	{
		GameAddons addons = Load();
		addons.StarPower();
		Application.Run(0.1f);
		Assert.True(Playing(addons.MagicalStaceyChan, "attack1"));
		Assert.True(addons.TankSuperBlast[1].isPlaying && addons.StarLevel.isPlaying);
		Application.Run(1.5f);
		Assert.True(Playing(addons.MagicalStaceyChan, "idle1"));
		Assert.False(addons.TankSuperBlast[1].gameObject.activeSelf);
		// While the cannon runs, StarPower neither attacks nor brings back the blast object.
		addons.StartStaceyCannon();
		addons.StarPower();
		Assert.False(Playing(addons.MagicalStaceyChan, "attack1"));
		Assert.False(addons.TankSuperBlast[1].gameObject.activeSelf);
		Assert.True(addons.StarLevel.isPlaying);
	}

	[Fact]
	public void VillainAttackPlaysItsEffectsAndClipsUnlessDying()
	{
		GameAddons addons = Load(false);
		addons.VillainAttack();
		Application.Run(0.1f);
		Assert.All(addons.VillainAttackParticles, ps => Assert.True(ps.isPlaying));
		Assert.True(Playing(addons.ViChan, "attack"));
		Application.Run(0.8f);
		Assert.True(Playing(addons.ViChan, "attack"));
		Application.Run(0.8f);
		Assert.True(Playing(addons.ViChan, "run"));
		Assert.All(addons.VillainAttackParticles, ps => Assert.False(ps.gameObject.activeSelf));
		addons.VillainExplosion();
		addons.VillainAttack();
		Assert.False(Playing(addons.ViChan, "attack"));
		Assert.All(addons.VillainAttackParticles, ps => Assert.False(ps.gameObject.activeSelf));
	}

	[Fact]
	public void StaceyCannonShootsTheMissileAndBringsTheCatBack()
	{
		GameAddons addons = Load();
		CatMissile missile = addons.CatMissile.GetComponent<CatMissile>();
		// After one frame the tank is out, the cat is hidden and the missile sits at its start.
		// The call is then repeated mid-shot. Three seconds later the missile must be hidden
		// within 3 units of its target, the cat back and the tank gone.
		addons.StartStaceyCannon();
		Application.Run(0.02f);
		Assert.True(addons.Tank.activeSelf);
		Assert.False(addons.Cat.activeSelf);
		Assert.True(addons.TankRegularBlast[0].isPlaying);
		ComponentTests.Near(missile.StartLocation.position, missile.transform.position);
		addons.StartStaceyCannon();
		Application.Run(3);
		Assert.False(addons.CatMissile.activeSelf);
		Assert.True(Vector3.Distance(missile.transform.position, missile.Location.position) <= 3);
		Assert.True(addons.Cat.activeSelf);
		Assert.False(addons.Tank.activeSelf);
		Assert.False(Playing(addons.MagicalStaceyChan, "attack"));
	}

	[Fact]
	public void SeasonChangeBlendsInTheNextSeasonAndKnocksOutTheVillain()
	{
		GameAddons addons = Load();
		Vector3 villainStart = addons.ViChan.transform.position;
		addons.SeasonChange();
		// The immediate second call must not skip ahead. At 0.5 seconds season 1 plays, and season
		// 0 has stopped looping so it runs out.
		addons.SeasonChange();
		Application.Run(0.5f);
		Assert.True(addons.Tank.activeSelf);
		Assert.True(addons.Environment3D[1].isPlaying && addons.Environment2D[1].isPlaying);
		Assert.False(addons.Environment3D[0].loop || addons.Environment2D[0].loop);
		float farthest = 0;
		// 600 frames of 0.02 seconds make 12 seconds. In that time the villain must be knocked
		// more than 9.5 units away and then come back to within 0.1 of its start.
		for (int i = 0; i < 600; i++)
		{
			Application.Run(0.02f);
			farthest = Math.Max(farthest, Vector3.Distance(addons.ViChan.transform.position, villainStart));
		}
		Assert.True(farthest > 9.5f);
		Assert.True(Vector3.Distance(addons.ViChan.transform.position, villainStart) <= 0.1f);
		Material[] ground = addons.Ground.renderer.materials;
		Assert.Equal(1, ground[1].color.a);
		Assert.Equal(0, ground[2].color.a);
		Assert.InRange(addons.Sky.renderer.material.color.r, 0.6f, 167 / 255f);
		Assert.True(addons.Cat.activeSelf);
		Assert.False(addons.Tank.activeSelf);
	}

	[Fact]
	public void FourSeasonChangesEndInSpringWithOnlyTheBaseGroundShown()
	{
		GameAddons addons = Load();
		for (int i = 0; i < 4; i++)
		{
			// Each change gets 3 seconds. The fourth wraps to season 0, leaving every material
			// after the base one transparent.
			addons.SeasonChange();
			Application.Run(3);
		}
		Assert.All(addons.Ground.renderer.materials[1..], m => Assert.Equal(0, m.color.a));
		Assert.True(addons.Environment3D[0].isPlaying);
		Assert.False(addons.Environment3D[3].loop);
	}

	[Fact]
	public void AGroundThatBlendsFasterThanTheSuperCannonStillWaitsForIt()
	{
		GameAddons addons = Load();
		// The test raises Smooth, which by its name makes the ground blend faster. The sequence
		// must still finish with the cat back.
		addons.Smooth = 5;
		addons.SeasonChange();
		Application.Run(3);
		Assert.True(addons.Cat.activeSelf);
		Assert.False(addons.Tank.activeSelf);
	}

	[Fact]
	public void SeasonResetRestoresTheFirstFormAndTheSeasonsEffects()
	{
		GameAddons addons = Load();
		addons.SeasonChange();
		Application.Run(3);
		// The reset brings back the first model but keeps season 1. Only index 1's effects are
		// active, and ground materials 0 and 1 are opaque.
		addons.SeasonReset();
		Application.Run(0.1f);
		Assert.True(addons.StaceyChan.activeSelf);
		Assert.False(addons.MagicalStaceyChan.activeSelf);
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(i == 1, addons.Environment3D[i].gameObject.activeSelf);
			Assert.Equal(i == 1, addons.Environment2D[i].gameObject.activeSelf);
			Assert.Equal(i <= 1 ? 1 : 0, addons.Ground.renderer.materials[i].color.a);
		}
	}
}
