/*
 * Plays the "Cookie" animation as soon as the object starts.
 */
using UnityEngine;

public class MultiplierScript : MonoBehaviour
{
    public Animator animator;

    private void Start()
    {
        animator.Play("Cookie");
    }
}
