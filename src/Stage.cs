/*
 * Resets one stage: SetReset snapshots the positions of its listed objects. ResetStage, run by R
 * or the pause menu, sends characters to spawn, shows the stage's keys again and jumps each object
 * back to its snapshot.
 */
using DG.Tweening;
using UnityEngine;

public class Stage : MonoBehaviour
{
    [SerializeField] Transform[] objects;
    [SerializeField] Key[] keys;
    Vector3[] startPosition;

    /// <summary>
    /// Records start positions, which ResetStage reads by index; until it runs, ResetStage leaves
    /// the objects where they are.
    /// </summary>
    public void SetReset()
    {
        if (objects.Length != 0 && objects !=null)
        {
            startPosition = new Vector3[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                startPosition[i] = objects[i].position;
            }
        }
        
    }
     public void Update()
    {
      
       
        // Update runs only while the stage object is active, so inactive stages do not answer R.
        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetStage();
        }
    }

     public void ResetStage()
     {
         
         GameManager.ReturnToSpawn();
        
         if (keys.Length !=0)
         {
             foreach (var key in keys)
             {
                 var go = key.gameObject;
                 go.GetComponent<Collider>().enabled = true;
                 go.GetComponent<Renderer>().enabled = true;

             }
         }
         
        
        
         if (objects.Length !=0 && startPosition != null)
         {
             for (int i = 0; i < objects.Length; i++)
             {
               
                 // DOJump arcs each object up to ten units high in one jump lasting one second;
                 // ResetMovable lets pushed tiles move again.
                 objects[i].DOJump(startPosition[i], 10, 1, 1);
                 objects[i].TryGetComponent<TileTag>(out TileTag tileTag);
                 if (tileTag != null)
                 {
                     tileTag.ResetMovable();
                 }
            
             }
         }
     }

    
}
