/*
 * Runs the guy of a built level through Engine.Step and Engine.Run and checks beams and their
 * budget, hands, jumps, hits and energy, death, the finish and the A-class time records.
 * Host.Output captures what the wrapped steps log, so level loads are counted as LoadLevel lines.
 * The constructor resets Properties.modeHigh because xUnit makes a new instance for each test; the
 * hard-mode tests set it true themselves.
 */
using System.Text.RegularExpressions;
using Quantized.Game;
using UnityEngine;
using Xunit;

public class GuyTests
{
	public GuyTests()
	{
		Properties.modeHigh = false;
	}

	[Fact]
	public void EachLineUsesTheBudgetAndAddedLinesTurnThrowingBackOn()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Step();
		// The level gives a budget of three, so three throws bring it to zero, which hides the
		// beam area and shows the counter.
		for(int i = 0; i < 3; i++) l.guy.ThrowBean(Vector3.down);
		Engine.Step();
		Assert.Equal(0, l.config.maxLinesCount);
		Assert.False(l.beamArea.GetComponent<Renderer>().enabled);
		Assert.True(l.counter.activeSelf);
		Transform held = l.rightHand.beam;
		// At zero a further throw leaves the hand holding the same beam.
		l.guy.ThrowBean(Vector3.right);
		Engine.Step();
		Assert.Same(held, l.rightHand.beam);
		l.config.AddLinesCount(2);
		Assert.Equal(2, l.config.maxLinesCount);
		Assert.True(l.beamArea.GetComponent<Renderer>().enabled && l.beamArea.GetComponent<Animation>().isPlaying);
		Assert.False(l.counter.activeSelf);
		l.guy.ThrowBean(Vector3.right);
		Assert.Equal(1, l.config.maxLinesCount);
	}

	[Fact]
	public void LevelWithNoBudgetStartsWithThrowingOff()
	{
		Scenes.Level l = Scenes.BuildLevel();
		// Set before the first step, a zero budget hides the area from the start.
		l.config.maxLinesCount = 0;
		Engine.Step();
		Assert.False(l.beamArea.GetComponent<Renderer>().enabled);
		l.guy.ThrowBean(Vector3.right);
		Engine.Step();
		Assert.True(l.rightHand.beam == null);
	}

	[Fact]
	public void StartBeamsAreThrownFlatWithTheLevelsDistanceAndUseNoBudget()
	{
		Scenes.Level l = Scenes.BuildLevel();
		// The z of 3 is dropped, so the right beam runs along (1, -1) and is expected at (4.5,
		// -4.5, 0) while the budget stays at three.
		l.config.startBeamRight = new Vector3(2, -2, 3);
		Engine.Step();
		Assert.Equal(3, l.config.maxLinesCount);
		Assert.Equal(l.config.beamDistance, l.guy.BeamDistance);
		Host.Near(new Vector3(-4.5f, 4.5f, 0), l.leftHand.beam.position);
		Host.Near(new Vector3(4.5f, -4.5f, 0), l.rightHand.beam.position);
	}

	[Fact]
	public void TouchThrowsALineThatHoldsOnAWallAndTheHandPointsAtItButNotInsideAGuiArea()
	{
		Scenes.Level l = Scenes.BuildLevel();
		// A touch at (680, 520) throws the right beam up and right for one line and it holds at y
		// 4.5; one at (60, 60) lies in a GUI area and throws nothing.
		Host.Touch(680, 520);
		Engine.Run(0.1f);
		Assert.Equal(2, l.config.maxLinesCount);
		Transform beam = l.rightHand.beam;
		Assert.Equal(4.5f, beam.position.y, 3);
		Assert.True(beam.position.x > 1);
		Host.Near((beam.position - l.rightHand.transform.position).normalized, l.rightHand.transform.rotation * Vector3.left);
		Host.Touch(60, 60);
		Engine.Step();
		Assert.Equal(2, l.config.maxLinesCount);
	}

	[Fact]
	public void LineThatReachesNothingOrANotShootWallShowsTheHandsSparks()
	{
		// Both a beam distance of 5 and a ceiling tagged not_shoot_wall leave the left hand empty,
		// with sparks that end within a second.
		foreach(bool shortBeam in new[] { true, false })
		{
			Scenes.Level l = Scenes.BuildLevel();
			if(shortBeam)
				l.config.beamDistance = 5;
			else
				l.ceiling.tag = Tags.not_shoot_wall;
			Engine.Step();
			Assert.True(l.leftHand.beam == null && l.leftHand.IsStillSparks);
			Engine.Run(1);
			Assert.False(l.leftHand.IsStillSparks);
		}
	}

	[Fact]
	public void ReleasedLineDropsItsCatchPointRemovesTheTutorialAndTheHandEasesBackToTheBall()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Run(0.1f);
		Transform held = l.leftHand.beam;
		Assert.True(held != null);
		// Turning the ceiling off releases the left beam; held then compares equal to null, as a
		// destroyed object does under the stub's equality.
		l.ceiling.SetActive(false);
		Engine.Step();
		Assert.True(l.leftHand.beam == null && held == null && l.tutorial == null);
		Engine.Run(1);
		Transform hand = l.leftHand.transform;
		Host.Near((l.leftHand.tboll.position - hand.position).normalized, hand.rotation * Vector3.left);
	}

	[Fact]
	public void WallJumpPushesTheGuyOffTheWallAndLocks()
	{
		Scenes.Level l = Scenes.BuildLevel();
		// From x -7.8 the second MakeJump adds nothing, so the push is one FORCE_POWER along +x
		// with no energy spent, and 0.4 s later a jump works again.
		l.guy.transform.position = new Vector3(-7.8f, 0, 0);
		Engine.Step();
		l.jumper.MakeJump();
		l.jumper.MakeJump();
		Host.Near(new Vector3(GuyJumper.FORCE_POWER, 0, 0), l.guy.rigidbody.velocity);
		Assert.NotNull(GameObject.FindWithTag("jump_view"));
		Assert.Equal(GuyHits.MAX_ENERGY, l.hits.energy);
		l.guy.rigidbody.velocity = Vector3.zero;
		Engine.Run(0.4f);
		l.jumper.MakeJump();
		Host.Near(new Vector3(GuyJumper.FORCE_POWER, 0, 0), l.guy.rigidbody.velocity);
	}

	[Fact]
	public void JumpLeavesUntaggedTriggersAsidePushesFriendsBackAndCostsEnergyInHardMode()
	{
		Properties.modeHigh = true;
		Scenes.Level l = Scenes.BuildLevel();
		GameObject zone = Scenes.Wall("zone", new Vector3(0.8f, 0, 0), new Vector3(0.5f, 0.5f, 1));
		zone.GetComponent<BoxCollider>().isTrigger = true;
		Engine.Step();
		// An untagged trigger gives no push; tagged enemy_friendly with a body, it sends the guy
		// along -x, moves the zone at 0.3 FORCE_POWER and in hard mode costs one energy.
		l.jumper.MakeJump();
		Assert.Equal(Vector3.zero, l.guy.rigidbody.velocity);
		Engine.Run(0.4f);
		zone.tag = Tags.enemy_friendly;
		zone.AddComponent<Rigidbody>();
		l.jumper.MakeJump();
		Host.Near(new Vector3(-GuyJumper.FORCE_POWER, 0, 0), l.guy.rigidbody.velocity);
		// Three of the rays meet it.
		Host.Near(new Vector3(GuyJumper.FORCE_POWER * 0.3f, 0, 0), zone.GetComponent<Rigidbody>().velocity);
		Assert.Equal(GuyHits.MAX_ENERGY - 1, l.hits.energy);
	}

	[Fact]
	public void YellowWallTakesOneEnergyAndPushesTheGuyAwayWithSparks()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Step();
		// A yellow wall 0.7 to the right costs one energy and sets the velocity to (-10, 0, 0).
		Scenes.Wall("yellow", new Vector3(0.7f, 0, 0), new Vector3(0.5f, 2, 1)).tag = Tags.yello_wall;
		Engine.Step();
		Assert.Equal(GuyHits.MAX_ENERGY - 1, l.hits.energy);
		Host.Near(new Vector3(-10, 0, 0), l.guy.rigidbody.velocity);
		Assert.NotNull(GameObject.FindWithTag("sparks"));
	}

	[Fact]
	public void ForceDirectionIsAwayFromTheNearestSideAndATieFallsToUp()
	{
		// Each side gives the opposite direction; for (1, 1, 0) x and y tie and the answer is up,
		// not the left or down either side alone would give.
		Assert.Equal(Vector3.right, GuyHits.FindForceDirection(Vector3.left));
		Assert.Equal(Vector3.left, GuyHits.FindForceDirection(Vector3.right));
		Assert.Equal(Vector3.down, GuyHits.FindForceDirection(Vector3.up));
		Assert.Equal(Vector3.up, GuyHits.FindForceDirection(Vector3.down));
		Assert.Equal(Vector3.up, GuyHits.FindForceDirection(new Vector3(1, 1, 0)));
	}

	[Fact]
	public void SawTakesTwoAndBouncesTheGuyOffButIsFatalOnceInHardMode()
	{
		foreach(bool hard in new[] { false, true })
		{
			Properties.modeHigh = hard;
			Scenes.Level l = Scenes.BuildLevel();
			Engine.Step();
			// Normal mode expects two energy lost, an upward speed of 10 and no reload within 2.1
			// s; hard mode expects the guy gone and exactly one LoadLevel.
			Scenes.Wall("saw", new Vector3(0, -0.9f, 0), new Vector3(1, 0.5f, 1)).tag = Tags.saw;
			string output = Host.Output(() =>
			{
				Engine.Step();
				Assert.Equal(hard, l.guy == null);
				if(!hard)
				{
					Assert.Equal(GuyHits.MAX_ENERGY - 2, l.hits.energy);
					Assert.Equal(10, l.guy.rigidbody.velocity.y, 3);
					Assert.NotNull(GameObject.FindWithTag("hit_saw"));
				}
				Engine.Run(2.1f);
			});
			Assert.Equal(hard ? 1 : 0, Regex.Matches(output, "LoadLevel " + Scenes.LEVEL_NAME).Count);
		}
	}

	[Fact]
	public void SparksTakeOneEnergyIsCappedAndARayKillTakesAll()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Step();
		// A spark hit costs one, adding 5 back is capped at MAX_ENERGY, and a ray_kill trigger
		// then destroys the guy in one step.
		l.hits.SendMessage("SparkHit");
		Assert.Equal(GuyHits.MAX_ENERGY - 1, l.hits.energy);
		l.hits.addEnergy(5);
		Assert.Equal(GuyHits.MAX_ENERGY, l.hits.energy);
		GameObject ray = Scenes.Wall("ray", new Vector3(0.7f, 0, 0), Vector3.one);
		ray.tag = Tags.ray_kill;
		ray.GetComponent<BoxCollider>().isTrigger = true;
		Engine.Step();
		Assert.True(l.guy == null);
	}

	[Fact]
	public void DeathExplodesTheGuyShakesTheCameraThrowsThePartsAndReloadsTheLevelOnce()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Run(0.1f);
		Transform held = l.leftHand.beam;
		// One energy is left and it is taken twice, yet the level is expected to load only once.
		l.hits.TakeEnery(GuyHits.MAX_ENERGY - 1);
		string output = Host.Output(() =>
		{
			l.hits.TakeEnery();
			l.hits.TakeEnery();
			Engine.Step();
			Assert.True(l.guy == null && held == null);
			Assert.NotNull(GameObject.FindWithTag("explosion"));
			Assert.False(l.pause.enabled);
			Engine.Run(0.3f);
			Assert.True(l.shake.enabled);
			GameObject part = GameObject.FindWithTag(Tags.guy_parts);
			Assert.True(part.transform.parent == null && part.GetComponent<Rigidbody>().velocity.magnitude > 1);
			// About 1.9 s after the death no load has come; 0.2 s later exactly one has.
			Engine.Run(1.6f);
			Assert.DoesNotContain("LoadLevel", Host.Output(Engine.Step));
			Engine.Run(0.2f);
		});
		Assert.Equal(Scenes.LEVEL_NAME, l.config.nextLevelName);
		Assert.Single(Regex.Matches(output, "LoadLevel " + Scenes.LEVEL_NAME));
		Assert.DoesNotContain("has no receiver", output);
	}

	[Fact]
	public void FinishReplacesTheGuyWithTheExiterStopsTheClockAndMovesOnAfterTheClearScreen()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Run(0.1f);
		Transform held = l.leftHand.beam;
		Vector3 finish = l.finish.transform.position;
		string output = Host.Output(() =>
		{
			// At the finish the guy gives way to the exiter, which moves to it and shrinks; the
			// clock stays stopped and the clear screen shows between 0.4 and 0.6 s.
			l.guy.transform.position = new Vector3(6.2f, 0.8f, 0);
			Engine.Step();
			Assert.True(l.guy == null && held == null && l.exiter.activeSelf);
			Assert.False(l.pause.enabled);
			float stopped = l.timeStat.CurrentTime;
			Engine.Run(0.1f);
			Assert.True((l.exiter.transform.position - finish).magnitude < 1);
			Assert.True(l.exiter.transform.localScale.x < 1);
			Assert.NotNull(GameObject.FindWithTag("exit_sparks"));
			Engine.Run(0.3f);
			Assert.False(l.clearView.activeSelf);
			Engine.Run(0.2f);
			Assert.True(l.clearView.activeSelf);
			Assert.Equal(stopped, l.timeStat.CurrentTime);
		});
		Assert.Contains("LoadLevel world1_4", output);
		Assert.DoesNotContain("has no receiver", output);
		Assert.True(GuyConfigGUI.LodaAClassLevel(Scenes.LEVEL_NAME));
	}

	[Fact]
	public void LevelFinishedWithinTheAClassTimeIsMarkedAndStaysMarked()
	{
		Scenes.Level l = Scenes.BuildLevel();
		// Read as minutes, seconds and hundredths, 0:01:00 is one second, so a finish at 0.5 s
		// marks the level and saving again at 1.5 s does not unmark it.
		l.config.aClassLevel = "0:01:00";
		Engine.Run(0.5f);
		GuyConfigGUI.SaveAClassLevel(Scenes.LEVEL_NAME);
		Assert.True(GuyConfigGUI.LodaAClassLevel(Scenes.LEVEL_NAME));
		Engine.Run(1);
		GuyConfigGUI.SaveAClassLevel(Scenes.LEVEL_NAME);
		Assert.True(GuyConfigGUI.LodaAClassLevel(Scenes.LEVEL_NAME));
	}

	[Fact]
	public void AClassTimeReadsMinutesSecondsAndHundredthsAndANameThatCannotBeSplitIsNeitherSavedNorFound()
	{
		Scenes.Level l = Scenes.BuildLevel();
		// 0:00:10 is a tenth of a second, so 0.5 s is too slow; 1:00:00 is a minute, yet intro
		// cannot be split and is neither saved nor found, nor is null.
		l.config.aClassLevel = "0:00:10";
		Engine.Run(0.5f);
		GuyConfigGUI.SaveAClassLevel(Scenes.LEVEL_NAME);
		Assert.False(GuyConfigGUI.LodaAClassLevel(Scenes.LEVEL_NAME));
		l.config.aClassLevel = "1:00:00";
		GuyConfigGUI.SaveAClassLevel("intro");
		Assert.False(GuyConfigGUI.LodaAClassLevel("intro"));
		Assert.False(GuyConfigGUI.LodaAClassLevel(null));
		GuyConfigGUI.SaveAClassLevel(Scenes.LEVEL_NAME);
		Assert.True(GuyConfigGUI.LodaAClassLevel(Scenes.LEVEL_NAME));
	}
}
