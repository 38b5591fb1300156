/*
 * Tests the menu scenes from Scenes.BuildMenu by setting input through Host.Touch, Event.current
 * and Screen, then checking screen settings, what GUI.drawn holds, the loaded level and what the
 * engine prints.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Logos loads scene 1 and intro scene 2; the other component is disabled, and the first step
	/// raises sleepTimeout from 0 to -1.
	/// </summary>
	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 2)]
	public void LogosAndIntroKeepTheScreenAwakeAndLoadTheirNextScene(bool logos, int scene)
	{
		Scenes.Menu menu = Scenes.BuildMenu();
		MonoBehaviour screen = logos ? menu.logos : menu.intro;
		(logos ? (MonoBehaviour)menu.intro : menu.logos).enabled = false;
		Screen.sleepTimeout = 0;
		Engine.Step();
		Assert.Equal(-1, Screen.sleepTimeout);
		screen.SendMessage("msgMenuGo");
		Assert.Equal(scene, Application.loadedLevel);
	}

	[Fact]
	public void CursorHidesTheSystemOneAndIsDrawnCentredOnTheMouse()
	{
		Scenes.Menu menu = Scenes.BuildMenu();
		Screen.showCursor = true;
		Event.current.mousePosition = new Vector2(100, 200);
		Engine.Step();
		Assert.False(Screen.showCursor);
		Rect r = Assert.Single(GUI.drawn).position;
		// The 16 by 16 cursor is drawn 8 back from the mouse on each axis: 100 − 8 = 92 and 200 −
		// 8 = 192.
		Assert.Equal(new[] { 92f, 192, 16, 16 }, new[] { r.x, r.y, r.width, r.height });
		Assert.Same(menu.cursor.yourCursor, GUI.drawn[0].image);
	}

	[Fact]
	public void TouchOnTheWebLinkPlaysAndOpensTheStudioPage()
	{
		Scenes.Menu menu = Scenes.BuildMenu();
		Host.Touch(Screen.width / 2, Screen.height / 2);
		// A began touch at the screen centre, on the link, prints an OpenURL line and starts both
		// the link's animation and its audio.
		Assert.Contains("OpenURL http://www.studio.example/volt/index.html", Host.Output(Engine.Step));
		Assert.True(menu.link.animation.isPlaying && menu.link.audio.isPlaying);
	}

	[Fact]
	public void WebLinkOpensNothingForAHeldTouchOrOneOnAnObjectInFront()
	{
		Scenes.Menu menu = Scenes.BuildMenu();
		// A Moved touch prints no OpenURL, nor does a began touch once a wall at z = -3 stands
		// before the link, whose animation never starts.
		Host.Touch(Screen.width / 2, Screen.height / 2, TouchPhase.Moved);
		Assert.DoesNotContain("OpenURL", Host.Output(Engine.Step));
		Scenes.Wall("in_front", new Vector3(0, 0, -3), Vector3.one);
		Host.Touch(Screen.width / 2, Screen.height / 2);
		Assert.DoesNotContain("OpenURL", Host.Output(Engine.Step));
		Assert.False(menu.link.animation.isPlaying);
	}
}
