/*
 * Drives the seesaw from pointer input and reports when the game-over screen should show. Holding
 * the left half of the screen spins it in the positive direction and the right half in the
 * negative one, up to ±20°; releasing stops it. Input is ignored after game over, while paused, or
 * when the pointer is over UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlatformScript : MonoBehaviour
{
    public Rigidbody2D rgbd;
    private float maxVelocity = 2000f;
    private float maxRotation = 20f;

    /// <summary>
    /// After Reset, an object tagged "GameOver" touching the platform's trigger brings up the
    /// game-over screen.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(GameManager.instance.gameOver && other.tag == "GameOver")
        {
            GameManager.instance.ShowGameOver();
        }
    }

    private void Update()
    {
        if (!GameManager.instance.gameOver && !GameManager.instance.paused && !EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetMouseButton(0))
            {
                if (Input.mousePosition.x < Screen.width * 0.5f)
                {
                    // Ceil makes 19.2° count as 20, so the platform stops pushing just short of
                    // the limit.
                    if (Mathf.Ceil(rgbd.rotation) < maxRotation)
                    {
                        rgbd.angularVelocity = maxVelocity;
                    }
                }
                else if (Input.mousePosition.x >= Screen.width * 0.5f)
                {
                    if (Mathf.Ceil(rgbd.rotation) > -maxRotation)
                    {
                        rgbd.angularVelocity = -maxVelocity;
                    }
                }
            }
            else
            {
                rgbd.angularVelocity = 0;
            }

            // A push that overshoots ±20° in one frame is snapped back to the limit unless the
            // platform is already moving inward.
            if (rgbd.rotation < -maxRotation && rgbd.angularVelocity <= 0)
            {
                rgbd.rotation = -maxRotation;
            }
            else if (rgbd.rotation > maxRotation && rgbd.angularVelocity >= 0)
            {
                rgbd.rotation = maxRotation;
            }
        }
    }
}
