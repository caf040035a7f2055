/*
 * Runs an enemy that walks along a path of points, then faces the main camera and attacks in timed
 * phases until it is hit. Start loads sounds, finds the selected weapon and its FPS component,
 * freezes the child rigidbodies and clones a Timer. Fire arms that timer for a warning phase.
 * Update switches between warning and firing each time the timer's Toggle returns true. Turrets
 * fire rapid shots that may damage the player, bazooka enemies launch one Missile per phase, and
 * HitMe ends all of this once and counts a kill.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class EnemyWithGun : Enemy {
	private Component[] components;
	private Component[] colliders;
	private Area area;
	private FPS player;
	public GameObject weapon;
	public bool isStartFiring;
	public bool isFireNow;
	public bool isFiring;
	private float totalKills;
	public Transform enemyWeapon;
	public GameObject enemyWeaponSpark;
	public bool isHit;
	/// <summary>
	/// Time.time after which the turret may fire again; set to 0 at each burst start so the first
	/// shot comes on the next frame.
	/// </summary>
	internal float nextFire = 0.0f;
	/// <summary>
	/// Fraction along paths from 0 to 1, raised by 0.005 per Update, so the walk lasts 200 frames
	/// whatever the frame rate.
	/// </summary>
	private float pathPercentage = 0;
	public int pathNo_ = 0;
	private Vector3[] paths;
	private GameObject prefab_timer;
	private Timer shootingTimer;
	private AudioClip sound_fire;
	private AudioClip sound_helihit;
	private AudioClip sound_rocketLaunch;
	private AudioSource audio_helihit;

	private Area.AreaType areaType;
	private Animator animator;
	private int health = 5;
	public GameObject warningSign;
	public bool displayStats;
	private bool isReloading;
	private GameObject muzzleFlash;
	public float fireRate = 0.1f;

	void Start() {

		sound_helihit = (AudioClip)Resources.Load("Sound/Bullet hits the metal", typeof(AudioClip));
		sound_rocketLaunch = (AudioClip)Resources.Load("Sound/rocket launch", typeof(AudioClip));
		audio_helihit = gameObject.AddComponent<AudioSource>();
		audio_helihit.clip = sound_helihit;
		audio_helihit.playOnAwake = false;
		audio_helihit.Stop();
		audio_helihit.loop = false;
		audio_helihit.volume = 2.0f;
		audio_helihit.rolloffMode = AudioRolloffMode.Linear;

		prefab_timer = GameObject.FindGameObjectWithTag("Timer");
		weapon = GameObject.Find(GameConstants.SelectedWeaponName);
		// The first child holds both this sign and the animation used elsewhere, so child order
		// matters.
		warningSign = transform.GetChild(0).FindChild("Sign").gameObject;
		components = GetComponentsInChildren<Rigidbody>();
		colliders = GetComponentsInChildren<SphereCollider>();
		player = weapon.GetComponent<FPS>();

		// Bodies stay kinematic until HitMe releases them.
		for (int i = 0; i < components.Length; i++) {
			components[i].rigidbody.isKinematic = true;
		}
		enemyWeaponSpark.SetActive(false);

		// Must follow the Timer lookup above, since CreateTimer clones prefab_timer.
		shootingTimer = CreateTimer(1);
	}

	public Area.AreaType GetType() {
		return areaType;
	}
	public void SetType(Area.AreaType t) { 
		areaType = t;	
	}
	public void SetArea(Area a) {
		area = a;
	}
	public Area GetArea() {
		return area;
	}
	public void SetPlayer(FPS p) {
		player = p;
	}
	public FPS GetPlayer() {
		return player;
	}

	public int GetHealth() {
		return health;
	}	
	public void decreaseHealth()
	{
		// Health is not changed here; the root body is released and HitMe does the rest.
		if (!isHit) {
			transform.GetChild(0).animation.Stop();
			transform.rigidbody.isKinematic = false;
			HitMe();
		}
	}

	public void SetPathPoints(Vector3[] p) {
		if (!isHit) {
			paths = p;
			transform.gameObject.SetActive(true);
			transform.GetChild(0).animation["Running"].speed = 4.0f;
		}
	}
	public void SetPathNo(int pno) {
		pathNo_ = pno;
	}
	public int GetPathNo() {
		return pathNo_;
	}

	public void Pause() {

	}
	public void Resume() {

	}
	public void EnableEnemyCamera() {
		transform.GetChild(1).gameObject.SetActive(true);

	}
	public void HitMe() {
		// The isHit guard makes repeated hits count only one kill and run the teardown once.
		if (!isHit) {
			isHit = true;

			GameConstants.totalKills++;
			PlayerPrefs.SetInt("TotalKills", GameConstants.totalKills);
			PlayerPrefs.Save();
			player.SetTotalKills(GameConstants.totalKills);
		
			// Releasing every child rigidbody and removing the sphere colliders leaves the body to
			// physics.
			for (int i = components.Length, j=0; j  < i; j++) {
				components[j].rigidbody.isKinematic = false;
			}		
			for (int i = 0; i < colliders.Length; i++) {
				Destroy(colliders[i]);
			}
			enemyWeaponSpark.gameObject.SetActive(false);
			transform.GetChild(0).animation.Stop();
			shootingTimer.Stop();
			if (GetType() == Area.AreaType.EnemyWithBazzuka) {
				Destroy(enemyWeapon.gameObject);
			}
		}
	}

	public void Fire() {
		if (!isHit && !GameConstants.isGamePaused && !GameConstants.isGameOver)
		{
			isFiring = true;
			warningSign.SetActive(true);
			shootingTimer.reset();

			// Warning phase lasts 3 seconds, or 8 to 13 for a bazooka, since the integer
			// Random.Range excludes its maximum.
			shootingTimer.SetTimeDuration(3);
			if (areaType == Area.AreaType.EnemyWithBazzuka) {
				shootingTimer.SetTimeDuration(UnityEngine.Random.Range(8, 14));
			}
			shootingTimer.StartTimer();
			fireRate = 0.1f;
		}
	}

	void Update() {
		if (!isHit && !GameConstants.isGamePaused && !GameConstants.isGameOver)
		{
			if (displayStats)
			{
				Debug.Log("isFireNow:(" + isFireNow + ") isHit:(" + isHit + ") FireRate:(" + fireRate + ")  shootingTime:(" + shootingTimer.GetElapsedSeconds() + ")");
			}
			if (enemyWeapon != null && isStartFiring)
			{
				// Keeping its own y makes the enemy turn only about the vertical axis.
				transform.LookAt(new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z));

				if (shootingTimer.Toggle())
				{ //Firing for 1 - 2 secs (Turret) or 2 (Bazzuka)

					// The first toggle starts a burst of 1 or 2 seconds and hides the warning; the
					// next toggle ends the burst and stops the timer.
					if (GetType() == Area.AreaType.RotatingMachine)
					{// Turet
						if (isFireNow)
						{
							isFiring = false;
							isFireNow = false;
							enemyWeaponSpark.SetActive(false);
							shootingTimer.Stop();
						}
						else
						{
							nextFire = 0;

							shootingTimer.SetTimeDuration(UnityEngine.Random.Range(1, 3));
							shootingTimer.reset();
							shootingTimer.StartTimer();
							isFireNow = true;
							warningSign.SetActive(false);
						}
					}
					else if (GetType() == Area.AreaType.EnemyWithBazzuka)
					{//Bazzuka
						if (isFireNow)
						{
							isFiring = false;
							isFireNow = false;
							shootingTimer.Stop();							
						}
						else
						{
							// Clones the rocket child at its current pose, hands it the weapon
							// object as target, then runs a 2-second phase.
							GameObject rocket = (GameObject)Instantiate(enemyWeapon.GetChild(0).gameObject, enemyWeapon.GetChild(0).position, enemyWeapon.GetChild(0).rotation);
							Missile m =  rocket.GetComponent<Missile>();
							m.setTargetObject(weapon);
							nextFire = 0;
							shootingTimer.SetTimeDuration(2); 
							shootingTimer.reset();
							shootingTimer.StartTimer();
							isFireNow = true;
							warningSign.SetActive(false);
							audio_helihit.PlayOneShot(sound_rocketLaunch);
						}
					}
				}
				// Shoots at most once per fireRate seconds, so about 10 shots a second at 0.1.
				if (isFireNow && GetType() == Area.AreaType.RotatingMachine && Time.time > nextFire)
				{// Turet only
					nextFire = Time.time + fireRate;
					audio.Play();
					enemyWeaponSpark.SetActive(true);
					// Rolls are 0 to 9, so only 9 passes: 10% damage. The second roll is
					// independent: 0 or 1 gives 20% of the remaining 90%, about 18% overall.
					if (UnityEngine.Random.Range(0, 10) > 8)
					{ // 10% Hit
						player.DoDamage();
					}else if (UnityEngine.Random.Range(0, 10) < 2)
						{ // 20% Sound
							audio_helihit.Play();
						}
					}
				}



			
			if (!isStartFiring && paths != null) {
				// Faces a point 0.1 ahead on the path while being placed at the current fraction.
				transform.LookAt(iTween.PointOnPath(paths, (pathPercentage+0.1f)));
				iTween.PutOnPath(transform.gameObject, paths, pathPercentage);
				pathPercentage += 0.005f;

				// At the path's end the walk stops and Update's attack branch takes over.
				if (pathPercentage >= 1.0f) {
					isStartFiring = true;
					transform.GetChild(0).animation.Play("Idle");
				}
			}
		}
	}

	/// <summary>
	/// Gives each enemy its own Timer clone at the origin.
	/// </summary>
	private Timer CreateTimer(int delay_)
	{
		GameObject t = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = (Timer)t.GetComponent("Timer");
		timer.SetTimeDuration(delay_);
		return timer;
	}

}
