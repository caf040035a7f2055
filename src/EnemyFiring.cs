/*
 * Runs an enemy's shooting with two timers cloned from the "fireTimer" object: enemyFireTime waits
 * before a burst and FiringTime paces the shots within it. Enemy starts enemyFireTime. When it
 * toggles, Update stops it and starts FiringTime. After totalBulletToFire shots, the burst may
 * damage the player and the wait restarts. Everything stops once the Enemy is hit or blasted.
 */
using UnityEngine;

public class EnemyFiring : MonoBehaviour {
    private GameObject prefab_timer;
    public Timer enemyFireTime;
    public Timer FiringTime;
    public int toggleCount = 0;
    public float StartBeginTime = 2;
    public float StartTimeDelay = 10;
    public float FireTimeDelay = 1;
    public int totalBulletToFire = 10;
    public GameObject prefab_fireEffect;
    public GameObject rightFireMuzzel;
    public GameObject leftFireMuzzel;
    public GameObject fireAudio;
    Enemy enemyScript;
    int selectedBullet;
    FPS player;
	void Start () {
        prefab_fireEffect.SetActive(false);
		prefab_timer = GameObject.FindGameObjectWithTag("fireTimer");
        enemyScript= transform.GetComponent<Enemy>();
        enemyFireTime = CreateTimer(StartBeginTime);
        FiringTime = CreateTimer(FireTimeDelay);
	}
	
	// Update is called once per frame
	void Update () {

        if (enemyScript.isHit == true || enemyScript.killByBlast==true)
        {
            enemyFireTime.Stop();
            FiringTime.Stop();
            prefab_fireEffect.SetActive(false);
            return;
        }
        else
            prefab_fireEffect.SetActive(false);

        if (enemyFireTime.Toggle())
        {
            enemyFireTime.Stop();

            FiringTime.StartTimer();
        }
        if (FiringTime.Toggle())
        {
            prefab_fireEffect.transform.LookAt(enemyScript.target_fps);
            prefab_fireEffect.SetActive(true);
            fireAudio.transform.GetComponent<AudioSource>().Play();
            // With totalBulletToFire 10, shots one to nine raise toggleCount from 0 to 9, and the
            // tenth ends the burst.
            if (toggleCount >= totalBulletToFire - 1)
            {
                FiringTime.Stop();
                // Range(3, 8) gives 3 to 7, so values 5 to 7 damage the player: 3 chances in 5 per
                // burst.
                selectedBullet = Random.Range(3, 8);
                if (selectedBullet > 4)
                {
                     player =  GameObject.Find(GameConstants.SelectedWeaponName).gameObject.GetComponent<FPS>();
                     player.DoDamage();
                }
                enemyFireTime.StartTimer();
                // The first wait is StartBeginTime; later waits use StartTimeDelay.
                enemyFireTime.SetTimeDuration(StartTimeDelay);
                toggleCount = 0;
            }
            else
            {
                toggleCount += 1;
            }
        }
    }
    private Timer CreateTimer(float delay_)
    {
        GameObject e_timer = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
        Timer t = (Timer)e_timer.GetComponent("Timer");
        t.SetTimeDuration(delay_);
        return t;
    }
}
