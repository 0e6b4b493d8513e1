/*
 * Falling enemy that tracks the slime's x with SmoothDamp and tilts toward it; its fall speed
 * comes from the inherited Start.
 */
using UnityEngine;

public class LollipopScript : PizzaScript
{
    private float velocity;
    public float horizontalVelocity = 10f;

    private void Update()
    {
        if(GameManager.instance.character != null)
        {
            // smoothTime is Time.deltaTime times horizontalVelocity, e.g. 1/60 × 10 ≈ 0.17 s at 60
            // fps.
            transform.position = new Vector2(Mathf.SmoothDamp(transform.position.x, GameManager.instance.character.transform.position.x, ref velocity, Time.deltaTime * horizontalVelocity), transform.position.y);

            Vector2 direction = transform.position - GameManager.instance.character.transform.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // Directly above the slime, atan2 gives 90°, which is a tilt of 0; the tilt is applied
            // only within ±15°, and otherwise the last one stays.
            if(angle - 90f >= -15f && angle - 90f <= 15f)
            {
                transform.rotation = Quaternion.Euler(0, 0, angle - 90f);
            }
        }
    }
}
