/*
 * Extends Enemy with an enemy that follows a path and then shoots. After SetPathPoints, Update
 * moves it along the path with iTween, 0.005 per frame or 200 frames, then sets isStartFiring and
 * plays Idle. Fire shows a warning sign and arms shootingTimer. When the timer toggles, Update
 * opens a firing window: a RotatingMachine type sprays rapid shots for 1 or 2 seconds, and an
 * EnemyWithBazzuka type launches one Missile aimed at weapon. The next toggle closes the window
 * and stops the timer until Fire runs again. HitMe turns the body into a ragdoll.
 */
using UnityEngine;

public class EnemyWithBazzuka : Enemy
{

    Area area;
    FPS player;
    public GameObject weapon;
    public float fireRate = 0.1f;
    public bool isStartFiring = false;
    int health = 5;
    public bool isFireNow = false;
    public bool isFiring = false;
    float totalKills = 0;
    public Transform enemyWeapon;
    public GameObject enemyWeaponSpark ;

    public bool isHit = false;

    /// <summary>
    /// Time.time at which the next rapid shot is allowed; zeroed when a window opens so the first
    /// shot fires at once.
    /// </summary>
    internal float nextFire;

    /// <summary>
    /// Position along paths from 0 to 1.
    /// </summary>
    float pathPercentage = 0.0f;
    public int pathNo_;
    private Vector3[] paths;
    private GameObject prefab_timer;
    private Timer shootingTimer;

    AudioClip sound_fire;
    AudioClip sound_helihit;

    AudioClip sound_rocketLaunch;
    private AudioSource audio_helihit;
    /// <summary>
    /// Set through SetType; chooses rocket or rapid-fire behaviour.
    /// </summary>
    private Area.AreaType areaType;
    Animator animator;
    public GameObject warningSign;
    public bool displayStats;
    bool isReloading;
    GameObject muzzleFlash;



    void Start()
    {
        sound_helihit = (AudioClip)Resources.Load("Sound/Bullet hits the metal", typeof(AudioClip));
        sound_rocketLaunch = (AudioClip)Resources.Load("Sound/rocket launch", typeof(AudioClip));
        // One added source plays the metal-hit clip and, through PlayOneShot, the rocket launch
        // sound.
        audio_helihit = transform.gameObject.AddComponent<AudioSource>();
        audio_helihit.clip = sound_helihit;
        audio_helihit.playOnAwake = false;
        audio_helihit.Stop();
        audio_helihit.loop = false;
        audio_helihit.volume = 2;
        audio_helihit.rolloffMode = AudioRolloffMode.Linear;

        prefab_timer = GameObject.FindGameObjectWithTag("Timer");
        weapon = GameObject.Find(GameConstants.SelectedWeaponName);
        // Requires a child named "Sign" under the first child.
        warningSign = transform.GetChild(0).FindChild("Sign").gameObject;

        bones = GetComponentsInChildren<Rigidbody>();
        collidersbones = GetComponentsInChildren<SphereCollider>();

        // player comes from the selected weapon's FPS, so that weapon object must exist when Start
        // runs.
        player = weapon.GetComponent<FPS>();
        for (int i = 0; i < bones.Length; i++)
        {
            ((Rigidbody)bones[i]).isKinematic = true;
        }
        enemyWeaponSpark.SetActive(false);
        // Created with duration 1 but not started; Fire sets the real duration.
        shootingTimer = CreateTimer(1);
     
    }


    /// <summary>
    /// Inside this class, GetType() returns this area type rather than the runtime Type.
    /// </summary>
    public Area.AreaType GetType() { return areaType; }
    public void SetType(Area.AreaType t) { areaType = t; }
    public void SetArea(Area a) { area = a; }
 
    public Area GetArea() { return area; }
    public void SetPlayer(FPS p) { player = p; }
    public FPS GetPlayer() { return player; }
    public int GetHealth() { return health; }
    /// <summary>
    /// Any damage kills: the animation stops, the root rigidbody becomes dynamic and HitMe runs.
    /// </summary>
    public void decreaseHealth()
    {
        if (isHit == false)
        {
            transform.GetChild(0).animation.Stop();
            transform.rigidbody.isKinematic = false;
            HitMe();
        }
    }
    /// <summary>
    /// Ignored once hit; it also activates the object and plays Running at speed 4.
    /// </summary>
    public void SetPathPoints(Vector3[] p)
    {
        if (isHit == false)
        {
            paths = p;
            transform.gameObject.SetActive(true);

            transform.GetChild(0).animation["Running"].speed = 4;
        }
    }
    public void SetPathNo(int pno) { pathNo_ = pno; }
    public int GetPathNo() { return pathNo_; }
    public void Pause() { }
    public void Resume() { }

    public void EnableEnemyCamera()
    {
        transform.GetChild(1).gameObject.SetActive(true);
    }

