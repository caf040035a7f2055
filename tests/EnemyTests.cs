/*
 * Scenario tests build a small scene and drive it with Engine.Run over a span of seconds or
 * Engine.Frame for a single frame, then assert on positions, animations, shot counts, kills and
 * player health. xUnit runs the constructor for every test, and it makes the main camera, a player
 * made with z -10 and playerisfiring set, two Timer objects tagged "Timer" and "fireTimer", and an
 * allEnemies parent. MakeEnemy and MakeGunner assemble enemies from the child objects and parts
 * their scripts look for. ShootSlowMotionBullet is the shared setup for the two bullet tests.
 * Shots are counted as AudioSource plays, so each shot is expected to play its audio once.
 */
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

	/// <summary>
	/// Body is made first, so it is child 0, the child whose animation hoMove and the tests read.
	/// pathX gives one waypoint per value under a new path object, and hoMove walks those waypoints
	/// at its default speed of 5.
	/// </summary>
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

	/// <summary>
	/// Counts shots as plays recorded on the fireAudio child's AudioSource.
	/// </summary>
	static int Shots(Enemy enemy) { return enemy.transform.Find("fireAudio").GetComponent<AudioSource>().played.Count; }

	[Fact]
	public void StandAndFireStopsFacesThePlayerAndFires()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		Engine.Run(0.5f);
		// With its waypoint at x 10, the enemy must stay at x 0 and turn toward the player at z
		// -10, so its forward z is -1. It must hold fire for half a second and shoot within the
		// next three.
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
		// Two-second stops are set on both points. The expected x ranges rely on the enemy never
		// waiting at them: 48 to 50 after 4.9 s for speed 10 and delay 5, and 14 to 15 after 2.9 s
		// for speed 5 and delay 3.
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

	[Theory]
	[InlineData(Enemy.EnemyType.RunAndFire, 5)]
	[InlineData(Enemy.EnemyType.Firing, 3)]
	public void RunningEnemyKilledBeforeItsDelayStaysDead(Enemy.EnemyType type, float delay)
	{
		Enemy enemy = MakeEnemy(type, 0, 100);
		// The enemy is hit one second before its delay runs out, and it must still be in Death
		// half a second after the delay would have switched it to firing.
		Engine.Run(delay - 1);
		enemy.isHitInBody = true;
		enemy.HitMe();
		Engine.Run(1.5f);
		Assert.Equal("Death", enemy.GetAnimation());
	}

	[Fact]
	public void EnemyKilledOnTheRunStaysWhereItFell()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.RunAndFire, 0, 100);
		Make("RedDeer", enemy.transform.GetChild(0).gameObject).AddComponent<MeshRenderer>();
		Engine.Run(1);
		float x = enemy.transform.GetChild(0).position.x;
		enemy.animationName = "Run Loop";
		enemy.HitMe();
		Engine.Run(0.5f);
		Assert.InRange(enemy.transform.GetChild(0).position.x, x, x + 0.5f);
	}

	[Fact]
	public void EnemyWithoutTypeFiresOnceItsPathEnds()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.none, 10);
		// At speed 5 the single waypoint at x 10 is reached after 2 s, which sets goNone. The one
		// shot is expected between 4.5 s and 5.5 s.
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
		// With three bullets a burst, two shots land between 2.5 s and 4.9 s and the third by 5.6
		// s. Only the third shot costs 10 health. The next burst starts between 15.6 s and 16.6 s,
		// and isHit ends all firing.
		enemy.GetComponent<EnemyFiring>().totalBulletToFire = 3;
		Engine.Run(2.5f);
		Assert.Equal(0, Shots(enemy));
		Engine.Run(2.4f);
		Assert.Equal(2, Shots(enemy));
		Assert.Equal(100f, player.health);
		Engine.Run(0.7f);
		Assert.Equal(3, Shots(enemy));
		Assert.Equal(90f, player.health);
		Engine.Run(10);
		Assert.Equal(3, Shots(enemy));
		Engine.Run(1);
		Assert.Equal(4, Shots(enemy));
		enemy.isHit = true;
		Engine.Run(5);
		Assert.Equal(4, Shots(enemy));
	}

	[Fact]
	public void BodyHitsShrinkTheBarAndAHeadshotEmptiesAndHidesIt()
	{
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		Engine.Frame();
		// Kill power 2 takes health from 6 to 4, which is 4/6 = 2/3 of the bar. A headshot then
		// empties the health and hides the bar.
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
		// With the player not firing, only the two HitMe calls act on the enemy, and the second
		// must not count another kill.
		player.playerisfiring = false;
		Enemy enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		// This second enemy, with no waypoints and kept inactive, is expected to be woken by the
		// first one's death and given its path container.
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
		// The Object == operator makes this true once the enemy is destroyed, not only for a null
		// reference.
		Assert.True(enemy == null);
		Assert.True(next.transform.position.x > 5);
	}

	[Fact]
	public void PlayerDamagedUntilItsHealthRunsOutLoadsTheResults()
	{
		// Nine hits leave the player alive and the tenth ends the game, which fits 10 damage a hit
		// from the 100 health seen elsewhere.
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

	/// <summary>
	/// A head-hit enemy gets a sphere collider on its body, and a bullet made at z -8 carries a
	/// model, a hidden camera and texture, impact audio and the impactBlood prefab registered with
	/// Resources. The bullet is then aimed at the body in slow motion.
	/// </summary>
	Bullet ShootSlowMotionBullet(out Enemy enemy)
	{
		player.playerisfiring = false;
		enemy = MakeEnemy(Enemy.EnemyType.StandAndFire, 10);
		enemy.transform.GetChild(0).gameObject.AddComponent<SphereCollider>();
		enemy.isHitInHead = true;
		player.playerCamera = Make("playerCamera");
		player.playerCamera.AddComponent<Camera>().enabled = false;
		var go = Make("bullet", null, 0, 0, -8);
		go.AddComponent<Rigidbody>();
		var bullet = go.AddComponent<Bullet>();
		Make("model", go).AddComponent<MeshRenderer>();
		Make("bulletCamera", go).AddComponent<Camera>().gameObject.SetActive(false);
		Make("texture", go).AddComponent<MeshRenderer>().gameObject.SetActive(false);
		bullet.bulletBloodImpactAudio = With<AudioSource>("bloodAudio").gameObject;
		bullet.enemyDeathAudio = With<AudioSource>("deathAudio").gameObject;
		var blood = Make("impactBlood", null, 0, 50);
		blood.AddComponent<ParticleSystem>();
		Make("particles", blood).AddComponent<ParticleSystem>();
		Resources.Add("3D/BulletImpacts/Resources/effects/impactBlood", blood);
		With<MeshRenderer>("HeadshotText");
		Engine.Frame();
		bullet.setTargetObject(enemy.transform.GetChild(0).gameObject);
		bullet.showCamera();
		GameConstants.isSlowMotionBullet = true;
		// In the first half second the bullet must pass z -7.5 without hitting, and it must hit by
		// 1.5 s.
		Engine.Run(0.5f);
		Assert.False(enemy.isHit);
		Assert.True(bullet.transform.position.z > -7.5f);
		Engine.Run(1);
		Assert.True(enemy.isHit);
		return bullet;
	}

	[Fact]
	public void SlowMotionBulletKillsItsTargetThenHandsTheViewBack()
	{
		Enemy enemy;
		Bullet bullet = ShootSlowMotionBullet(out enemy);
		Assert.Equal("Death", enemy.GetAnimation());
		Assert.False(enemy.GetComponent<EnemyFiring>().enemyFireTime.Toggle());
		Assert.False(GameConstants.isSlowMotionBullet);
		// Instantiate adds "(Clone)" to copy names, so this finds the blood effect spawned at the
		// hit.
		Assert.True(GameObject.Find("impactBlood(Clone)").particleSystem.isPlaying);
		Assert.Single(GameObject.Find("deathAudio").audio.played);
		Assert.Single(GameObject.Find("bloodAudio").audio.played);
		// Fire is cleared here so the next assertions show the bullet sequence enabling fire again
		// when it hands the view back.
		GameConstants.isFireEnabled = false;
		Engine.Run(3);
		Assert.Equal(2f, GameObject.Find("HeadshotText").transform.position.y, 2);
		Assert.False(bullet.transform.GetChild(0).GetComponent<Camera>().enabled);
		Assert.True(player.playerCamera.GetComponent<Camera>().enabled);
		Assert.True(GameConstants.isFireEnabled);
	}

	[Fact]
	public void SlowMotionBulletAtTheGameEndCompletesTheMission()
	{
		player.isGameEnd = true;
		Enemy enemy;
		ShootSlowMotionBullet(out enemy);
		Engine.Run(2.1f);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.True(GameConstants.isMissionCompleted);
	}

	/// <summary>
	/// dynamic lets one helper drive EnemyWithGun and EnemyWithBazzuka through members with the
	/// same names, bound at the call.
	/// </summary>
	dynamic MakeGunner(bool bazzukaClass, bool bazooka)
	{
		var go = Make("gunner");
		Make("Sign", Make("body", go)).transform.parent.gameObject.AddComponent<Animation>();
		Make("camera", go);
		go.AddComponent<AudioSource>();
		go.AddComponent<Rigidbody>();
		var bone = Make("bone", go);
		bone.AddComponent<Rigidbody>();
		bone.AddComponent<SphereCollider>();
		var weapon = Make("enemyWeapon", go);
		Make("rocket", weapon).AddComponent<Missile>();
		dynamic gunner = bazzukaClass ? (Enemy)go.AddComponent<EnemyWithBazzuka>() : go.AddComponent<EnemyWithGun>();
		gunner.enemyWeapon = weapon.transform;
		gunner.enemyWeaponSpark = Make("spark", go);
		if (bazooka) gunner.SetType(Area.AreaType.EnemyWithBazzuka);
		Engine.Frame();
		gunner.SetPathPoints(new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(4, 0, 0) });
		return gunner;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GunnersWalkTheirPathThenTheTurretFiresAfterTheWarning(bool bazzukaClass)
	{
		dynamic gunner = MakeGunner(bazzukaClass, false);
		Transform transform = gunner.transform;
		Engine.Run(3.8f);
		Assert.False(gunner.isStartFiring);
		// Firing starts between 3.8 s and 4.1 s, with the gunner idle at x 3.9 to 4, the last of
		// its path points.
		Engine.Run(0.3f);
		Assert.True(gunner.isStartFiring);
		Assert.Equal("Idle", transform.GetChild(0).animation.clip.name);
		Assert.InRange(transform.position.x, 3.9f, 4f);
		gunner.Fire();
		GameObject sign = transform.GetChild(0).Find("Sign").gameObject;
		Assert.True(sign.activeSelf);
		// After Fire the Sign warning shows for about three seconds: there is no shot by 2.9 s,
		// and by 3.1 s the gunner is shooting with the sign hidden. Two seconds later the burst is
		// over with 9 to 21 shots, and no more follow.
		Engine.Run(2.9f);
		Assert.Empty(transform.GetComponent<AudioSource>().played);
		Engine.Run(0.2f);
		Assert.True(gunner.isFireNow);
		Assert.False(sign.activeSelf);
		Engine.Run(2);
		Assert.False(gunner.isFireNow);
		int shots = transform.GetComponent<AudioSource>().played.Count;
		Assert.InRange(shots, 9, 21);
		Assert.True(player.health < 100);
		Engine.Run(3);
		Assert.Equal(shots, transform.GetComponent<AudioSource>().played.Count);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BazookaLaunchesOneMissileThatDamagesThePlayer(bool bazzukaClass)
	{
		dynamic gunner = MakeGunner(bazzukaClass, true);
		Engine.Run(4.1f);
		gunner.Fire();
		// The rocket appears between 7.9 s and 13 s after Fire with no damage done yet. Within two
		// more seconds it is gone and has taken 10 health.
		Engine.Run(7.9f);
		Assert.Null(GameObject.Find("rocket(Clone)"));
		Engine.Run(5.1f);
		Assert.NotNull(GameObject.Find("rocket(Clone)"));
		Assert.Equal(100f, player.health);
		Engine.Run(2);
		Assert.Null(GameObject.Find("rocket(Clone)"));
		Assert.Equal(90f, player.health);
		Assert.False(gunner.isFireNow);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GunnerDiesOnTheFirstHitAndDropsItsWeapon(bool bazzukaClass)
	{
		dynamic gunner = MakeGunner(bazzukaClass, true);
		Transform transform = gunner.transform;
		// Two hits count as one kill. The death makes the body and bone rigidbodies non-kinematic,
		// removes the bone's collider and takes enemyWeapon out of the gunner's children.
		gunner.decreaseHealth();
		gunner.decreaseHealth();
		Engine.Frame();
		Assert.Equal(1, GameConstants.totalKills);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
		Assert.False(transform.rigidbody.isKinematic);
		Assert.False(transform.Find("bone").rigidbody.isKinematic);
		Assert.Null(transform.Find("bone").GetComponent<SphereCollider>());
		Assert.Null(transform.Find("enemyWeapon"));
	}

	class MoveReceiver : MonoBehaviour
	{
		public bool moving;
		/// <summary>
		/// The method is private, so only a message sent by name reaches it. It records the
		/// missile's SetMoveEnable calls.
		/// </summary>
		void SetMoveEnable(bool enable) { moving = enable; }
	}

	[Fact]
	public void LauncherMissileIgnitesOnceThenStartsMovingAfterItsTimer()
	{
		var launcher = Make("launcher");
		var missile = Make("missile", launcher);
		missile.SetActive(false);
		var script = missile.AddComponent<LauncherMissile>();
		var receiver = missile.AddComponent<MoveReceiver>();
		script.Smoke = Make("smoke", missile);
		ParticleSystem smoke = script.Smoke.AddComponent<ParticleSystem>();
		script.timerDuration = 2;
		// AddComponent on an inactive object does not wake its scripts, so LauncherMissile wakes
		// here with Smoke already set.
		missile.SetActive(true);
		Engine.Frame();
		Assert.False(script.Smoke.activeSelf);
		script.StartIgnition();
		Assert.Null(missile.transform.parent);
		Assert.True(script.Smoke.activeSelf);
		Assert.Equal(-15f, smoke.startSpeed);
		// Igniting again after reparenting must leave the parent in place, so the ignition takes
		// effect once.
		missile.transform.parent = launcher.transform;
		script.StartIgnition();
		Assert.Same(launcher.transform, missile.transform.parent);
		// With timerDuration 2, movement turns on between 1.9 s and 2.1 s, when the smoke speed
		// drops from -15 to -1.
		Engine.Run(1.9f);
		Assert.False(receiver.moving);
		Engine.Run(0.2f);
		Assert.True(receiver.moving);
		Assert.Equal(-1f, smoke.startSpeed);
	}
}
