using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using static Build;

/// <summary>
/// The Game scene's enemy, boss and stage prefabs. Each stage is a short enemy script whose boss
/// clears it; enemies face left (x scale -1), as their shots and moves expect.
/// </summary>
public static partial class Scenes
{
	/// <summary>Enemy prefab ids in the scripts: Enemy08 to Enemy19, then EnemyPiece.</summary>
	public const int Enemy08 = 0, Enemy09 = 1, Enemy10 = 2, Enemy11 = 3, Enemy12 = 4, Enemy13 = 5, Enemy14 = 6,
		Enemy15 = 7, Enemy16 = 8, Enemy17 = 9, Enemy18 = 10, Enemy19 = 11, Piece = 12;

	/// <summary>An enemy body: sprite, collider on the Enemy layer, facing by x scale.</summary>
	static GameObject Body(string name, Transform parent, int size, float scaleX = -1, float x = 0, float y = 0)
	{
		GameObject g = Obj(name, parent, x, y);
		Renderer(g, size, size);
		Collider(g, "Enemy", size * 0.4f);
		g.transform.localScale = new Vector3(scaleX, 1, 1);
		return g;
	}

	static object[] Stats(int life, int score, int items, string size, params object[] more) =>
		new object[] { "life", life, "score", score, "itemNum", items, "size", size }.Concat(more).ToArray();

	static MoveEffect Flame(Transform parent, float y = 0)
	{
		GameObject g = Obj("MoveEffect", parent, 20, y);
		Renderer(g, 16, 8);
		return g.AddComponent<MoveEffect>();
	}

	/// <summary>An Animator whose trigger plays a clip of events: (time in seconds, method name).</summary>
	static Animator Animation(GameObject g, string trigger, params (float time, string function)[] events)
	{
		var clip = new AnimationClip { name = trigger };
		foreach (var (time, function) in events) clip.AddEvent(new AnimationEvent { time = time, functionName = function });
		Animator animator = g.AddComponent<Animator>();
		StandIn.SetClip(animator, trigger, clip);
		return animator;
	}

	/// <summary>A value of a struct or class the game keeps private, with its fields set.</summary>
	static object Private(Type outer, string name, params object[] fields)
	{
		object value = Activator.CreateInstance(outer.GetNestedType(name, System.Reflection.BindingFlags.NonPublic), true);
		Set(value, fields);
		return value;
	}

	static EnemyCreater Creater(string name, Transform parent, bool active, params (int frame, int id, float x, float y)[] pops) =>
		Add<EnemyCreater>(Obj(name, parent, active: active), "enemyPrefab", Enemies, "enemyPopList",
			pops.Select(p => new EnemyCreater.EnemyPop { frame = p.frame, id = p.id, pos = new Vector3(p.x, p.y, 0) }));

