/*
 * Keeps the player's arm, gun and head totals and makes ArmConfig match them, attaching or
 * removing one limb of each kind per frame. When HP reaches zero, HPDown refills HP and takes away
 * one random part, weighted by how many of each the player has. It pauses through UiManager when
 * no parts remain. Item pickups add to the totals.
 */
using UnityEngine;

public class ArmCountManager : MonoBehaviour
{
    public int HP;
    public int arms;
    public int guns;
    public int heads;
    public int total;
    [SerializeField] private float armChance;
    [SerializeField] private float gunChance;
    [SerializeField] private float headChance;
    public float tempRand;
    public ArmConfig ArmConfig;
    void Start()
    {
        ArmConfig = GetComponent<ArmConfig>();
        total = arms + guns + heads;
    }

    // Update is called once per frame
    void Update()
    {
        if (HP <= 0)
        {
            HPDown();
        }

        // A difference of several limbs closes over several frames, since each check changes at
        // most one limb of a kind.
        if (arms > ArmConfig.Freecount)
        {
            ArmConfig.AttachLimb(0);
        }
        if (arms < ArmConfig.Freecount)
        {
            ArmConfig.RemoveLimb(0);
        }


        if (guns > ArmConfig.GunCount)
        {
            ArmConfig.AttachLimb(1);
        }
        if (guns < ArmConfig.GunCount)
        {
            ArmConfig.RemoveLimb(1);
        }


        if (heads > ArmConfig.DogCount)
        {
            ArmConfig.AttachLimb(2);
        }
        if (heads < ArmConfig.DogCount)
        {
            ArmConfig.RemoveLimb(2);
        }

    }
    public void HPDown()
    {
        total = arms + guns + heads;
        // Each lost part buys 100 HP, and one call handles one loss.
        HP += 100;

        if (total <= 0)
        {
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<UiManager>().Pause();
            return;
        }
        // Cumulative thresholds for a weighted pick. Example: arms 2, guns 1, heads 1 gives 0.5,
        // 0.75 and 1.0, so a roll of 0.6 removes a gun.
        armChance = (float)arms / total;
        gunChance = (float)guns / total + armChance;
        headChance = (float)heads / total + gunChance;
        tempRand = Random.value;

        if (tempRand < armChance)
        {
            arms -= 1;
            return;
        }
        if (tempRand < gunChance)
        {
            guns -= 1;
            return;
        }
        if (tempRand < headChance)
        {
            heads -= 1;
            return;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Item")
        {
            // The pickup only counts if the player already has an arm or the item gives one;
            // otherwise the item stays in the scene.
            if (arms > 0 || collision.gameObject.GetComponent<ItemScript>().armValue > 0)
            {
                arms += collision.gameObject.GetComponent<ItemScript>().armValue;
                guns += collision.gameObject.GetComponent<ItemScript>().gunValue;
                heads += collision.gameObject.GetComponent<ItemScript>().headValue;
                Destroy(collision.gameObject);
                total = arms + guns + heads;
            }

        }
    }
}
