// The host's part: builds in code the prefabs and the two levels that the engine's scene files
// would hold. Art is left out: a Renderer is only a flag.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start fills the static prefab fields through Prefabs, then registers two level builders that run
/// only when Application.LoadLevel picks them, so each level reads the fields after they are set.
/// </summary>
public static class Scenes {

	/// <summary>
	/// One template each, kept for the level builders and registered with PlayerLoop.Prefab. A peer
	/// that receives a spawn looks the prefab up by name, so these names must stay unique and the
	/// same on every copy of the program.
	/// </summary>
	public static GameObject ship, chatsystem, plasma, mine, explosion, blast, award, turretBot, ghostBot, turretBullet, asteroid, nameTag, bullet;

	/// <summary>Starts afresh with level 0 and the menu given (connect, upgrade, buttons), or level 1 for single.</summary>
	public static void Start(string menu) {
		PlayerLoop.Reset();
		Prefabs();
		// The list index is the level number: Arena is added first and is level 0, Single second
		// and level 1. The lambda keeps menu for when level 0 is loaded.
		Application.levels.Add(() => Arena(menu));
		Application.levels.Add(Single);
		// Only "single" picks level 1. Every other word, an unknown one included, loads the arena,
		// where Arena's last branch gives it the Connect menu.
		Application.LoadLevel(menu == "single" ? 1 : 0);
		// One frame runs here, before Program's loop reads its first command, so the host's first
		// command meets a level that has already had a frame.
		PlayerLoop.Frame();
	}

