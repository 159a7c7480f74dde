/*
 * Tests of boss fights in the editor mode of the Game scene, where no stage runs, so each boss is
 * spawned alone at the origin. Kill lowers an enemy's life to 1 and shoots it, so a single hit
 * finishes it. The tests read private boss fields by reflection through Menus.Field and wait on
 * conditions with Play.Until under a frame cap. A defeat is judged by GameClear and by the boss
 * object reading false once it is destroyed.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	static T Boss<T>(string prefab) where T : EnemyManager => Play.Spawn(prefab, 0, 0).GetComponent<T>();

	/// <summary>
	/// With life at 1, the one shot at the enemy's position finishes it, and the extra frame lets
	/// the hit take effect.
	/// </summary>
	static void Kill(EnemyManager e)
	{
		e.life = 1;
		Play.Shoot(e.transform.position);
		Play.Frames(1);
	}

	[Fact]
	public void Boss03AttacksWithItsTailBreaksItsPartsBelowItsLifeMarkAndClearsWhenDefeated()
	{
		Play.Editor();
		var boss = Boss<Boss03>("Boss03");
		// The tail's attack clip fires its gun, then sends the body, which has drifted left, back.
		var tail = boss.gameObject.GetComponentsInChildren<Boss03Tail>(false).Single();
		var tailGun = Menus.Field<ShotPoint>(tail, "shotPoint").gameObject;
		Play.Until(() => Play.Fired(tailGun), 1200);
		// When the tail's gun fires, the body stands at x 120 to the nearest whole unit.
		Assert.Equal(120, boss.transform.localPosition.x, 0);
		Play.Frames(300);
		// 300 frames later the clip has sent the body back to about x 200.
		Assert.InRange(boss.transform.localPosition.x, 198f, 202f);

		var parts = Menus.Field<EnemyManager[]>(boss, "destroyParts");
		// A life of 4000 puts the boss under its life mark, which starts the change of state.
		boss.life = 4000;
		Play.Frames(2);
		Assert.All(parts, p => Assert.True(p));
		// The parts go once the 120-frame wait of the change of state is over.
		Play.Frames(123);
		Assert.All(parts, p => Assert.False(p));

		Kill(boss);
		// The clear is not set in the frame of the kill. It follows within 200 frames, and the
		// boss is gone the frame after.
		Assert.False(Scenes.Game.GameClear);
		Play.Until(() => Scenes.Game.GameClear, 200);
		Play.Frames(1);
		Assert.False(boss);
	}

	[Fact]
	public void Boss04ClearsOnceItsOwnScriptHasRun()
	{
		Play.Editor();
		var boss = Boss<Boss04>("Boss04");
		// Boss04's script first brings out Enemy13s, and the clear comes only once that script has
		// run.
		Play.Until(() => Scenes.Game.EnemyParent.GetComponentsInChildren<Enemy13>(false).Length > 0, 100);
		Play.Until(() => Scenes.Game.GameClear, 400);
		Play.Frames(1);
		Assert.False(boss);
	}

	[Fact]
	public void Boss05FiresItsFrontGunsOnceTheirGatesAreBrokenAndFallsWhenBothCoresAre()
	{
		Play.Editor();
		var boss = Boss<Boss05>("Boss05");
		Play.Frames(2);
		// Each gate is killed so that the front gun behind it can fire.
		foreach (var gate in boss.gameObject.GetComponentsInChildren<EnemyGungate>(false)) Kill(gate);
		var guns = Menus.Field<System.Collections.Generic.List<ShotPoint>>(boss, "frontShotPoint").Select(s => s.gameObject).ToList();
		Play.Until(() => guns.All(Play.Fired), 850);

		var cores = boss.gameObject.GetComponentsInChildren<Boss05Parts>(false);
		Assert.Equal(2, cores.Length);
		Kill(cores[0]);
		// Breaking one core leaves the boss at life 1 instead of killing it.
		Assert.Equal(1, boss.life);
		Kill(cores[1]);
		Play.Until(() => Scenes.Game.GameClear, 200);
		Assert.All(boss.gameObject.GetComponentsInChildren<EnemyGungate>(true), g => Assert.False(g));
	}

	[Fact]
	public void Boss06BreaksAPartAtEachLowMarkThenFallsForGood()
	{
		Play.Editor();
		var boss = Boss<Boss06>("Boss06");
		Play.Frames(2);
		var col = boss.GetComponent<Collider2D>();
		// Runs twice, with 1 and then 0 parts left. Each time, life 999 switches the collider off
		// and drops one break part, and when the collider returns, life is back at StartLife.
		for (int parts = 1; parts >= 0; parts--) {
			boss.life = 999;
			Play.Frames(2);
			Assert.False(col.enabled);
			Assert.Equal(parts, Menus.Field<System.Collections.Generic.List<GameObject>>(boss, "breakParts").Count);
			Play.Until(() => col.enabled, 200);
			Assert.Equal(boss.StartLife, boss.life);
		}
		Kill(boss);
		Play.Until(() => Scenes.Game.GameClear, 200);
	}

	[Fact]
	public void Boss06BlocksWhenItsCoreHasBeenHit()
	{
		Play.Editor();
		var boss = Boss<Boss06>("Boss06");
		// Waits for the boss's move counter to reach 950, at which point no block action has
		// started.
		Play.Until(() => Menus.Field<int>(boss, "moveCount") == 950, 1200);
		Assert.Null(Menus.Field<IEnumerator>(boss, "blockAction"));
		var core = boss.gameObject.GetComponentsInChildren<Boss06Core>(false).Single();
		Play.Shoot(core.transform.position);
		Play.Frames(1);
		Assert.True(core.GetHitFlag());
		// Once its core has been hit, the boss has set up a block action by move 1001.
		Play.Until(() => Menus.Field<int>(boss, "moveCount") == 1001, 100);
		Assert.NotNull(Menus.Field<IEnumerator>(boss, "blockAction"));
	}
}
