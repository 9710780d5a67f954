/*
 * Exercises dragging a bought unit into place, panning the camera, the speed and pause buttons,
 * and the level-one tutorial. Each test checks what the player would see: positions, time scale,
 * labels and which buttons are enabled.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class ControlTests : LevelTest
{
    [Fact]
    public void ADropInsideTheBoxIsKeptOnceAndTheCameraStaysStill()
    {
        Play();
        L.Do("buy 0");
        var unit = L.Spawn._spawned.Single();
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        L.Do("drag -3 -2");
        Assert.Equal(-0.1f, L.Camera.position.x, 3); // still while dragged, one pan in the frame after the drop
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        // Once dropped, the unit can't be picked up again: the second drag finds nothing to move,
        // the unit keeps its spot, loses QuickDrag and starts looking for targets.
        string log = Printed(() => L.Do("drag -4 1"));
        Assert.Contains("no unit that can be moved", log);
        Assert.Equal(new Vector3(-3, -2, 0), unit.transform.position);
        Assert.False(unit.GetComponent<QuickDrag>());
        Assert.True(unit.GetComponent<FieldOfView>().FindTarget);
        Assert.False(L.Spawn.IsDragging);
    }

    [Fact]
    public void ADropOutsideTheBoxOrOnABlockedSpotSnapsBack()
    {
        Play();
        L.Do("buy 0");
        var unit = L.Spawn._spawned.Single();
        // Neither drop is kept: the unit stays at its spawn point (-5, 0, 0) and keeps QuickDrag,
        // so it can still be dragged.
        foreach (var (x, y) in new[] { (2f, 0f), (-3f, 3f) })
        {
            L.Do("drag " + x + " " + y);
            Assert.Equal(new Vector3(-5, 0, 0), unit.transform.position);
            Assert.True(unit.GetComponent<QuickDrag>());
        }
        L.Do("buy 1");
        var second = L.Spawn._spawned[1];
        // (-5, 0.5) is half a unit from the first unit, still at (-5, 0, 0), so the drop is
        // refused and the second unit snaps back.
        L.Do("drag -5 0.5");
        Assert.Equal(new Vector3(-5, 0, 0), second.transform.position);
    }

    [Fact]
    public void PanMovesTheCameraWithinItsClamps()
    {
        Play();
        L.Do("pan -0.5");
        // A pan of -0.5 moves the camera to x 2.5; a further -1 ends at the clamp x 4, and two
        // pans of 1 stop at the other clamp, x -4, with y and z left at 0 and -6.
        Assert.Equal(2.5f, L.Camera.position.x, 3);
        L.Do("pan -1");
        Assert.Equal(new Vector3(4, 0, -6), L.Camera.position);
        L.Do("pan 1");
        L.Do("pan 1");
        Assert.Equal(new Vector3(-4, 0, -6), L.Camera.position);
    }

    [Fact]
    public void SpeedSwitchesAndPauseStopsPlay()
    {
        Play();
        L.Do("speed");
        Assert.Equal(2, Time.timeScale);
        Assert.Equal("2X", Text("Speed"));
        L.Do("speed");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("1X", Text("Speed"));
        L.Do("pause");
        var enemy = Enemies().Single();
        float x = enemy.transform.position.x;
        // While paused the enemy does not move for a whole second; after resume it walks left.
        Engine.Run(1);
        Assert.Equal(x, enemy.transform.position.x);
        L.Do("resume");
        Engine.Run(1);
        Assert.True(enemy.transform.position.x < x);
    }

    [Fact]
    public void TheTutorialStepsOnLevelOneUntilItIsEnded()
    {
        Play(tutorial: true);
        Assert.Equal("Tap a soldier to buy him with coins.", Text("TutorialText"));
        Assert.False(L.Buttons["worker"].interactable);
        // At 2.1 s the tutorial pauses play; endtutorial is ignored during this first step, and
        // next resumes play and moves on to the worker step.
        Engine.Run(2.1f);
        Assert.Equal(0, Time.timeScale);
        L.Do("endtutorial");
        Assert.True(L.Tutorial.activeSelf);
        L.Do("next");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Hire a worker: he brings coins from the mine.", Text("TutorialText"));
        Assert.True(L.Buttons["worker"].interactable);
        Assert.False(L.Buttons["buy0"].interactable);
        L.Do("next");
        L.Do("next");
        L.Do("endtutorial");
        Assert.False(L.Tutorial.activeSelf);
        Engine.Run(3);
        Assert.Equal(1, Time.timeScale);

        // After a reset the ended tutorial is remembered and not shown again.
        Engine.Reset();
        Play(tutorial: true);
        Assert.False(L.Tutorial.activeSelf);
    }

    [Fact]
    public void EndingTheTutorialAfterItsPauseResumesPlay()
    {
        Play(tutorial: true);
        Engine.Run(2.1f);
        L.Tutorial.GetComponent<Totorial>().TotorialEnd();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheTutorialIsOnlyForLevelOne()
    {
        // A level-2 save: no tutorial, and no pause at 2.5 s.
        Saved(level: 2);
        Play(tutorial: true);
        Assert.False(L.Tutorial.activeSelf);
        Engine.Run(2.5f);
        Assert.Equal(1, Time.timeScale);
    }
}
