/*
 * Only a tank's health; with no messages, the engine never calls it.
 */
using UnityEngine;

public class TankMovement : MonoBehaviour
{
    public float health;
}
