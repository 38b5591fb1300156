using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part. It builds what a scene holds, steps the engine stand-in's
/// loop and prints what the game does: "menu" for the menu part, no argument for the level.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if(args.Length > 0 && args[0] == "menu")
			RunMenu();
		else
			RunLevel();
	}
	
	static void RunMenu()
	{
		Scenes.Menu menu = Scenes.BuildMenu();
		Event.current.mousePosition = new Vector2(100, 200);
		Input.touches = new Touch[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Screen.width / 2, Screen.height / 2) } };
		Engine.Step();
		Console.WriteLine("sleep timeout: " + Screen.sleepTimeout + ", system cursor shown: " + Screen.showCursor);
		Rect r = GUI.drawn[0].position;
		Console.WriteLine("cursor drawn at " + r.x + ", " + r.y + ", " + r.width + " x " + r.height);
		Console.WriteLine("link animation playing: " + menu.link.animation.isPlaying + ", sound playing: " + menu.link.audio.isPlaying);
		menu.logos.SendMessage("msgMenuGo");
		menu.intro.SendMessage("msgMenuGo");
		Console.WriteLine("level loaded: " + Application.loadedLevel);
	}
	
	static void RunLevel()
	{
		Scenes.Level level = Scenes.BuildLevel();
		for(int second = 0; second < 9; second++)
		{
			// A touch up and to the right of the guy throws a line there.
			if(second == 1)
				Input.touches = new Touch[] { new Touch { phase = TouchPhase.Began, position = new Vector2(680, 520) } };
			Engine.Run(1);
			Console.WriteLine(Time.time.ToString("0.0") + " s: energy " + (level.hits ? level.hits.energy.ToString() : "(guy gone)")
				+ ", lines left " + level.config.maxLinesCount + ", camera at " + level.camera.transform.position);
		}
		Console.WriteLine("level asked for: " + Application.loadedLevelName);
	}
}
