/*
 * Moves the player's body from raw input with drag and stops it at once when no direction is held.
 * The walking sound is muted while the player stands still. The player always faces the mouse, and
 * a hit sound plays when a bullet enters its trigger.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Rigidbody2D rb;
    public float acceleration, drag;
    public AudioSource gåLyd;
    public AudioSource RamLyd;
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    void FixedUpdate()
    {
        // drag is the fraction of velocity removed each physics step; for example, 0.1 keeps 90%.
        rb.velocity *= 1 - drag;
        // Normalizing the input means diagonal movement is no faster than straight movement.
        rb.AddForce(Vector3.Normalize(new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"))) * acceleration * 1.6f);

        if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
        {
            rb.velocity = new Vector3(0, 0, 0);
            gåLyd.mute = true;

        }
        else
        {
            gåLyd.mute = false;
        }
        LookAtCamera();
    }
    private void LookAtCamera()
    {
        Vector2 lookDirection = ( (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position).normalized;
        transform.up = lookDirection;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Bullet")
        {
            RamLyd.Play();
        }
    }
}