	static void BuildEnemies()
	{
		Bullet bullet = EnemyBullet;
		var list = new List<EnemyManager>();
		T Enemy<T>(string name, int size, float scaleX, Func<GameObject, object[]> fields) where T : EnemyManager
		{
			GameObject g = Body(name, holder, size, scaleX);
			Prefabs[name] = g;
			var e = Add<T>(g, fields(g));
			list.Add(e);
			return e;
		}

		Enemy<Enemy08>("Enemy08", 32, -1, g => Stats(5, 100, 2, "Small", "shotPoint", Shot(g.transform, bullet, "num", 3, "range", 30f, "speed", 3f),
			"moveEffectArray", new[] { Flame(g.transform, 4), Flame(g.transform, -4) }));
		Enemy<Enemy09>("Enemy09", 32, -1, g => Stats(8, 200, 3, "Small", "anim", g.AddComponent<Animator>(), "moveEffect", Flame(g.transform),
			"shotPoint", Shot(g.transform, bullet, "lookPlayer", true, "saveLookRot", true, "num", 1,
				"shotEffect", Prefabs["MuzzleEffect"].GetComponent<EffectBullet>())));
		Enemy<Enemy10>("Enemy10", 48, -1, g => Stats(20, 500, 5, "Middle",
			"shotPointSide", new[] { Shot(g.transform, bullet, "num", 1), Shot(g.transform, bullet, "num", 1) },
			"shotPointWing", new[] { Shot(g.transform, bullet), Shot(g.transform, bullet) },
			"shotPointCenter", Shot(g.transform, Prefabs["BulletSpark"].GetComponent<Bullet>(), "lookPlayer", true, "num", 1, "speed", 3f),
			"anim", Animation(g, "Attack", (1f, "ShotWing")), "moveEffect", Flame(g.transform)));
		Enemy<Enemy11>("Enemy11", 32, -1, g => Stats(5, 100, 2, "Small", "shotPoint", Shot(g.transform, bullet, "lookPlayer", true, "num", 1),
			"moveEffects", new[] { Flame(g.transform, 4), Flame(g.transform, -4) }));
		Enemy<Enemy12>("Enemy12", 48, -1, g => {
			GameObject part = Body("Parts", g.transform, 16, 1, 0, -24);
			return Stats(10, 300, 3, "Middle", "parts", Add<EnemyManager>(part, Stats(5, 50, 1, "Min")),
				"moveEffect", Flame(g.transform), "moveEffectLow", Flame(part.transform));
		});
		Enemy<Enemy13>("Enemy13", 32, -1, g => Stats(3, 100, 2, "Small", "moveEffect", Flame(g.transform)));
		Enemy<Enemy14>("Enemy14", 64, -1, g => Stats(30, 800, 6, "Middle",
			"shotPointCannon", new[] { Shot(g.transform, bullet, "lookPlayer", true, "num", 1), Shot(g.transform, bullet, "lookPlayer", true, "num", 1) },
			"shotPoint", Enumerable.Range(0, 4).Select(i => Shot(g.transform, bullet, "num", 1, "shootSpan", 90)).ToArray()));
		Enemy<Enemy15>("Enemy15", 32, -1, g => {
			Add<Afterimage>(g, "item", Prefabs["AfterimageItem"].GetComponent<AfterimageItem>(), "limit", 10, "span", 3);
			return Stats(4, 150, 2, "Small", "shotPoint", Shot(g.transform, bullet, "lookPlayer", true, "num", 1));
		});
		// The chain's head turns itself by the edge it comes in from, so it faces right.
		Enemy<Enemy16>("Enemy16", 16, 1, g => Stats(3, 100, 1, "Small", "spriteLayer", Renderer(Obj("Layer", g.transform), 16, 16)));
		Enemy<Enemy17>("Enemy17", 48, -1, g => {
			GameObject wing = Obj("Wing", g.transform, 0, 24);
			return Stats(12, 400, 4, "Middle", "moveEffect", Flame(g.transform),
				"shotPointWingArray", new[] { Shot(wing.transform, bullet), Shot(g.transform, bullet) },
				"shotPoint", Shot(g.transform, Prefabs["EnemyBombBullet"].GetComponent<Bullet>(), "lookPlayer", true, "num", 1, "speed", 1f),
				"partsSprites", new[] { Renderer(wing, 32, 8) });
		});
		Enemy<Enemy18>("Enemy18", 32, -1, g => {
			GameObject ring = Obj("Ring", g.transform);
			GameObject orb = Obj("Orb", ring.transform, active: false);
			Renderer(orb, 12, 12);
			return Stats(15, 500, 4, "Middle", "childParent", ring, "childObj", orb, "rotSpeed", 2f,
				"shotPoint", Shot(g.transform, bullet, "num", 8, "range", 315f));
		});
		Enemy<Enemy19>("Enemy19", 48, -1, g => {
			GameObject part = Body("Parts", g.transform, 24, 1, -20, 0);
			Add<EnemyManager>(part, Stats(8, 200, 2, "Small"));
			return Stats(10, 300, 3, "Middle", "parts", part, "shotPointCenter", Shot(g.transform, bullet, "lookPlayer", true, "num", 1, "shootSpan", 120),
				"shotPointCenterAway", Shot(g.transform, bullet, "num", 5, "range", 90f));
		});
		Enemy<EnemyPiece>("EnemyPiece", 16, -1, g => Stats(2, 50, 0, "Min", "playerLook", true, "moveEffect", Flame(g.transform),
			"shotPoint", Shot(g.transform, bullet, "num", 1, "shootSpan", 120)));

		GameObject item = Body("ItemScore", holder, 8, 1);
		Prefabs["ItemScore"] = item;
		Add<ItemScore>(item, Stats(1, 0, 0, "Min", "playerHit", true));

		GameObject enemies = Obj("EnemyPrefab", holder);
		Enemies = Add<EnemyPrefab>(enemies, "enemyList", list);
	}

