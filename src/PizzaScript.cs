/*
 * Base falling enemy: Start sends it down at verticalVelocity, and GameManager reads spawnRange
 * and random to place it.
 */
using UnityEngine;

public class PizzaScript : MonoBehaviour
{
    public Rigidbody2D rgbd;
    public Vector2 spawnRange;
    public bool random;

    public float verticalVelocity = 3f;

    protected void Start()
    {
        rgbd.velocity = new Vector2(0, -verticalVelocity);
    }
}
