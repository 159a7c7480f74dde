using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene: GameManager with the player, the parents, the HUD, the menus, the effects, the
/// editor switch, the tutorial, and the seven stages, whose prefabs are in Stages.cs.
/// </summary>
public static partial class Scenes
{
	public static GameManager Game;
	public static PlayerManager Player;
	public static BombCharger Charger;
	public static EditorManager Editor;
	public static MenuManager PauseMenu;
	public static GameOverMenu GameOverMenu;
	public static Bullet EnemyBullet;
	public static EnemyPrefab Enemies;
	public static Dictionary<string, GameObject> Prefabs;

	static Transform holder;
	static Bullet playerBullet;

	static void BuildGame()
	{
		Prefabs = new Dictionary<string, GameObject>();
		holder = Obj("Prefabs", active: false).transform;
		// Made first, so that its Start, which sets the run's lives, comes before the player's.
		Game = Obj("GameManager").AddComponent<GameManager>();

		BuildEffects();
		BuildBullets();
		BuildEnemies();
		BuildPlayer();

		GameObject ui = Obj("UIParent");
		var pause = Obj("PauseMenu", ui.transform, -40, 40, false);
		PauseMenu = Add<MenuManager>(pause, "fontList", Rows(pause, "PAUSE"));
		var over = Obj("GameOverMenu", ui.transform, -64, 40, false);
		GameOverMenu = Add<GameOverMenu>(over, "fontList", Rows(over, "CONTINUE", "TITLE"));

		GameObject count = Obj("DestroyCount", ui.transform, active: false);
		var countEffect = Add<DestroyCountEffect>(count, "font", Text("Combo", count.transform, 0, 0, "", true));
		GameObject start = Obj("StageStart", ui.transform, active: false);
		Add<StageStartFont>(start, "font", Text("StageStart", start.transform, 0, 0, "", true));

		GameObject editor = Obj("EditorManager", null, 0, 0, false);
		Editor = editor.AddComponent<EditorManager>();
		Add<EnemyCreater>(Obj("EnemyCreater", editor.transform), "enemyPrefab", Enemies);

		Set(Game, "stageManagerList", BuildStages(), "Player", Player, "PlayerParent", Player.transform.parent.gameObject,
			"EnemyParent", Obj("EnemyParent"), "PlayerBulletParent", Obj("PlayerBulletParent"),
			"EnemyBulletParent", Obj("EnemyBulletParent"), "UIParent", ui,
			"ItemScore", Prefab<ItemScore>("ItemScore"), "FontEffect", Prefab<FontEffect>("FontEffect"),
			"textScore", Text("Score", ui.transform, -200, 224, ""), "textScoreHead", Text("ScoreHead", ui.transform, -300, 224, "SCORE"),
			"textLife", Text("Life", ui.transform, -300, -224, ""), "textItemNum", Text("ItemNum", ui.transform, -200, -224, ""),
			"pauseMenu", PauseMenu, "gameOverMenu", GameOverMenu, "destroyCountEffect", countEffect,
			"startFont", start.GetComponent<StageStartFont>(), "oneUpFont", OneUp(ui.transform),
			"editorManager", Editor, "extendItemNumList", new[] { 10, 20, 30 }, "enemyPiece", Prefabs["EnemyPiece"],
			"tutorialManager", BuildTutorial());
	}

	static T Prefab<T>(string name) => Prefabs[name].GetComponent<T>();

	/// <summary>The 1UP text, which hides itself again after two seconds.</summary>
	static GameObject OneUp(Transform ui)
	{
		GameObject g = Text("OneUp", ui, 0, -200, "1UP", true, false).gameObject;
		Add<SimpleSpriteAnime>(g, "spriteList", new[] { Sprite(16, 16) }, "playType", "Wait", "span", 120);
		return g;
	}

	/// <summary>A prefab under the inactive holder, remembered by name.</summary>
	static GameObject Template(string name, int width, int height)
	{
		GameObject g = Obj(name, holder);
		Renderer(g, width, height);
		Prefabs[name] = g;
		return g;
	}

	static SimpleSpriteAnime Anime(string name, string playType = "Destroy", int span = 2)
	{
		GameObject g = Template(name, 16, 16);
		return Add<SimpleSpriteAnime>(g, "spriteList", new[] { Sprite(16, 16), Sprite(24, 24), Sprite(32, 32) },
			"playType", playType, "span", span);
	}

