// The start: does Unity's part for the game — builds the boot scene, runs the frame loop, prints the log.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	// Usage: dotnet run --project host -- [seconds, default 10]. Saved data: ARENA_DATA_DIR.
	public static int Main(string[] args)
	{
		float seconds = 10f;
		if (args.Length > 0 && !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			Console.WriteLine("usage: Host [seconds]");
			return 2;
		}
		Console.WriteLine("[host] saved data: " + Application.persistentDataPath);
		BuildBootScene();
		// The game's own scenes are not written; no scene name needs objects of the host for the game's code to run.
		int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
		int frame = 0;
		// A quit asked for during a frame (or while the boot scene wakes) ends the run after that frame.
		while (frame < frames)
		{
			Engine.Step(FrameTime);
			frame++;
			if (Engine.QuitRequested)
			{
				break;
			}
		}
		Console.WriteLine("[host] stopped after " + frame + " frames (" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s)" + (Engine.QuitRequested ? ", the game quit" : "") + ", scene '" + Application.loadedLevelName + "'");
		return 0;
	}

	// The boot scene: Awake runs as each object comes to life, in this order.
	public static void BuildBootScene()
	{
		new GameObject("LoadGame").AddComponent<LoadGame>();
		new GameObject("InitGame").AddComponent<InitGame>();
		GameObject managers = new GameObject("InitManagers");
		// Its fields are set before it wakes, as a scene's serialized values are.
		managers.SetActive(false);
		InitManagers init = managers.AddComponent<InitManagers>();
		init.GameMngr = (GameObject)Resources.Load("Managers/GameManagers");
		init.AchievementManager = (GameObject)Resources.Load("Managers/AchievementManager");
		init.AnimationCurves = (GameObject)Resources.Load("Managers/AnimationCurves");
		managers.SetActive(true);
		new GameObject("PellaLix").AddComponent<PellaLix>();
	}
}