	static GameObject Boss03()
	{
		GameObject g = Body("Boss03", holder, 96);
		Prefabs["Boss03"] = g;
		GameObject tail = Body("Tail", g.transform, 32, 1, 56, -24);
		var tailParts = Add<Boss03Tail>(tail, Stats(500, 5000, 5, "Middle", "shotPoint", Shot(tail.transform, EnemyBullet, "lookPlayer", true)));
		var wings = Enumerable.Range(0, 2).Select(i => Obj("Wing" + i, g.transform, 16, i == 0 ? 48 : -48)).ToArray();
		var boss = Add<Boss03>(g, Stats(6000, 50000, 10, "Boss", "destroyTime", 120, "tailAnimetor", Animation(tail, "Attack", (0.5f, "Shoot"), (2f, "SetBossMove")),
			"subWingAnimetor", wings.Select(w => w.AddComponent<Animator>()).ToArray(),
			"partsSprites", wings.Select(w => Renderer(w, 48, 16)).ToList(),
			"moveEffectArray", new[] { Flame(g.transform, 16), Flame(g.transform, -16) },
			"shotPointWingArray", wings.Select(w => Shot(w.transform, EnemyBullet, "num", 3, "range", 40f)).ToArray(),
			"shotPointGunArray", new[] { Shot(g.transform, EnemyBullet, "lookPlayer", true, "num", 1), Shot(g.transform, EnemyBullet, "lookPlayer", true, "num", 1) },
			"shotPointHead", Shot(g.transform, Prefabs["Beam"].GetComponent<Bullet>(), "startEffect", Prefabs["ChargeEffect"], "shootNum", 1,
				"shootSetNum", 2, "shootSpan", 1, "span", 1, "speed", 20f, "shotSeType", "Beam01", "startSeType", "ChargeBeam01"),
			"tailParts", tailParts,
			"destroyParts", Enumerable.Range(0, 2).Select(i => Add<EnemyManager>(Body("Part" + i, g.transform, 24, 1, -24, i == 0 ? 32 : -32),
				Stats(200, 1000, 3, "Small"))).ToArray()));
		Set(tailParts, "boss", boss);
		return g;
	}

	static GameObject Boss04(string name, params (int, int, float, float)[] pops)
	{
		GameObject g = Obj(name, holder, 200, 0);
		Prefabs[name] = g;
		Renderer(g, 64, 64);
		g.transform.localScale = new Vector3(-1, 1, 1);
		Add<Boss04>(g, Stats(1, 0, 0, "Large", "enemyCreater", Creater("EnemyCreater", g.transform, true, pops), "endFrame", 120));
		return g;
	}

