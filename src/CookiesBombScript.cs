using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// This script must sit on an object tagged "Bomb" for the character to start it.
/// </summary>
public class CookiesBombScript : MonoBehaviour
{
    //the star method of the class which simply adds the countdown
    public void StartCountdown()
    {
        //a Dotween solution to the visual indicator of the explosion countdown, 
        // it scales until the animation ends then it sends bomb explosion with the vector2 position as a parameter
        transform.DOScale(.3f, 1).OnComplete(() =>
        {
            Destroy(gameObject);
            // transform is still readable here because Destroy only takes effect at the end of the
            // frame.
            GameManager.instance.BombExplosion(transform.localPosition);
        });


    }
}
