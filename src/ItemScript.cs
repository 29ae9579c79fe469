using UnityEngine;

public class ItemScript : MonoBehaviour
{
    // Start is called before the first frame update
    public int armValue;
    public int gunValue;
    public int headValue;
    void Start()
    {
        // Faces a random direction in the XY plane on spawn.
        transform.up = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