	static GameObject Boss05()
	{
		GameObject g = Obj("Boss05", holder, 160, 0);
		Prefabs["Boss05"] = g;
		Renderer(g, 128, 128);
		g.transform.localScale = new Vector3(-1, 1, 1);
		var gates = Enumerable.Range(0, 2).Select(i => Body("Gungate" + i, g.transform, 24, 1, 0, i == 0 ? 80 : -80)).ToArray();
		var cores = Enumerable.Range(0, 2).Select(i => Body("Core" + i, g.transform, 32, 1, -20, i == 0 ? 30 : -30)).ToArray();
		GameObject shield = Body("Shield", g.transform, 24, 1, -50, 0);
		Add<EnemyShield>(shield, Stats(200, 500, 0, "Small"));
		GameObject armor = Body("Armor", g.transform, 24, 1, 30, 0);
		Add<EnemyManager>(armor, Stats(150, 500, 2, "Small"));
		var boss = Add<Boss05>(g, Stats(2, 50000, 10, "Boss", "destroyTime", 120,
			"gungateAnime", gates.Select(gate => gate.AddComponent<Animator>()).ToList(),
			"bombgateAnime", new[] { Obj("BombGate", g.transform).AddComponent<Animator>() },
			"laserShotPoint", new[] { Shot(g.transform, Prefabs["Beam"].GetComponent<Bullet>(), "speed", 20f, "shootSpan", 200) },
			// On the body where the gates are: they fire once their gate is gone.
			"frontShotPoint", gates.Select(gate => {
				ShotPoint front = Shot(g.transform, EnemyBullet, "num", 3);
				front.transform.localPosition = gate.transform.localPosition;
				return front;
			}).ToArray(),
			"enemyList", cores.Concat(new[] { shield, armor }).Concat(gates).ToList()));
		foreach (GameObject core in cores) Add<Boss05Parts>(core, Stats(300, 5000, 5, "Middle", "boss", boss));
		foreach (GameObject gate in gates) {
			Add<EnemyGungate>(gate, Stats(100, 1000, 2, "Small", "boss", boss, "playerLook", true,
				"shotPoint", Shot(gate.transform, EnemyBullet, "num", 1, "shootSpan", 60), "shotPoint2", Shot(gate.transform, EnemyBullet, "num", 5, "range", 60f)));
		}
		return g;
	}

	static GameObject Boss06()
	{
		GameObject g = Body("Boss06", holder, 128, -1, 180, 0);
		Prefabs["Boss06"] = g;
		GameObject arm = Obj("Arm", g.transform, -40, 0);
		var armors = Enumerable.Range(0, 2).Select(i => Obj("Armor" + i, g.transform, 0, i == 0 ? 48 : -48)).ToArray();
		foreach (GameObject a in armors) Renderer(a, 48, 24);
		var legs = Enumerable.Range(0, 2).Select(i => Body("Leg" + i, g.transform, 32, 1, -40, i == 0 ? 72 : -72)).ToArray();
		var legShots = legs.Select(l => Shot(l.transform, EnemyBullet, "num", 3, "range", 30f)).ToArray();
		foreach (GameObject leg in legs) Add<EnemyParts>(leg, Stats(800, 2000, 5, "Middle"));
		GameObject core = Body("Core", g.transform, 24, 1, 8, 0);
		var beam = Prefabs["Beam"].GetComponent<Bullet>();
		var boss = Add<Boss06>(g, Stats(3000, 100000, 0, "Boss", "destroyTime", 120,
			"colorChangeSprite", new[] { Renderer(arm, 32, 64) }, "breakParts", armors,
			"shotpointHead", Shot(g.transform, EnemyBullet, "num", 5, "range", 60f),
			"shotpointHeadBlock", Shot(g.transform, EnemyBullet, "lookPlayer", true, "num", 3),
			"shotpointShoulder", Shot(armors[0].transform, beam, "speed", 20f),
			"shotpointShoulderBlock", Shot(armors[1].transform, EnemyBullet, "num", 7, "range", 90f),
			"shotpointShoulderSub", Shot(g.transform, EnemyBullet, "lookPlayer", true, "num", 1),
			"shotpointShoulderBlockSub", Shot(g.transform, EnemyBullet, "num", 9, "range", 120f),
			"legArray", legs.Select(l => l.GetComponent<EnemyManager>()).ToArray(), "shotPointLeg", legShots));
		Add<Boss06Core>(core, Stats(999999, 0, 0, "Small", "boss", boss));
		return g;
	}

