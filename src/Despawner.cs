using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anything entering this trigger is removed, whatever its tag, so only objects meant to leave the
/// field should reach it.
/// </summary>
public class Despawner : MonoBehaviour
{
    //a trigger event to handle the collider2D that is present on the other object interacting with this one
    void OnTriggerEnter2D( Collider2D other )
    {
        //the destroy method suceeds the gameObjectList.Remove method 
        //otherwise the gameManager would have a null reference error whenever he tries to access the list 
        // because it wouldn't find the object that has been deleted
        GameManager.instance.gameObjectsList.Remove(other.gameObject);
        Destroy(other.gameObject);
    }
}
