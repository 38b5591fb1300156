/*
 * Tests level objects by building them with Scenes.Make, or a whole level with Scenes.BuildLevel,
 * then advancing time with Engine.Step or Engine.Run and checking component state, tagged objects
 * in the scene and the bullets near a point found by Host.BulletsNear. Tests that make single
 * objects call Engine.Reset before building anything, while the BuildLevel tests do not call it.
 * Several tests depend on timing: the gate's first shot at 5 s, bullets moving at 2 units per
 * second and the other times traced in their comments.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelObjectTests
{
	[Fact]
	public void AnimatedUVsScrollTheOffsetWhileTheRendererShows()
	{
		Engine.Reset();
		GameObject g = Scenes.Make("water", null, Vector3.zero, typeof(Renderer), typeof(AnimatedUVs));
		Renderer r = g.GetComponent<Renderer>();
		r.materials = new Material[] { new Material(), new Material() };
		g.GetComponent<AnimatedUVs>().materialIndex = 1;
		Engine.Run(1);
		// After one second the second material's x offset has reached 1, so it scrolls one unit
		// per second, and only the material at materialIndex is checked.
		Assert.Equal(1, r.materials[1].GetTextureOffset("_MainTex").x, 3);
		r.enabled = false;
		Engine.Run(1);
		// With the renderer disabled, another second leaves the offset at 1, so scrolling stops
		// while the renderer is hidden.
		Assert.Equal(1, r.materials[1].GetTextureOffset("_MainTex").x, 3);
	}

	[Fact]
	public void AnimatorOffsetPlayPlaysOnceAfterItsTimeUnlessTheAnimationPlaysByItself()
	{
		Engine.Reset();
		Animation delayed = Scenes.Make("door", null, Vector3.zero, typeof(Animation), typeof(AnimatorOffsetPlay)).GetComponent<Animation>();
		delayed.GetComponent<AnimatorOffsetPlay>().offsetTime = 0.5f;
		Animation automatic = Scenes.Make("fan", null, Vector3.zero, typeof(Animation), typeof(AnimatorOffsetPlay)).GetComponent<Animation>();
		automatic.playAutomatically = true;
		// At 0.4 s the door, with offsetTime 0.5, has not started, and by 0.6 s it plays, while
		// the fan marked to play automatically is left stopped.
		Engine.Run(0.4f);
		Assert.False(delayed.isPlaying);
		Engine.Run(0.2f);
		Assert.True(delayed.isPlaying);
		Assert.False(automatic.isPlaying);
	}

	[Fact]
	public void LaserBoxExplodesAfterItsTimeOfHitsAndAGapGivesTheTimeBack()
	{
		Engine.Reset();
		GameObject box = Scenes.Make("box", Tags.box_laser_kill, Vector3.zero, typeof(BoxCollider), typeof(BoxLaserKill));
		BoxLaserKill laser = box.GetComponent<BoxLaserKill>();
		laser.timeToKill = 0.1f;
		laser.explodeObject = Scenes.Prefab("box_explode");
		Engine.Step();
		// Three hits, then 1.1 s with none; the hits after the gap count from zero again, so three
		// more leave the box standing and only the next three reach timeToKill.
		for(int i = 0; i < 3; i++) { laser.takeAllEnery(); Engine.Step(); }
		Engine.Run(1.1f);
		for(int i = 0; i < 3; i++) { laser.takeAllEnery(); Engine.Step(); }
		// The box is compared with null, as a destroyed object is, rather than read through.
		Assert.True(box != null);
		for(int i = 0; i < 3; i++) { laser.takeAllEnery(); Engine.Step(); }
		Assert.True(box == null);
		Assert.NotNull(GameObject.FindWithTag("box_explode"));
	}

	[Fact]
	public void GatePlaysItsChildrenThenShootsABulletThatKnowsItAndShootsAgainWhenItIsDestroyed()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Vector3 gate = l.gate.transform.position;
		// At 3.1 s the gate's first child animates but no bullet is out; by 5.1 s exactly one
		// bullet lies within a unit of the gate, and its throwGate is the gate's object.
		Engine.Run(3.1f);
		Assert.True(l.gate.transform.GetChild(0).animation.isPlaying);
		Assert.Empty(Host.BulletsNear(gate, 1));
		Engine.Run(2);
		Assert.Same(l.gate.gameObject, Assert.Single(Host.BulletsNear(gate, 1)).throwGate);
		// The bullet ends on the guy at 6.7 s; the gate waits timeBetween and timeToShot.
		Engine.Run(4.5f);
		// At 9.6 s the gate's next bullet is still missing and at 9.8 s it is out, so the gate
		// shoots again only after its first bullet is gone.
		Assert.Empty(Host.BulletsNear(gate, 1));
		Engine.Run(0.2f);
		Assert.Single(Host.BulletsNear(gate, 1));
	}

	[Fact]
	public void GateChildsAnimationStopSpawnsOneMoreBullet()
	{
		Scenes.Level l = Scenes.BuildLevel();
		Engine.Step();
		// AnimationStop on the gate's child, one step in, makes a bullet near the gate by 2.1 s,
		// long before the gate's own shot.
		l.gate.transform.GetChild(0).SendMessage("AnimationStop");
		Engine.Run(2.1f);
		Assert.Single(Host.BulletsNear(l.gate.transform.position, 1));
		// The extra bullet ends on the guy and shoots nothing again: the gate's next bullet is its own, at 5 s.
		Engine.Run(4.8f);
		// At 6.9 s the extra bullet is gone and the gate's own bullet, fired at 5 s at 2 units per
		// second, is already beyond one unit.
		Assert.Empty(Host.BulletsNear(l.gate.transform.position, 1));
	}

	[Fact]
	public void BulletFliesStraightAndOnTheGuyPushesItTakesTwoEnergyAndExplodes()
	{
		Scenes.Level l = Scenes.BuildLevel();
		// At 5.5 s the single bullet within 2 units moves at 2 units per second along x; by 6.9 s
		// it has hit the guy, leaving energy 2, pushing him faster than 5 along x and leaving a
		// bullet_explode object.
		Engine.Run(5.5f);
		Bullet b = Assert.Single(Host.BulletsNear(l.gate.transform.position, 2));
		Host.Near(new Vector3(2, 0, 0), b.rigidbody.velocity);
		Engine.Run(1.4f);
		Assert.Equal(2, l.hits.energy);
		Assert.True(l.guy.rigidbody.velocity.x > 5);
		Assert.NotNull(GameObject.FindWithTag("bullet_explode"));
	}

	[Fact]
	public void MissileTurnsTowardsTheGuyOnlyAfterItsGraceTime()
	{
		Scenes.Level l = Scenes.BuildLevel();
		l.gate.bullet.GetComponent<Bullet>().type = Bullet.Type.missle;
		// With the gate at (-4, -2, 0), the missile at 5.15 s still points along +x within 0.001;
		// 0.3 s later its forward vector has turned to a y above 0.05.
		l.gate.transform.position = new Vector3(-4, -2, 0);
		Engine.Run(5.15f);
		Bullet missile = Assert.Single(Host.BulletsNear(l.gate.transform.position, 1));
		Host.Near(Vector3.right, missile.transform.rotation * Vector3.right, 0.001f);
		Engine.Run(0.3f);
		Assert.True((missile.transform.rotation * Vector3.right).y > 0.05f);
	}

	[Fact]
	public void BounceBulletReflectsOffAWallWithAHitParticleUntilItsLiveTimeEnds()
	{
		Scenes.Level l = Scenes.BuildLevel();
		l.gate.bullet.GetComponent<Bullet>().type = Bullet.Type.bounce;
		// Turned 180° about z, the gate fires towards -x; at 7.5 s the bullet near x = -8 moves at
		// +2 along x, so it has bounced, with a hit_particle but no bullet_explode.
		l.gate.transform.rotation = Quaternion.Euler(0, 0, 180);
		Engine.Run(7.5f);
		Bullet b = Assert.Single(Host.BulletsNear(new Vector3(-8, 0, 0), 1));
		Host.Near(new Vector3(2, 0, 0), b.rigidbody.velocity);
		Assert.NotNull(GameObject.FindWithTag("hit_particle"));
		Assert.Null(GameObject.FindWithTag("bullet_explode"));
		// After 2.6 s more the bullet is destroyed with a bullet_explode, and the guy keeps
		// MAX_ENERGY since it never hit him.
		Engine.Run(2.6f);
		Assert.True(b == null);
		Assert.NotNull(GameObject.FindWithTag("bullet_explode"));
		Assert.Equal(GuyHits.MAX_ENERGY, l.hits.energy);
	}

	[Fact]
	public void GuyTextureTakesTheStoredTexture()
	{
		Engine.Reset();
		GuyTexture skin = Scenes.Make("skin", null, Vector3.zero, typeof(GuyTexture)).GetComponent<GuyTexture>();
		skin.textures = new Texture2D[] { new Texture2D(4, 4), new Texture2D(4, 4) };
		skin.mat = new Material();
		// Storing 1 before the first step makes the material's main texture the second texture.
		PlayerPrefs.SetInt(GuyTexture.PREF_GUY_USED_TEXTURE, 1);
		Engine.Step();
		Assert.Same(skin.textures[1], skin.mat.mainTexture);
	}

	[Fact]
	public void TutorialButtonUnlocksAfterTwoSeconds()
	{
		Engine.Reset();
		GameObject button = Scenes.Make("tutorial_button", null, Vector3.zero, typeof(ButtonLevelZone), typeof(UnlockTutorial));
		button.GetComponent<ButtonLevelZone>().enabled = false;
		GameObject active = Scenes.Make("active", null, Vector3.zero), unactive = Scenes.Make("unactive", null, Vector3.zero);
		active.transform.parent = unactive.transform.parent = button.transform;
		active.SetActive(false);
		// At 1.9 s the button stays disabled and its child "active" inactive; at 2.1 s both are
		// on, while the child "unactive" is inactive.
		Engine.Run(1.9f);
		Assert.False(button.GetComponent<ButtonLevelZone>().enabled || active.activeSelf);
		Engine.Run(0.2f);
		Assert.True(button.GetComponent<ButtonLevelZone>().enabled && active.activeSelf);
		Assert.False(unactive.activeSelf);
	}

	[Fact]
	public void VolumeViewShowsTheShareThatTheValueCovers()
	{
		Engine.Reset();
		VolumeView view = Scenes.Make("volume", null, Vector3.zero, typeof(VolumeView)).GetComponent<VolumeView>();
		view.viewElements = Enumerable.Range(0, 4).Select(i => new GameObject("bar")).ToArray();
		// Over four bars, the values 0.5, 0 and 1 leave 2, 0 and 4 active: the value times the bar
		// count, truncated.
		foreach(float value in new[] { 0.5f, 0, 1 })
		{
			view.SetViews(value);
			Assert.Equal((int)(value * 4), view.viewElements.Count(e => e.activeSelf));
		}
	}
}