	static GameObject ClearBanner(Transform stage)
	{
		GameObject clear = Obj("StageClear", stage, 0, 40, false);
		Add<StageClearFont>(clear, "font", Text("Clear", clear.transform, 0, 0, "STAGE CLEAR", true, false),
			"bonusFont", Text("Bonus", clear.transform, 0, -40, "BONUS ", true, false));
		return clear;
	}

	/// <summary>The final clear: the camera scrolls, the player flies off, the screen whitens.</summary>
	static GameObject FinalClear(Transform stage)
	{
		GameObject clear = Obj("Stage06Clear", stage, active: false);
		GameObject follow = Obj("CameraFollow", clear.transform);
		GameObject playerEnd = Obj("PlayerEnd", follow.transform, -200, 0, false);
		Renderer(playerEnd, 32, 16);
		SpriteRenderer white = Renderer(Obj("White", follow.transform), 640, 480, 2000);
		white.color = new Color(1, 1, 1, 0);
		GameObject ending = Obj("NonContinue", clear.transform, active: false);
		Text("Ending", ending.transform, 0, 80, "ALL CLEAR", true);
		GameObject banner = ClearBanner(clear.transform);
		Add<Stage06Clear>(clear, "parentCameraObj", follow, "playerEnd", playerEnd, "moveEffect", Flame(playerEnd.transform),
			"whiteSprite", white, "cameraLimitObj", Obj("CameraLimit", clear.transform, active: false),
			"nonContinueEffect", ending, "continueEffect", banner);
		return clear;
	}

	/// <summary>Scrolling tiles and passing clouds under a BgManager that speeds up and moves.</summary>
	static BgManager Background(Transform stage)
	{
		GameObject bg = Obj("Bg", stage);
		var manager = Add<BgManager>(bg,
			"scrollRateList", new[] { Private(typeof(BgManager), "ChangeScrollRate", "frame", 300, "time", 60, "addRate", new Vector2(1, 0)) },
			"moveList", new[] { Private(typeof(BgManager), "Move", "pos", new Vector2(0, -16), "frame", 600, "time", 120) });
		Add<ScrollSprite>(Obj("ScrollSprite", bg.transform), "loopX", true, "sprite", Sprite(256, 240), "orderInLayer", -100,
			"move", new Vector3(1, 0, 0));
		GameObject creater = Obj("BgObjCreater", bg.transform, 352, 0);
		creater.AddComponent<SortingGroup>();
		GameObject cloud = Obj("Cloud", creater.transform, active: false);
		Renderer(cloud, 32, 32, -50);
		Add<ScrollObject>(cloud, "bgManager", manager, "move", new Vector3(2, 0, 0));
		Add<BgObjCreater>(creater, "bgManager", manager, "endFrame", 3600, "spanDis", new Vector2(96, 96),
			"randPos", new Vector2(0, 400), "randMoveRate", 1.5f, "randFlip", true);
		return manager;
	}

	static StageManager Stage(string name, GameObject boss, string bgm, string bossBgm, (int, int, float, float)[] pops,
		Func<Transform, GameObject> clear = null, Action<Transform, BgManager> extra = null)
	{
		GameObject g = Obj(name, holder);
		BgManager bg = Background(g.transform);
		extra?.Invoke(g.transform, bg);
		return Add<StageManager>(g, "enemyCreater", Creater("EnemyCreater", g.transform, true, pops), "boss", boss,
			"stageClearObj", (clear ?? ClearBanner)(g.transform), "playerController", Obj("PlayerController", g.transform).AddComponent<PlayerController>(),
			"stageBgm", bgm, "bossBgm", bossBgm, "playerStartPos", new Vector3(-200, 0, 0));
	}

