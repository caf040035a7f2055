/*
 * A homing projectile. After setTargetObject stores the target and finds the FPS component and
 * camera of the selected weapon, FixedUpdate steers the projectile at the target and speeds it up
 * each physics step. A forward raycast within range, or contact with an "EnemyCollider" tagged
 * object, runs CollisionDetected. That method stops the enemy's firing and animation, calls HitMe,
 * plays the impact effects and destroys the bullet's meshes. A coroutine then returns control to
 * the player camera, or finishes the mission if the game has ended. CollisionDetected reads
 * player, so setTargetObject must run before any hit.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {

	/// <summary>
	/// Speed starts at 1 and grows by 0.5 after each step, so by the eleventh physics step the
	/// velocity is 6 units per second.
	/// </summary>
	float speed = 1f;
	Camera cam;
	GameObject targetEnemy;
	/// <summary>
	/// Set first in CollisionDetected so the raycast and OnCollisionEnter cannot both trigger the
	/// impact, and homing stops after it.
	/// </summary>
	private bool isDestroyMe = false;
	private AudioSource audio_fire;
	private AudioClip sound_headHit;
    private GameObject headHit; // text
    private Quaternion bulletPreviousRotation;
    private Component[] components;
    private int totalComponents;

	public GameObject bulletBloodImpactAudio;
	public GameObject enemyDeathAudio;
	public GameObject enemyCarJeep; // enemy for headshot
    private Camera Playercam; // this will come with the player script
    private FPS player;
    private RaycastHit hit;

	// Use this for initialization
	void Start () {
		// Child 1 holds the bullet's own camera, and showCamera activates it.
		cam=transform.GetChild(1).GetComponent<Camera>();
		sound_headHit=(AudioClip)Resources.Load("Sound/head hit",typeof(AudioClip));
		
        audio_fire=transform.gameObject.AddComponent<AudioSource>();
		audio_fire.clip=sound_headHit;
		audio_fire.playOnAwake=false;
		audio_fire.Stop();
		audio_fire.loop=false;
		audio_fire.volume=1f;
		audio_fire.rolloffMode=AudioRolloffMode.Linear;
    }

	void FixedUpdate () {

        if (!isDestroyMe && targetEnemy) {
            this.transform.LookAt(targetEnemy.transform);

            if (GameConstants.isGamePaused || GameConstants.isGameOver)
            {
					// Speed is not increased while paused, so the bullet resumes at the speed it
					// had.
					GetComponent<Rigidbody> ().velocity=this.transform.TransformDirection(new Vector3 (0, 0, 0));
            }
            else
            {
					GetComponent<Rigidbody> ().velocity=transform.TransformDirection(new Vector3 (0, 0, speed));
                	speed = speed + 0.5f;
                	if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit))
                	{
                   		 // The distance is truncated to an int, so any hit closer than 2 units
                   		 // counts: 1.9 becomes 1.
                   		 int d = (int)hit.distance;
                   		 if (d <= 1 && !isDestroyMe)
                   		     CollisionDetected();
                	}
            }
        }
	}

	public void showCamera()
	{
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        // The impact code restores this rotation before offsetting the bullet, so the offset
        // follows the heading the bullet had when its camera came on.
        bulletPreviousRotation = this.transform.rotation;
	}

	public void setTargetObject(GameObject obj)
	{
		targetEnemy=obj;
        player = GameObject.Find(GameConstants.SelectedWeaponName).gameObject.GetComponent<FPS>();

        Playercam = player.playerCamera.transform.GetComponent<Camera>();
        
	}

	void CollisionDetected()
	{
        isDestroyMe = true;
		audio.PlayOneShot(sound_headHit);
        // Making the body kinematic stops physics from moving the bullet after impact.
        GetComponent<Rigidbody>().isKinematic = true;

		if(targetEnemy) {
            this.transform.rotation = bulletPreviousRotation;
            // move bullet inside the target
            this.transform.Translate(0, -.5f, -.5f);
            this.transform.Rotate(0,0,0);

            // The Enemy and EnemyFiring components sit on the target's parent, and child 0 of that
            // parent carries the Animation.
            Enemy enemy = targetEnemy.transform.parent.GetComponent<Enemy>();
            targetEnemy.transform.parent.GetComponent<EnemyFiring>().FiringTime.Stop();
            targetEnemy.transform.parent.GetComponent<EnemyFiring>().enemyFireTime.Stop();
            targetEnemy.transform.parent.GetChild(0).GetComponent<Animation>().Stop();
            
            enemy.HitMe();

			bulletBloodImpactAudio.audio.Play();
			enemyDeathAudio.audio.Play();

			GameObject bulletImpactBlood=(GameObject)Instantiate(Resources.Load("3D/BulletImpacts/Resources/effects/impactBlood"),targetEnemy.transform.position,Quaternion.identity);
			bulletImpactBlood.transform.GetChild(0).GetComponent<ParticleSystem>().playbackSpeed = 1.0f;

			
			bulletImpactBlood.transform.LookAt(this.transform);
            bulletImpactBlood.particleSystem.Play();

            // The blood effect spawns at the target and is removed after 9 seconds.
            Destroy(bulletImpactBlood, 9.0f);
            headHit = GameObject.Find("HeadshotText").gameObject;

            iTween.FadeTo(headHit, iTween.Hash("alpha", 0, "amount", 1));
            // Raises the HeadshotText object 2 units over 3 seconds after a 0.1 second delay, with
            // alpha tweens around the move.
            iTween.MoveTo(headHit, iTween.Hash("delay", 0.1f, "y", headHit.transform.position.y + 2, "time", 3));

            iTween.FadeTo(headHit, iTween.Hash("delay", 0f, "alpha", 1, "amount", 0));
            GameConstants.isSlowMotionBullet = false;
            
			}
        
        Destroy(transform.GetChild(2).gameObject);// destroying bullet texture
        MeshRenderer[] children = GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < children.Length; i++)
        {
            // GetComponentsInChildren also returns this object's own renderer if it has one.
            Destroy(children[i].gameObject); // destroying the bullet and its texture
        }

        if (player.isGameEnd)
		 {
			Debug.Log("game is over");
            StartCoroutine(EnableFiring());
            cam.transform.Translate(0,0,0);
            cam.transform.Rotate(0, 0, 0);
        }
        else if (!player.isGameEnd)
        {
            cam.transform.Translate(0, 0, 0);
            cam.transform.Rotate(0, 0, 0);
            // Only this branch hands the view back to the player without destroying the bullet.
            StartCoroutine(waitForMainPlayer());
            
        }
        
	}

	void OnCollisionEnter(Collision collision) {
        if (!isDestroyMe && collision.collider.tag == "EnemyCollider")
        {
            CollisionDetected();
        }
	}

    IEnumerator waitForMainPlayer()
    {
        // The bullet camera stays on for one second to show the impact before the player camera
        // takes over.
        yield return new WaitForSeconds(1f);
        cam.enabled = false;
        player.SetFireEnable(true);
        Playercam.enabled = true;
    }

    IEnumerator EnableFiring()
    {
        yield return new WaitForSeconds(2f);
        if (player!=null)
        {
            player.SetFireEnable(true);
            player.MissionSuccessfull();
        }
        // The bullet is removed only on the game-end path, two seconds after impact.
        Destroy(this.transform.gameObject);
    }
}
