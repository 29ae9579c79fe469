/*
 * Player projectile that turns 45 degrees from its spawn rotation and then moves at speed along
 * its new up direction. It is destroyed after lifeTime seconds and takes Damage from any enemy it
 * touches.
 */
using UnityEngine;

public class PlayerBulletScript : MonoBehaviour
{
    public float speed;
    public Rigidbody2D rb;
    public float Damage;
    public float lifeTime;
    public float timeAlive;
    public bool piercing;

    void Start()
    {
        // The turn comes before the velocity is set, so the bullet travels along the rotated
        // direction.
        transform.eulerAngles += new Vector3(0,0,45);
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = transform.up * speed;

    }

    private void Update()
    {
        timeAlive += Time.deltaTime;
        if (timeAlive > lifeTime)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            if (collision.gameObject.GetComponent<EnemyMovement>() != null)
            {
                collision.gameObject.GetComponent<EnemyMovement>().health -= Damage;
            }
            else
            {
                collision.gameObject.GetComponent<TankMovement>().health -= Damage;
            }
            // Hitting an enemy always destroys the bullet, piercing or not. Piercing only lets it
            // pass through objects that are neither the player nor a bullet.
            Destroy(gameObject);
        }
        if (collision.gameObject.tag != "Player" && collision.gameObject.tag != "Bullet" && !piercing)
        {
            Destroy(gameObject);
        }
    }
}
