/*
 * Toggles a pause screen with the Quit button or Escape. Its menu actions for the main menu,
 * quitting and restarting act only while paused. The screen's visibility is reapplied from
 * isPaused every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] GameObject pausScreen;

    bool isPaused;
    [SerializeField] AudioSource source;
    [SerializeField] AudioClip clip;
    int state;

    void Update()
    {
        if (Input.GetButtonDown("Quit") || Input.GetKeyDown(KeyCode.Escape))
        {
            isPaused = !isPaused;
            source.PlayOneShot(clip);
            
        }
        
        pausScreen.SetActive(isPaused);
    }

    public void Resume()
    {
            // Resume clears the pause even when not paused and still plays the click.
            isPaused= false;      
            source.PlayOneShot(clip);

    }

    public void MainMenu()
    {
        if (isPaused)
        {
            SceneManager.LoadScene(0);
            source.PlayOneShot(clip);
        }
    }

    public void Quit()
    {
        if (isPaused)
        {
            Application.Quit();
            source.PlayOneShot(clip);
        }
    }

    public void Restart()
    {
        if (isPaused)
        {
            // Only the first active Stage found is reset, and the pause closes only when one is
            // found.
            if (FindObjectsOfType<Stage>() is Stage[] stages && stages.Length != 0)
            {
                foreach (var stage in stages)
                {
                    if (stage.gameObject.activeInHierarchy)
                    {
                        stage.ResetStage();
                        isPaused = false;
                        source.PlayOneShot(clip);
                        break;
                    }
                }
                
            }
            
        }
        
    }
    
    

    
}
