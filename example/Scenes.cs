/*
 * Builds the menu and the level as trees of GameObjects through Make, Child, Wall and Prefab, each
 * adding the given component types at a world position. BuildMenu and BuildLevel each begin with
 * Engine.Reset, so calling one drops what the other built, along with time, input and stored
 * preferences. BuildLevel then wires the components' fields to each other and to prefabs, and
 * hands them back in a Level for the host to read.
 */
using System;
using System.IO;
using Quantized.Game;
using UnityEngine;

/// <summary>
/// What the game's two scenes hold, built in code as the host loads them: no scene is written,
/// and missing art is a blank texture. Each build starts from an empty engine. Prefabs are
/// inactive objects, as the game sets its copies active.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// BuildLevel copies this into Application.loadedLevelName, which ClearScreen.Show passes on at
	/// the finish.
	/// </summary>
	public const string LEVEL_NAME = "world1_3";
	
	public class Menu
	{
		public LogosOut logos;
		public IntroOut intro;
		public custom_cursor cursor;
		public web_qb link;
	}
	
	public class Level
	{
		public Camera camera;
		public camera_perspective_view view;
		public CameraShake shake;
		public Guy guy;
		public GuyHits hits;
		public GuyHands leftHand;
		public GuyHands rightHand;
		public GuyJumper jumper;
		public GameObject beamArea;
		public GuyConfigGUI config;
		public GameObject tutorial;
		public GameObject counter;
		public GameObject exiter;
		public TimeStat timeStat;
		public PauseControl pause;
		public GameObject clearView;
		public GameObject ceiling;
		public GameObject leftWall;
		public BulletGate gate;
		public GameObject finish;
	}
	
	public static Menu BuildMenu()
	{
		Engine.Reset();
		Make("Main Camera", "MainCamera", new Vector3(0, 0, -10), typeof(Camera));
		
		Menu menu = new Menu();
		menu.logos = Make("logos", null, Vector3.zero, typeof(LogosOut)).GetComponent<LogosOut>();
		menu.intro = Make("intro", null, Vector3.zero, typeof(IntroOut)).GetComponent<IntroOut>();
		menu.cursor = Make("cursor", null, Vector3.zero, typeof(custom_cursor)).GetComponent<custom_cursor>();
		menu.cursor.yourCursor = new Texture2D(16, 16);
		menu.link = Make("web_qb", null, Vector3.zero, typeof(BoxCollider), typeof(Animation), typeof(AudioSource), typeof(web_qb))
			.GetComponent<web_qb>();
		return menu;
	}
	
	public static Level BuildLevel()
	{
		Engine.Reset();
		// Set before anything is built. Application.LoadLevel overwrites it later, which is how
		// Program reads which level was asked for.
		Application.loadedLevelName = LEVEL_NAME;
		Level l = new Level();
		// Tagged MainCamera for Camera.main and set 10 back from the guy's plane. For the touch at
		// (680, 520) on the 960 x 640 screen with a 60 degree field of view, ScreenPointToRay
		// gives a direction along (0.36, 0.36, 1). FingerController's crossing at z 0 then gives
		// (3.61, 3.61, 0), a right-hand throw for a guy at the origin.
		l.camera = Make("Main Camera", "MainCamera", new Vector3(0, 0, -10), typeof(Camera)).GetComponent<Camera>();
		
		GameObject view = Make("camera_view", null, Vector3.zero, typeof(camera_perspective_view), typeof(CameraShake));
		l.view = view.GetComponent<camera_perspective_view>();
		// Read from src under the program's base directory. File.ReadAllText throws if the file is
		// not there, so the level can't be built without it.
		l.view.xmlProperty = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "src", "camera_property.xml")));
		Child(view, "Ground", Vector3.zero).transform.localScale = new Vector3(10, 6, 1);
		Child(view, "Up", new Vector3(0, 0, -8));
		l.shake = view.GetComponent<CameraShake>();
		l.shake.cpv = l.view;
		
		GameObject guy = Make("guy", Tags.guy, Vector3.zero, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Guy), typeof(GuyHits));
		l.guy = guy.GetComponent<Guy>();
		l.hits = guy.GetComponent<GuyHits>();
		l.hits.explose = Prefab("explosion");
		l.hits.explodeParts = Prefab("parts");
		// Three parts at x -0.3, 0 and 0.3 are parented under the inactive explodeParts prefab, so
		// Engine.Instantiate copies them with it. Their positions are the offsets alone, since the
		// prefab sits at the origin.
		for(int i = -1; i <= 1; i++)
		{
			GameObject part = Child(l.hits.explodeParts, "part", new Vector3(i * 0.3f, 0.2f, 0), typeof(Rigidbody));
			part.tag = Tags.guy_parts;
			part.GetComponent<Rigidbody>().isKinematic = true;
		}
		l.hits.sparks = Prefab("sparks");
		l.hits.hitSaw = Prefab("hit_saw");
		l.hits.cShake = l.shake;
		GameObject ball = Child(guy, "ball", new Vector3(0, -0.3f, 0));
		l.leftHand = Hand(guy, GuyHands.HandSide.left, ball);
		l.rightHand = Hand(guy, GuyHands.HandSide.right, ball);
		l.jumper = Child(guy, "jumper", Vector3.zero, typeof(GuyJumper)).GetComponent<GuyJumper>();
		l.jumper.jumpView = Prefab("jump_view");
		l.beamArea = Child(guy, "fx_beam_area", Vector3.zero, typeof(Renderer), typeof(Animation), typeof(BeamArea));
		
		l.exiter = Make("exiter", null, Vector3.zero, typeof(Rigidbody), typeof(GuyExiter));
		l.exiter.GetComponent<GuyExiter>().sparks = Prefab("exit_sparks");
		// With the behaviour off and then the object inactive, Engine.Step calls none of
		// GuyExiter's methods. Once the object is active its Awake runs, but Start and the updates
		// also wait for enabled.
		l.exiter.GetComponent<GuyExiter>().enabled = false;
		l.exiter.SetActive(false);
		
		l.config = Make("guy_config", Tags.guy_config, Vector3.zero, typeof(GuyConfigGUI)).GetComponent<GuyConfigGUI>();
		l.config.maxLinesCount = 3;
		l.config.startBeamLeft = new Vector3(-1, 1, 0.5f);
		l.config.startBeamRight = Vector3.zero;
		l.config.nextLevelName = "world1_4";
		l.config.aClassLevel = "0:10:00";
		l.config.guyExiter = l.exiter;
		l.tutorial = l.config.tutorial = Make("tutorial", null, Vector3.zero);
		GameObject gui = Make("game_gui", null, Vector3.zero, typeof(GameGui));
		l.config.gameGui = gui.GetComponent<GameGui>();
		l.counter = l.config.gameGui.counter = Child(gui, "counter", Vector3.zero);
		l.counter.SetActive(false);
		GuiRoot pauseArea = Child(gui, "pause_area", Vector3.zero, typeof(GuiRoot)).GetComponent<GuiRoot>();
		// In screen pixels from the origin corner. Rect.Contains takes the low edges and not the
		// high ones, so (119, 50) is inside and (120, 50) is not.
		pauseArea.screenRect = new Rect(0, 0, 120, 120);
		l.config.excludedGuiAreas = new GuiRoot[] { pauseArea };
		
		l.timeStat = Make("time_stat", Tags.time_stat, Vector3.zero, typeof(TimeStat)).GetComponent<TimeStat>();
		Make("fade", Tags.fade, Vector3.zero, typeof(FadeScreen));
		l.pause = Make("pause", Tags.pause, Vector3.zero, typeof(PauseControl)).GetComponent<PauseControl>();
		l.clearView = Child(Make("clear", Tags.clear, Vector3.zero, typeof(ClearScreen)), "clear_view", Vector3.zero);
		// ClearScreen.Show sets this child active at the finish.
		l.clearView.SetActive(false);
		Make("finger_controller", Tags.finger_controller, Vector3.zero, typeof(FingerController));
		
		l.ceiling = Wall("ceiling", new Vector3(0, 5, 0), new Vector3(20, 1, 2));
		Wall("floor", new Vector3(0, -5, 0), new Vector3(20, 1, 2));
		l.leftWall = Wall("left_wall", new Vector3(-9, 0, 0), new Vector3(1, 10, 2));
		Wall("right_wall", new Vector3(9, 0, 0), new Vector3(1, 10, 2));
		
		// The bullet's prefab waits away from the level, active with its Bullet off: the gate turns
		// its copies' Bullet on.
		GameObject bullet = Make("bullet", Tags.bullet, new Vector3(0, 0, 100), typeof(Rigidbody), typeof(SphereCollider), typeof(Bullet));
		bullet.GetComponent<SphereCollider>().radius = 0.15f;
		Bullet shot = bullet.GetComponent<Bullet>();
		shot.enabled = false;
		shot.explode = Prefab("bullet_explode");
		shot.hitParticle = Prefab("hit_particle");
		GameObject gate = Make("gate", null, new Vector3(-4, 0, 0), typeof(BulletGate));
		l.gate = gate.GetComponent<BulletGate>();
		l.gate.bullet = bullet;
		l.gate.timeBetween = 1;
		Child(gate, "gate_anim", Vector3.zero, typeof(Animation), typeof(BulletGateAnim));
		
		l.finish = Wall("finish", new Vector3(7, 0, 0), new Vector3(1, 3, 2));
		l.finish.tag = Tags.finish_level;
		// A trigger: if a thrown line's ray first hits it, Guy.Throw shows sparks instead of
		// catching.
		l.finish.GetComponent<BoxCollider>().isTrigger = true;
		return l;
	}
	
	/// <summary>
	/// Puts the left hand 0.3 to the left and the right hand 0.3 to the right. Guy.Throw picks the
	/// hand whose side matches the sign of the throw's x, so each side must have a hand here.
	/// </summary>
	static GuyHands Hand(GameObject guy, GuyHands.HandSide side, GameObject ball)
	{
		GameObject g = Child(guy, "hand_" + side, new Vector3(side == GuyHands.HandSide.left ? -0.3f : 0.3f, 0, 0), typeof(GuyHands));
		g.tag = Tags.guy_hand;
		Child(g, "fill_plane", Vector3.zero);
		Child(g, "noray_out", Vector3.zero).SetActive(false);
		GuyHands h = g.GetComponent<GuyHands>();
		h.side = side;
		h.tboll = ball.transform;
		return h;
	}
	
	public static GameObject Wall(string name, Vector3 position, Vector3 scale)
	{
		GameObject g = Make(name, null, position, typeof(BoxCollider));
		g.transform.localScale = scale;
		return g;
	}
	
	public static GameObject Make(string name, string tag, Vector3 position, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		if(tag != null)
			g.tag = tag;
		g.transform.position = position;
		return g;
	}
	
	/// <summary>
	/// The offset is added to the parent's current world position and takes no account of its
	/// rotation or scale.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 offset, params Type[] components)
	{
		GameObject g = Make(name, null, parent.transform.position + offset, components);
		g.transform.parent = parent.transform;
		return g;
	}
	
	/// <summary>
	/// Tagged with its name, so that its copies can be found.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		// Engine.Instantiate's copies take the original's active flag, so they also start inactive
		// until the game sets them active.
		GameObject g = new GameObject(name);
		g.tag = name;
		g.SetActive(false);
		return g;
	}
}
