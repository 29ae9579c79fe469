/*
 * Enemy projectile that flies along its up direction at a fixed speed and is destroyed after
 * lifeTime seconds. On contact with the player, it subtracts Damage from the player's HP.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public float speed;
    public Rigidbody2D rb;
    public int Damage;
    public float lifeTime;
    public float timeAlive;
    public bool piercing;

    void Start()
    {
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
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("ahh gør skade her" + Damage.ToString());
            collision.gameObject.GetComponent<ArmCountManager>().HP -= Damage;
        }
        // Passes through enemies and other bullets. Any other contact, the player included,
        // destroys it unless piercing is set.
        if (collision.gameObject.tag != "Enemy" && collision.gameObject.tag != "Bullet" && !piercing)
        { 
        Destroy(gameObject);
        }
    }
}