	/// <summary>
	/// Position and scale are local, so with a parent they are taken in its frame: Make("aim",
	/// ship, 0, 0, 2, 1) stands two units along the ship's z. Scale is always uniform.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z, float scale) {
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localScale = new Vector3(scale, scale, scale);
		return g;
	}

	/// <summary>
	/// A networked physical object at the origin, used for plasma, mine and asteroid.
	/// </summary>
	static GameObject Body(string name, float scale) {
		GameObject g = Make(name, null, 0, 0, 0, scale);
		g.AddComponent<NetworkView>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<Collider>();
		return g;
	}

	/// <summary>
	/// The order matters: explosion and award exist before anything that holds them, and
	/// turretBullet before the bots whose turrets fire it.
	/// </summary>
	static void Prefabs() {
		chatsystem = new GameObject("chatsystem");
		chatsystem.AddComponent<NetworkView>();
		chatsystem.AddComponent<ObjectManager>();
		chatsystem.AddComponent<chatscript>();

		explosion = Effect("explosion");
		explosionscript e = explosion.AddComponent<explosionscript>();
		e.range = 5;
		e.damage = 20;
		// Same sprite settings as explosion but without explosionscript; Single uses it for its
		// deaths.
		blast = Effect("explosion effect");

		award = new GameObject("award text");
		award.AddComponent<TextMesh>().text = "+10$";
		shapingperiodic shaping = award.AddComponent<shapingperiodic>();
		shaping.XAltitude = shaping.YAltitude = shaping.ZAltitude = 0.05f;
		shaping.period = 10;

		plasma = Body("plasma", 0.2f);
		plasma.AddComponent<multiplayerbullet>();
		mine = Body("mine", 0.4f);
		mine.AddComponent<minescript>();
		// bullet and turretBullet are built with Make, not Body, so they carry no NetworkView, and
		// Network.Destroy on one falls back to a plain Object.Destroy.
		bullet = Make("bullet", null, 0, 0, 0, 0.2f);
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<Collider>();
		bullet.AddComponent<bullet>();
		turretBullet = Make("turret bullet", null, 0, 0, 0, 0.3f);
		turretBullet.AddComponent<Rigidbody>();
		turretBullet.AddComponent<Collider>();
		turretBullet.AddComponent<turretbullet>().explosion = explosion;
		asteroid = Body("asteroid", 6);
		asteroid.AddComponent<HugeAsteroid>().explosion = explosion;
		asteroid.AddComponent<Rotation>().speedy = 1;

		nameTag = new GameObject("name tag");
		nameTag.AddComponent<NetworkView>();
		nameTag.AddComponent<TextMesh>();
		nameTag.AddComponent<nickname>();

		turretBot = Bot("turret bot", false);
		ghostBot = Bot("ghost bot", true);
		Ship();

		// Every prefab field is registered, thirteen in all. A peer that receives a spawn makes
		// nothing when the name is missing, so a new networked prefab must be added here too.
		foreach (GameObject p in new[] { chatsystem, explosion, blast, award, plasma, mine, bullet, turretBullet, asteroid, nameTag, turretBot, ghostBot, ship })
			PlayerLoop.Prefab(p);
	}

	/// <summary>The explosion's effect alone: a sprite that scrolls.</summary>
	static GameObject Effect(string name) {
		GameObject g = new GameObject(name);
		g.AddComponent<Renderer>();
		spriteanimation sprite = g.AddComponent<spriteanimation>();
		sprite.anims = new[] { 4, 8 };
		sprite.step = 0.25f;
		sprite.maxanim = 1;
		sprite.skipframe = 2;
		return g;
	}

	/// <summary>A mob in its energy field, with a turret that sweeps all round; a ghost's turret leads it to the target.</summary>
	static GameObject Bot(string name, bool ghost) {
		GameObject bot = Make(name, null, 0, 0, 0, 2);
		bot.AddComponent<NetworkView>();
		bot.AddComponent<Collider>();
		mobhealth mob = bot.AddComponent<mobhealth>();
		mob.explosion = explosion;
		mob.Text = award;
		GameObject field = Make("field", bot, 0, 0, 0, 5);
		field.AddComponent<Collider>();
		field.AddComponent<Renderer>();
		mob.pole = field.AddComponent<energyfield>();
		turretscript gun = Turret(bot);
		// Only the ghost gets GhostAI, and its turret is set moving with the bot as father; the
		// turret bot leaves these at their defaults.
		if (ghost) {
			GhostAI ai = bot.AddComponent<GhostAI>();
			ai.speed = 0.1f;
			gun.moving = true;
			gun.father = bot;
		}
		return bot;
	}

	/// <summary>A turret that sweeps all round, firing the turret bullet from ahead of its body.</summary>
	static turretscript Turret(GameObject body) {
		// Aim, half a unit ahead, and Aim2, three units ahead, are children of the turret, so they
		// are placed in its frame.
		GameObject turret = Make("turret", body, 0, 0, 0, 1);
		turretscript gun = turret.AddComponent<turretscript>();
		gun.maxangle1 = 359;
		gun.maxangle2 = 1;
		gun.angle = 2;
		gun.Aim = Make("Aim", turret, 0, 0, 0.5f, 1).transform;
		gun.Aim2 = Make("Aim2", turret, 0, 0, 3, 1).transform;
		gun.Bullet = turretBullet;
		return gun;
	}

	static void Ship() {
		ship = Make("ship", null, 0, 0, 0, 1);
		// The ship holds four NetworkViews: the root, the shield, the laser and the name label.
		// Network.Spawn numbers a clone's views from its view id by walking the tree, and
		// Network.Instantiate steps ids by 16, so views past the sixteenth would take ids of the
		// next spawn.
		ship.AddComponent<NetworkView>();
		CharacterController chara = ship.AddComponent<CharacterController>();
		ship.AddComponent<Collider>();
		ship.AddComponent<AudioListener>();
		multiplayercontroller control = ship.AddComponent<multiplayercontroller>();
		health life = ship.AddComponent<health>();
		multiplayershoot plasmagun = ship.AddComponent<multiplayershoot>();
		mineshooting mines = ship.AddComponent<mineshooting>();

		GameObject shield = Shield(ship);
		// The chained assignment hands the shield's one Energy to all four scripts. beam.energ
		// below copies it from control, so this must come first.
		control.energ = plasmagun.energ = mines.energ = life.energ = shield.GetComponent<Energy>();
		control.camer = Make("Camera", ship, 0, 10, -5, 1).AddComponent<Camera>();
		// The controller and the plasma gun share one aim two units ahead; the mines get their own
		// two units behind.
		control.aim = plasmagun.Aim = Make("aim", ship, 0, 0, 2, 1).transform;
		control.left = Make("left", ship, -1, 0, 0, 1).transform;
		control.right = Make("right", ship, 1, 0, 0, 1).transform;
		Engines(ship, out control.engine1, out control.engine2);
		control.chara = chara;
		control.MaximalSpeed = 0.5f;
		control.Acceleration = 0.0625f;
		control.explosion = explosion;

		plasmagun.bullet = plasma;
		plasmagun.player = ship.transform;
		plasmagun.reload = 10;
		mines.bullet = mine;
		mines.player = ship.transform;
		mines.Aim = Make("mines", ship, 0, 0, -2, 1).transform;

		// A second multiplayershoot on a child one unit ahead, with its own NetworkView. It aims
		// from itself towards Aim2, one unit further on, and is given a LineRenderer as line.
		GameObject laser = Make("laser", ship, 0, 0, 1, 1);
		laser.AddComponent<NetworkView>();
		multiplayershoot beam = laser.AddComponent<multiplayershoot>();
		beam.right = true;
		beam.Aim = laser.transform;
		beam.Aim2 = Make("Aim2", laser, 0, 0, 1, 1).transform;
		beam.line = laser.AddComponent<LineRenderer>();
		beam.player = ship.transform;
		beam.energ = control.energ;

		GameObject label = Make("name", ship, 0, 0, 1.5f, 1);
		control.text = label.AddComponent<TextMesh>();
		label.AddComponent<NetworkView>();
		label.AddComponent<PlayerNameLabel>();

		Lives(ship, life, explosion);
		// The networked ship sets both player and online; Single's ship sets only player.
		life.player = life.online = true;
		GameObject glow = Make("glow", ship, 0, 0, 0, 1);
		glow.AddComponent<GlowPlaneOrient>();
		Make("plane", glow, 0, 0, 0, 1).AddComponent<Renderer>();
		folowing back = Make("background", ship, 0, -10, 0, 1).AddComponent<folowing>();
		back.folow = ship.transform;
		back.FollowX = back.FollowZ = true;
	}

	/// <summary>
	/// A child of scale 3 with its own NetworkView, whose Energy records the owner; callers read
	/// the Energy back with GetComponent.
	/// </summary>
	static GameObject Shield(GameObject owner) {
		GameObject shield = Make("shield", owner, 0, 0, 0, 3);
		shield.AddComponent<NetworkView>();
		shield.AddComponent<Energy>().Player = owner;
		shield.AddComponent<Renderer>();
		shield.AddComponent<Collider>();
		return shield;
	}

	/// <summary>
	/// Two engine flags, 0.3 either side and 0.6 behind. They are handed back through out
	/// parameters so each controller's fields are set directly.
	/// </summary>
	static void Engines(GameObject owner, out GameObject engine1, out GameObject engine2) {
		engine1 = Make("engine1", owner, -0.3f, 0, -0.6f, 0.1f);
		engine1.AddComponent<Renderer>();
		engine2 = Make("engine2", owner, 0.3f, 0, -0.6f, 0.1f);
		engine2.AddComponent<Renderer>();
	}

	/// <summary>
	/// Both ships start at 900 hp with a lives TextMesh one unit above. The caller picks the death
	/// prefab: explosion online, blast in Single.
	/// </summary>
	static void Lives(GameObject owner, health life, GameObject blown) {
		life.hp = 900;
		life.explosion = blown;
		life.text = Make("lives", owner, 0, 1, 0, 1).AddComponent<TextMesh>();
	}

	/// <summary>
	/// Screen.Lines lists each GUIText by its object's name, so this name is what the host's screen
	/// command shows.
	/// </summary>
	static GameObject Text(string name) {
		GameObject g = new GameObject(name);
		g.AddComponent<GUIText>();
		return g;
	}

	/// <summary>Hands a menu the camera, the spawn point, the prefabs, a connection limit and the port, where it has the field.</summary>
	static void Hand(MonoBehaviour menu, GameObject camera, Transform spawn) {
		// Each value goes only to a public field of that name found by reflection. A menu without
		// the field is skipped by the null check, so the three menus can differ in what they take.
		var values = new Dictionary<string, object> {
			{ "camera", camera }, { "spawnpoint", spawn }, { "player", ship }, { "chat", chatsystem }, { "num", 8 }, { "connectPort", 25001 }
		};
		foreach (var pair in values) menu.GetType().GetField(pair.Key)?.SetValue(menu, pair.Value);
	}

	/// <summary>Level 0: the arena, with the menu given on the command line.</summary>
	static void Arena(string menu) {
		GameObject camera = Make("Camera", null, 0, 30, -20, 1);
		camera.AddComponent<Camera>();
		Transform spawn = new GameObject("spawn point").transform;
		// Hand fills only interfacescript. The two buttons share the one button system, and the
		// array below sets their order: start first, then connect.
		if (menu == "buttons") {
			GameObject ui = new GameObject("Interface");
			Hand(ui.AddComponent<interfacescript>(), camera, spawn);
			buttonsystem12 buttons = ui.AddComponent<buttonsystem12>();
			menubutton_startServer start = ui.AddComponent<menubutton_startServer>();
			start.label = "Start server";
			start.butsys = buttons;
			start.rect = new Rect(40, 40, 20, 5);
			menuscript_connect join = ui.AddComponent<menuscript_connect>();
			join.label = "Connect";
			join.butsys = buttons;
			join.rect = new Rect(40, 50, 20, 5);
			buttons.button = new menubutton[] { start, join };
		} else if (menu == "upgrade") {
			Hand(new GameObject("Menu").AddComponent<upgrademenu>(), camera, spawn);
		} else {
			// Any menu word but buttons and upgrade, connect included, ends here.
			Hand(new GameObject("Menu").AddComponent<Connect>(), camera, spawn);
		}
		Text("xcoordtext");
		Text("energtext");
		Text("kills").AddComponent<killcounter>();
		new GameObject("playercount").AddComponent<playeruchet>().textex = nameTag;
		GameObject events = new GameObject("Events");
		// Both scripts share the Events object. RandomEventScript gets the wave spawner, the
		// asteroid as its one hazard, one zero-sized Rect at (50, 50) and maxstage 1.
		RandomEventScript hazards = events.AddComponent<RandomEventScript>();
		SpawnBot1 waves = events.AddComponent<SpawnBot1>();
		waves.bot = new Object[] { turretBot, ghostBot };
		hazards.spawnb1 = waves;
		hazards.objct = new Object[] { asteroid };
		hazards.coords = new[] { new Rect(50, 50, 0, 0) };
		hazards.maxstage = 1;
	}

	/// <summary>Level 1: one ship against one turret, offline; its explosions are the effect alone.</summary>
	static void Single() {
		GameObject camera = Make("Camera", null, 0, 30, -20, 1);
		camera.AddComponent<Camera>();
		// Cloned with Object.Instantiate rather than Network.Instantiate, which is the call that
		// announces a spawn to other peers.
		Object.Instantiate(chatsystem, Vector3.zero, Quaternion.identity);

		// The offline ship is built here rather than cloned from the ship prefab: controlling
		// instead of multiplayercontroller, a plain Shoot gun, and no laser or name label.
		GameObject player = Make("ship", null, 0, 0, 0, 1);
		player.AddComponent<NetworkView>();
		CharacterController chara = player.AddComponent<CharacterController>();
		player.AddComponent<Collider>();
		controlling control = player.AddComponent<controlling>();
		health life = player.AddComponent<health>();
		GameObject aim = Make("aim", player, 0, 0, 2, 1);
		control.aim = aim.transform;
		control.chara = chara;
		control.MaximalSpeed = 0.5f;
		control.Acceleration = 0.0625f;
		control.RotationSpeed = 2;
		Engines(player, out control.engine1, out control.engine2);
		// The gun sits beside the aim, so its shots pass the turret's, which come straight at the ship.
		Shoot gun = Make("gun", player, 0.5f, 0, 2, 1).AddComponent<Shoot>();
		gun.bullet = bullet;
		gun.player = player.transform;
		Lives(player, life, blast);
		life.player = true;
		life.energ = Shield(player).GetComponent<Energy>();
		life.energ.text = Text("energtext").guiText;
		camera.AddComponent<cinemaiccontoller>().aim = aim.transform;
		Text("hp").AddComponent<guihealth>().plhp = life;
		Text("kills").AddComponent<killcounter>();

		// The bot stands 24 units along z, straight ahead of the ship's aim. It has 3 hp against
		// the ship's 900, and its own TextMesh as text.
		GameObject bot = Make("turret bot", null, 0, 0, 24, 2);
		bot.AddComponent<NetworkView>();
		bot.AddComponent<Collider>();
		health botlife = bot.AddComponent<health>();
		botlife.hp = 3;
		botlife.explosion = blast;
		botlife.text = bot.AddComponent<TextMesh>();
		Turret(bot);
	}
}
