/*
 * Tests of single enemies in the editor mode of the Game scene, where no stage runs. They cover
 * leaving the screen, firing from named shot points, a chain that splits when broken, parts whose
 * loss kills the body, and bullets held back by effects. Enemy bullets are read from the enemy
 * bullet parent, with inactive ones included where a bullet waits hidden. The last test checks
 * that an EnemyManagerEdit placed in the editor becomes an EnemyCreater pop entry and spawns its
 * enemy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// With includeInactive set, bullets whose objects are switched off count as well.
	/// </summary>
	static Bullet[] EnemyBullets(bool includeInactive = false) => Scenes.Game.EnemyBulletParent.GetComponentsInChildren<Bullet>(includeInactive);

	[Fact]
	public void Enemy14GoesOnceItHasLeftTheScreen()
	{
		Play.Editor();
		var e = Play.Spawn("Enemy14", -400, 300);
		Play.Frames(200);
		Assert.True(e);
		Assert.NotEmpty(EnemyBullets());
		Play.Until(() => !e, 1300);
		Assert.True(Time.frameCount > 660);
	}

	[Fact]
	public void AMuzzleEffectHoldsItsBulletUntilItEnds()
	{
		Play.Editor();
		Play.Spawn("Enemy09", 300, 0);
		Play.Until(() => EnemyBullets(true).Length > 0, 200);
		Bullet b = EnemyBullets(true)[0];
		// The first enemy bullet starts switched off and is held by the muzzle EffectBullet.
		Assert.False(b.gameObject.activeSelf);
		var effect = (EffectBullet)Object.FindObjectOfType(typeof(EffectBullet));
		Assert.Same(b, effect.bullet);
		// When the effect ends, it lets the bullet go active and is destroyed itself.
		Play.Until(() => b.gameObject.activeSelf, 20);
		Assert.False(effect);
	}

	[Fact]
	public void Enemy10FiresItsWingGunsFromItsAttackClip()
	{
		Play.Editor();
		var e = Play.Spawn("Enemy10", -400, 0).GetComponent<Enemy10>();
		var wings = Menus.Field<ShotPoint[]>(e, "shotPointWing").Select(s => s.gameObject).ToList();
		Play.Until(() => wings.All(Play.Fired), 250);
	}

	[Fact]
	public void ABombBulletEndsInABurstThatGoesWhenItHasFired()
	{
		Play.Editor();
		// A copy of the bomb bullet prefab, set loose under the enemy bullet parent, destroys
		// itself within 120 frames and leaves its burst.
		Bullet bomb = Object.Instantiate(Scenes.Prefabs["EnemyBombBullet"].GetComponent<Bullet>());
		bomb.transform.SetParent(Scenes.Game.EnemyBulletParent.transform);
		bomb.transform.localPosition = new Vector3(100, 100, 0);
		Play.Until(() => !bomb, 120);
		// The enemy lookup passes over the burst, which is no enemy.
		var near = Play.Spawn("EnemyPiece", 100, 50).GetComponent<EnemyManager>();
		// GetEnemyObj gives the EnemyPiece 50 below the point, not the burst.
		Assert.Same(near, Scenes.Game.GetEnemyObj(new Vector3(100, 100, 0)));
		Play.Frames(2);
		// Two frames on, the burst has fired 8 bullets, and it goes within 20 frames after that.
		Assert.Equal(8, EnemyBullets().Length);
		Play.Until(() => !Object.FindObjectOfType(typeof(ShotPointObj)), 20);
	}

	[Fact]
	public void Enemy16LeadsAChainThatSplitsWhereItIsBroken()
	{
		Play.Editor();
		var head = Play.Spawn("Enemy16", 360, 0).GetComponent<Enemy16>();
		Play.Frames(2);
		var chain = Scenes.Game.EnemyParent.GetComponentsInChildren<Enemy16>(false);
		// The head has brought out its chain: 10 Enemy16s in all, the head included.
		Assert.Equal(10, chain.Length);
		Play.Frames(60);
		Assert.True(head.transform.localPosition.x < 300);

		Enemy16 middle = chain[5];
		Enemy16 next = chain[6];
		// Life 0 kills this link at once, with no shot.
		middle.life = 0;
		Play.Frames(3);
		Assert.False(middle);
		Vector3 before = next.transform.localPosition;
		Play.Frames(1);
		// The part behind the break leads on by itself at the head's speed.
		Assert.True((next.transform.localPosition - before).magnitude > 2);
	}

	[Fact]
	public void Enemy19FallsWhenItsPartIsBroken()
	{
		Play.Editor();
		var e = Play.Spawn("Enemy19", 200, 0).GetComponent<Enemy19>();
		Play.Frames(2);
		// GetComponentsInChildren includes the enemy's own component, so that one is skipped to
		// find the part.
		var part = e.gameObject.GetComponentsInChildren<EnemyManager>(false).First(p => p != e);
		part.life = 1;
		Play.Shoot(part.transform.position);
		Play.Frames(3);
		Assert.False(part);
		Assert.False(e);
	}

	[Fact]
	public void AnEnemyPlacedInTheEditorIsRecordedAndSpawns()
	{
		Play.Editor();
		// No StageManager runs in the editor, so the placed enemy is the only one that appears.
		Assert.Null(Object.FindObjectOfType(typeof(StageManager)));
		var edit = new GameObject("Placed").AddComponent<EnemyManagerEdit>();
		edit.id = Scenes.Enemy13;
		edit.transform.localPosition = new Vector3(100.6f, 50.2f, 0);
		Play.Frames(2);

		// The placed object is used up: it is gone, and its id and position are now in the
		// EnemyCreater's list.
		Assert.False(edit);
		var creater = GameObject.Find("EnemyCreater").GetComponent<EnemyCreater>();
		var pop = Menus.Field<System.Collections.Generic.List<EnemyCreater.EnemyPop>>(creater, "enemyPopList").Single();
		Assert.Equal(Scenes.Enemy13, pop.id);
		// The fractions are dropped, not rounded: 100.6 gives 100 and 50.2 gives 50.
		Assert.Equal(new Vector3(100, 50, 0), pop.pos);
		Assert.Single(Scenes.Game.EnemyParent.GetComponentsInChildren<Enemy13>(false));
	}
}
