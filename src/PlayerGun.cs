using UnityEngine;

public class PlayerGun : MonoBehaviour
{
    public GameObject Bullet;
    public float cooldown;
    public float timeSinceShot;

    // Start is called before the first frame update
    void Start()
    {
        // A random phase staggers several guns that share a cooldown.
        timeSinceShot += Random.value * cooldown;
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceShot += Time.deltaTime;
        if(timeSinceShot > cooldown)
        {
            // The cooldown is spent whether or not the button is held, so shots fall on a fixed
            // grid of cooldown intervals.
            timeSinceShot -= cooldown;
            if (Input.GetKey(KeyCode.Mouse0))
            {   
                Instantiate(Bullet, transform.position, transform.rotation);
            }
        }
    }
}
