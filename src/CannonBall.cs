/*
 * Moves a ball forward at ballspeed units per second and destroys it after five seconds. When it
 * hits a character's child collider, it starts the cannon's Death coroutine.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider), typeof(Rigidbody))]
public class CannonBall : MonoBehaviour
{
   public float ballspeed = 5;

   public float aliveTimer;

   public Cannon cannon;
    private void Update()
    {
        
        transform.position += transform.TransformDirection(Vector3.forward) * (ballspeed * Time.deltaTime);
        aliveTimer += Time.deltaTime;

        if (aliveTimer > 5)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        try
        {
            if (collision.collider.transform.parent.TryGetComponent<Character>(out Character character))
            {
                // The coroutine runs on the cannon because this ball is destroyed right after, and
                // that would stop any coroutine it owned.
                cannon.StartCoroutine(cannon.Death(character));
                Destroy(gameObject);
            }
        }
        catch
        {
            
        }
    }
}
