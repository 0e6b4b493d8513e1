using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Inherits from PizzaScript, so the game manager can treat it as any falling hazard.
/// </summary>
public class FrenchFriesScript : PizzaScript
{
    //how many fries spawn after the pizza has been destroyed
    public int spawnAmount = 1;
    //gets called whenever the scene first starts/is loaded
    private void Start()
    {
        //if the game is already over, it doesn't matter how many pizzas exist
        //they will just fall and disappear from scene when they get in contact with
        //the bottom wall
        if (GameManager.instance.gameOver)
        {
            Fall();

        }
        //otherwise it moves them to their resting height over one second
        //and starts shaking them once they get there
        else
        {
            // Only while playing does it settle at height 5 over one second before shaking.
            transform.DOMoveY(5f, 1).OnComplete(Shake);
        }
    }

    //shake method calls the SpawnFries method 3 seconds after being called
    //in order to simulate the animation of the pizza text or smth
    public void Shake()
    {
        // Enemy spawning stops as soon as the hazard has settled, three seconds before any fries
        // appear.
        GameManager.instance.CancelInvoke("SpawnEnemies");
        // OnStart fires when the delayed punch begins, so the fries spawn exactly three seconds
        // after Shake.
        transform.DOPunchPosition(Vector3.down * .1f, .5f, 10, 1f).SetDelay(3f).OnStart(SpawnFries);
    }

    //calls the SpawnFries function of the game manager with the attribute on it
    private void SpawnFries()
    {
        GameManager.instance.SpawnFries(spawnAmount);
    }

    //the method that can be called by the gamemanager to
    //turn the sprite 2D back into a rigidbody 2D so it can fall when there's a game over
    public void Fall()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "GameOver";
        // Adding the Rigidbody2D is what lets gravity pull it down and its trigger start reporting
        // hits; calling Fall twice would try to add a second body.
        gameObject.AddComponent<Rigidbody2D>();
    }

    //triggered by collisions when the gameObject is a rigidbody2D
    //it basically destroys all the objects on the scene except for the walls in the instance of a gameOver
    private void OnTriggerEnter2D( Collider2D other )
    {
        // Walls and untagged objects survive so the field boundaries stay in place after the
        // sweep.
        if (other.tag != "Wall" && other.tag != "Untagged")
        {
            GameManager.instance.gameObjectsList.Remove(other.gameObject);
            Destroy(other.gameObject);
        }
    }

}
