/*
 * Fires a cannon ball at a fixed interval after a start delay, and owns the coroutine that kills
 * and respawns a character the ball hits. Each ball gets a CannonBall component added at spawn,
 * with a reference back to this cannon.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Cannon : MonoBehaviour
{
    [SerializeField] private GameObject cannonBall;

    float timer;
    [SerializeField] float cannonSpeed = 2f;
    [SerializeField] float startTime;
    bool hasStarted;
 
    [SerializeField] private ParticleSystem fire;
    [SerializeField] private AudioSource cannonSound;
   private void Update()
    {
        timer += Time.deltaTime;
        if (!hasStarted)
        {
            if (timer >= startTime)
            {
                // The modulo keeps the time past startTime, so the first shot comes cannonSpeed
                // after the delay; a zero startTime skips it, since float % 0 gives NaN.
                if (startTime > 0f)
                    timer %= startTime;
                hasStarted = true;
                
            }
        }
        
        if(hasStarted)
        {
            if (timer >= cannonSpeed)
            {
                // Keeping the remainder stops the interval from drifting: with cannonSpeed 2 and a
                // frame ending at 2.03, the next count starts at 0.03.
                timer %= cannonSpeed;
                var go = Instantiate(cannonBall,
                    transform.position + transform.TransformDirection(Vector3.forward) + Vector3.up * 0.3f,
                    transform.rotation);
                
                fire.Play();
                CannonBall cannonBallComponent = go.AddComponent<CannonBall>();
                cannonSound.Play();
                cannonBallComponent.cannon = this;
            }
        }

      
        
    }

   public IEnumerator Death(Character ch)
    {
        ch.CanMove = false;
        ch.transform.DOKill();
        yield return null;
        ch.PlayAnimationClip("die", Vector3.back);
        yield return new WaitForSeconds(1.5f);
        GameManager.Respawn(ch);
    }
}