	static List<StageManager> BuildStages()
	{
		GameObject boss03 = Boss03();
		var stages = new List<StageManager> {
			Stage("Stage1", Boss04("Boss04", (60, Enemy13, 360, 0), (90, Enemy13, 360, 0)), "Stage01", "Boss01",
				new[] { (60, Enemy13, 360f, 0f), (60, Enemy13, 360f, 0f), (30, Enemy08, 360f, 160f), (60, Enemy13, 360f, 0f) }),
			Stage("Stage2", boss03, "Stage02", "Boss01",
				new[] { (60, Enemy09, 360f, 100f), (60, Enemy09, 360f, -100f), (90, Enemy10, -400f, 0f), (90, Enemy12, 360f, 60f), (90, Enemy17, 360f, -60f) }),
			Stage("Stage3", Boss05(), "Stage03", "Boss01",
				new[] { (60, Enemy14, -400f, 300f), (60, Enemy15, 360f, 120f), (60, Enemy16, 360f, 0f), (60, Enemy18, 400f, 0f) }),
			Stage("Stage4", Boss04("Boss04b", (30, Enemy11, -360, 100), (30, Enemy11, -360, -100)), "Stage04", "Boss01",
				new[] { (60, Enemy19, 360f, 0f), (60, Enemy11, -360f, 100f), (60, Piece, 360f, -100f) }),
			Stage("Stage5", boss03, "Stage05", "Boss02", new[] { (60, Enemy08, 360f, 100f), (60, Enemy13, 360f, 0f) }, extra: (stage, bg) => Ship(stage)),
			Stage("Stage6", Boss06(), "Stage06", "Boss03", new[] { (60, Enemy16, 360f, 100f), (60, Enemy19, 360f, -100f) }, FinalClear,
				(stage, bg) => {
					Add<StageEffect>(Obj("StageEffect", stage), "time", 600, "span", 30, "rect", new Rect(200, -200, 320, 200),
						"effect", Prefabs["BlowEffect"]);
					GameObject tiles = Obj("Tilemap", bg.transform, 0, -200);
					Renderer(tiles, 640, 64, -90);
					Add<Stage06Tilemap>(tiles, "bgManager", bg, "move", new Vector3(0.5f, 0, 0));
				}),
		};

		GameObject challenge = Obj("Challenge", holder);
		var scripts = Enumerable.Range(0, ChallengeMenu.ChallengeMax).Select(i => Creater("Challenge" + (i + 1), challenge.transform, false,
			(30, i % 12, 360, 0), (60, (i + 5) % 12, 360, 100))).ToList();
		stages.Add(Add<StageManagerChallenge>(challenge, "enemyCreaterList", scripts, "enemyCreater", scripts[0],
			"stageClearObj", ClearBanner(challenge.transform), "stageBgm", "Stage07"));
		return stages;
	}

	/// <summary>Stage 5's ship: it follows its waypoints with a part aboard and one popped in.</summary>
	static void Ship(Transform stage)
	{
		GameObject ship = Obj("Ship", stage);
		Renderer(ship, 160, 64, -20);
		GameObject part = Body("ShipParts", ship.transform, 24, 1, -40, 20);
		var anime = Add<SimpleSpriteAnime>(part, "spriteList", new[] { Sprite(24, 24), Sprite(20, 20) }, "updateFlag", false);
		Add<ShipParts>(part, Stats(40, 800, 3, "Small", "shotPoint", Shot(part.transform, EnemyBullet, "lookPlayer", true, "num", 1),
			"spriteAnime", anime, "startFrame", 30));
		GameObject popped = Body("ShipPartsB", holder, 24, 1);
		Add<ShipParts>(popped, Stats(40, 800, 3, "Small", "startFrame", 60));
		Add<ShipPartsPop>(Obj("PartsPop", ship.transform, -40, -20), "createObj", popped);
		Add<ShipStage5>(ship, "startPos", new Vector2(420, 0), "moveList", new[] {
			Private(typeof(ShipStage5), "Move", "pos", new Vector2(120, 0), "frame", 1, "time", 120),
			Private(typeof(ShipStage5), "Move", "pos", new Vector2(100, 40), "frame", 240, "time", 120),
		});
	}
}
