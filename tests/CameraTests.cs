/*
 * Checks the camera code on levels from Scenes.BuildLevel, advanced by Engine.Step and Engine.Run:
 * the levels XML read into CameraProperty, follow and zoom depth, zoom limits and the wheel
 * threshold, the delayed shake, and the detail level switch.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
	[Fact]
	public void CameraPropertyIsBuiltFromTheLevelsXml()
	{
		// Each pointSteps element adds one step in document order; the expected text puts a comma
		// before every step.
		CameraProperty p = CameraProperty.Build(new TextAsset(
			"<property zoomSteps=\"5\" zoomCurrent=\"3\"><pointSteps>0.5</pointSteps><pointSteps>2</pointSteps></property>"));
		Assert.Equal(5, p.zoomSteps);
		Assert.Equal(3, p.zoomCurrent);
		Assert.Equal(new[] { 0.5f, 2 }, p.pointSteps);
		Assert.Equal("[CameraProperty zoomSteps:5, zoomCurrent:3, pointSteps(,0.5,2)]", p.ToString());
	}

	[Fact]
	public void CameraEasesToTheLevelsDepthAndFollowsTheGuyWithinBoundsThatShrinkAsTheLevelRises()
	{
		Scenes.Level l = Scenes.BuildLevel();
		l.guy.transform.position = new Vector3(20, 10, 0);
		Engine.Run(3);
		// Level 2 of 4: bounds of half the ground's scale (10, 6); depth 2 steps of 2 back, less 0.5.
		Host.Near(new Vector3(5, 3, -13.5f), l.camera.transform.position);
		// One step out halves the bounds, from (5, 3) to (2.5, 1.5), and moves the camera's z from
		// -13.5 to -15.
		l.view.ZoomOut();
		Engine.Run(3);
		Assert.Equal(3, l.view.Props.zoomCurrent);
		Host.Near(new Vector3(2.5f, 1.5f, -15), l.camera.transform.position);
		// Once the guy is destroyed the camera is expected to stay put.
		Object.Destroy(l.guy.gameObject);
		Engine.Run(1);
		Host.Near(new Vector3(2.5f, 1.5f, -15), l.camera.transform.position);
		l.view.Props.pauseMove = true;
		l.view.ZoomIn();
		Engine.Run(1);
		Assert.Equal(3, l.view.Props.zoomCurrent);
	}

	[Fact]
	public void ZoomStaysWithinItsLevelsAndTheWheelCountsOnlyPastItsThreshold()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Step();
		for(int i = 0; i < 3; i++) { l.view.ZoomIn(); Engine.Step(); }
		Assert.Equal(1, l.view.Props.zoomCurrent);
		for(int i = 0; i < 4; i++) { l.view.ZoomOut(); Engine.Step(); }
		Assert.Equal(3, l.view.Props.zoomCurrent);
		// A wheel value of 0.1 changes nothing but 0.15 zooms in one step, so the threshold lies
		// between them.
		Input.SetAxis("Mouse ScrollWheel", 0.1f);
		Engine.Step();
		Assert.Equal(3, l.view.Props.zoomCurrent);
		Input.SetAxis("Mouse ScrollWheel", 0.15f);
		Engine.Step();
		Assert.Equal(2, l.view.Props.zoomCurrent);
	}

	[Fact]
	public void ShakeStartsAQuarterSecondLaterPausesTheCameraAndHoldsWhileTheGameIsPaused()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Run(1);
		l.shake.Shake();
		// Off at 0.2 s and on by 0.3 s, so the quarter-second delay falls between the two checks.
		Engine.Run(0.2f);
		Assert.False(l.shake.enabled || l.view.Props.pauseMove);
		Engine.Run(0.1f);
		Assert.True(l.shake.enabled && l.view.Props.pauseMove);
		Vector3 shaken = l.camera.transform.position;
		Engine.Step();
		Assert.NotEqual(shaken, l.camera.transform.position);
		// A zero time scale freezes the shaken camera.
		Time.timeScale = 0;
		shaken = l.camera.transform.position;
		Engine.Run(0.1f);
		Assert.Equal(shaken, l.camera.transform.position);
		Time.timeScale = 1;
		Engine.Run(0.3f);
		Assert.False(l.shake.enabled);
	}

	[Fact]
	public void DetailLevelTurnsListedComponentsOnOnlyInHighDetailAndNoiseOnlyInLow()
	{
		Engine.Reset();
		GameObject cam = Scenes.Make("camera", null, Vector3.zero, typeof(Renderer), typeof(AnimatedUVs), typeof(CameraDetailLevel));
		cam.GetComponent<CameraDetailLevel>().componentNames = new[] { "AnimatedUVs" };
		GameObject noise = Scenes.Make("iOS_noise", null, Vector3.zero);
		noise.transform.parent = cam.transform;
		// A stored 1 means high detail: the listed component turns on and the noise child goes
		// inactive; setting the property flips both at once, without a step.
		PlayerPrefs.SetInt(CameraDetailLevel.PREFERENCE_HIGHT_LOW_DETAILS, 1);
		Engine.Step();
		Assert.True(cam.GetComponent<AnimatedUVs>().enabled);
		Assert.False(noise.activeSelf);
		CameraDetailLevel.PrefHightLowDetails = false;
		Assert.False(cam.GetComponent<AnimatedUVs>().enabled);
		Assert.True(noise.activeSelf);
	}
}
