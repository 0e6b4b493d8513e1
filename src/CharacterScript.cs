using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every interaction is driven by the other collider's tag, so each touched prefab must carry
/// exactly one of these tags; any other tag is ignored.
/// </summary>
public class CharacterScript : MonoBehaviour 
{
    //a list holding all the donuts pieces that spawn when the character explodes
    public List<GameObject> donutParts;

    //called whenever the character gameObject is touching another 2D collider
    private void OnTriggerEnter2D( Collider2D other )
    {
        //as long as the game isn't over the character can handle interactions with other objects
        if (!GameManager.instance.gameOver)
        {
            //if a cookie evolution is touched, it will call the respective scoring function
            if (other.tag == "Evolution1")
            {
                // The treat is destroyed before scoring so one touch counts only once even if the
                // trigger fires again in the same frame.
                Destroy(other.gameObject);
                GameManager.instance.Score(1);
            }
            else if (other.tag == "Evolution2")
            {
                Destroy(other.gameObject);
                GameManager.instance.Score(2);
            }
            else if (other.tag == "Evolution3")
            {
                Destroy(other.gameObject);
                GameManager.instance.Score(3);
            }

            //if the character touches an upgrade it will call the upgrade function
            else if (other.tag == "Upgrade")
            {
                Destroy(other.gameObject);
                GameManager.instance.CookieUpgrade();
            }

            //if the character touches a "kid pushing" object, it will call the increaseRate function
            else if (other.tag == "MoreCookies")
            {
                Destroy(other.gameObject);
                GameManager.instance.IncreaseCookieRate();
            }

            //when a cookie bomb is touched by the character, it will start it's collision countdown...
            else if (other.tag == "Bomb")
            {
                // The bomb is not destroyed here; it removes itself when its countdown ends, so
                // touching it again only restarts the tween.
                CookiesBombScript bomb = other.GetComponent<CookiesBombScript>();
                bomb.StartCountdown();
            }

            //if an enemy is touched by the character, it will destroy the character and restart the game
            else if (other.tag == "Enemy")

            {
                // Explode runs before Reset so the character is already out of the gameObjectsList
                // when the manager restarts.
                Explode();
                GameManager.instance.Reset();
            }
        }
    }

    //explode creates explosion objects based on the donutParts list, removes itself from the gameObjectsList
    //in the gamemanager, and then it destroys itself
    private void Explode()
    {
        for (int i = 0; i < donutParts.Count; i++)
        {
            Instantiate(donutParts[i], transform.position, Quaternion.identity);
        }

        // Removing from the shared list before Destroy keeps the manager from iterating over a
        // destroyed entry.
        GameManager.instance.gameObjectsList.Remove(gameObject);
        Destroy(gameObject);
    }
}
