/*
 * Plays the Stretch animation at most once every 1.1 seconds while Fire1 is held, starting from a
 * random offset so that several copies swing out of step.
 */
using UnityEngine;

public class AttackAnim : MonoBehaviour
{
    private Animator animator;
    private float TimeSinceAttack;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        TimeSinceAttack += Random.value;
    }
    void Update()
    {
        TimeSinceAttack += Time.deltaTime;

        if (TimeSinceAttack > 1.1f)
        {
            TimeSinceAttack -= 1.1f;
            if (Input.GetButton("Fire1"))
            {
                animator.Play("Stretch");
            }
        }
    }
}
