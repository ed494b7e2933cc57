/*
 * Checks the start flow into the Cutscene level: the first-run redirect, the saved RunOnce key,
 * the order of the shots, the fade into MainMenu_mod, the skip button, and the layout at a larger
 * screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The first scene and the Cutscene level of the example.
public class IntroTests
{
	static void Start(string level)
	{
		Levels.Register();
		Application.LoadLevel(level);
		Application.Run(0.02f);
	}

	static CinematicManager Cutscene()
	{
		// Deleting this file before loading gives a first-run state.
		File.Delete("PlayerPrefs.txt");
		Start("Cutscene");
		return GameObject.Find("CinematicManager").GetComponent<CinematicManager>();
	}

	static void Click(float x, float y)
	{
		Input.Click(x, y);
		Application.Run(0.02f);
	}

	[Fact]
	public void FirstStartWithoutTheSavedKeyPlaysTheIntro()
	{
		File.Delete("PlayerPrefs.txt");
		Start(Levels.First);
		Assert.Equal("Cutscene", Application.loadedLevelName);
	}

	[Fact]
	public void CinematicSetSavesTheKeySoTheNextStartGoesToTheGame()
	{
		Cutscene();
		Assert.True(PlayerPrefs.HasKey("RunOnce"));
		Start(Levels.First);
		Assert.Equal("MainMenu_mod", Application.loadedLevelName);
	}

	[Fact]
	public void IntroPlaysEveryShotInOrderThenFadesToTheGame()
	{
		CinematicManager manager = Cutscene();
		GUITexture fader = GameObject.Find("ScreenFader").guiTexture;
		var shots = new List<int>();
		// The loop runs at most 6000 frames, which is 120 seconds, and stops once the level
		// changes. It records the active camera whenever that changes. LastOrDefault(-1) records
		// the first frame. A frame with no active camera adds -1, which fails the comparison with
		// 0 to 14.
		for (int frame = 0; frame < 6000 && Application.loadedLevelName == "Cutscene"; frame++)
		{
			int shot = Array.FindIndex(manager.Cameras, c => c.gameObject.activeSelf);
			if (shots.LastOrDefault(-1) != shot)
				shots.Add(shot);
			Application.Run(0.02f);
		}
		Assert.Equal(Enumerable.Range(0, 15), shots);
		Assert.Equal("MainMenu_mod", Application.loadedLevelName);
		Assert.True(fader.enabled && fader.color.a >= 0.9f);
	}

	[Fact]
	public void ShotZeroTiltsTheCameraBackToItsAuthoredPitch()
	{
		CinematicManager manager = Cutscene();
		// This is about 9.92 seconds in, counting Start's frame.
		Application.Run(9.9f);
		Assert.InRange(manager.Cameras[0].transform.rotation.eulerAngles.x, 10f, 10.5f);
	}

	[Fact]
	public void SkipButtonClickLoadsTheGameAndAClickBesideItDoesNot()
	{
		Cutscene();
		Application.Run(2);
		// At the default 405 by 600 screen both clicks share y 556. Only x 44 lands on the button.
		Click(100, 556);
		Application.Run(1);
		Assert.Equal("Cutscene", Application.loadedLevelName);
		Click(44, 556);
		Application.Run(0.1f);
		Assert.Equal("MainMenu_mod", Application.loadedLevelName);
	}

	[Fact]
	public void FaderClearsAndSwitchesOffAtTheStart()
	{
		Cutscene();
		GUITexture fader = GameObject.Find("ScreenFader").guiTexture;
		Application.Run(0.02f);
		Assert.False(fader.enabled);
		Assert.True(fader.color == Color.clear);
	}

	[Fact]
	public void LogoAndSkipButtonScaleWithTheScreen()
	{
		Screen.width = 810;
		Screen.height = 1200;
		try
		{
			CinematicManager manager = Cutscene();
			Rect logo = manager.Logo.pixelInset;
			Assert.Equal(new[] { -386.2f, -198.2f, 780, 624 }, new[] { logo.x, logo.y, logo.width, logo.height }, new Close());
			Transform skip = GameObject.Find("SkipButton").transform;
			foreach (Rect r in new[] { skip.guiTexture.pixelInset, skip.FindChild("Next").guiTexture.pixelInset })
				Assert.Equal(new[] { 40f, 1064, 96, 96 }, new[] { r.x, r.y, r.width, r.height }, new Close());
		}
		finally
		{
			// The screen size is global, so it is put back even when an assertion throws.
			Screen.width = 405;
			Screen.height = 600;
		}
	}

	class Close : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) => Math.Abs(a - b) < 0.01f;
		/// <summary>
		/// The hash is constant because values that are equal within 0.01 must hash alike.
		/// </summary>
		public int GetHashCode(float f) => 0;
	}
}
