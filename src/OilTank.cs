using UnityEngine;

public class OilTank : MonoBehaviour {

    private int damage;

    // Use this for initialization
    void Start () {
    }

    public bool DoDamage()
    {
        damage++;

        // True only on exactly the third hit; later hits return false again.
        if (damage == 3)
        {
            return true;
        }

        return false;
    }

    // Update is called once per frame
    void Update () {
    
    }


}