	static void BuildEffects()
	{
		SimpleSpriteAnime spark = Anime("ExplosionSprite");
		var sizes = new[] { ("Min", 2, 1, SeManager.SeType.Explosion01), ("Small", 4, 1, SeManager.SeType.Explosion01),
			("Middle", 6, 2, SeManager.SeType.Explosion02), ("Large", 8, 3, SeManager.SeType.Explosion03),
			("Boss", 10, 5, SeManager.SeType.Explosion04) };
		var explosions = sizes.Select(s => Add<ExplosionManager>(Obj("Explosion" + s.Item1, holder),
			"onceNum", s.Item2, "num", s.Item3, "span", 6, "range", 16f, "seType", s.Item4, "spriteAnime", spark)).ToList();
		var animes = Enumerable.Range(0, 4).Select(i => Anime("Anime" + i)).ToList();
		Add<EffectManager>(Obj("EffectManager"), "explosionList", explosions, "simpleAnimeList", animes);

		Add<EffectBullet>(Template("MuzzleEffect", 16, 16), "spriteList", new[] { Sprite(16, 16), Sprite(8, 8) }, "playType", "Destroy");
		Anime("HitEffect");

		GameObject font = Obj("FontEffect", holder);
		Prefabs["FontEffect"] = font;
		Add<FontEffect>(font, "font", Text("Score", font.transform, 0, 0, "", true), "fontPoint", Text("Point", font.transform, 0, -16, "PTS", true),
			"fontHit", Text("Hit", font.transform, 0, 16, "", true));

		GameObject afterimage = Template("AfterimageItem", 32, 32);
		Add<AfterimageItem>(afterimage, "sprite", afterimage.GetComponent<SpriteRenderer>());
		GameObject blow = Template("BlowEffect", 16, 16);
		Add<BlowEffect>(blow, "sprite", blow.GetComponent<SpriteRenderer>(), "spriteList", new[] { Sprite(16, 16), Sprite(8, 16) });
		blow.AddComponent<InvisibleDestory>();
		GameObject charge = Obj("ChargeEffect", holder);
		Prefabs["ChargeEffect"] = charge;
		Add<ChargeEffect>(charge, "sprite", new[] { Sprite(8, 8), Sprite(4, 4) }, "endTime", 60);
	}

	static Bullet MakeBullet<T>(string name, string layer, float radius, params object[] fields) where T : Bullet
	{
		GameObject g = Template(name, 8, 8);
		Collider(g, layer, radius);
		return Add<T>(g, new object[] { "sprite", g.GetComponent<SpriteRenderer>(), "destroyEffect", Prefabs["HitEffect"] }.Concat(fields).ToArray());
	}

	static void BuildBullets()
	{
		playerBullet = MakeBullet<Bullet>("PlayerBullet", "PlayerBullet", 4, "damage", 1);
		EnemyBullet = MakeBullet<Bullet>("EnemyBullet", "EnemyBullet", 3);
		MakeBullet<BulletSpark>("BulletSpark", "EnemyBullet", 3, "sparkBullet", EnemyBullet);
		Bullet beam = MakeBullet<Beam>("Beam", "EnemyBullet", 12, "endTime", 60, "hitDeath", false);
		Set(beam, "col", beam.GetComponent<Collider2D>());
		beam.GetComponent<SpriteRenderer>().size = new Vector2(0, 16);

		// A burst left where an EnemyBombBullet ends; it goes once its shot point has fired.
		GameObject burst = Obj("BulletBurst", holder);
		Prefabs["BulletBurst"] = burst;
		Add<ShotPointObj>(burst, "shotPoint", Shot(burst.transform, EnemyBullet, "startFlag", true, "num", 8, "range", 315f,
			"span", 1, "shootNum", 1, "shootSpan", 1, "shootSetNum", 2, "speed", 2f));
		MakeBullet<EnemyBombBullet>("EnemyBombBullet", "EnemyBullet", 4, "deadTime", 90, "createObj", burst);
	}

	/// <summary>A shot point child firing bullet; its other fields by name.</summary>
	static ShotPoint Shot(Transform parent, Bullet bullet, params object[] fields)
	{
		GameObject g = Obj("ShotPoint", parent);
		return Add<ShotPoint>(g, new object[] { "bullet", bullet, "shotSeType", "EnemyShot01" }.Concat(fields).ToArray());
	}

	/// <summary>The player's ship with its shot, bomb charger and stocked-bomb ring.</summary>
	static void BuildPlayer()
	{
		GameObject parent = Obj("PlayerParent");
		GameObject ship = Obj("Player", parent.transform, -200, 0);
		Renderer(ship, 32, 16, 10);
		Collider(ship, "Player", 3);

		ShotPoint shot = Shot(ship.transform, playerBullet, "span", 5, "shootNum", 1, "shootSpan", 1, "shootSetNum", 2,
			"num", 1, "speed", 8f, "shotSeType", "Shot01", "startSeType", "None");

		GameObject ringTemplate = Template("ChargeRing", 48, 48);
		Add<GameObjectAnime>(ringTemplate, "endTime", 10, "limitScale", new Vector3(2, 2, 1));
		ringTemplate.AddComponent<CircleDraw>();
		GameObject createEffect = Template("BombCreateEffect", 64, 64);
		createEffect.AddComponent<BombCreateEffect>();

		GameObject charger = Obj("BombCharger", ship.transform);
		GameObject chargeCircle = Obj("ChargeCircle", charger.transform, active: false);
		Renderer(chargeCircle, 96, 96);
		Charger = Add<BombCharger>(charger, "bombBullet", BuildBomb(), "col", Collider(charger, "Default", 48),
			"obj", chargeCircle, "effect", ringTemplate, "bombQuick", BuildBombQuick(), "bombCreateEffect2", createEffect);

		GameObject stock = Obj("BombStockEffect", ship.transform, active: false);
		var circles = Enumerable.Range(0, 2).Select(i => {
			GameObject c = Obj("Circle" + i, stock.transform);
			Renderer(c, 40 + 8 * i, 40 + 8 * i);
			return c.AddComponent<CircleDraw>();
		}).ToArray();
		Player = Add<PlayerManager>(ship, "shotPoint", shot, "bombCharger", Charger,
			"bombStockEffect", Add<BombStockEffect>(stock, "circles", circles));
	}

