/*
 * Each physics step, turns the enemy toward the player and moves it to stay about distance units
 * away. When health falls to zero or below, it leaves an optional blood effect, rolls for drops
 * and destroys itself.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float health;
    public GameObject Player;
    public float speed;
    public float distance;
    public GameObject[] Drops;
    public float[] chances;
    public float tempRand;
    public GameObject Blod;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
    }
    void FixedUpdate()
    {
        if (health <= 0)
        {
            if (Blod != null)
            {
                Instantiate(Blod,transform.position,Quaternion.identity);
            }
            // Destroy takes effect at the end of the frame, so the drops and the movement below
            // still run during this step.
            Destroy(gameObject);
            if(Drops.Length != 0)
            {
                Drop();
            }
        }
        LookAtPlayer();
        if (Vector2.Distance(Player.transform.position, transform.position) > distance)
        {
            transform.position += transform.up * speed;
        }
        // Backs away only when closer than distance minus speed, which leaves a band one step wide
        // where the enemy holds still instead of moving back and forth.
        if (Vector2.Distance(Player.transform.position, transform.position) < distance - speed)
        { 
            transform.position -= transform.up * speed;
        }
    }
    void Drop()
    {
        for (int i = 0; i < Drops.Length; i++)
        {
            tempRand = Random.value;
            // Each drop is rolled on its own against the entry at the same index in chances, so
            // several drops, or none, can spawn.
            if (tempRand < chances[i])
            {
                // The x offset is the sum of two values from 0 to 0.5, so drops land 0 to 1 unit
                // to the right.
                Instantiate(Drops[i], transform.position + new Vector3(Random.value * 0.5f + Random.value * 0.5f, 0), Quaternion.identity);
            }
        }
    }
    private void LookAtPlayer()
    {
        Vector2 lookDirection = (new Vector2(Player.transform.position.x, Player.transform.position.y) - (Vector2)transform.position).normalized;
        transform.up = lookDirection;

    }
}
