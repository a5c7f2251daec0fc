/*
 * Tests edge cases of the rules, using the Game, Play and stage sequences from JobTests. Some
 * tests change a component after Game loads the scene and before any input, so the change holds
 * for that run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

// The rules the jobs rest on, where they can break.
public class RuleTests
{
    [Fact]
    public void TileOfOwnColourBlocksTheStep()
    {
        // Black is blocked, so DownArrow leaves it at 1,0,-1.
        Assert.Contains("Black 1,0,-1 moves, White 3,0,-2", Game("RightArrow D", "DownArrow"));
    }

    [Fact]
    public void KeyOpensOnlyItsOwnLock()
    {
        Game();
        Object.FindObjectsOfType<Key>()[0].Set("keyLock", null);
        // With keyLock cleared, the third step leaves Black on 2,0,-1 and the lock in place.
        Assert.Contains("Black 2,0,-1 moves holds key, White 1,0,-2 moves, lock 3,0,-1", Play("RightArrow", "RightArrow", "RightArrow"));
    }

    [Fact]
    public void ImmovableBlockStopsThePush()
    {
        Assert.Contains("White 4,0,-2 moves", Game("D", "D", "S"));
        // The block stays at z -3 after White pushes against it.
        Assert.Equal(-3, Object.FindObjectsOfType<PushBox>().Single(b => b.gameObject.name == "block").transform.position.z);
    }

    [Fact]
    public void ToggleButtonStaysUntilPressedAgain()
    {
        Game();
        Object.FindObjectsOfType<MoveTile>()[0].IsToggle = true;
        // The trailing A steps off the button, yet the target stays at z -1 until the next press.
        Assert.Contains("target 7,0,-1", Play("D", "D", "D", "D", "A"));
        Assert.Contains("target 7,0,0", Play("D"));
    }

    [Fact]
    public void PauseMenuActionsDoNothingWhileNotPaused()
    {
        Game("RightArrow");
        var menu = Object.FindObjectsOfType<PauseMenu>()[0];
        menu.Restart();
        menu.MainMenu();
        menu.Quit();
        // None of the three calls changes the scene or the characters' positions.
        Assert.Contains("scene 1: stage 1, Black 1,0,-1 moves", Play("wait:1"));
    }

    // A second play, after Main Menu, clears stage 1 as the first; each stage starts with neither at its end.
    [Fact]
    public void SecondPlayClearsStagesAsTheFirst()
    {
        Game("Escape", "click:Main Menu", "Start");
        // After going through the main menu, the spawn list holds two entries, not more.
        Assert.Equal(2, GameManager.spawn.Count);
        Assert.Contains("stage 2, Black 0,0,-1 moves, White 0,0,-2 moves", Play(StageOne));
        // Three steps on stage 2 put Black at 3,0,-1, which shows the stage does not start already
        // cleared.
        Assert.Contains("stage 2, Black 3,0,-1 moves", Play("RightArrow", "RightArrow", "RightArrow", "wait:3"));
    }
}