	static BombBullet BuildBomb()
	{
		GameObject ring = Template("BombRing", 16, 16);
		Add<GameObjectAnime>(ring, "endTime", 20);
		ring.AddComponent<CircleDraw>();
		GameObject bomb = Template("Bomb", 16, 16);
		Collider(bomb, "PlayerBullet", 8);
		Add<Bomb>(bomb, "sprite", bomb.GetComponent<SpriteRenderer>(), "bombEffect", Anime("BombSpark"),
			"circleDraw", ring.GetComponent<CircleDraw>(), "damage", 2, "speed", 0f);

		GameObject bullet = Template("BombBullet", 16, 16);
		Collider(bullet, "PlayerBullet", 8);
		var circles = Enumerable.Range(0, 2).Select(i => Obj("Circle" + i, bullet.transform).AddComponent<CircleDraw>()).ToArray();
		return Add<BombBullet>(bullet, "sprite", bullet.GetComponent<SpriteRenderer>(), "destroyEffect", bomb, "circle", circles,
			"speed", 6f, "deadTime", 40, "damage", 1);
	}

	static BombQuick BuildBombQuick()
	{
		GameObject quick = Template("BombQuick", 2, 2);
		Collider(quick, "PlayerBullet", 1);
		// BombQuick first: its Start sets the limit that GameObjectAnime's Start reads.
		var bomb = Add<BombQuick>(quick, "sprite", quick.GetComponent<SpriteRenderer>(), "damage", 5, "speed", 0f);
		Set(bomb, "anim", Add<GameObjectAnime>(quick, "endTime", 60));
		return bomb;
	}

	/// <summary>The tutorial prefab: its menu, message box and two lessons of pages.</summary>
	static TutorialManager BuildTutorial()
	{
		GameObject root = Obj("TutorialManager", holder);
		GameObject menu = Obj("TutorialMenu", root.transform, -64, 80, false);
		GameObject canvas = Obj("Canvas", root.transform);
		canvas.AddComponent<Canvas>();
		GameObject box = Obj("MessageBox", root.transform, 0, -160, false);
		Renderer(box, 560, 96);
		GameObject next = Obj("NextPage", root.transform, 240, -200, false);
		next.AddComponent<Text>().text = "NEXT";

		Type arrowType = typeof(TutorialMessage).GetNestedType("ArrowPoint", System.Reflection.BindingFlags.NonPublic);
		var lessons = new[] {
			new[] { ("Move with the arrow keys.", 0), ("Hold X near items to charge.", -1), ("Let go of X to fire the bomb.", 5) },
			new[] { ("Press ENTER to pause.", 0), ("Hold Z to shoot.", 0) },
		}.Select((pages, i) => {
			GameObject lesson = Obj("Lesson" + i, holder);
			GameObject arrow = Obj("Arrow", lesson.transform, active: false);
			Renderer(arrow, 16, 16);
			GameObject hint = Obj("Hint", lesson.transform, 150, 0, false);
			Renderer(hint, 32, 32);
			var arrowPoint = Activator.CreateInstance(arrowType, true);
			Set(arrowPoint, "pageId", 1, "pos", new Vector3(150, 40, 0), "rot", 270f);
			return Add<TutorialMessage>(lesson, "arrow", arrow, "arrowList", new[] { arrowPoint },
				"messageList", pages.Select(p => new TutorialMessage.MessageData {
					messageList = new List<string> { p.Item1 }, activeObj = p.Item2 != 0 ? hint : null, itemNum = p.Item2,
				}));
		}).ToList();

		var manager = root.AddComponent<TutorialManager>();
		Add<TutorialMenu>(menu, "fontList", Rows(menu, "LESSON 1", "LESSON 2", "RESUME", "TITLE"), "tutorialManager", manager);
		Set(manager, "messageList", lessons, "tutorialMenu", menu.GetComponent<TutorialMenu>(), "textCanvas", canvas.GetComponent<Canvas>(),
			"message", Obj("Message", canvas.transform, -260, -150).AddComponent<Text>(), "messageBox", box, "nextPageText", next,
			"cs", canvas.AddComponent<CanvasScaler>());
		return manager;
	}
}
