/*
 * Melee hitbox that subtracts damage from the health of an Enemy-tagged object it touches, at most
 * once per HitCooldown seconds.
 */
using UnityEngine;

public class FistScript : MonoBehaviour
{
    public float damage;
    public float HitCooldown;
    public float TimeSinceHit;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        TimeSinceHit += Time.deltaTime;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (TimeSinceHit>HitCooldown && collision.gameObject.tag == "Enemy")
        {
            // An enemy without EnemyMovement is treated as having TankMovement instead.
            if(collision.gameObject.GetComponent<EnemyMovement>()!=null)
            {
            collision.gameObject.GetComponent<EnemyMovement>().health -= damage;
            }
            else
            {
            collision.gameObject.GetComponent<TankMovement>().health -= damage;
            }
            TimeSinceHit = 0;
        }
    }
}
