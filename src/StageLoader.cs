/*
 * Runs the stage sequence. StartGame sets up the first stage and the counters. LoadStage, started
 * by GameManager.AtEnd, sinks the cleared stage, raises the next one and returns characters to
 * spawn, or shows the clear screen after the last stage. Each coroutine waits one second, the
 * length of the stage tween, before its next step. Registering as GameManager.s_Loader in OnEnable
 * is what lets AtEnd reach it.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageLoader : MonoBehaviour
{
    public int stageLevel;

    public Transform[] stages;
    public Character[] characters;
    public Collectible[] collectibles;

    public GameObject stageClear;
    public TextMeshProUGUI clearTime;
    public TextMeshProUGUI collectibleAmount;
    public Transform stageClearFlag;

    private void OnEnable()
    {
        GameManager.s_Loader = this;
        StartCoroutine(StartGame());
    }


    public System.Collections.IEnumerator StartGame()
    {
        // Restart runs this again, so each step resets what a finished run left behind.
        stageClearFlag.position = Vector3.up * 10;
        
        stageLevel = 0;
        
        foreach (var collectible in collectibles)
        {
            var go = collectible.gameObject;
            go.GetComponent<Renderer>().enabled = true;
            go.GetComponent<Collider>().enabled = true;
        }
        
        foreach (var stageTransform in stages)
        {
            stageTransform.gameObject.SetActive(false);
        }

        
        foreach (var character in characters)
        {
            // Characters start above the board at height 10 while the first stage rises.
            character.transform.position = new Vector3(character.transform.position.x, 10, character.transform.position.z);
        }

        
        // Stage 0 starts 100 units down and rises to the origin, so its placed position is not
        // used.
        stages[0].position = new Vector3(0, -100, 0);
        stages[0].gameObject.SetActive(true);
        stageClear.SetActive(false);
        EndScreenCounters.ResetCounters();
        EndScreenCounters.StartTimer();

        foreach (var character in characters)
        {
            // Killing tweens first stops any Respawn chain left from the previous run.
            character.transform.DOKill();
            character.CanMove = false;
        }

        stages[stageLevel].DOMove(new Vector3(0, 0, 0), 1);
        yield return new WaitForSeconds(1);
        
        stages[stageLevel].TryGetComponent<Stage>(out Stage stage);
        // Positions are snapshotted only after the rise finishes, so ResetStage returns objects to
        // their resting places.
        if (stage != null)
            stage.SetReset();
        
        GameManager.ReturnToSpawn();
    }

    public System.Collections.IEnumerator LoadStage()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (var character in characters)
        {
           character.CanMove = false;
            character.transform.DOMove(character.transform.position + Vector3.up*50,2);
        }

        stageClearFlag.DOMove(Vector3.up, 1);
        
       
        // A fresh list drops the cleared stage's spawn tiles; Respawn uses only tiles added to
        // GameManager.spawn after this.
        GameManager.spawn = new List<TileTag>();
        // The cleared stage is captured before stageLevel changes, because the callback fires
        // around the time of the increment.
        var clearedStage = stages[stageLevel];
        stages[stageLevel].DOMove(stages[stageLevel].position + Vector3.down * 50, 1).OnComplete(() =>
        {
            clearedStage.gameObject.SetActive(false);
            // Back in its place while hidden, so a restarted game raises it into place again.
            clearedStage.position += Vector3.up * 50;
        });
        yield return new WaitForSeconds(1);

        
        stageLevel++;
        if (stageLevel < stages.Length)
        {
            // The next stage is dropped 50 units and raised back, ending at its placed position.
            stages[stageLevel].position += Vector3.down * 50;
            stages[stageLevel].gameObject.SetActive(true);
            stages[stageLevel].DOMove(stages[stageLevel].position + Vector3.up * 50, 1);


            yield return new WaitForSeconds(1);




            stages[stageLevel].TryGetComponent<Stage>(out Stage stage);
            if (stage != null)
                stage.SetReset();

            
            GameManager.ReturnToSpawn();
        }
        // Reached only after the last stage is cleared. The text reads minutes : seconds :
        // milliseconds without padding, such as 2 : 5 : 300.
        if (stageLevel == stages.Length)
        {
            EndScreenCounters.StopTimer();
            stageClear.SetActive(true);
            clearTime.text = EndScreenCounters.ClearTime[2] + " : " + EndScreenCounters.ClearTime[1] + " : " +
                             EndScreenCounters.ClearTime[0];
            collectibleAmount.text = EndScreenCounters.Collectibles.ToString();


        }


        stageClearFlag.DOMove(Vector3.up * 10, 2);
        
    }
    
    public void QuiteGame()
    {
        Application.Quit();
    }

    public void Restart()
    {
        StartCoroutine(StartGame());
    }

    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
