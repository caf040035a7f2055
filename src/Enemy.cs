/*
 * Drives one enemy character through its life. On Start it caches its first child as the model,
 * finds the timer prefab and the selected weapon, and makes every child rigidbody kinematic. While
 * the game is running, Update reacts once to the player: StandAndFire and RunAndFire enemies react
 * when the player fires, and Firing and none enemies react when myFPS is active. It also freezes
 * and restores animation speeds around pauses. Shots themselves come from the EnemyFiring
 * component, whose timers this class starts and stops. HitMe counts the kill once, plays a death
 * animation, hands on the path and destroys the object, while decreaseHealth shrinks the health
 * bar.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	public float fireRate = 0.1f;
	public float StartBeginTime = 2;
	public float enemyTotalHealth=6;
    /// <summary>
    /// Full width of the health bar; decreaseHealth subtracts the lost fraction enemyLife from it.
    /// </summary>
    private float localScaleX = 1;

    public enum CurrentAnimation { Walk, Idle, Death1, Death2, Hit, firEffect };
    public enum EnemyType { StandAndFire, RunAndFire, RunFireRun, Stand,Helicopter ,Boat,Firing,none};

    protected Component[] bones;
    protected Component[] collidersbones;
    public GameObject allEnemies;

    public GameObject myFPS;
    public Transform target_fps;
    public bool killByBlast;
	public FPS player;
	public GameObject weapon;

    public GameObject Blast_Prefeb;
    public bool isHit = false;
    public bool isHitInHead = false;
    public bool isHitInBody = false;
    public GameObject blastAudio;
    protected float health;
    /// <summary>
    /// Object tagged "Timer", cloned by CreateTimer.
    /// </summary>
    protected GameObject prefab_timer;
    protected Timer ai_timer;
    private bool wasPaused;
    public GameObject enemyHealthBar;
    /// <summary>
    /// Set to enemyTotalHealth in Start and lowered by decreaseHealth.
    /// </summary>
    public float enemyCurrentHealth;
    /// <summary>
    /// Fraction of health lost: 0 at full health, 1 at zero health, above 1 if health goes
    /// negative.
    /// </summary>
    public float enemyLife ;
    /// <summary>
    /// Set by HitMe; from then on Update pins the model at deadEnemyPos every frame.
    /// </summary>
    bool isBulletHit;
	public float speed =0.0015f;
	int pointCount =6;
	float pathLength = 20.0f;
	float pointDeviation = 3.0f;
    /// <summary>
    /// Static, so it is shared by every Enemy, and each Start overwrites it with its own first
    /// child.
    /// </summary>
    private static Transform deer;
    private Vector3 deerPos;
    private Vector3 deadEnemyPos;
    public bool firing = false;
    public EnemyType enemyType;
    public CurrentAnimation currentAnimation_ = CurrentAnimation.Walk;
    public string animationName;
    RaycastHit hit;
	private Vector3 targetPosition;
	private Vector3[] path;
	Vector3 rootPosition;
	private GameObject particle;
    /// <summary>
    /// Seconds fireIfRunning waits before a RunAndFire enemy stops and shoots.
    /// </summary>
    int runAndFireDelay = 5;
    /// <summary>
    /// Starts at 1; the one-time run switch in Update runs only while it is 1 and then raises it to
    /// 2.
    /// </summary>
    int walkingCount = 1;

	void Start () {
        enemyCurrentHealth = enemyTotalHealth;
        deer = transform.GetChild(0);
        prefab_timer = GameObject.FindGameObjectWithTag("Timer");
        weapon = GameObject.Find(GameConstants.SelectedWeaponName);
		// Kinematic bones follow the animation instead of physics until something makes them
		// dynamic.
		bones = GetComponentsInChildren<Rigidbody>();
        collidersbones = GetComponentsInChildren<SphereCollider>();
        for (int i = 0; i < bones.Length; i++)
        {
			((Rigidbody)bones[i]).isKinematic = true;
		}
        animationName = currentAnimation_.ToString();
	}

    /// <summary>
    /// Returns the Animation's default clip name, which need not be the clip that is playing now.
    /// </summary>
    public string GetAnimation() { return transform.GetChild(0).animation.clip.name; }

    void PlaceCharacter() {
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast(transform.GetChild(0).position, Vector3.down, out hit)){
		}
	}

    public void EnableEnemyCamera() {
        transform.GetChild(1).gameObject.SetActive(true);
    }
	
	public void HitMe() {
        
        // The isHit guard makes the kill count, save and death animation happen once, however
        // often HitMe is called.
        if (isHit == false)
        {
            isHit = true;
            GameConstants.totalKills++;
            // Persists the running kill total and pushes it to player, which must already be set
            // through the inspector or SetPlayer.
            PlayerPrefs.SetInt("TotalKills", GameConstants.totalKills);
            PlayerPrefs.Save();
            player.SetTotalKills(GameConstants.totalKills);

            // A running or jumping enemy gets run_death; any other enemy picks a death by which
            // hit flag is set, and if none of the three flags is set, only the kill is counted and
            // the object stays.
            if (animationName == "Run Loop" || animationName == "Jump")
            {
                GameConstants.isSlowMotionBullet = false;
                transform.GetChild(0).animation.Stop();
                // Negates the model's x scale, mirroring it before run_death plays.
                transform.GetChild(0).localScale =new Vector3( -transform.GetChild(0).transform.localScale.x, transform.GetChild(0).transform.localScale.y, transform.GetChild(0).transform.localScale.z);
                transform.GetChild(0).animation.Play("run_death");
                animationName = "run_death";
                // The stored position plus isBulletHit keep Update holding the corpse here.
                deadEnemyPos = transform.GetChild(0).position;
                Debug.Log("Animation Name1" + transform.GetChild(0).animation.clip.name);
                isBulletHit = true;
                // Without a head shot, the "RedDeer" child gets the wounded texture loaded from
                // Resources.
                if (GameConstants.wasHeadShot == false)
                {
                    GameObject body = transform.GetChild(0).FindChild("RedDeer").gameObject;
                    body.transform.renderer.material.mainTexture = (Texture)Resources.Load("Images/deerwounded",typeof(Texture));
                    GameConstants.wasHeadShot = false;
                }
            }
            else
            {
                GameConstants.isSlowMotionBullet = false;
                isBulletHit = true;
                if (isHitInHead == true)
                {
                    Debug.Log("Hit On head");
                    if (enemyType != EnemyType.Stand)
                        GetComponent<hoMove>().Stop();
                    deadEnemyPos = transform.GetChild(0).position;
                    gameObject.transform.Find("enemyhealth").gameObject.SetActive(false);
                    
                    // A head-shot death plays at 0.2 speed, slower than the 0.7 used for a body
                    // hit.
                    transform.GetChild(0).animation["Death"].speed=.2f;
                    transform.GetChild(0).animation.Play("Death");
                    animationName = "Death";
                    isHitInHead = false;
                    // Passes this enemy's path container to ShipMovementOnWayPoints on allEnemies
                    // so the next enemy is enabled. This needs a hoMove component even on Stand
                    // enemies.
                    allEnemies.GetComponent<ShipMovementOnWayPoints>().EnabledNextEnemy(GetComponent<hoMove>().pathContainer.gameObject);
                    // The 2-second delay lets the death animation play before the object goes.
                    Destroy(transform.gameObject, 2);
                    GameConstants.wasHeadShot = false;
                }
                else if (isHitInBody == true)
                {
                    if (enemyType != EnemyType.Stand)
                    {
                        if (GetComponent<hoMove>() != null)
                            GetComponent<hoMove>().Stop();
                    }
                    deadEnemyPos = transform.GetChild(0).position;
                    gameObject.transform.Find("enemyhealth").gameObject.SetActive(false);
                    transform.GetChild(0).animation["Death"].speed = .7f;
                    transform.GetChild(0).animation.Play("Death");
                    animationName = "Death";
                    isHitInBody = false;
                    allEnemies.GetComponent<ShipMovementOnWayPoints>().EnabledNextEnemy(GetComponent<hoMove>().pathContainer.gameObject);
                    Destroy(transform.gameObject, 2);
                }
                else if (killByBlast == true)
                {
                    deadEnemyPos = transform.GetChild(0).position;
                    gameObject.transform.Find("enemyhealth").gameObject.SetActive(false);
                    transform.GetChild(0).animation["Death_Head"].speed = .7f;
                    transform.GetChild(0).animation.Play("Death_Head");
                    animationName = "Death_Head";
                    killByBlast = false;
                    // A blast death is removed after 1 second and, unlike the other deaths, hands
                    // no path on.
                    Destroy(transform.gameObject, 1);
                }
                
            }
        }

	}

    /// <summary>
    /// Started once from the RunAndFire branch with runAndFireDelay. After the wait it fires only
    /// if no hit flag was set meanwhile, then stops movement, faces the player and starts the
    /// EnemyFiring wait timer.
    /// </summary>
    IEnumerator fireIfRunning(int mydelay)
    {
        yield return new WaitForSeconds(mydelay);

        if (isHit == false && isHitInHead == false && isHitInBody == false && killByBlast == false)
        {
            transform.GetComponent<hoMove>().Stop();
            transform.LookAt(target_fps);
            transform.GetChild(0).animation.Play("Firing");
            animationName = "Firing";
            firing = true;
            transform.GetComponent<EnemyFiring>().enemyFireTime.StartTimer();
            yield return true;
        }
    }
    /// <summary>
    /// Like fireIfRunning, this starts firing only if the enemy is still alive after the delay;
    /// it leaves animationName and firing unchanged.
    /// </summary>
    IEnumerator enabledFiring()
    {
        yield return new WaitForSeconds(3);
        // Only isHit is checked here, so a set head, body or blast flag alone does not cancel
        // firing.
        if (isHit == true) yield break;
        transform.GetComponent<hoMove>().Stop();
        transform.LookAt(target_fps);
        transform.GetChild(0).animation.Play("Firing");
        transform.GetComponent<EnemyFiring>().enemyFireTime.StartTimer();
    }
	
	void Update () {
		
        // Turns this enemy's own health bar to the player.
        if (transform.Find("enemyhealth") != null)
            transform.Find("enemyhealth").transform.LookAt(target_fps);
        
        // The AI runs only while the enemy is alive, the game is neither paused nor over, firing
        // is enabled and no objective is shown.
        if (isHit == false && GameConstants.isGamePaused == false && GameConstants.isGameOver == false && GameConstants.isFireEnabled==true && GameConstants.isShowingObjective==false)
        {
            
			if(currentAnimation_ == CurrentAnimation.Walk || currentAnimation_ == CurrentAnimation.Idle)
            {

                // RunFireRun, Stand, Helicopter and Boat pass this test but match neither inner
                // branch, so they do nothing here.
                if (enemyType != EnemyType.Firing && enemyType != EnemyType.none)
                {
                    if (player.playerisfiring)
                    {
                        if (enemyType == EnemyType.StandAndFire)
                        {
                            // The firing flag makes the switch to firing happen once; later frames
                            // only re-aim.
                            if (firing != true)
                            {
                                transform.GetComponent<hoMove>().Stop();
                                transform.LookAt(target_fps);
                                transform.GetChild(0).animation.Play("Firing");
                                animationName = "Firing";
                                transform.GetComponent<EnemyFiring>().enemyFireTime.StartTimer();
                                firing = true;
                            }
                            // A blast stops both EnemyFiring timers before HitMe takes its blast
                            // branch; HitMe's own guard makes repeat calls harmless.
                            if (killByBlast == true)
                            {
                                transform.GetComponent<EnemyFiring>().enemyFireTime.Stop();
                                transform.GetComponent<EnemyFiring>().FiringTime.Stop();
                                HitMe();
                            }
                            else if (firing == true && isHitInBody == false && isHitInHead == false)
                            {
                                transform.LookAt(target_fps);
                            }

                        }
                        else if (enemyType == EnemyType.RunAndFire)
                        {
                            // Runs once: sets each waypoint's StopAtPoint to 0, raises speed to
                            // 10, swaps the walk clip to RunLoop and schedules fireIfRunning.
                            if (walkingCount == 1)
                            {
                                Debug.Log("Enemy is Running Now");
                                walkingCount++;
                                
                                for (int i = 0; i < transform.GetComponent<hoMove>().StopAtPoint.Length; i++)
                                {
                                    transform.GetComponent<hoMove>().StopAtPoint[i] = 0;
                                }

                                transform.GetComponent<hoMove>().ChangeSpeed(10);
                                transform.GetComponent<hoMove>().walkAnim = transform.GetChild(0).GetComponent<Animation>().GetClip("RunLoop");
                                StartCoroutine(fireIfRunning(runAndFireDelay));
                            }

                            if (killByBlast == true)
                            {
                                transform.GetComponent<EnemyFiring>().enemyFireTime.Stop();
                                transform.GetComponent<EnemyFiring>().FiringTime.Stop();
                                HitMe();
                            }
                            else if (firing == true && isHitInBody == false && isHitInHead == false)
                            {
                                transform.LookAt(target_fps);
                            }
                        }
                    }
                }
                else
                {
                    if (myFPS.gameObject.activeSelf)
                    {
                        if (enemyType == EnemyType.none)
                        {
                            // While hoMove reports goNone, the enemy faces the player each frame
                            // and its fire timer is started again each frame.
                            if (transform.GetComponent<hoMove>().goNone == true)
                            {
                                transform.LookAt(target_fps);
                                transform.GetComponent<EnemyFiring>().enemyFireTime.StartTimer();
                            }
                        }
                        else
                        {
                            // The Firing type makes the same one-time switch as RunAndFire, but at
                            // speed 5 and with enabledFiring after 3 seconds.
                            if (walkingCount == 1)
                            {
                                walkingCount++;
                                for (int i = 0; i < transform.GetComponent<hoMove>().StopAtPoint.Length; i++)
                                {
                                    transform.GetComponent<hoMove>().StopAtPoint[i] = 0;
                                }

                                transform.GetComponent<hoMove>().walkAnim = transform.GetChild(0).GetComponent<Animation>().GetClip("RunLoop");
                                transform.GetComponent<hoMove>().ChangeSpeed(5);
                                StartCoroutine(enabledFiring());
                            }
                        }
                    }
                }
                // Restores every animation state to speed 1 after a pause. This runs only for Walk
                // or Idle enemies, and levels 9 and 10 are left alone both here and when pausing.
                if (wasPaused == true)
                {
                    wasPaused = false;
                    Animation anim = transform.GetChild(0).animation;
                    if (GameConstants.levelNo != 9 && GameConstants.levelNo != 10)
                    {
                        foreach (AnimationState state in anim)
                            state.speed = 1;
                    }

                }
            }
            PlaceCharacter();
        }
        else if(GameConstants.isShowingObjective==false && GameConstants.isFireEnabled==true && GameConstants.isGamePaused==true)
        {
            
            // Pausing sets every animation state's speed to 0 and marks wasPaused so the resume
            // path above restores them.
            Animation anim = transform.GetChild(0).animation;
            if (GameConstants.levelNo != 9 && GameConstants.levelNo != 10)
            {
                foreach (AnimationState state in anim)
                    state.speed = 0;
            }
            wasPaused = true;
        }

        // After a hit the body is pinned to where it died each frame.
        if (isBulletHit == true)
        {
            // Every frame after a hit, the model is put back at the position HitMe recorded,
            // whatever else moved it.
            GameObject body = transform.GetChild(0).gameObject;
            body.transform.position = deadEnemyPos;
        }

	}
    public static void resumeAnimations() {
    }
    public void destroyDeer() {
        // Removes the whole enemy object after 1 second.
        Destroy(transform.gameObject,1);
    }

    public void SetPlayer(FPS p) { player = p; }
    public FPS GetPlayer() { return player; }
    public float GetHealth() { return enemyCurrentHealth ; }
    /// <summary>
    /// Example with enemyTotalHealth 6 and kill power 2: health falls to 4, enemyLife = 1 - 4/6 ≈
    /// 0.33, and bar width = Clamp01(1 - 0.33) ≈ 0.67. Negative health pushes enemyLife above 1,
    /// which the clamp turns into width 0.
    /// </summary>
    public void decreaseHealth() {

        if (isHit == false && GameConstants.wasHeadShot == false)
        {
            enemyCurrentHealth = enemyCurrentHealth - GameConstants.SelectedWeaponKillPower;
            enemyLife = 1 - (enemyCurrentHealth / enemyTotalHealth);
            enemyHealthBar.transform.localScale = new Vector3(Mathf.Clamp01(localScaleX - enemyLife), enemyHealthBar.transform.localScale.y, enemyHealthBar.transform.localScale.z);
        }
        else if (GameConstants.wasHeadShot == true)
        {
            enemyCurrentHealth = 0;
            enemyLife = 1 - (enemyCurrentHealth / enemyTotalHealth);
            enemyHealthBar.transform.localScale = new Vector3(Mathf.Clamp01(localScaleX - enemyLife), enemyHealthBar.transform.localScale.y, enemyHealthBar.transform.localScale.z);
            enemyHealthBar.transform.parent.gameObject.SetActive(false);
         }
    }
	/// <summary>
	/// Clones the Timer-tagged object at the origin and sets its duration to delay_.
	/// </summary>
	private Timer CreateTimer(int delay_)
	{
		GameObject e_timer = (GameObject)Instantiate(prefab_timer,Vector3.zero,Quaternion.identity);
		Timer t = (Timer)e_timer.GetComponent("Timer");
		t.SetTimeDuration(delay_);
		return t;
	}
}
