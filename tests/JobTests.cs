/*
 * Each test starts from the first scene, feeds the game lines of typed input (key names, "click:"
 * buttons, "wait:" pauses) through Host.Play, and checks the status string it returns. Play keeps
 * only the status after the last line, so each check sees the state once the whole sequence has
 * run. Game reloads through Host.Load before it plays, so every Game call starts a fresh run,
 * while Play carries on in the current one. A few tests use Input.Press and Engine.Frame directly
 * to catch the state partway through a move.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state (GameManager, EndScreenCounters, the loaded scene): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, played through the example's scenes with the words a user types.
public class JobTests
{
    /// <summary>
    /// Played after Game, this clears stage 1 and leaves both characters on their stage 2 spawns,
    /// as the stage-clear test checks.
    /// </summary>
    internal static readonly string[] StageOne =
    {
        "RightArrow D", "RightArrow D", "RightArrow D", "RightArrow D", "RightArrow", "RightArrow", "RightArrow",
        "RightArrow", "RightArrow", "RightArrow", "D", "D",
    };

    /// <summary>
    /// Played straight after StageOne, these three lines clear stage 2 and bring up the stage clear
    /// screen.
    /// </summary>
    internal static readonly string[] StageTwo = { "RightArrow D", "RightArrow D", "RightArrow D" };

    /// <summary>
    /// With no lines the result stays null; otherwise the statuses of earlier lines are dropped.
    /// </summary>
    internal static string Play(params string[] lines)
    {
        string status = null;
        foreach (var line in lines) status = Host.Play(line);
        return status;
    }

    // From the main menu into the game, then the lines.
    internal static string Game(params string[] lines)
    {
        Host.Load();
        // "Start" goes first so that the given lines act in the game scene, not on the menu.
        return Play(new[] { "Start" }.Concat(lines).ToArray());
    }

    [Fact]
    public void MainMenuStartsAndQuits()
    {
        // Each Host.Load goes back to the menu, so the key and click paths to start and to quit
        // are checked separately.
        Host.Load();
        Assert.StartsWith("scene 1: stage 1", Play("Start"));
        Host.Load();
        Assert.StartsWith("scene 1: stage 1", Play("click:Start Game"));
        Host.Load();
        Assert.StartsWith("quit", Play("Quit"));
        Host.Load();
        Assert.StartsWith("quit", Play("click:Quit"));
    }

    [Fact]
    public void GraphicalSettingsSetResolutionAndFrameRate()
    {
        Host.Load();
        // The status is read straight after loading, before any input.
        Assert.Equal("scene 0: 640x480 full screen, 30 fps", Host.Status());
    }

    [Fact]
    public void GameStartsOnStageOneWithBothCharactersOnTheirSpawns()
    {
        Assert.Equal("scene 1: stage 1, Black 0,0,-1 moves, White 1,0,-2 moves, lock 3,0,-1, box 4,0,-1, target 7,0,0, collectibles 0", Game());
        // Checks that exactly one Stage object exists at the start of the game.
        Assert.Single(Object.FindObjectsOfType<Stage>());
    }

    [Fact]
    public void CharactersStepOntoTheOtherColourAndIceCarriesTwoCells()
    {
        // From one "RightArrow D" line, Black moves one cell (0 to 1) and White slides two cells
        // (1 to 3).
        Assert.Contains("Black 1,0,-1 moves, White 3,0,-2 moves", Game("RightArrow D"));
        // Two thirds of a second into the slide, White is still moving.
        Game();
        Input.Press("D");
        // The frames are stepped by hand, so the check runs before the slide finishes.
        for (var i = 0; i < 20; i++) Engine.Frame();
        Assert.True(Object.FindObjectsOfType<White>()[0].isMoving);
    }

    [Fact]
    public void FallingOffTheEdgeOrOntoOwnColourRespawns()
    {
        Assert.Contains("White 1,0,-2 moves", Game("A"));
        // Play carries on in the same run, so White starts these moves from its spawn at 1,0,-2.
        Assert.Contains("White 3,0,-3 moves", Play("D", "S"));
        Assert.Contains("White 1,0,-2 moves", Play("A", "W"));
    }

    [Fact]
    public void CollectibleIsCountedAndHidden()
    {
        Assert.Contains("collectibles 1", Game("RightArrow"));
        Assert.False(Object.FindObjectsOfType<Collectible>()[0].GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void KeyOpensItsLock()
    {
        Assert.Contains("Black 2,0,-1 moves holds key, White 1,0,-2 moves, lock 3,0,-1", Game("RightArrow", "RightArrow"));
        // Once the key is picked up, its collider is off.
        Assert.False(Object.FindObjectsOfType<Key>()[0].GetComponent<Collider>().enabled);
        // Walking into the lock with the key raises it from y 0 to y 10, which opens the cell for
        // the next step.
        Assert.Contains("lock 3,10,-1", Play("RightArrow"));
        Assert.Contains("Black 3,0,-1", Play("RightArrow"));
    }

    [Fact]
    public void PushedBoxFillsTheGapAndIsCrossed()
    {
        var moves = Enumerable.Repeat("RightArrow", 5).ToArray();
        // The fifth step pushes the box from 4,0,-1 to 5,-1,-1, one level down into the gap.
        Assert.Contains("Black 3,0,-1 moves holds key, White 1,0,-2 moves, lock 3,10,-1, box 5,-1,-1", Game(moves));
        Assert.Contains("Black 5,0,-1 moves", Play("RightArrow", "RightArrow"));
    }

    [Fact]
    public void ButtonMovesItsTargetAndAPlainOneReturns()
    {
        // White stands on the button at 6,0,-2, which moves the target from z 0 to z -1. Stepping
        // off with A returns it.
        Assert.Contains("White 6,0,-2 moves, lock 3,0,-1, box 4,0,-1, target 7,0,-1", Game("D", "D", "D", "D"));
        Assert.Contains("White 5,0,-2 moves, lock 3,0,-1, box 4,0,-1, target 7,0,0", Play("A"));
    }

    [Fact]
    public void CannonBallKillsACharacterAndBallsThatMissAreGone()
    {
        // White steps into the line of fire at 6,0,-3; a ball sends it back to its spawn.
        Assert.Contains("White 1,0,-2 moves", Game("D", "D", "D", "D", "S", "wait:3"));
        Play("wait:12");
        // A range is used because the number of balls in flight depends on the timing of the
        // frames.
        Assert.InRange(Object.FindObjectsOfType<CannonBall>().Length, 1, 3);
    }

    [Fact]
    public void ClearingBothStagesShowsClearTimeAndCollectibles()
    {
        Assert.Contains("stage 2, Black 0,0,-1 moves, White 0,0,-2 moves, target 2,0,0", Game(StageOne));
        // The pattern accepts any minutes and milliseconds, so the check does not depend on how
        // fast the frames run.
        Assert.Matches(@"stage clear: time 0 : [0-5]?\d : \d{1,3}, collectibles 1$", Play(StageTwo));
    }

    [Fact]
    public void ResetSendsBackCharactersKeyAndMovedObjects()
    {
        var moves = Enumerable.Repeat("RightArrow", 5).ToArray();
        Game(moves);
        Assert.Contains("Black 0,0,-1 moves, White 1,0,-2 moves, lock 3,0,-1, box 4,0,-1", Play("R"));
        // After R, the key is visible again.
        Assert.True(Object.FindObjectsOfType<Key>()[0].GetComponent<Renderer>().enabled);
        // Replaying the same moves gives the same box position, which shows the reset state plays
        // out like a fresh start.
        Assert.Contains("box 5,-1,-1", Play(moves));
        // R while White falls off the ice: White lands on its spawn and can move.
        Game();
        Input.Press("A");
        // Stopping after 45 frames puts R in the middle of White's fall.
        for (var i = 0; i < 45; i++) Engine.Frame();
        Input.Press("R");
        Assert.Contains("White 1,0,-2 moves", Play("wait:1"));
    }

    [Fact]
    public void PauseMenuTogglesAndActs()
    {
        Assert.EndsWith("paused", Game("RightArrow", "Escape"));
        Assert.DoesNotContain("paused", Play("click:Resume"));
        // While paused, the Quit key leaves the game paused.
        Assert.EndsWith("paused", Play("Quit"));
        // After Restart, the collectible count stays at 1.
        Assert.Contains("Black 0,0,-1 moves, White 1,0,-2 moves, lock 3,0,-1, box 4,0,-1, target 7,0,0, collectibles 1", Play("click:Restart"));
        Assert.StartsWith("scene 0", Play("Escape", "click:Main Menu"));
        Assert.StartsWith("quit", Game("Escape", "click:Quit"));
    }

    [Fact]
    public void StageClearScreenRestartsMainMenusAndQuits()
    {
        Game(StageOne.Concat(StageTwo).ToArray());
        // Restart from the clear screen goes back to stage 1 and removes the clear status. The
        // next line shows the run can clear stage 1 again.
        Assert.Contains("stage 1, Black 0,0,-1 moves, White 1,0,-2 moves", Play("click:Restart"));
        Assert.DoesNotContain("stage clear", Host.Status());
        Assert.Contains("stage 2, Black 0,0,-1 moves, White 0,0,-2 moves", Play(StageOne));
        Game(StageOne.Concat(StageTwo).ToArray());
        Assert.StartsWith("scene 0", Play("click:Main Menu"));
        Game(StageOne.Concat(StageTwo).ToArray());
        Assert.StartsWith("quit", Play("click:Quit"));
    }
}
