/*
 * Arranges spawned limb objects evenly on a circle of Radius around this object and counts how
 * many of each of three kinds exist. AttachLimb creates the prefab for kind 0, 1 or 2 as a child.
 * It appends that limb to three index-aligned lists of object, angle and kind, then respaces all
 * limbs. RemoveLimb destroys the newest limb of a kind and respaces the rest. ArmCountManager
 * compares its own totals with the public per-kind counters to decide when to call these methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmConfig : MonoBehaviour
{
    /// <summary>
    /// Angle of each limb in degrees, measured from the local x axis; kept at the same index as its
    /// object in LimbList and its kind in Types.
    /// </summary>
    private List<float> LimbRoot = new List<float>();
    private List<GameObject> LimbList = new List<GameObject>();
    private List<float> Types = new List<float>();
    public GameObject Limb;
    public GameObject GunLimb;
    public GameObject DogLimb;
    private int LimbCount;
    public int Freecount;
    public int GunCount;
    public int DogCount;
    public float Radius;
    private GameObject NewLimb;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void AttachLimb(int Type)
    {
        Types.Add(Type);
        LimbCount = LimbCount + 1;
        LimbRoot.Add(360);
        if (Type == 0)
        {
            NewLimb = Instantiate(Limb, gameObject.transform);
            Freecount += 1;
        }
        if (Type == 1)
        {
            NewLimb = Instantiate(GunLimb, gameObject.transform);
            GunCount += 1;
        }
        if (Type == 2)
        {
            NewLimb = Instantiate(DogLimb, gameObject.transform);
            DogCount += 1;
        }
        LimbList.Add(NewLimb);
        // Degrees are turned into radians for Cos and Sin. At 360 the new limb sits at (Radius,
        // 0), and its z rotation of 360 equals 0.
        LimbList[LimbCount - 1].transform.localPosition = new Vector3(Mathf.Cos(LimbRoot[LimbCount - 1] / 180 * Mathf.PI) * Radius, Mathf.Sin(LimbRoot[LimbCount - 1] / 180 * Mathf.PI) * Radius, 0);
        LimbList[LimbCount - 1].transform.localEulerAngles = new Vector3(0, 0, LimbRoot[LimbCount - 1]);



        // Respaces each earlier limb at 360/LimbCount*(i+1). The new limb already sits at 360,
        // which is what that formula gives for the last index. Example: attaching a third limb
        // puts the first two at 120 and 240.
        for (int i = 0; i < LimbCount - 1; i++)
        {
            LimbRoot[i] = 360f / LimbCount * (i + 1);
            LimbList[i].transform.localPosition = new Vector3(Mathf.Cos(LimbRoot[i] / 180 * Mathf.PI) * Radius, Mathf.Sin(LimbRoot[i] / 180 * Mathf.PI) * Radius, 0);
            LimbList[i].transform.localEulerAngles = new Vector3(0, 0, LimbRoot[i]);
        }
    }
    public void RemoveLimb(int Type)
    {
        bool remove = false;
        // Scans from the end, so the most recently attached limb of the requested kind is the one
        // removed; at most one is removed per call.
        for (int i = LimbCount-1; i >=0 ; i--)
        {
            remove = true;
            Debug.Log("found");

            if (Types[i] == Type)
            {
                Destroy(LimbList[i]);
                LimbList.RemoveAt(i);
                LimbRoot.RemoveAt(i);
                Types.RemoveAt(i);
                LimbCount -= 1;
                if (Type == 0)
                {
                    Freecount -= 1;
                    break;
                }
                if (Type == 1)
                {
                    GunCount -= 1;
                    break;
                }
                if (Type == 2)
                {
                    DogCount -= 1;
                    break;
                }
                break;
            }


        }
        // Respaces every remaining limb, the last one included.
        if (remove)
            for (int i = 0; i < LimbCount; i++)
        {
            // When LimbCount is 0 this loop body never runs, so the division is not reached.
            LimbRoot[i] = 360f / LimbCount * (i + 1);
            LimbList[i].transform.localPosition = new Vector3(Mathf.Cos(LimbRoot[i] / 180 * Mathf.PI) * Radius, Mathf.Sin(LimbRoot[i] / 180 * Mathf.PI) * Radius, 0);
            LimbList[i].transform.localEulerAngles = new Vector3(0, 0, LimbRoot[i]);
                Debug.Log(LimbList[i].transform.position.x.ToString() + ", 0, " + LimbList[i].transform.position.y.ToString());
                Debug.Log("0, 0, " + LimbRoot[i].ToString());
        }


    }
}