    public void HitMe()
    {
        if (isHit == false)
        {
            isHit = true;
            GameConstants.totalKills++;
            PlayerPrefs.SetInt("TotalKills", GameConstants.totalKills);
            PlayerPrefs.Save();
            player.SetTotalKills(GameConstants.totalKills);
            // Dynamic bones let the body fall as a ragdoll, and the sphere colliders are
            // destroyed.
            int n = bones.Length;
            for (int i = n; i-- > 0; )
                ((Rigidbody)bones[i]).isKinematic = false;

            int m = collidersbones.Length;
            for (int i = 0; i < m; i++)
                Destroy(collidersbones[i]);

            enemyWeaponSpark.gameObject.SetActive(false);
            transform.GetChild(0).animation.Stop();

            shootingTimer.Stop();
            // Only the rocket type loses its weapon object.
            if (GetType() == Area.AreaType.EnemyWithBazzuka)
                Destroy(enemyWeapon.gameObject);
        }
    }
    public void Fire()
    {
        if (isHit == false && GameConstants.isGamePaused == false && GameConstants.isGameOver == false)
        {
            isFiring = true;
            warningSign.SetActive(true);
            shootingTimer.reset();
            // The warning lasts 3 seconds, or 8 to 13 seconds for the rocket type.
            shootingTimer.SetTimeDuration(3);
            if (areaType == Area.AreaType.EnemyWithBazzuka)
                shootingTimer.SetTimeDuration(Random.Range(8, 14));
            shootingTimer.StartTimer();
            // A fireRate of 0.1 allows up to ten rapid shots per second.
            fireRate = 0.1f;
        }
    }
    void Update()
    {

        if (isHit == false && GameConstants.isGamePaused == false && GameConstants.isGameOver == false)
        {

            if (displayStats == true)
                Debug.Log( "isFireNow:("+ isFireNow + ") isHit:("+ isHit + ") FireRate:(" + fireRate + ")  shootingTime:(" +  shootingTimer.GetElapsedSeconds() +")") ;


            if (enemyWeapon != null && isStartFiring == true)
            {

                // Turns only around the vertical axis, keeping its own height while facing the
                // camera.
                transform.LookAt(new Vector3(Camera.main.transform.position.x, transform.position.y,Camera.main.transform.position.z));
              
                if (shootingTimer.Toggle())
                {
                    if (GetType() == Area.AreaType.RotatingMachine)
                    {
                        // A toggle during a window ends it; a toggle outside one opens it.
                        if (isFireNow == true)
                        {
                            isFiring = false;
                            isFireNow = false;
                            enemyWeaponSpark.SetActive(false);

                            shootingTimer.Stop();
                        }
                        else
                        {

                            // Range(1, 3) gives a window of 1 or 2 seconds.
                            nextFire = 0;
                            shootingTimer.SetTimeDuration(Random.Range(1, 3));
                            shootingTimer.reset();
                             shootingTimer.StartTimer();
                            isFireNow = true;
                            warningSign.SetActive(false);
                          
                        }
                    }
                    else if (GetType() == Area.AreaType.EnemyWithBazzuka)
                    {
                        if (isFireNow == true)
                        {

                            isFiring = false;
                            isFireNow = false;
                            shootingTimer.Stop();
                        }
                        else
                        {

                            // Clones the weapon's first child as the missile at its pose and aims
                            // it at weapon; the window lasts 2 seconds.
                            GameObject bullet = (GameObject)Instantiate(enemyWeapon.GetChild(0).gameObject, enemyWeapon.GetChild(0).position, enemyWeapon.GetChild(0).rotation);
                            Missile missileScript = bullet.GetComponent<Missile>();
                            missileScript.setTargetObject(weapon);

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
                if (isFireNow == true && GetType() == Area.AreaType.RotatingMachine)
                {
                    if (Time.time > nextFire)
                    {

                        // Example: at Time.time 5.0 with fireRate 0.1, the next shot is allowed
                        // after 5.1.
                        nextFire = Time.time + fireRate;
                        audio.Play();
                        enemyWeaponSpark.SetActive(true);
                        // Range(0, 10) gives 0 to 9, so only 9 damages (1 in 10). Otherwise a
                        // second roll of 0 or 1 plays the hit sound, 18 shots in 100 overall.
                        if (Random.Range(0, 10) > 8)
                        {
                            player.DoDamage();
                        }
                        else if (Random.Range(0, 10) < 2)
                        {
                            audio_helihit.Play();
                        }

                    }
                }

            }

            // If Not Start Firing
            if (isStartFiring == false && paths != null)
            {

                // Looks 0.1 ahead on the path while being placed at the current fraction.
                transform.LookAt(iTween.PointOnPath(paths, pathPercentage + 0.1f));
                iTween.PutOnPath(transform.gameObject, paths, pathPercentage);
                pathPercentage +=0.005f;

                if (pathPercentage >= 1f)
                {
                    isStartFiring = true;
                    transform.GetChild(0).animation.Play("Idle");
                }
            }


        }
    }


    /// <summary>
    /// Clones the Timer-tagged object at the origin and sets its duration to delay_.
    /// </summary>
    Timer CreateTimer(int delay_)
    {
        GameObject e_timer = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
        Timer t = (Timer)e_timer.GetComponent("Timer");
        t.SetTimeDuration(delay_);
        return t;
    }
}
