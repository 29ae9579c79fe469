/*
 * Faces the sprite in a random direction at start, then lowers its alpha by one tenth per second,
 * so it goes from opaque to clear in about ten seconds.
 */
using UnityEngine;

public class BlodScript : MonoBehaviour
{
    public SpriteRenderer image;
    void Start()
    {
        transform.up = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        image = GetComponent<SpriteRenderer>();
        Color color = image.color;
        color.a -= (Time.deltaTime/10);
        image.color = color;
    }
}
