/*
 * Spins a pickup and bobs it between its rest point and one unit above, measured from its parent.
 * When a character touches it, it counts itself and hides, but the object stays alive.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    Vector3 offset;
    float t=0;
    bool inverse;
    [SerializeField] private ParticleSystem sparks;
    [SerializeField] AudioSource aSource;
    void Start()
    {
        offset = (transform.position - transform.parent.position);
        sparks.Play();
    }

    void Update()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0, 5, 0)) * transform.rotation;
        if (t < 0)
        {
            inverse = false;
        }

        if (t > 1)
        {
            inverse = true;
        }

        // t changes by 0.5 per second, so each rise or fall takes about two seconds; Lerp clamps
        // any overshoot past 0 or 1.
        t += inverse ? -Time.deltaTime * 0.5f : Time.deltaTime * 0.5f;

        transform.position = Vector3.Lerp(transform.parent.position + offset, transform.parent.position + offset + Vector3.up, t); 
        
        
        

    }


    private void OnCollisionEnter(Collision collision)
    {
        try
        {
            if(collision.collider.transform.parent.TryGetComponent<Character>(out Character character))
            {
                EndScreenCounters.AddCollectible();
                aSource.Play();
                // Hiding instead of destroying lets StageLoader.StartGame enable it again on
                // restart.
                GetComponent<Collider>().enabled = false;
                GetComponent<Renderer>().enabled = false;
                sparks.Stop();
            }
        }
        catch
        {
            
        }
    }
}
