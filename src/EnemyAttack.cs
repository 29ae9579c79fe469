/*
 * Fires AttackObj when the player is within range and more than cooldown seconds have passed since
 * the last shot. While firing, it swaps to an optional attack sprite and plays an optional sound.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    public GameObject AttackObj;
    public float range;
    public float cooldown;
    [SerializeField] private float timeSinceShot;
    public GameObject Player;
    public Sprite Normal;
    public Sprite AttackSprite;
    public SpriteRenderer SpriteRenderer;
    public float ShootTime;
    public AudioSource audioSource;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        SpriteRenderer = GetComponent<SpriteRenderer>();
        // The sprite present at start is kept as the one to restore after an attack.
        Normal = SpriteRenderer.sprite;
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector2.Distance(Player.transform.position, transform.position) < range && timeSinceShot > cooldown)
        {
            // Spawns half a unit ahead along the enemy's facing and with its rotation, so a
            // projectile moving along its own up direction travels the way the enemy looks.
            Instantiate(AttackObj, transform.position + transform.up * 0.5f, transform.rotation);
            timeSinceShot = 0;
            if (AttackSprite != null)
            {
                SpriteRenderer.sprite = AttackSprite;
            }
            if (audioSource != null)
            {
                audioSource.Play();
            }
        }
        timeSinceShot += Time.deltaTime;
        // Switches back to the normal sprite once ShootTime seconds have passed since the last
        // shot.
        if(timeSinceShot >= ShootTime && SpriteRenderer.sprite != Normal)
        {
            SpriteRenderer.sprite = Normal;
        }
    }
}
