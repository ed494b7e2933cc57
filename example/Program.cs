/*
 * Runs the game with no editor: registers the levels, loads one, then reads the remaining words in
 * order, where a number runs that many seconds of frames, "click x y" presses Fire1 at that screen
 * point for one frame, and any other word calls the GameAddons method of that name. With no words
 * after the level it runs 70 seconds. At the end it prints one line per object; an unknown word
 * stops it first with exit code 1.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The host: loads a level, runs the player loop through the words given, then prints what a
// player would see.
public static class Program
{
	const float DefaultSpan = 70;

	public static int Main(string[] args)
	{
		Levels.Register();
		int i = 0;
		// i moves past the first word only when that word names a listed level: "MainMenu_mod 5"
		// loads the menu and runs 5 seconds, while "5" loads FirstScene and runs 5 seconds.
		// Nothing is running yet, so LoadLevel builds at once.
		Application.LoadLevel(args.Length > 0 && Levels.Names.Contains(args[0]) ? args[i++] : Levels.First);
		if (i == args.Length)
			Application.Run(DefaultSpan);
		for (; i < args.Length; i++)
		{
			if (float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				Application.Run(seconds);
			else if (args[i] == "click" && i + 2 < args.Length)
			{
				Input.Click(float.Parse(args[++i], CultureInfo.InvariantCulture), float.Parse(args[++i], CultureInfo.InvariantCulture));
				// One 0.02-second frame, because the press is cleared at the end of the frame that
				// sees it.
				Application.Run(Time.deltaTime);
			}
			else if (!Command(args[i]))
			{
				Console.Error.WriteLine("Unknown word: " + args[i]);
				return 1;
			}
		}
		Print();
		return 0;
	}

	// A public command of GameAddons on the main camera, as the scene's buttons call it.
	static bool Command(string word)
	{
		// Only public instance methods that GameAddons declares itself and that take no arguments
		// can be named.
		MethodInfo command = typeof(GameAddons).GetMethod(word, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
		GameAddons addons = Camera.main == null ? null : Camera.main.GetComponent<GameAddons>();
		if (command == null || addons == null)
			return false;
		Console.WriteLine("> " + word);
		command.Invoke(addons, null);
		return true;
	}

	static void Print()
	{
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
		foreach (GameObject go in Application.Objects)
		{
			var shown = new[] { go.name, go.activeSelf ? "on" : "off", "at " + go.transform.position, "turned " + go.transform.rotation.eulerAngles };
			// Objects come in creation order, switched-off ones included; a component adds text
			// only when Seen has something for it.
			Console.WriteLine(string.Join(", ", shown.Concat(go.GetComponents<Component>().Select(Seen).Where(s => s != null))));
		}
	}

	static string Seen(Component c)
	{
		switch (c)
		{
			case Renderer r: return "colours " + string.Join(" ", r.materials.Select(m => m.color));
			case ParticleSystem p: return p.isPlaying ? "particles playing" : null;
			case Animation a:
				// During a cross-fade more than one clip plays, so every playing name is listed.
				var playing = a.Cast<AnimationState>().Where(s => a.IsPlaying(s.name)).Select(s => s.name).ToList();
				return playing.Count == 0 ? null : "playing " + string.Join(" ", playing);
			case Animator an: return "animator in " + an.currentState;
			case GUITexture g: return "texture " + g.color + " inset " + g.pixelInset + (g.enabled ? "" : " hidden");
			case GUIText t: return "text " + t.color;
			case AudioSource s: return "volume " + s.volume.ToString("F2");
			default: return null;
		}
	}
}
