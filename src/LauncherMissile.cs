/*
 * Launches a missile in two stages: StartIgnition detaches it and starts a strong smoke burst plus
 * the timer made in Awake, and Update, once that timer's Toggle reports true, softens the smoke
 * and asks this object's scripts to enable movement.
 */
using UnityEngine;

public class LauncherMissile : MonoBehaviour {

    public GameObject Smoke;

    private ParticleSystem smokeParticles;
    private Timer ignitionTimer;

    public float timerDuration = 1;

    private bool isMissileLaunched;
    // Use this for initialization
   	void Awake ()
    {

        smokeParticles = Smoke.GetComponent<ParticleSystem>();

        smokeParticles.startSpeed = 0;

        Smoke.SetActive(false);

        ignitionTimer = CreateTimer(timerDuration);

    }

    void Start() {

    }

    public void StartIgnition()
    {
        
        // The flag makes ignition one-shot, so repeat calls do nothing.
        if(!isMissileLaunched){
            // Unparenting frees the missile from its former parent's movement.
            transform.parent = null;
            isMissileLaunched = true;
            Smoke.SetActive(true);
            ignitionTimer.StartTimer();
            smokeParticles.startSpeed = -15;
        }

    }
    
    // Update is called once per frame
    void Update () {
        if (ignitionTimer.Toggle()){
            isMissileLaunched = true;
            ignitionTimer.Stop();
            smokeParticles.startSpeed = -1;
            transform.SendMessage("SetMoveEnable",true, SendMessageOptions.DontRequireReceiver);
        }
    }

    Timer CreateTimer (float delay_)
    {
              
        // Clones the scene object named Timer so each missile gets its own timer.
        GameObject newTimer = (GameObject) Instantiate(GameObject.Find("Timer").gameObject, Vector3.zero, Quaternion.identity);
        Timer myT = (Timer) newTimer.GetComponent("Timer");
        myT.SetTimeDuration(delay_);

        return myT;
        
    }

}
