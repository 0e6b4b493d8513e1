/*
 * Falling enemy that mirrors its sprite when it spawns right of x = 0 and moves its particle
 * emitter to y 0.78 to match.
 */
using UnityEngine;

public class IceCreamScript : PizzaScript
{
    public SpriteRenderer spriteRenderer;
    public ParticleSystem particle;

    private void Start()
    {
        base.Start();

        if (transform.position.x > 0)
        {
            spriteRenderer.flipY = true;

            var shape = particle.shape;
            shape.position = new Vector3(0, 0.78f, 0);
        }
    }
}
