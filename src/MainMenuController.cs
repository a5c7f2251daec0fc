/*
 * The Start button loads scene 1 and the Quit button quits; both are checked every frame while
 * held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
   
   public void QuitGame()
   {
      Application.Quit();
   }

   public void StartGame()
   {
      SceneManager.LoadScene(1);
   }

   void Update()
   {
      if (Input.GetButton("Start"))
      {
         Debug.Log("Start");
         StartGame();
      }

      if (Input.GetButton("Quit"))
      {
         Debug.Log("Quit");
         QuitGame();
      }
   }
}
