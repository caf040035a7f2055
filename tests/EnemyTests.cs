using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Host
{
	FPS player;
	GameObject allEnemies;

	public EnemyTests()
	{
		Program.MainCamera();
		player = Make(GameConstants.SelectedWeaponName, null, 0, 0, -10).AddComponent<FPS>();
		player.playerisfiring = true;
		Make("Timer").AddComponent<Timer>().tag = "Timer";
		Make("fireTimer").AddComponent<Timer>().tag = "fireTimer";
		allEnemies = Make("allEnemies");
		allEnemies.AddComponent<ShipMovementOnWayPoints>();
	}

	Enemy MakeEnemy(Enemy.EnemyType type, params float[] pathX)
	{
		var go = Make("enemy", allEnemies);
		Make("body", go).AddComponent<Animation>();
		Make("camera", go);
		var enemy = go.AddComponent<Enemy>();
		enemy.enemyType = type;
		enemy.player = player;
		enemy.myFPS = player.gameObject;
		enemy.target_fps = player.transform;
		enemy.allEnemies = allEnemies;
		enemy.enemyHealthBar = Make("bar", Make("enemyhealth", go));
		var firing = go.AddComponent<EnemyFiring>();
		firing.prefab_fireEffect = Make("fireEffect", go);
		firing.fireAudio = Make("fireAudio", go);
		firing.fireAudio.AddComponent<AudioSource>();
		var path = Make("path");
		foreach (float x in pathX) Make("point", path, x);
		go.AddComponent<hoMove>().pathContainer = path.transform;
		return enemy;
	}

	static int Shots(Enemy enemy) { return enemy.transform.Find("fireAudio").GetComponent<AudioSource>().played.Count; }

	[Fact]
	public void StandAndFireStopsFacesThePlayerAndFires()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		Engine.Run(0.5f);
		Assert.Equal(0f, enemy.transform.position.x);
		Assert.Equal("Firing", enemy.GetAnimation());
		Assert.Equal(-1f, enemy.transform.forward.z, 3);
		Assert.Equal(0, Shots(enemy));
		Engine.Run(3);
		Assert.True(Shots(enemy) > 0);
	}

	[Theory]
	[InlineData(Enemy.EnemyType.RunAndFire, 10, 5)]
	[InlineData(Enemy.EnemyType.Firing, 5, 3)]
	public void RunningEnemiesRunWithoutStopsThenFire(Enemy.EnemyType type, float speed, float delay)
	{
		Enemy enemy = MakeEnemy(type, 0, 100);
		hoMove mover = enemy.GetComponent<hoMove>();
		mover.StopAtPoint = new float[] { 2, 2 };
		Engine.Run(delay - 0.1f);
		Assert.Equal("RunLoop", enemy.GetAnimation());
		Assert.InRange(enemy.transform.position.x, speed * (delay - 0.2f), speed * delay);
		Engine.Run(0.2f);
		Assert.Equal("Firing", enemy.GetAnimation());
		float x = enemy.transform.position.x;
		Engine.Run(3.5f);
		Assert.Equal(x, enemy.transform.position.x);
		Assert.True(Shots(enemy) > 0);
	}

	[Fact]
	public void EnemyWithoutTypeFiresOnceItsPathEnds()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.none, 10);
		Engine.Run(4.5f);
		Assert.True(enemy.GetComponent<hoMove>().goNone);
		Assert.Equal(0, Shots(enemy));
		Engine.Run(1);
		Assert.Equal(1, Shots(enemy));
	}

	[Fact]
	public void PausingFreezesTheEnemyAnimations()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		Engine.Run(0.1f);
		Animation anim = enemy.transform.GetChild(0).animation;
		GameConstants.isGamePaused = true;
		Engine.Frame();
		Assert.All(anim.Cast<AnimationState>(), state => Assert.Equal(0f, state.speed));
		GameConstants.isGamePaused = false;
		Engine.Frame();
		Assert.All(anim.Cast<AnimationState>(), state => Assert.Equal(1f, state.speed));
	}

	[Fact]
	public void EnemyFiresBurstsDamagesAtTheEndAndStopsWhenDead()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		enemy.GetComponent<EnemyFiring>().totalBulletToFire = 3;
		Engine.Run(2.5f);
		Assert.Equal(0, Shots(enemy));
		Engine.Run(3.1f);
		Assert.Equal(3, Shots(enemy));
		Assert.Equal(100f, player.health);
		Engine.Run(1);
		Assert.Equal(4, Shots(enemy));
		Assert.Equal(90f, player.health);
		Engine.Run(10);
		Assert.Equal(4, Shots(enemy));
		Engine.Run(1);
		Assert.Equal(5, Shots(enemy));
		enemy.isHit = true;
		Engine.Run(5);
		Assert.Equal(5, Shots(enemy));
	}

	[Fact]
	public void BodyHitsShrinkTheBarAndAHeadshotEmptiesAndHidesIt()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		Engine.Frame();
		GameConstants.SelectedWeaponKillPower = 2;
		enemy.decreaseHealth();
		Assert.Equal(4f, enemy.GetHealth());
		Assert.Equal(2 / 3f, enemy.enemyHealthBar.transform.localScale.x, 3);
		Assert.True(enemy.enemyHealthBar.activeInHierarchy);
		GameConstants.wasHeadShot = true;
		enemy.decreaseHealth();
		Assert.Equal(0f, enemy.GetHealth());
		Assert.Equal(0f, enemy.enemyHealthBar.transform.localScale.x);
		Assert.False(enemy.enemyHealthBar.activeInHierarchy);
	}

	[Theory]
	[InlineData(true, 0.2f)]
	[InlineData(false, 0.7f)]
	public void KilledEnemyIsCountedDiesByItsHitHandsOnThePathAndIsRemoved(bool head, float deathSpeed)
	{
		player.playerisfiring = false;
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		Enemy next = MakeEnemy(Enemy.EnemyType.StandAndFire);
		next.gameObject.SetActive(false);
		Engine.Frame();
		enemy.isHitInHead = head;
		enemy.isHitInBody = !head;
		enemy.HitMe();
		enemy.HitMe();
		Assert.Equal(1, GameConstants.totalKills);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
		Assert.Equal("Death", enemy.GetAnimation());
		Assert.Equal(deathSpeed, enemy.transform.GetChild(0).animation["Death"].speed);
		Assert.True(next.gameObject.activeSelf);
		Assert.Same(enemy.GetComponent<hoMove>().pathContainer, next.GetComponent<hoMove>().pathContainer);
		Engine.Run(2);
		Assert.True(enemy == null);
		Assert.True(next.transform.position.x > 5);
	}

	[Fact]
	public void PlayerDamagedUntilItsHealthRunsOutLoadsTheResults()
	{
		for (int i = 0; i < 9; i++) player.DoDamage();
		Engine.Frame();
		Assert.Equal("", Application.loadedLevelName);
		player.DoDamage();
		Engine.Frame();
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.True(GameConstants.isGameOver);
		Assert.False(GameConstants.isMissionCompleted);
	}

	[Fact]
	public void MissionSuccessfullCompletesTheMission()
	{
		player.MissionSuccessfull();
		Engine.Frame();
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.True(GameConstants.isMissionCompleted);
	}

	[Fact]
	public void EnemiesFireOnlyWhileFireIsEnabled()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		player.SetFireEnable(false);
		Engine.Run(1);
		Assert.False(enemy.firing);
		player.SetFireEnable(true);
		Engine.Frame();
		Assert.True(enemy.firing);
	}
}
