using UnityEngine;

public class TræScript : MonoBehaviour
{
    public SpriteRenderer render;
    void Start()
    {
        render = GetComponent<SpriteRenderer>();
        // Objects lower on screen draw in front. For example, y = 2 gives 3980, and y = -2 gives
        // 4020.
        render.sortingOrder = (int)(render.transform.position.y * -10f + 4000);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
