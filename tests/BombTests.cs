/*
 * Tests of charging and bombs in a fresh stage. Score items are spawned and absorbed by holding x,
 * and letting go releases a BombBullet that turns into a Bomb and clears enemy bullets. A charge
 * held long enough stocks a quick bomb, which the next x spends. A bomb also pays out a combo, and
 * enough items give a life. Each test advances frames through Play and then checks statics on
 * GameManager and state on Scenes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BombTests
{
	static void Items(int count)
	{
		// Every item appears at the same point. The first test shows three of them absorbed within
		// five frames of holding x.
		for (int i = 0; i < count; i++) Play.Spawn("ItemScore", -180, 10);
	}

	/// <summary>
	/// Counts only active bullets under the player bullet parent, so a bomb or burst that is gone
	/// or switched off drops out.
	/// </summary>
	static T[] Live<T>() => Scenes.Game.PlayerBulletParent.GetComponentsInChildren<T>(false);

	[Fact]
	public void AChargedBombBurstsWithWhatItAbsorbedAndClearsBullets()
	{
		Play.Stage();
		Items(3);
		Play.Frames(5, "x");
		// Each absorbed item is counted both by the charger and in the run's total.
		Assert.Equal(3, Scenes.Charger.itemCount);
		Assert.Equal(3, GameManager.ItemGetNum);
		Play.Frames(1);
		// A frame after x is let go, the charge is out as a single BombBullet, which later turns
		// into the Bomb.
		Assert.Single(Live<BombBullet>());

		Play.Until(() => Live<Bomb>().Length > 0, 60);
		Bomb bomb = Live<Bomb>()[0];
		Assert.Equal(3, bomb.itemCount);
		// An enemy bullet placed right on the bomb must be cleared within two frames. Assert.False
		// on a destroyed UnityEngine.Object passes through its bool conversion.
		Play.EnemyShot(bomb.transform.localPosition);
		Bullet b = Scenes.Game.EnemyBulletParent.GetComponentsInChildren<Bullet>(false).Single();
		Play.Frames(2);
		Assert.False(b);
	}

	[Fact]
	public void ALongChargeStocksAQuickBombThatBombUses()
	{
		Play.Stage();
		Items(Bomb.OneLevelItemNum);
		// With a full charge of OneLevelItemNum items, holding x for up to 300 frames stocks a
		// bomb instead of bursting.
		Play.Until(() => Scenes.Charger.bombStock, 300, "x");
		Play.Frames(1);
		Assert.True(Scenes.Player.GetBombStock());
		// Each absorbed item pays 2000, and nothing else scores in this run, so the total is
		// OneLevelItemNum * 2000.
		Assert.Equal(Bomb.OneLevelItemNum * 2000, GameManager.GameScore);
		Assert.True(Object.FindObjectOfType(typeof(BombStockEffect)));

		var enemy = Play.Spawn("Enemy13", -150, 0).GetComponent<EnemyManager>();
		enemy.life = 1000;
		// With a stock, one press of x spends it at once as a BombQuick instead of starting a
		// charge.
		Play.Press("x");
		BombQuick quick = Live<BombQuick>().Single();
		Assert.False(Scenes.Player.GetBombStock());
		Play.Frames(1);
		Assert.False(Object.FindObjectOfType(typeof(BombStockEffect)));
		// It grows to its limit, 100 for one level of items, then goes.
		Play.Frames(55);
		Assert.True(quick.transform.localScale.x > 90);
		Assert.True(enemy.life < 1000);
		Play.Until(() => !quick, 10);
	}

	[Fact]
	public void TheComboPaysItsCubeLessTheLifeCutOnceItsTimeIsUpAndABombExists()
	{
		Play.Stage();
		// Two bought lives cost 20% of the combo's pay, as the worked number below shows.
		GameManager.AddPlayerLife = 2;
		for (int i = 0; i < 2; i++) {
			Play.Spawn("Enemy13", 0, 100 * i).GetComponent<EnemyManager>().life = 1;
			Play.Shoot(new Vector3(0, 100 * i, 0));
		}
		Play.Frames(2);
		Assert.Equal(2, Scenes.Game.EnemyDestroyCount);
		// Past EnemyDestroyFrame the count still stands at 2, so time alone does not pay the combo
		// while no bomb exists.
		Play.Frames(GameManager.EnemyDestroyFrame + 5);
		Assert.Equal(2, Scenes.Game.EnemyDestroyCount);

		int before = GameManager.GameScore;
		Items(1);
		Play.Frames(3, "x");
		Play.Frames(2);
		// The bomb pays the combo out and starts the count over at 0.
		Assert.Equal(0, Scenes.Game.EnemyDestroyCount);
		// 2 * 2 * 2 = 8, less 20% for the two lives bought, rounded down: 7.
		Assert.Equal(before + 7, GameManager.GameScore);
	}

	[Fact]
	public void ItemsUpToTheThresholdGiveALife()
	{
		Play.Stage();
		Items(10);
		Play.Frames(3, "x");
		Assert.Equal(GameManager.StartPlayerLife + 1, Scenes.Player.life);
		// Ten items reach the first threshold. The counter starts again at 0 and shows the next
		// threshold, 20.
		Assert.Equal("0/20", Menus.Field<AsciiFontManager>(Scenes.Game, "textItemNum").text);
		Assert.NotNull(GameObject.Find("OneUp"));
		// The OneUp notice lasts under 125 frames and then destroys itself.
		Play.Frames(125);
		Assert.Null(GameObject.Find("OneUp"));
	}
}
