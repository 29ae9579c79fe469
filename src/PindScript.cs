/*
 * Turns the object to a random facing once, when it starts.
 */
using UnityEngine;

public class PindScript : MonoBehaviour
{
    void Start()
    {
        transform.up = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, 0);
    }

    void Update()
    {

    }
}
