/*
 * Enemy that falls diagonally in a zigzag while spinning. Start picks a random side and spin
 * direction, then ChangeTarget sets the first diagonal; each trigger with a "Wall" object reverses
 * the horizontal direction and replays the animation.
 */
using UnityEngine;

public class HamburguerScript : PizzaScript
{
    public Animator animator;

    private bool goingLeft;
    public float horizontalVelocity = 1f;
    private float angularVelocity = 100f;
    private float changeTime = 4f;

    private void Start()
    {
        base.Start();
        goingLeft = Random.Range(0, 2) != 0;

        if(goingLeft)
        {
            rgbd.angularVelocity = angularVelocity;
        }
        else
        {
            rgbd.angularVelocity = -angularVelocity;
        }

        ChangeTarget();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Wall")
        {
            ChangeTarget();
        }
    }

    /// <summary>
    /// Flips goingLeft and sets the velocity to match: the object moves right at horizontalVelocity
    /// if it was going left and left otherwise, always falling at verticalVelocity.
    /// </summary>
    private void ChangeTarget()
    {
        animator.Play("Hamburguer");

        if (goingLeft)
        {
            goingLeft = false;

            rgbd.velocity = new Vector2(horizontalVelocity, -verticalVelocity);
        }
        else
        {
            goingLeft = true;
            rgbd.velocity = new Vector2(-horizontalVelocity, -verticalVelocity);
        }
    }
}
